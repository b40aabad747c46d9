/*
 * Holds version strings; Version is parsed with new Version into the manifest's ModuleVersion.
 */
namespace ZalreDor.Constants
{
    public static class ModuleVersions
    {
        public const string ManifestVersion = @"1.0.0.0";
        public const string Version = @"1.0.0.4";
    }
}
