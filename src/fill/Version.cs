/*
 * Holds the build's fixed identifiers: bundle identifier, version string and Android version code.
 */
namespace fill
{
		public static class Version
		{
				public static readonly string BundleIdentifier = "fillin.puzzle.free";
				public static readonly string BundleVersion = "3.1.1";
				public static readonly int AndroidVersionCode = 78;
		}
}
