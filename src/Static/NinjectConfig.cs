using Intel.Unite.Common.Command;
using Intel.Unite.Common.Command.Serialize;
using Intel.Unite.Common.Context;
using Intel.Unite.Common.Display.Hub;
using Intel.Unite.Common.Logging;
using Ninject;
using ZalreDor.Interfaces;
using ZalreDor.Services;

namespace ZalreDor.Static
{
    /// <summary>
    /// Builds the module's Ninject kernels.
    /// </summary>
    public static class NinjectConfig
    {
        /// <summary>
        /// The kernel of the last RegisterDependencies, for the view models that the views create
        /// after Load.
        /// </summary>
        private static IKernel _kernel;

        /// <summary>
        /// The services that need no runtime context.
        /// </summary>
        public static IKernel Initialize()
        {
            IKernel kernel = new StandardKernel();
            kernel.Bind<ISetupModuleService>().To<SetupModuleService>();
            kernel.Bind<ICommandSerializer>().To<JsonCommandSerializer>();
            return kernel;
        }

        /// <summary>
        /// The services over the hub's runtime context; the kernel is kept for GetKernel.
        /// </summary>
        public static IKernel RegisterDependencies(IModuleRuntimeContext runtimeContext)
        {
            IKernel kernel = new StandardKernel();
            kernel.Bind<IModuleRuntimeContext>().ToConstant(runtimeContext);
            kernel.Bind<IModuleLoggingManager>().ToConstant(runtimeContext.LogManager);
            kernel.Bind<IMessageSender>().ToConstant(runtimeContext.MessageSender);
            kernel.Bind<IHubDisplayManager>().ToConstant(runtimeContext.HubDisplayManager);
            kernel.Bind<ILoggingService>().To<LoggingService>().InSingletonScope();
            kernel.Bind<IMessagingService>().To<MessagingService>().InSingletonScope();
            kernel.Bind<IConfigurationService>().To<ConfigurationService>().InSingletonScope();
            kernel.Bind<IHubDisplayService>().To<HubDisplayService>().InSingletonScope();
            _kernel = kernel;
            return kernel;
        }

        public static IKernel GetKernel()
        {
            return _kernel;
        }
    }
}
