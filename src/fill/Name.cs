/*
 * Holds scene and tag names as string constants, each equal to its own field name.
 */
namespace fill
{
	public static class SceneName
	{
		public const string Manager = "Manager";
		public const string Main = "Main";
		public const string Recommend = "Recommend";
		/// <summary>
		/// These four scene names match the StageMode values, apart from None.
		/// </summary>
		public const string Beginner = "Beginner";
		public const string Expert = "Expert";
		public const string Professional = "Professional";
		public const string Master = "Master";
		public const string StageSelect = "StageSelect";
		public const string Game = "Game";
		public const string Complete = "Complete";
	}

	public static class TagName
	{
		public const string Panel = "Panel";
	}
}
