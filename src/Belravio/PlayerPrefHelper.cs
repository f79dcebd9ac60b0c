using UnityEngine;

namespace Belravio
{
	/// <summary>
	/// Bools kept in PlayerPrefs as 1 or 0.
	/// </summary>
	public static class PlayerPrefHelper
	{
		public static bool GetBool(string key, bool defaultValue = false)
		{
			return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
		}

		public static void SetBool(string key, bool value)
		{
			PlayerPrefs.SetInt(key, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
}
