/*
 * Builds the module's identity and install manifest entirely from ModuleConstants and
 * ModuleVersions, creating fresh objects on each call. GetInfo and GetManifest share no state and
 * can be called in any order. The manifest declares the Windows file set, no installers, a minimum
 * hub version and five configurable settings.
 */
using System;
using System.Collections.ObjectModel;
using Intel.Unite.Common.Manifest;
using Intel.Unite.Common.Module.Common;
using ZalreDor.Interfaces;
using ZalreDor.Constants;

namespace ZalreDor.Services
{
    public class SetupModuleService : ISetupModuleService
    {
        /// <summary>
        /// Each call parses ModuleId again, so a malformed id throws FormatException here.
        /// </summary>
        public ModuleInfo GetInfo()
        {
            // SupportedPlatforms combines two flags with bitwise OR, so the info lists both
            // Windows and Windows32.
            return new ModuleInfo
            {
                Description = ModuleConstants.Description,
                Copyright = ModuleConstants.Copyright,
                Id = Guid.Parse(ModuleConstants.ModuleId),
                Name = ModuleConstants.Name,
                SupportedPlatforms = ModuleSupportedPlatform.Windows | ModuleSupportedPlatform.Windows32
            };
        }

        /// <summary>
        /// Assembles the manifest in two stages. The initializer sets the entry point, owner,
        /// description and an empty file set, then the assignments below fill in the rest.
        /// </summary>
        public ModuleManifest GetManifest()
        {
            ModuleManifest moduleManifest = new ModuleManifest
            {
                EntryPoint = ModuleConstants.ModuleEntryPoint,
                Owner = UniteModuleOwner.Intel,
                Description = new MultiLanguageString(ModuleConstants.Name),
                Files = new ManifestOsSet()
            };
            // Assigns the shared static ModuleFiles collection itself. Anything that later changes
            // this manifest's Windows file list therefore changes ModuleConstants.ModuleFiles and
            // every later manifest too.
            moduleManifest.Files.Windows = ModuleConstants.ModuleFiles;
            // An empty, non-null collection declares that the module has no installers.
            moduleManifest.Installers = new Collection<ManifestInstaller>();
            // new Version throws if the constant is not a numeric version string of two to four
            // parts.
            moduleManifest.MinimumUniteVersion = new Version(ModuleConstants.ManifestMinimumUniteVersion);
            moduleManifest.ModuleId = Guid.Parse(ModuleConstants.ModuleId);
            // The module's version comes from ModuleVersions.Version, not ManifestVersion.
            moduleManifest.ModuleVersion = new Version(ModuleVersions.Version);
            moduleManifest.Name = new MultiLanguageString(ModuleConstants.Name);
            // Five settings follow, in this order. KeyName identifies each one, while Name and
            // Description are display text; all of them leave Regex empty and pass empty UnitType
            // and SelectOptions. Only AppWindowCaption sets AllowEmpty to true. Its help text
            // writes the module id into the install folder literally, so changing ModuleId leaves
            // that text out of date. AppLoadDelayMilliseconds is the only Number setting, and its
            // default is the int constant turned into the string "7000".
            moduleManifest.Settings = new Collection<ConfigurationSetting>
            {
                new ConfigurationSetting
                {
                    // AppName, HubIconTitle and AppPath are String settings with AllowEmpty false.
                    // Their defaults are the matching ModuleConstants values, and AppPath defaults
                    // to the hosted executable path.
                    KeyName = "AppName",
                    Type = ConfigurationSettingType.String,
                    DefaultValue = ModuleConstants.AppName,
                    Name = new MultiLanguageString("Application Name"),
                    Description = new MultiLanguageString("This is the name of the configured application."),
                    UnitType = new MultiLanguageString(),
                    AllowEmpty = false,
                    Regex = string.Empty,
                    SelectOptions = new Collection<TypeValue>()
                },
                new ConfigurationSetting
                {
                    KeyName = "HubIconTitle",
                    Type = ConfigurationSettingType.String,
                    DefaultValue = ModuleConstants.HubIconTitle,
                    Name = new MultiLanguageString("Hub Icon Title"),
                    Description = new MultiLanguageString("Displays above the icon on the Intel Unite® Hub that launches the plugin."),
                    UnitType = new MultiLanguageString(),
                    AllowEmpty = false,
                    Regex = string.Empty,
                    SelectOptions = new Collection<TypeValue>()
                },
                new ConfigurationSetting
                {
                    KeyName = "AppPath",
                    Type = ConfigurationSettingType.String,
                    DefaultValue = ModuleConstants.HostedApplicationExePath,
                    Name = new MultiLanguageString("Application Path"),
                    Description = new MultiLanguageString("This is the full folder path and executable file name of the program that is to be launched and overlaid in this Intel Unite® plugin"),
                    UnitType = new MultiLanguageString(),
                    AllowEmpty = false,
                    Regex = string.Empty,
                    SelectOptions = new Collection<TypeValue>()
                },
                new ConfigurationSetting
                {
                    KeyName = "AppWindowCaption",
                    Type = ConfigurationSettingType.String,
                    DefaultValue = ModuleConstants.HostedApplicationWindowCaption,
                    Name = new MultiLanguageString("Application's Window Caption"),
                    Description = new MultiLanguageString(
                        "This is the window caption of the application to be embedded in this plugin." + Environment.NewLine +
                        "It is what displays on the title bar of the window.  You can find out this value" + Environment.NewLine +
                        "by using the utility WindowPeek that is included in this plugin.  To launch the" + Environment.NewLine +
                        "utility, click on Start, then Run, and type 'cmd' and hit Enter.  Now launch the" + Environment.NewLine +
                        "WindowPeek utility by entering this path to the utility:" + Environment.NewLine + Environment.NewLine + Environment.NewLine +
                        "\"C:\\ProgramData\\Intel\\Intel Unite\\Hub\\current\\FeatureModules\\3dd22c5f-7c1f-44e0-a3c1-3e4702c7b587\\WindowPeek.exe\"" + Environment.NewLine +
                        "Then press Enter.  This Utility will tell you the Window Caption and Window Class" + Environment.NewLine +
                        "of whatever program you have as the top window at the time.  Just copy the Window Caption" + Environment.NewLine +
                        "using the copy button in the utility and paste it here."),
                    UnitType = new MultiLanguageString(),
                    AllowEmpty = true,
                    Regex = string.Empty,
                    SelectOptions = new Collection<TypeValue>()
                },
                new ConfigurationSetting
                {
                    KeyName = "AppLoadDelayMilliseconds",
                    Type = ConfigurationSettingType.Number,
                    DefaultValue = ModuleConstants.ApplicationLoadingDelayMilliseconds.ToString(),
                    Name = new MultiLanguageString("Application Loading Delay (milliseconds)"),
                    Description = new MultiLanguageString("This is the wait time provided to the application so that it can start before the hub overlays its window onto the presentation area."),
                    UnitType = new MultiLanguageString(),
                    AllowEmpty = false,
                    Regex = string.Empty,
                    SelectOptions = new Collection<TypeValue>()
                }
            };
            // Each call returns a new manifest; apart from the shared ModuleFiles collection,
            // nothing in it is reused between calls.
            return moduleManifest;
        }
    }
}
