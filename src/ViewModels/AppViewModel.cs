/*
 * Reads the module's settings from the kernel that NinjectConfig.RegisterDependencies kept, so
 * instances must be created after that call. ShowApplicationAsync starts the process, waits, finds
 * its top-level window and reparents it into the view; SendMessage then posts clients' commands to
 * that window. StopApplication, reached from Close or DeallocateCommand, kills the process and
 * clears the window handle. An exit the module did not cause is raised as AppTerminated on the
 * creating thread.
 */
using ZalreDor.Constants;
using ZalreDor.Interfaces;
using ZalreDor.Models;
using ZalreDor.Static;
using ZalreDor.Utility;
using Intel.Unite.Common.Configuration;
using Intel.Unite.Common.Logging;
using Ninject;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ZalreDor.ViewModels
{
    /// <summary>
    /// The presentation view's model: starts the configured application, overlays its window on the
    /// view, and posts it the clients' commands.
    /// </summary>
    public class AppViewModel : IParametersUserControl
    {
        /// <summary>
        /// These are public delegate fields, not events, so holders can assign or combine them
        /// directly; each is raised with QuadeRiaEventArgs carrying ControlIdentifier.
        /// </summary>
        public EventHandler DeallocateView;
        public EventHandler UpdateAuthorizationView;
        public EventHandler UpdateStatusView;
        public EventHandler AppTerminated;
        public EventHandler ClosePresentationArea;

        public ICommand DeallocateCommand { get; }

        #region IParametersUserControl
        /// <summary>
        /// This is the identifier attribute of the ParametersUserControl.
        /// </summary>
        public Guid ControlIdentifier { get; set; }
        #endregion IParametersUserControl

        public string AppPath { get; private set; }
        public string AppWindowCaption { get; private set; }
        public string AppWindowClass { get; private set; }
        public int AppLoadDelayMilliseconds { get; private set; }

        private static readonly Guid ModuleId = Guid.Parse(ModuleConstants.ModuleId);
        private ILoggingService _loggingService;
        private IConfigurationService _configurationService;
        /// <summary>
        /// The view's thread, where AppTerminated is raised; the thread pool outside a UI thread.
        /// </summary>
        private readonly SynchronizationContext _uiContext = SynchronizationContext.Current;
        /// <summary>
        /// Set by ShowApplicationAsync; null after StopApplication, which is how it knows there is
        /// nothing to kill.
        /// </summary>
        private Process _application;
        /// <summary>
        /// Zero until the window is found and reparented, and again after StopApplication;
        /// SendMessage refuses to post while it is zero.
        /// </summary>
        private IntPtr _applicationWindow = IntPtr.Zero;

        public AppViewModel()
        {
            // Runs in the constructor, so RegisterDependencies must already have stored the kernel
            // that GetKernel returns.
            LoadConfigurationProperties();
            DeallocateCommand = new RelayCommand(o => Deallocate(), o => true);
        }

        /// <summary>
        /// Reads the settings; a missing one takes its default from ModuleConstants.
        /// </summary>
        private void LoadConfigurationProperties()
        {
            IKernel kernel = NinjectConfig.GetKernel();
            _loggingService = kernel.Get<ILoggingService>();
            _configurationService = kernel.Get<IConfigurationService>();

            List<ConfigurationProperty> properties = _configurationService.GetModuleProperties(ModuleId);
            AppPath = Setting(properties, "AppPath") ?? ModuleConstants.HostedApplicationExePath;
            AppWindowCaption = Setting(properties, "AppWindowCaption") ?? ModuleConstants.HostedApplicationWindowCaption;
            // An empty class means FindWindow matches on caption alone, through EmptyToNull.
            AppWindowClass = Setting(properties, "AppWindowClass") ?? string.Empty;
            // A missing or non-numeric value falls back to the constant; for example "2000" parses
            // to 2000, while "2s" gives the default.
            AppLoadDelayMilliseconds = int.TryParse(Setting(properties, "AppLoadDelayMilliseconds"), out int delay) ? delay : ModuleConstants.ApplicationLoadingDelayMilliseconds;
        }

        private static string Setting(List<ConfigurationProperty> properties, string key)
        {
            // Keys compare ordinally and case-sensitively; with duplicates the first entry wins,
            // and a missing key yields null so the caller's default applies.
            return properties.FirstOrDefault(p => p.Property.Key.Equals(key))?.Property.Value;
        }

        /// <summary>
        /// Starts the application, gives it AppLoadDelayMilliseconds to start, and puts its window
        /// into the view's window at the given client area; then the banners are updated.
        /// </summary>
        public async Task ShowApplicationAsync(IntPtr viewWindow, int left, int top, int width, int height)
        {
            try
            {
                _application = Process.Start(new ProcessStartInfo(AppPath) { WorkingDirectory = Path.GetDirectoryName(AppPath) });
                // Without EnableRaisingEvents the Exited event is never raised.
                _application.EnableRaisingEvents = true;
                _application.Exited += OnApplicationExited;
                _loggingService.LogMessage(ModuleId, LogLevel.Debug, "AppViewModel", "Started " + AppPath + ", waiting " + AppLoadDelayMilliseconds + " ms for its window.");

                // The window is looked up once after this fixed wait; one that appears later is
                // not found, and the method logs and returns.
                await Task.Delay(AppLoadDelayMilliseconds);

                // A null argument matches any class or caption, so an empty setting drops that
                // criterion.
                _applicationWindow = NativeMethods.FindWindow(EmptyToNull(AppWindowClass), EmptyToNull(AppWindowCaption));
                if (_applicationWindow == IntPtr.Zero)
                {
                    _loggingService.LogMessage(ModuleId, LogLevel.Error, "AppViewModel", "No window with caption '" + AppWindowCaption + "' and class '" + AppWindowClass + "'.");
                    return;
                }
                // After reparenting, left and top are relative to the view window's client area,
                // which is why the view passes pixel offsets within its root.
                NativeMethods.SetParent(_applicationWindow, viewWindow);
                NativeMethods.MoveWindow(_applicationWindow, left, top, width, height, true);

                UpdateStatusView?.Invoke(this, Args());
                UpdateAuthorizationView?.Invoke(this, Args());
            }
            catch (Exception e)
            {
                // Any failure, including a missing executable, is logged and swallowed, so the
                // awaiting view never sees an exception.
                _loggingService.LogException(ModuleId, "AppViewModel", "Exception in ShowApplicationAsync(): ", e);
            }
        }

        /// <summary>
        /// Posts the command's code to the application's window; Close stops the application and
        /// closes the presentation area instead.
        /// </summary>
        public void SendMessage(QuadeRiaMessage.RemoteMessage message)
        {
            // Close is checked first so it works even when no window was found.
            if (message == QuadeRiaMessage.Close)
            {
                StopApplication();
                ClosePresentationArea?.Invoke(this, Args());
                return;
            }

            if (_applicationWindow == IntPtr.Zero)
            {
                _loggingService.LogMessage(ModuleId, LogLevel.Error, "AppViewModel", "No application window to send " + message + " to.");
                return;
            }
            // The enum value is posted as the window message number with zero parameters;
            // PostMessage does not wait for the application to handle it.
            NativeMethods.PostMessage(_applicationWindow, (uint)message, IntPtr.Zero, IntPtr.Zero);
        }

        private void Deallocate()
        {
            StopApplication();
            DeallocateView?.Invoke(this, Args());
        }

        /// <summary>
        /// Stops the application this view started, where it still runs. Its exit is then not
        /// reported as AppTerminated.
        /// </summary>
        private void StopApplication()
        {
            if (_application != null)
            {
                // Unhooking before Kill keeps the forced exit from raising AppTerminated.
                _application.Exited -= OnApplicationExited;
                if (!_application.HasExited)
                {
                    _application.Kill();
                }
                _application = null;
            }
            _applicationWindow = IntPtr.Zero;
        }

        private void OnApplicationExited(object sender, EventArgs e)
        {
            _loggingService.LogMessage(ModuleId, LogLevel.Debug, "AppViewModel", AppPath + " exited.");
            // Exited is raised on a thread-pool thread. Posting to the captured context raises
            // AppTerminated on the view's thread, or on the pool when none was captured.
            SynchronizationContext context = _uiContext ?? new SynchronizationContext();
            context.Post(state => AppTerminated?.Invoke(this, Args()), null);
        }

        private QuadeRiaEventArgs Args()
        {
            return new QuadeRiaEventArgs { ControlIdentifier = ControlIdentifier };
        }

        private static string EmptyToNull(string value)
        {
            return string.IsNullOrEmpty(value) ? null : value;
        }
    }
}
