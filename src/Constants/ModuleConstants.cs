/*
 * Holds the fixed identity, display text, hosted-application defaults and file list that
 * SetupModuleService copies into the module's info and manifest. Every member is a compile-time
 * constant except ModuleFiles. ModuleFiles is a static collection built once, when the class is
 * first used.
 */
using Intel.Unite.Common.Manifest;
using System.Collections.ObjectModel;

namespace ZalreDor.Constants
{
    public static class ModuleConstants
    {
        /// <summary>
        /// Every use runs it through Guid.Parse, so it must stay a valid Guid string or those calls
        /// throw FormatException.
        /// </summary>
        public const string ModuleId = "3dd22c5f-7c1f-44e0-a3c1-3e4702c7b587";
        public const string ManifestMinimumUniteVersion = "4.0.0.0";
        public const string Description = @"Intel Unite® Plugin for Hover Camera Flex11";
        public const string Copyright = @"Example Corporation 2017";
        public const string Name = @"QuadeRia Flex Plugin";
        public const string Vendor = @"Example Corporation";
        public const string ModuleEntryPoint = @"SolbeVan.dll";
        /// <summary>
        /// Default for the AppPath setting: the full path to the executable.
        /// </summary>
        public const string HostedApplicationExePath = @"C:\Program Files (x86)\QuadeRia Flex11_v4\VisualPresenter.exe";
        public const string HostedApplicationPureName = @"QuadeRia";
        public const string HostedApplicationWindowCaption = @"QuadeRia Flex11 v4.2.6824.19147 x86";
        /// <summary>
        /// The manifest writes this into the numeric load-delay setting through ToString, which
        /// gives "7000".
        /// </summary>
        public const int ApplicationLoadingDelayMilliseconds = 7000;
        public const string AppName = @"QuadeRia";
        public const string HubIconTitle = @"Use QuadeRia";

        /// <summary>
        /// The first entry refers to ModuleEntryPoint, so renaming the DLL changes both the
        /// manifest entry point and this file entry. The manifest receives this same instance, not
        /// a copy.
        /// </summary>
        public static Collection<ManifestFile> ModuleFiles = new Collection<ManifestFile>()
        {
            new ManifestFile
            {
                SourcePath = ModuleConstants.ModuleEntryPoint,
                TargetPath = ModuleConstants.ModuleEntryPoint
            },
            new ManifestFile
            {
                SourcePath = @"Utility\WindowPeek.exe",
                TargetPath = "WindowPeek.exe"
            },
            new ManifestFile
            {
                SourcePath = @"AppLauncher.exe",
                TargetPath = "AppLauncher.exe"
            },
            new ManifestFile
            {
                SourcePath = @"Newtonsoft.Json.dll",
                TargetPath = "Newtonsoft.Json.dll"
            },
            new ManifestFile
            {
                SourcePath = @"Ninject.dll",
                TargetPath = "Ninject.dll"
            }
        };
    }
}
