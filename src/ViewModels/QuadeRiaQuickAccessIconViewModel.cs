/*
 * Launches a configured external application from a hub quick-access icon and stops it again. It
 * also exposes a button label and a toggle command for the icon's view. The constructor reads
 * module settings through the Ninject kernel and decides between two modes. In the first, the view
 * model raises ShowPresentationArea and ClosePresentationArea and leaves the rest to handlers. In
 * the second, it runs a launcher executable and then finds the launched process by name; stopping
 * kills either that tracked process or the processes named in a configured shutdown sequence. The
 * _applicationRunning flag is shared by every launch and stop path, and each path flips it and
 * updates Action before acting.
 */
using ZalreDor.Constants;
using ZalreDor.Interfaces;
using ZalreDor.Static;
using ZalreDor.Utility;
using Intel.Unite.Common.Configuration;
using Intel.Unite.Common.Logging;
using Ninject;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Input;

namespace ZalreDor.ViewModels
{
    public class QuadeRiaQuickAccessIconViewModel : IParametersUserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised by AppLaunch when _usePresentationArea is true, with a QuadeRiaEventArgs carrying
        /// this control's identifier instead of starting any process.
        /// </summary>
        public EventHandler ShowPresentationArea;
        /// <summary>
        /// Raised by AppClose in presentation-area mode, with the same QuadeRiaEventArgs shape as
        /// ShowPresentationArea.
        /// </summary>
        public EventHandler ClosePresentationArea;

        private ICommand _launchCloseAppCommand;
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the same command is set
        /// again, unlike Action, which only notifies on a real change.
        /// </summary>
        public ICommand LaunchCloseAppCommand { get { return _launchCloseAppCommand; } set { _launchCloseAppCommand = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LaunchCloseAppCommand")); } }
        #region IParametersUserControl
        /// <summary>
        /// This is the identifier attribute of the ParametersUserControl.
        /// </summary>
        public Guid ControlIdentifier { get; set; }
        #endregion IParametersUserControl

        public QuadeRiaQuickAccessIconViewModel()
        {
            // Must run before Action is assigned, because the Action setter calls Equals on
            // _actionText, which is only non-null once this method has set it.
            LoadConfigurationProperties();

            // LoadConfigurationProperties has already set _actionText to this same text, so for an
            // app named X this assignment compares "Launch X" with "Launch X" and raises no
            // PropertyChanged.
            Action = "Launch " + _appNameText;
            // Can-execute always returns true, so the bound control is never disabled by this
            // command.
            LaunchCloseAppCommand = new RelayCommand(o => LaunchCloseAppCommandExecute(o), o => LaunchCloseAppCommandCanExecute(o));
        }


        /// <summary>
        /// The finalizer calls the public Dispose, which calls Dispose(true). Finalization
        /// therefore takes the disposing branch, and that touches _childProcess.
        /// </summary>
        ~QuadeRiaQuickAccessIconViewModel()
        {
            Dispose();
        }

        private void LoadConfigurationProperties()
        {
            IKernel kernel = NinjectConfig.GetKernel();
            // Both services are resolved here, so every logging call in the class depends on this
            // method having run first.
            _loggingService = kernel.Get<ILoggingService>();
            _configurationService = kernel.Get<IConfigurationService>();

            // Guid.Parse throws FormatException if ModuleId is not a valid GUID string, which
            // would fail the constructor.
            List<ConfigurationProperty> properties = _configurationService.GetModuleProperties(Guid.Parse(ModuleConstants.ModuleId));
            // Keys are compared with string.Equals, so the match is exact and case-sensitive, and
            // with duplicate keys only the first entry is used.
            ConfigurationProperty configurationPropertyAppName = properties.FirstOrDefault(p => p.Property.Key.Equals("AppName"));
            _appNameText = configurationPropertyAppName == null ? ModuleConstants.AppName : configurationPropertyAppName.Property.Value;
            _actionText = "Launch " + _appNameText;

            ConfigurationProperty configurationPropertyIconName = properties.FirstOrDefault(p => p.Property.Key.Equals("HubIconTitle"));
            _iconNameText = configurationPropertyIconName == null ? ModuleConstants.HubIconTitle : configurationPropertyIconName.Property.Value;

            ConfigurationProperty configurationPropertyAppPath = properties.FirstOrDefault(p => p.Property.Key.Equals("AppPath"));
            _appPath = configurationPropertyAppPath == null ? ModuleConstants.HostedApplicationExePath : configurationPropertyAppPath.Property.Value;

            ConfigurationProperty configurationPropertyAppWindowCaption = properties.FirstOrDefault(p => p.Property.Key.Equals("AppWindowCaption"));
            String appWindowCaption = configurationPropertyAppWindowCaption == null ? string.Empty : configurationPropertyAppWindowCaption.Property.Value;
            ConfigurationProperty configurationPropertyAppWindowClass = properties.FirstOrDefault(p => p.Property.Key.Equals("AppWindowClass"));
            String appWindowClass = configurationPropertyAppWindowClass == null ? string.Empty : configurationPropertyAppWindowClass.Property.Value;

            // _usePresentationArea starts true and only becomes false when both caption and class
            // are empty or absent. Setting either one keeps presentation-area mode.
            if (string.IsNullOrEmpty (appWindowCaption) && String.IsNullOrEmpty (appWindowClass))
            {
                _usePresentationArea = false;
            }

            ConfigurationProperty configurationPropertyAppShutdownSequence = properties.FirstOrDefault(p => p.Property.Key.Equals("AppShutdownSequence"));
            String appShutdownSequence = configurationPropertyAppShutdownSequence == null ? string.Empty : configurationPropertyAppShutdownSequence.Property.Value;
            // Splitting "alpha, beta" gives ["alpha", "beta"] after trimming. A missing or empty
            // setting gives a single empty string, which AppClose's Any check treats as having no
            // sequence.
            _shutdownSequence = appShutdownSequence.Split(',').Select(s => s.Trim()).ToArray();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Kills the child that AppLaunch tracked, where it is still tracked and running.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing after the first.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // _isCreated is only set once AppLaunch has found a child, and AppClose nulls
                    // _childProcess without clearing _isCreated, so the null check here is still
                    // needed.
                    if (_isCreated && _childProcess != null && !_childProcess.HasExited)
                    {
                        _childProcess.Kill();
                    }
                }
                _isDisposed = true;
            }
        }

        /// <summary>
        /// Routes termination through the toggle, which closes the presentation area, while the
        /// app is marked running. If the flag is already false, there is nothing left to close.
        /// </summary>
        public void OnAppTerminated(object sender, EventArgs eventArgs)
        {
            _loggingService.LogMessage(ControlIdentifier, LogLevel.Debug, "QuadeRiaQuickAccessIcon", "Entered OnAppTerminated.  this.ControlIdentifier = " + ControlIdentifier);
            if (_applicationRunning)
            {
                // Passing null is fine because the execute method ignores its argument. Since the
                // flag is true here, the toggle takes the close branch.
                LaunchCloseAppCommandExecute(null);
            }
        }

        public void TerminateApp()
        {
            _loggingService.LogMessage(ControlIdentifier, LogLevel.Debug, "QuadeRiaQuickAccessIcon", "In TerminateApp(), _applicationRunning = " + _applicationRunning.ToString());

            // Unlike the toggle, this only acts when the app is marked running, so calling it
            // twice closes once.
            if (_applicationRunning)
            {
                _loggingService.LogMessage(ControlIdentifier, LogLevel.Debug, "QuadeRiaQuickAccessIcon", "In TerminateApp(), setting _applicationRunning to false and calling ClosePresentationArea");
                _applicationRunning = false;
                // The label is reset before AppClose runs, so it reads Launch even if closing
                // throws.
                Action = "Launch " + _appNameText; AppClose();
            }
        }

        public void LaunchApp()
        {
            _loggingService.LogMessage(ControlIdentifier, LogLevel.Debug, "QuadeRiaQuickAccessIcon", "In LaunchApp(), _applicationRunning = " + _applicationRunning.ToString());

            // Only acts when the app is not marked running. The flag and the Stop label are set
            // before AppLaunch, and AppLaunch swallows its own exceptions, so a failed launch
            // still leaves the state showing running.
            if (!_applicationRunning)
            {
                _loggingService.LogMessage(ControlIdentifier, LogLevel.Debug, "QuadeRiaQuickAccessIcon", "In LaunchApp(), setting _applicationRunning to true and calling AppLaunch.");
                _applicationRunning = true;
                Action = "Stop " + _appNameText; AppLaunch();
            }
        }

        public void AppTerminatedHandler(object sender, EventArgs eventArgs)
        {
            _loggingService.LogMessage(ControlIdentifier, LogLevel.Debug, "QuadeRiaQuickAccessIcon", "Entered AppTerminatedHandler.  _applicationRunning = " + _applicationRunning.ToString());
            // Only resets the flag and the label. It does not call AppClose or raise
            // ClosePresentationArea, unlike OnAppTerminated.
            if (_applicationRunning)
            {
                Action = "Launch " + _appNameText;
                _applicationRunning = false;
            }
        }

        private bool LaunchCloseAppCommandCanExecute(object sender)
        {
            return true;
        }

        private void LaunchCloseAppCommandExecute(object sender)
        {
           _loggingService.LogMessage(ControlIdentifier, LogLevel.Debug, "QuadeRiaQuickAccessIcon", "In QuickAccess_Button_Click.  _applicationRunning = " + _applicationRunning.ToString());

           // The label is chosen from the old state. For example, if running is false, the label
           // becomes "Stop X", the flag flips to true, and the launch branch runs.
           Action = _applicationRunning ? "Launch " + _appNameText : "Stop " + _appNameText;
           _applicationRunning = !_applicationRunning;

           if (_applicationRunning)
           {
                AppLaunch();
           }
           else
           {
                _loggingService.LogMessage(ControlIdentifier, LogLevel.Debug, "QuadeRiaQuickAccessIcon", "In QuickAccess_Button_Click.  Invoking ClosePresentationArea.");
                AppClose();
            }               
        }

        private void AppLaunch ()
        {
            _loggingService.LogMessage(ControlIdentifier, LogLevel.Debug, "QuadeRiaQuickAccessIcon", "In AppLaunch(), _usePresentationArea = " + _usePresentationArea.ToString ());

            try
            {
                // In presentation-area mode, no process is started or tracked here, so
                // _childProcess stays as it was.
                if (_usePresentationArea)
                {
                    ShowPresentationArea(this, new QuadeRiaEventArgs() { ControlIdentifier = this.ControlIdentifier });
                }
                else 
                {
                    // A second launch while the tracked child is still running starts nothing and
                    // returns after logging.
                    if (_childProcess == null || _childProcess.HasExited)
                    {
                        // The launcher path is fixed except for the module id folder, and its
                        // directory becomes the working directory.
                        string appLauncherPath = String.Format(@"C:\ProgramData\Intel\Intel Unite\Hub\current\FeatureModules\{0}\AppLauncher.exe", ModuleConstants.ModuleId);
                        _loggingService.LogMessage(ControlIdentifier, LogLevel.Debug, "QuadeRiaQuickAccessIcon", "appLauncherPath: |" + appLauncherPath + "|");

                        ProcessStartInfo startInfo = new ProcessStartInfo()
                        {
                            FileName = appLauncherPath,
                            WorkingDirectory = Path.GetDirectoryName (appLauncherPath),
							WindowStyle = ProcessWindowStyle.Hidden,
                            Arguments = "\"" + _appPath + "\""
                        };

                        var p = Process.Start(startInfo);
                        _loggingService.LogMessage(ControlIdentifier, LogLevel.Debug, "QuadeRiaQuickAccessIcon", String.Format ("started process with path {0} and argument {1}", appLauncherPath, _appPath));

                        /*
                         * NOTE - this is blocking!  We wait for the console application, which is designed to communicate to the module that
                         * the application in question has been terminated.  We do it this way, since any attempt to monitor the process using
                         * its ID, handle, event watcher, or event object resulted in an unexpected exit code.  We did so in a separate thread, 
                         * but discovered that the issue of process exit was moved to the new thread but still persisted.
                         * 
                         * This would cause a BSOD.
                        */

                        p.WaitForExit();

                        // The exit code is only logged. A non-zero code does not stop the search
                        // for the child process below.
                        _loggingService.LogMessage(ControlIdentifier, LogLevel.Debug, "QuadeRiaQuickAccessIcon", "exit code: " + p.ExitCode);

                        // The newest process with this name is the one just launched. First throws
                        // if none has this name, and that is logged by the catch. Because of this,
                        // _childProcess is never null on the next line.
                        _childProcess = Process.GetProcessesByName (Path.GetFileNameWithoutExtension (_appPath)).OrderByDescending (ps => ps.StartTime).First (ps => ps.Id != 0);

                        if (_childProcess != null)
                        {
                            _isCreated = true;
                            _loggingService.LogMessage(ControlIdentifier, LogLevel.Debug, "QuadeRiaQuickAccessIcon", "_childProcess found, handle = " + (int)_childProcess.Handle);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and not rethrown, so callers cannot tell that a launch
                // failed. _applicationRunning keeps whatever value the caller set.
                _loggingService.LogException(ControlIdentifier, "QuadeRiaQuickAccessIcon", "Exception in AppLaunch(): ", e);
            }
        }

        private void AppClose()
        {
            if (_usePresentationArea)
            {
                ClosePresentationArea(this, new QuadeRiaEventArgs() { ControlIdentifier = this.ControlIdentifier });
            }
            else
            {
                // The configured sequence replaces tracking of _childProcess. Each named process gets
                // its first match killed, in the listed order, and then the method returns.
                if (_shutdownSequence != null && _shutdownSequence.Length > 0 && _shutdownSequence.Any (s => !String.IsNullOrEmpty(s)))
                {
                    // GetProcessesByName takes the process name as it appears in the sequence
                    // entry, and entries with no running match are skipped silently.
                    foreach (String processName in _shutdownSequence)
                    {
                        Process p = Process.GetProcessesByName(processName).FirstOrDefault(px => px.Id != 0);
                        if (p != null && !p.HasExited)
                        {
                            p.Kill();
                        }
                    }
                    return;
                }

                // The null and has-exited checks below only log, and neither case kills anything.
                if (_childProcess == null)
                {
                    _loggingService.LogMessage(ControlIdentifier, LogLevel.Debug, "QuadeRiaQuickAccessIcon", "in AppClose(), _childProcess is null.");
                }

                if (_childProcess != null && _childProcess.HasExited)
                {
                    _loggingService.LogMessage(ControlIdentifier, LogLevel.Debug, "QuadeRiaQuickAccessIcon", "in AppClose(), _childProcess handle = " + (int)_childProcess.Handle + ", and it has exited.");
                }

                // Clears _childProcess after the kill so the next launch starts a new process.
                if (_childProcess != null && !_childProcess.HasExited)
                {
                    _loggingService.LogMessage(ControlIdentifier, LogLevel.Debug, "QuadeRiaQuickAccessIcon", "in AppClose(), _childProcess handle = " + (int)_childProcess.Handle + ", and it has not exited.");
                    _loggingService.LogMessage(ControlIdentifier, LogLevel.Debug, "QuadeRiaQuickAccessIcon", "In AppClose, killing application process.");
                     _childProcess.Kill();
                    _childProcess = null;
                }
            }
        }

        /* Implementation of INotifyPropertyChanged */
        public event PropertyChangedEventHandler PropertyChanged;

        // NotifyPropertyChanged will raise the PropertyChanged event, passing the source property that is being updated.
        protected void NotifyPropertyChanged(String info)
        {
            // The null-conditional call means raising with no subscribers is a no-op.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }

        private ILoggingService _loggingService;
        private IConfigurationService _configurationService;

        /// <summary>
        /// Notifies only when the text actually changes. It relies on _actionText being non-null,
        /// which LoadConfigurationProperties guarantees.
        /// </summary>
        public string Action { get { return _actionText; } set { if (!_actionText.Equals(value)) { _actionText = value; NotifyPropertyChanged("Action"); } } }
        public string IconName { get { return _iconNameText; } }
        /// <summary>
        /// A public field rather than a property, so changes to it never raise PropertyChanged.
        /// Bindings see state changes only through Action.
        /// </summary>
        public bool _applicationRunning = false;
        private String _appNameText = null;
        private String _actionText = null;
        private String _iconNameText = null;
        private String _appPath = null;
        /// <summary>
        /// Filled by LoadConfigurationProperties. An unset sequence becomes a one-element array
        /// holding an empty string, so it is not null by the time AppClose reads it.
        /// </summary>
        private String [] _shutdownSequence = null;
        private bool _usePresentationArea = true;

        /// <summary>
        /// Set only by AppLaunch's name lookup and cleared only by AppClose after a kill. Dispose
        /// reads it too.
        /// </summary>
        Process _childProcess;
        /// <summary>
        /// Set once a child is found and never reset in this class.
        /// </summary>
        private bool _isCreated;
        private bool _isDisposed;
    }
}
