/*
 * Maps each ad category to its ad unit ID string through a static table that the static
 * constructor fills once, before first use.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Belravio
{
	public class AdMobUnitIdConverter {

		// 広告ごとにユニットIDを変換
		private static Dictionary<AdCategory, String> dict;

		/// <summary>
		/// A category not added in the constructor throws KeyNotFoundException instead of returning
		/// null.
		/// </summary>
		public static String ToUnitIdString(AdCategory c)
		{
			return dict [c];
		}

		static AdMobUnitIdConverter ()
		{
			var dict = new Dictionary<AdCategory,  String> ();
			// 起動時
			dict.Add (AdCategory.Boot, "/0000000000/AD_UNIT_ID_INTERSTITIAL");
			// レジューム時
			dict.Add (AdCategory.Resume, "/0000000000/AD_UNIT_ID_INTERSTITIAL");
			// 先頭に戻るボタン
			dict.Add (AdCategory.ReturnTop, "/0000000000/AD_UNIT_ID_INTERSTITIAL");
			// フルスクリーンの動画あり
			dict.Add (AdCategory.Reward, "/0000000000/AD_UNIT_ID_REWARD");
			// 次のゲームボタン
			dict.Add (AdCategory.NextGame, "/0000000000/AD_UNIT_ID_INTERSTITIAL");
			// 長方形の広告
			dict.Add (AdCategory.Rectangle, "/0000000000/AD_UNIT_ID_INTERSTITIAL");

			// バナー
			dict.Add (AdCategory.Banner, "ca-app-pub-");


			// The table is filled in a local and assigned to the field only once complete.
			AdMobUnitIdConverter.dict = dict;
		}
	}
}
