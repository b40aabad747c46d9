// Stand-in for the hub SDK's manifest types (Intel.Unite.Common.Manifest): what a module declares
// to the hub for its install, its files and its settings.
using System;
using System.Collections.ObjectModel;

namespace Intel.Unite.Common.Manifest
{
    public enum UniteModuleOwner { Intel }

    public enum ConfigurationSettingType { String, Number }

    public class MultiLanguageString
    {
        public MultiLanguageString()
            : this(string.Empty)
        {
        }

        public MultiLanguageString(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }

    /// <summary>
    /// A file of the module: its path in the module's build and its path once installed.
    /// </summary>
    public class ManifestFile
    {
        public string SourcePath { get; set; }
        public string TargetPath { get; set; }
    }

    /// <summary>
    /// The module's files for each operating system.
    /// </summary>
    public class ManifestOsSet
    {
        public Collection<ManifestFile> Windows { get; set; }
    }

    public class ManifestInstaller
    {
    }

    public class TypeValue
    {
    }

    /// <summary>
    /// A setting that the hub offers administrators for editing.
    /// </summary>
    public class ConfigurationSetting
    {
        public string KeyName { get; set; }
        public ConfigurationSettingType Type { get; set; }
        public string DefaultValue { get; set; }
        public MultiLanguageString Name { get; set; }
        public MultiLanguageString Description { get; set; }
        public MultiLanguageString UnitType { get; set; }
        public bool AllowEmpty { get; set; }
        public string Regex { get; set; }
        public Collection<TypeValue> SelectOptions { get; set; }
    }

    public class ModuleManifest
    {
        public Guid ModuleId { get; set; }
        public Version ModuleVersion { get; set; }
        public Version MinimumUniteVersion { get; set; }
        public string EntryPoint { get; set; }
        public UniteModuleOwner Owner { get; set; }
        public MultiLanguageString Name { get; set; }
        public MultiLanguageString Description { get; set; }
        public ManifestOsSet Files { get; set; }
        public Collection<ManifestInstaller> Installers { get; set; }
        public Collection<ConfigurationSetting> Settings { get; set; }
    }
}
