using Intel.Unite.Common.Command;
using Intel.Unite.Common.Logging;
using Intel.Unite.Common.Manifest;
using Ninject;
using System;
using System.Linq;
using Xunit;
using ZalreDor.Constants;
using ZalreDor.Interfaces;
using ZalreDor.Static;

namespace SolbeVan.Tests
{
    public class ServicesTests
    {
        private static readonly Guid ModuleId = Guid.Parse(ModuleConstants.ModuleId);

        [Fact]
        public void TheManifestDeclaresTheSettingsFilesAndVersion()
        {
            var setup = NinjectConfig.Initialize().Get<ISetupModuleService>();
            ModuleManifest manifest = setup.GetManifest();

            // Assert.Equal on sequences also compares order, so reordering the settings or the
            // files fails this test.
            Assert.Equal(new[] { "AppName", "HubIconTitle", "AppPath", "AppWindowCaption", "AppLoadDelayMilliseconds" }, manifest.Settings.Select(s => s.KeyName));
            Assert.Equal(new[] { "SolbeVan.dll", @"Utility\WindowPeek.exe", "AppLauncher.exe", "Newtonsoft.Json.dll", "Ninject.dll" }, manifest.Files.Windows.Select(f => f.SourcePath));
            Assert.Equal(ModuleConstants.ModuleEntryPoint, manifest.EntryPoint);
            // ModuleVersions.Version must be a string that Version can parse, or the constructor
            // throws.
            Assert.Equal(new Version(ModuleVersions.Version), manifest.ModuleVersion);
            Assert.Equal(ModuleId, manifest.ModuleId);
            Assert.Equal(ModuleId, setup.GetInfo().Id);
        }

        [Fact]
        public void RegisteredServicesReachTheHubsContext()
        {
            var context = Hub.Load("AppName", "Camera");
            // GetKernel gives the kernel that RegisterDependencies filled inside Hub.Load, so the
            // services below act on that context.
            IKernel kernel = NinjectConfig.GetKernel();
            var message = new Message { Data = new byte[] { 1 } };

            kernel.Get<ILoggingService>().LogMessage(ModuleId, LogLevel.Info, "test", "logged");
            Assert.True(kernel.Get<IMessagingService>().TrySendMessage(message));
            var properties = kernel.Get<IConfigurationService>().GetModuleProperties(ModuleId);
            var display = kernel.Get<IHubDisplayService>();

            // The log entry ends with "[test] logged", so the logger writes the bracketed category
            // before the text.
            Assert.Contains(context.Log.Entries, e => e.EndsWith("[test] logged"));
            Assert.Same(message, context.Sender.SentMessages.Single());
            Assert.Equal("Camera", properties.Single(p => p.Property.Key == "AppName").Property.Value);
            Assert.Single(display.AvailableDisplays);
        }
    }
}
