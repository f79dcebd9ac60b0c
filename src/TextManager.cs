using System.Collections.Generic;
using UnityEngine;

public enum TextData
{
    purchase_fail_title,
    purchase_network_error_message,
    purchase_fail_message,
    purchase_user_cancel_message,
    dialog_complete,
    dialog_review,
    dialog_hint_get,
    dialog_shop,
    dialog_update_info,
    dialog_movie_no_stock,
    dialog_movie_skip,
}

/// <summary>
/// The game's texts in the player's language: Japanese for a Japanese device, else English.
/// </summary>
public class TextManager
{
    public static TextManager Instance { get; } = new TextManager();

    /// <summary>
    /// English, then Japanese.
    /// </summary>
    static readonly Dictionary<TextData, string[]> Texts = new Dictionary<TextData, string[]>
    {
        { TextData.purchase_fail_title, new[] { "Purchase failed", "購入失敗" } },
        { TextData.purchase_network_error_message, new[] { "Could not connect. Please check your network and try again.", "ネットに繋がってないなどの理由で購入処理に失敗しました。" } },
        { TextData.purchase_fail_message, new[] { "The purchase could not be completed.", "購入処理に失敗しました。" } },
        { TextData.purchase_user_cancel_message, new[] { "The purchase was cancelled.", "購入がキャンセルされました。" } },
        { TextData.dialog_complete, new[] { "Clear!", "クリア！" } },
        { TextData.dialog_review, new[] { "Enjoying the game? Please rate it.", "楽しんでいただけたらレビューをお願いします。" } },
        { TextData.dialog_hint_get, new[] { "You got {0} hint(s)!", "ヒントを{0}個ゲット！" } },
        { TextData.dialog_shop, new[] { "Shop", "ショップ" } },
        { TextData.dialog_update_info, new[] { "Thanks for updating! Here are some bonus hints.", "アップデート記念にヒントをプレゼント！" } },
        { TextData.dialog_movie_no_stock, new[] { "No video is available now. Please try again later.", "現在視聴できる動画がありません。時間をおいてお試しください。" } },
        { TextData.dialog_movie_skip, new[] { "The video was not watched to the end, so no hint was given.", "動画が最後まで再生されなかったため、ヒントはもらえませんでした。" } },
    };

    public string this[TextData data]
    {
        get { return Texts[data][Application.systemLanguage == SystemLanguage.Japanese ? 1 : 0]; }
    }
}
