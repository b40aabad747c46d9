// Stand-in for the hub SDK's module types (Intel.Unite.Common.Module.Common and
// .Module.Feature.Hub): the base class of a hub feature module and what describes it.
using Intel.Unite.Common.Command;
using Intel.Unite.Common.Context;
using Intel.Unite.Common.Core;
using Intel.Unite.Common.Display;
using Intel.Unite.Common.Manifest;
using Intel.Unite.Common.Module.Common;
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Windows;
using System.Windows.Threading;

namespace Intel.Unite.Common.Module.Common
{
    [Flags]
    public enum ModuleSupportedPlatform { Windows = 1, Windows32 = 2 }

    public enum FeatureModuleType { AutoOpenAndStayOpen }

    public class ModuleInfo
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Copyright { get; set; }
        public ModuleSupportedPlatform SupportedPlatforms { get; set; }
    }

    /// <summary>
    /// A WPF element's native-handle contract, in the form the hub's display manager takes.
    /// </summary>
    public class MarshalNativeHandleContract : MarshalByRefObject
    {
        public MarshalNativeHandleContract(INativeHandleContract contract)
        {
            Contract = contract;
        }

        public INativeHandleContract Contract { get; }
    }
}

namespace Intel.Unite.Common.Module.Feature.Hub
{
    /// <summary>
    /// The base of a module that the hub loads: the hub sets its dispatcher, calls Load, and hands
    /// it the events of the session and the messages of the clients.
    /// </summary>
    public abstract class HubFeatureModuleBase
    {
        protected HubFeatureModuleBase()
        {
        }

        protected HubFeatureModuleBase(IModuleRuntimeContext runtimeContext)
        {
            RuntimeContext = runtimeContext;
        }

        public IModuleRuntimeContext RuntimeContext { get; }

        public FeatureModuleType FeatureModuleType { get; set; }

        public UniteImage ModuleImage { get; set; }

        /// <summary>
        /// The page that the clients show for this module: a URL or the HTML itself.
        /// </summary>
        public abstract string HtmlUrlOrContent { get; }
        public abstract ModuleManifest ModuleManifest { get; }
        public abstract ModuleInfo ModuleInfo { get; }
        public abstract Dispatcher CurrentUiDispatcher { get; set; }

        public abstract bool OkToSleepDisplay();
        public abstract void Load();
        public abstract void Unload();
        public abstract void SessionKeyChanged(KeyValuePair sessionKey);
        public abstract void UserConnected(UserInfo userInfo);
        public abstract void UserInfoChanged(UserInfo userInfo);
        public abstract void UserDisconnected(UserInfo userInfo);
        public abstract void HubConnected(HubInfo hubInfo);
        public abstract void HubInfoChanged(HubInfo hubInfo);
        public abstract void HubDisconnected(HubInfo hubInfo);
        public abstract void IncomingMessage(Message message);

        /// <summary>
        /// Wraps a WPF element so that the hub can show it in its own window.
        /// </summary>
        protected MarshalNativeHandleContract CreateContract(FrameworkElement element)
        {
            return new MarshalNativeHandleContract(FrameworkElementAdapters.ViewToContractAdapter(element));
        }
    }
}
