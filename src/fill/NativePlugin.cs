#if UNITY_IOS
using System.Runtime.InteropServices;
#endif
using UnityEngine;

namespace fill
{
    /// <summary>
    /// データを元に、AndroidやIOSに実装したnativeメソッドを実行する
    /// </summary>
    public static class NativePlugin
    {
        const string JavaClassName = "https://play.google.com/store/apps/details?id=fillin.puzzle.free";

#if UNITY_IOS
		[DllImport("__Internal")]
		static extern float _getDisplayResolutionScale();
		[DllImport("__Internal")]
		static extern void _postShare(string message, string imageURL);
#endif

        /// <summary>
        /// 表示解像度のスケール値を取得する。
        /// この値 x 1024 x 768 = 画面の解像度
        /// ex) iPadMini Retina = 2.0f
        /// ex) iPadMini = 1.0f
        /// ex) iPhone? = 1.5f?
        /// ex) Xperia Z4 Tablet(SO-03G) = 0.75f
        /// ex) Galaxy Note10 = 1.3125f
        /// </summary>
        /// <returns>解像度のスケール値</returns>
        public static float GetDisplayResolutionScale()
        {
            float scale = 1f;

#if UNITY_IOS
			scale = _getDisplayResolutionScale();
#elif UNITY_ANDROID
            using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject objWindowManager = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getWindowManager"))
                {
                    using (AndroidJavaObject objDisplay = objWindowManager.Call<AndroidJavaObject>("getDefaultDisplay"))
                    {
                        using (AndroidJavaObject objDisplayMetrics = new AndroidJavaObject("android.util.DisplayMetrics"))
                        {
                            objDisplay.Call("getMetrics", objDisplayMetrics);
                            scale = objDisplayMetrics.Get<float>("density");
                        }
                    }
                }
            }
#endif

            return scale;
        }

        /// <summary>
        /// 共有機能の実行
        /// </summary>
        /// <param name="message">共有データ</param>
        /// <param name="imageURL">スクリーンショットのURL</param>
        public static void PostShare(string message, string imageURL)
        {
#if UNITY_IOS
			// iOSの場合
			_postShare(message, imageURL);
#elif UNITY_ANDROID
            using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject objActivity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    using (AndroidJavaObject objIntent = new AndroidJavaObject("android.content.Intent"))
                    {
                        objIntent.Call<AndroidJavaObject>("setAction", "android.intent.action.SEND");
                        objIntent.Call<AndroidJavaObject>("setType", "text/plain");
                        objIntent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT", string.Format("{0} {1}", message, imageURL));
                        objActivity.Call("startActivity", objIntent);
                    }
                }
            }
#endif
        }
    }
}
