/*
 * Runs a hub-side feature module that, on load, places a quick access icon and menu on the first
 * available display and, when asked, adds a presentation control with authentication and status
 * banners. Each group of views created together shares one fresh Guid. That Guid is both the
 * allocation Tag and the view models' ControlIdentifier. Allocation callbacks store each returned
 * DisplayView under that Guid in one of five dictionaries, and the close, update and deallocate
 * handlers look views up by the identifier their events carry. Construction loads module info, the
 * icon and the inlined HTML page, and Load then creates the services that every later handler
 * depends on. Incoming client messages of data type 1 are echoed back, shown as a toast, and
 * dispatched on the UI thread to launch the app or to forward a remote command.
 */
using Intel.Unite.Common.Command.Serialize;
using Intel.Unite.Common.Context;
using Intel.Unite.Common.Core;
using Intel.Unite.Common.Display;
using Intel.Unite.Common.Display.Hub;
using Intel.Unite.Common.Logging;
using Intel.Unite.Common.Manifest;
using Intel.Unite.Common.Module.Common;
using Intel.Unite.Common.Module.Feature.Hub;
using Intel.Unite.Common.Utils;
using ZalreDor.Interfaces;
using ZalreDor.Models;
using ZalreDor.Static;
using ZalreDor.ViewModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Newtonsoft.Json;
using Ninject;
using Ninject.Syntax;

namespace ZalreDor
{
    // Module class, which inherits from HubFeatureModuleBase.
    [Serializable]
    public class QuadeRiaHandlerModule : HubFeatureModuleBase
    {
        /// <summary>
        /// Returned by the ModuleManifest override; both constructors fill it through
        /// SetupModuleAndManifest.
        /// </summary>
        private ModuleManifest _moduleManifest;

        /// <summary>
        /// Authentication banner views keyed by their group Guid; AllocateCallBackAuth adds entries
        /// and both app deallocation handlers remove them.
        /// </summary>
        private readonly Dictionary<Guid, DisplayView> _dictionaryViewsAuth = new Dictionary<Guid, DisplayView>();
        
        /// <summary>
        /// Status banner views keyed by group Guid, added by AllocateCallBackStatus and removed
        /// together with the app and auth entries for the same Guid.
        /// </summary>
        private readonly Dictionary<Guid, DisplayView> _dictionaryViewStatus = new Dictionary<Guid, DisplayView>();

        /// <summary>
        /// Quick access menu views; OnAutoOpenQuickAccess and OnHideQuickAccess look them up to
        /// find which display's menu to close.
        /// </summary>
        private readonly Dictionary<Guid, DisplayView> _dictionaryQuickAccess = new Dictionary<Guid, DisplayView>();

        /// <summary>
        /// Quick access icon views; AllocateCallBackQuickAccessIcon adds to this dictionary, and no
        /// handler in this class removes from it.
        /// </summary>
        private readonly Dictionary<Guid, DisplayView> _dictionaryQuickAccessIcon = new Dictionary<Guid, DisplayView>();

        /// <summary>
        /// Presentation views; ShowChildControls treats an empty dictionary as "no app running" and
        /// only then allocates a new group.
        /// </summary>
        private readonly Dictionary<Guid, DisplayView> _dictionaryViewsApp = new Dictionary<Guid, DisplayView>();

        /// <summary>
        /// Served through HtmlUrlOrContent until ReadHtmlContentAsync replaces it; it is kept if
        /// building the embedded page throws.
        /// </summary>
        private string _html = "<!DOCTYPE html><html><head><title>Error</title><script type='text/javascript'>window.onload=function(){alert();}</script></head><body onclick='alert()'><div>If you're reading this, something went wrong.</div></body></html>";

        /// <summary>
        /// Rebuilt on each ShowOtherViewsControl call from an embedded image with that group's
        /// Guid, then handed to the hub directly rather than as a control.
        /// </summary>
        private UniteImage _authBanner;

        private UniteImage _statusBanner;

        /// <summary>
        /// Created once in ShowQuickAccessControlIcon during Load; its view model only supplies the
        /// menu's event wiring and identifier.
        /// </summary>
        private UI.QuadeRiaQuickAccessControl _quickAccessControl;

        /// <summary>
        /// Created during Load; ShowOtherViewsControl and IncomingMessage read its view model, so
        /// both need Load to have run first.
        /// </summary>
        private UI.QuadeRiaQuickAccessIcon _quickAccessControlIcon;

        /// <summary>
        /// Holds the presentation control from the latest ShowOtherViewsControl call;
        /// IncomingMessage forwards remote commands to its view model.
        /// </summary>
        private UI.AppControl _appControl;

        /// <summary>
        /// Comes from the setup kernel and feeds every QuadeRiaResponse; if the kernel yields null,
        /// the earlier value stays.
        /// </summary>
        private ICommandSerializer _serializer;
        /// <summary>
        /// This and the three services below are set only by SetupServices inside Load, so they are
        /// null before Load runs.
        /// </summary>
        private ILoggingService _loggingService;
        private IMessagingService _messagingService;
        private IConfigurationService _configurationService;
        private IHubDisplayService _hubDisplayService;
        /// <summary>
        /// Its Id and Name tag every log entry, including those written from catch blocks.
        /// </summary>
        private ModuleInfo _moduleInfo;

        /// <summary>
        /// Fills only the module info, manifest and serializer; it loads no image or HTML and sends
        /// no message.
        /// </summary>
        public QuadeRiaHandlerModule()
        {
            SetupModuleAndManifest();
        }

        /// <summary>
        /// Host constructor: it must finish with the module image and page content ready, because
        /// it blocks on each async load.
        /// </summary>
        public QuadeRiaHandlerModule(IModuleRuntimeContext runtimeContext)
            : base(runtimeContext)
        {
            try
            {
                // Auto open and stay open makes the hub keep this feature running instead of
                // opening it on demand.
                FeatureModuleType = FeatureModuleType.AutoOpenAndStayOpen;

                // Prepare Module Manifest with Module Info
                SetupModuleAndManifest();

                // Waiting synchronously keeps the constructor non-async, so ModuleImage is set
                // before it returns; a failed load yields image data of null.
                Task<byte[]> imageLoadTask = GetModuleImageAsync();
                imageLoadTask.Wait();
                ModuleImage = new UniteImage { Data = imageLoadTask.Result };

                // Blocks until _html holds the inlined page, or keeps the fallback if reading
                // failed.
                ReadHtmlContentAsync().Wait();

                // Announces the module through the runtime's own sender, because _messagingService
                // is not created until Load.
                QuadeRiaResponse response = new QuadeRiaResponse(_serializer);
                RuntimeContext.MessageSender.TrySendMessage(response.ToMessage());
            }
            catch (Exception exception)
            {
                // Uses RuntimeContext.LogManager because _loggingService does not exist yet at
                // construction time.
                RuntimeContext.LogManager.LogException(_moduleInfo.Id, _moduleInfo.Name, "Error in constructor ", exception);
            }
        }

        /// <summary>
        /// Sets up the module and manifest.
        /// </summary>
        private void SetupModuleAndManifest()
        {
            // Each call builds a fresh kernel from NinjectConfig.Initialize, separate from the
            // runtime-aware kernel that SetupServices builds.
            IKernel kernel = NinjectConfig.Initialize();
            ISetupModuleService setupModuleService = kernel.Get<ISetupModuleService>();
            _moduleInfo = setupModuleService.GetInfo();
            _moduleManifest = setupModuleService.GetManifest();

            ICommandSerializer commandSerializer = kernel.Get<ICommandSerializer>();

            // The null check keeps any serializer already assigned from being replaced by null.
            if (commandSerializer != null)
            {
                _serializer = commandSerializer;
            }
        }

        /// <summary>
        /// Sets up the services.
        /// </summary>
        private void SetupServices()
        {
            // This kernel is registered with RuntimeContext, so these services can only be built
            // once the base has a runtime context, which is why this happens in Load.
            IKernel kernel = NinjectConfig.RegisterDependencies(RuntimeContext);

            _loggingService = kernel.Get<ILoggingService>();
            _messagingService = kernel.Get<IMessagingService>();
            _configurationService = kernel.Get<IConfigurationService>();
            _hubDisplayService = kernel.Get<IHubDisplayService>();
        }

        /// <summary>
        /// Prepare Readonly Module Image
        /// </summary>
        /// <returns></returns>
        private async Task<byte[]> GetModuleImageAsync()
        {
            try
            {
                // Specify a resource name in Images folder in Visual Studio solution Explorer, for example "MyModule.Images.my-module-icon.png" - file name of image is "my-module-icon.png".
                var resourceName = "ZalreDor.Images.menu-icon.png";

                // The resource name must be the namespace-qualified embedded name, with folder
                // separators written as dots, as in ZalreDor.Images.menu-icon.png.
                using (var ms = new MemoryStream())
                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
                {
                    // For a missing resource the stream is null, so ?. yields a null task;
                    // awaiting it throws, the catch logs it, and null is returned.
                    await stream?.CopyToAsync(ms);
                    return ms.ToArray();
                }
            }
            catch (Exception exception)
            {
                RuntimeContext.LogManager.LogException(_moduleInfo.Id, _moduleInfo.Name, "Error streaming Module Image", exception);
                return null;
            }
        }

        /// <summary>
        /// Function to read HTMLContent.html file and inject JavaScript dependencies for UI.
        /// </summary>
        /// <returns></returns>
        private async Task ReadHtmlContentAsync()
        {
            try
            {
                // Each asset is read one after another; any missing resource comes back as null
                // instead of throwing.
                var sitecss = await GetFileContentAsStringAsync("ZalreDor.ClientUI.Source.css.site.css");
                var QuadeRiaControlJS = await GetFileContentAsStringAsync("ZalreDor.ClientUI.Source.js.QuadeRiaControl.min.js");
                var JqueryJS = await GetFileContentAsStringAsync("ZalreDor.ClientUI.Source.js.jquery-3-3-1-min.js");

                var htmlContent = await GetFileContentAsStringAsync("ZalreDor.ClientUI.Source.HtmlContent.html");
                // Each placeholder is swapped for a whole file, for example {sitecss} for the full
                // text of site.css. A null replacement removes the placeholder, while a null page
                // throws into the catch and leaves _html unchanged.
                htmlContent = htmlContent.Replace("{sitecss}", sitecss)
                    .Replace("{QuadeRiaControlJS}", QuadeRiaControlJS)
                    .Replace("{JqueryJS}", JqueryJS);

                //Updates UI View
                _html = htmlContent;
            }
            catch (Exception exception)
            {
                RuntimeContext.LogManager.LogException(_moduleInfo.Id, _moduleInfo.Name, "Error reading HTML content", exception);
            }
        }

        /// <summary>
        /// Function to get file contents as a string.
        /// </summary>
        /// <param name="resource"></param>
        /// <returns></returns>
        private async Task<string> GetFileContentAsStringAsync(string resource)
        {
            try
            {
                // A missing resource gives a null stream, so the StreamReader constructor throws;
                // the catch logs the resource name and returns null.
                using (var sr = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(resource)))
                {
                    return await sr.ReadToEndAsync();
                }
            }
            catch (Exception exception)
            {
                RuntimeContext.LogManager.LogException(_moduleInfo.Id, _moduleInfo.Name, "Error streaming Module resource " + resource, exception);
                return null;
            }
        }

        /// <summary>
        /// Creates both Quick Access and Quick Access Icon controls, and configures them with their respective parameters.
        /// </summary>
        private void ShowQuickAccessControlIcon()
        {
            // Both the icon and the menu go on the first display listed; if there is none,
            // PhysicalDisplay is null.
            var primaryScreen = _hubDisplayService.AvailableDisplays.FirstOrDefault();
            // One Guid is shared by the icon, the menu and both allocation Tags, so callbacks
            // store views under the same key the view models later report.
            var identifierGuid = Guid.NewGuid();

            // The WPF controls must be built on the UI thread; Invoke blocks until that is done,
            // so both fields are set before the allocations below use them.
            CurrentUiDispatcher.Invoke(() =>
            {
                _quickAccessControlIcon = new UI.QuadeRiaQuickAccessIcon();
                // The debug log below records whether the view model was found before the handlers
                // are attached to it.
                var quickAccessIconViewModel = (QuadeRiaQuickAccessIconViewModel)_quickAccessControlIcon.DataContext;
                /* Debug for checking viewmodel exists with quickAccessIconViewModel view model */
                var message = "is";
                if (quickAccessIconViewModel != null)
                {
                    message += " not";
                }
                _loggingService.LogMessage(_moduleInfo.Id, LogLevel.Debug, _moduleInfo.Name, "in ShowQuickAccessControlIcon(), QuadeRiaQuickAccessIconViewModel " + message + " null.");
                /* End of debug line */
                quickAccessIconViewModel.ShowPresentationArea += OnAutoOpenQuickAccess;
                // This identifier comes back from the icon view model's events and is used to look
                // up the matching menu view.
                quickAccessIconViewModel.ControlIdentifier = identifierGuid;
            });

            CurrentUiDispatcher.Invoke(() =>
            {
                _quickAccessControl = new UI.QuadeRiaQuickAccessControl();
                var quickAccessViewModel = (QuadeRiaQuickAccessViewModel)_quickAccessControl.DataContext;
                // The menu's events map to allocating the presentation group, removing the menu's
                // own entry, and closing the menu on its display.
                quickAccessViewModel.AllocateChildControls += OnAllocateChildControls;
                quickAccessViewModel.Deallocated += OnDeAllocateViewQuickAccess;
                quickAccessViewModel.HideQuickAccess += OnHideQuickAccess;
                quickAccessViewModel.ControlIdentifier = identifierGuid;
            });

            // The icon and the menu get separate hub slots through their ViewTypes, but the same
            // Tag.
            var allocationInfoQuickAccessIcon = new HubAllocationInfo
            {
                PhysicalDisplay = primaryScreen,
                ModuleOwnerId = ModuleInfo.Id,
                ViewType = HubDisplayViewType.QuickAccessIcon,
                FriendlyName = "QuadeRia Quick Access Icon",
                Tag = identifierGuid
            };

            var allocationInfoQuickAccess = new HubAllocationInfo
            {
                PhysicalDisplay = primaryScreen,
                ModuleOwnerId = ModuleInfo.Id,
                ViewType = HubDisplayViewType.QuickAccessMenu,
                FriendlyName = "QuadeRia Quick Access",
                Tag = identifierGuid
            };

            try
            {
                // Allocation is asynchronous; the dictionaries hold these views only after the
                // callbacks run, not when these calls return.
                AllocateControl(_quickAccessControlIcon, allocationInfoQuickAccessIcon, AllocateCallBackQuickAccessIcon);
                AllocateControl(_quickAccessControl, allocationInfoQuickAccess, AllocateCallBackQuickAccess);
            }
            catch (Exception exception)
            {
                _loggingService.LogException(_moduleInfo.Id, _moduleInfo.Name, "Error Allocating Control ShowQuickAccessControl", exception);
            }
        }

        /// <summary>
        /// Shows child controls of Quick Access Control based on if any child are running.
        /// </summary>
        private void ShowChildControls()
        {
            // A presentation view still registered means an app group is already up, so a repeat
            // request does nothing.
            if (!_dictionaryViewsApp.Any())
            {
                //Asynchronously open iframe for authorization and status
                ShowOtherViewsControl();
            }
        }

        /// <summary>
        /// Allocates control and configures it.
        /// </summary>
        private void ShowOtherViewsControl()
        {
            // The presentation control and both banners all go on the first display listed.
            var availablePrimaryDisplay = _hubDisplayService.AvailableDisplays.FirstOrDefault();
            _loggingService.LogMessage(_moduleInfo.Id, LogLevel.Debug, _moduleInfo.Name, "in ShowOtherViewsControl(), looping through available displays.");
            // A new Guid for this group is shared by the app control and both banners, so one
            // deallocation event removes all three.
            var identifierGuid = Guid.NewGuid();

            CurrentUiDispatcher.Invoke(() =>
            {
                _appControl = new UI.AppControl();
                var appVm = (AppViewModel)_appControl.DataContext;
                appVm.DeallocateView += OnDeallocateViewApp;
                appVm.UpdateAuthorizationView += UpdateAuthorizationView;
                appVm.UpdateStatusView += UpdateStatusView;
                // Uses the icon control from ShowQuickAccessControlIcon, so this needs Load to
                // have run first.
                var quickAccessIconViewModel = (QuadeRiaQuickAccessIconViewModel)_quickAccessControlIcon.DataContext;
                appVm.AppTerminated += quickAccessIconViewModel.OnAppTerminated;
                appVm.DeallocateView += quickAccessIconViewModel.AppTerminatedHandler;
                appVm.ClosePresentationArea += quickAccessIconViewModel.AppTerminatedHandler;
                appVm.ControlIdentifier = identifierGuid;
                // Assigning null drops the close handlers attached for any earlier group, so
                // closing from the icon reaches only this group's app view model.
                quickAccessIconViewModel.ClosePresentationArea = null;
                quickAccessIconViewModel.ClosePresentationArea += (sender, eventArgs) =>
                {
                    // Closing from the icon runs the app's deallocate command, which raises
                    // DeallocateView and removes all three views through OnDeallocateViewApp.
                    appVm.DeallocateCommand.Execute(sender);
                };
                // Closing the presentation area also deallocates the app, auth and status views by
                // this group's Guid.
                appVm.ClosePresentationArea += OnDeAllocateViewAppControl;
                // Both banners are built inside the dispatcher call, so the fields are set before
                // the allocations below read them.
                _authBanner = BytesHelper.SetImageFromResource(identifierGuid, UniteImageType.Banner, "ZalreDor.Images.business-user.png", Assembly.GetExecutingAssembly());
                _statusBanner = BytesHelper.SetImageFromResource(identifierGuid, UniteImageType.Banner, "ZalreDor.Images.bluetooth-icon.png", Assembly.GetExecutingAssembly());
            });

            // The same Tag goes into all three allocation infos; the ViewTypes All, PermanentPin
            // and Slider choose each hub slot.
            var allocationInfoAppControl = new HubAllocationInfo
            {
                PhysicalDisplay = availablePrimaryDisplay,
                ModuleOwnerId = ModuleInfo.Id,
                ViewType = HubDisplayViewType.All,
                FriendlyName = "Presentation View",
                Tag = identifierGuid
            };
            var allocationInfoStatusControl = new HubAllocationInfo
            {
                PhysicalDisplay = availablePrimaryDisplay,
                ModuleOwnerId = ModuleInfo.Id,
                ViewType = HubDisplayViewType.PermanentPin,
                FriendlyName = "Status",
                Tag = identifierGuid
            };
            var allocationInfoAuthControl = new HubAllocationInfo
            {
                PhysicalDisplay = availablePrimaryDisplay,
                ModuleOwnerId = ModuleInfo.Id,
                ViewType = HubDisplayViewType.Slider,
                FriendlyName = "Authentication",
                Tag = identifierGuid
            };

            try
            {
                // Only the WPF control goes through AllocateControl; its callback adds it to
                // _dictionaryViewsApp.
                AllocateControl(_appControl, allocationInfoAppControl, AllocateCallBackAppControl);
                // Banner images are passed to the hub as UniteImage objects, not as a WPF
                // contract. Only FrameworkElements go through AllocateControl.
                _hubDisplayService.AllocateUiInHubDisplayAsync(_authBanner, allocationInfoAuthControl, AllocateCallBackAuth);
                _hubDisplayService.AllocateUiInHubDisplayAsync(_statusBanner, allocationInfoStatusControl, AllocateCallBackStatus);
            }
            catch (Exception exception)
            {
                _loggingService.LogException(_moduleInfo.Id, _moduleInfo.Name, "Error Allocating Controls in ShowOtherViewsControl", exception);
            }
        }

        /// <summary>
        /// Updates the user image.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void UpdateStatusView(object sender, EventArgs e)
        {
            // The default Guid is only a placeholder, because UpdateImageControl sets the image Id
            // to the event's identifier before updating.
            var image = BytesHelper.SetImageFromResource(default(Guid), UniteImageType.Banner, "ZalreDor.Images.business-user.png", Assembly.GetExecutingAssembly());
            UpdateImageControl(_dictionaryViewStatus, image, e);
        }

        /// <summary>
        /// Updates the clock image for button.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void UpdateAuthorizationView(object sender, EventArgs e)
        {
            // The placeholder Id is replaced with the event's identifier in UpdateImageControl,
            // the same as in UpdateStatusView.
            var image = BytesHelper.SetImageFromResource(default(Guid), UniteImageType.Banner, "ZalreDor.Images.bluetooth-icon.png", Assembly.GetExecutingAssembly());
            UpdateImageControl(_dictionaryViewsAuth, image, e);
        }

        /// <summary>
        /// Configures and Allocates UI Control into HUB.
        /// </summary>
        /// <param name="userControl">User control.</param>
        /// <param name="allocationInfo">Allocation info.</param>
        /// <param name="callBack">Call back.</param>
        private void AllocateControl(FrameworkElement userControl, HubAllocationInfo allocationInfo, Action<HubAllocationResult> callBack)
        {
            _loggingService.LogMessage(_moduleInfo.Id, LogLevel.Info, _moduleInfo.Name, "Allocation as ModuleProxyImplementation.ModuleProxyRemote " + userControl.GetType());
            // The base class's CreateContract wraps the element, and that contract, not the
            // element itself, is handed to the hub along with the caller's callback.
            var marshalNativeHandleContract = CreateContract(userControl);
            _hubDisplayService.AllocateUiInHubDisplayAsync(marshalNativeHandleContract, allocationInfo, callBack, null, false, false);
        }

        /// <summary>
        /// Deallocates the meeting screen.
        /// </summary>
        private void OnDeallocateViewApp(object sender, EventArgs eventArgs)
        {
            // Each dictionary is handled in its own call with its own try, so a missing entry in
            // one does not stop removal from the others.
            DeAllocateUserControl(_dictionaryViewsApp, eventArgs);
            DeAllocateUserControl(_dictionaryViewsAuth, eventArgs);
            DeAllocateUserControl(_dictionaryViewStatus, eventArgs);
        }

        /// <summary>
        /// Deallocates the quick access/icon screen.
        /// </summary>
        private void OnDeAllocateViewQuickAccess(object sender, EventArgs eventArgs)
        {
            // Only the menu entry is removed; the icon view stays allocated.
            DeAllocateUserControl(_dictionaryQuickAccess, eventArgs);
        }

        /// <summary>
        /// Deallocates all HubControls on AppControl Close.
        /// </summary>
        private void OnDeAllocateViewAppControl(object sender, EventArgs eventArgs)
        {
            //DeAllocate AppControl, Auth and Status
            DeAllocateUserControl(_dictionaryViewsApp, eventArgs);
            DeAllocateUserControl(_dictionaryViewsAuth, eventArgs);
            DeAllocateUserControl(_dictionaryViewStatus, eventArgs);
        }

        /// <summary>
        /// Deallocates user control from hub.
        /// </summary>
        /// <param name="dictionary">Dictionary.</param>
        /// <param name="eventArgs">Event arguments.</param>
        private void DeAllocateUserControl(Dictionary<Guid, DisplayView> dictionary, EventArgs eventArgs)
        {
            try
            {
                // Events that carry anything other than QuadeRiaEventArgs have no Guid to look up,
                // so they are ignored.
                if (eventArgs is QuadeRiaEventArgs quadeRiaEventArgs)
                {
                    // The indexer throws KeyNotFoundException for an unknown identifier; the catch
                    // logs it and leaves the dictionary unchanged.
                    var oldView = dictionary[quadeRiaEventArgs.ControlIdentifier];
                    if (oldView != null)
                    {
                        // Deallocation is only requested here, with an empty callback, and the
                        // entry is removed at once, so a second event for the same Guid lands in
                        // the catch.
                        _hubDisplayService.DeallocateUiFromHubDisplayAsync(oldView, allocationResult =>
                        {
                        });
                        dictionary.Remove(quadeRiaEventArgs.ControlIdentifier);
                    }
                }
            }
            catch (Exception exception)
            {
                _loggingService.LogException(_moduleInfo.Id, _moduleInfo.Name, "Error deallocating", exception);
            }
        }

        /// <summary>
        /// Updates User own image.
        /// </summary>
        /// <param name="dictionary">Dictionary.</param>
        /// <param name="image">Image.</param>
        /// <param name="eventArgs">Event arguments.</param>
        private void UpdateImageControl(Dictionary<Guid, DisplayView> dictionary, UniteImage image, EventArgs eventArgs)
        {
            try
            {
                if (eventArgs is QuadeRiaEventArgs quadeRiaEventArgs)
                {
                    // An unknown identifier throws here and is logged before the image is changed.
                    var oldView = dictionary[quadeRiaEventArgs.ControlIdentifier];

                    // The image takes the group's identifier so the hub ties the update to that
                    // group's view.
                    image.Id = quadeRiaEventArgs.ControlIdentifier;
                    if (oldView != null)
                    {
                        _hubDisplayService.UpdateUiImage(image, oldView, allocationResult =>
                        {
                        });
                    }
                }
            }
            catch (Exception exception)
            {
                _loggingService.LogException(_moduleInfo.Id, _moduleInfo.Name, "Error Update Image Control", exception);
            }
        }

        /// <summary>
        /// Allocates user control to hub.
        /// </summary>
        /// <param name="dictionary">Dictionary.</param>
        /// <param name="hubAllocationResult">Hub allocation result.</param>
        private void AllocateUserControl(Dictionary<Guid, DisplayView> dictionary, HubAllocationResult hubAllocationResult)
        {
            try
            {
                // Logs the outcome and view Id for every callback, before any check on the result.
                _loggingService.LogMessage(_moduleInfo.Id, LogLevel.Debug, _moduleInfo.Name, "AllocateUserControl was -> " + hubAllocationResult.Success + " UI" + hubAllocationResult.AllocatedView.Id);

                // Only successful allocations that carry a Tag are recorded; anything else is
                // dropped without a dictionary change.
                if (hubAllocationResult.Success && hubAllocationResult.AllocatedView.HubAllocationInfo != null && hubAllocationResult.AllocatedView.HubAllocationInfo.Tag != null)
                {
                    // The Tag was set to the group Guid in the allocation info, so converting it
                    // to a string and parsing it back recovers the dictionary key.
                    Guid.TryParse(hubAllocationResult.AllocatedView.HubAllocationInfo.Tag.ToString(), out var id);

                    //Add control
                    if (!dictionary.ContainsKey(id))
                    {
                        dictionary.Add(id, hubAllocationResult.AllocatedView);
                    }
                }
            }
            catch (Exception exception)
            {
                _loggingService.LogException(_moduleInfo.Id, _moduleInfo.Name, "Error Allocating Control", exception);
            }
        }

        #region Callback AllocationResult

        /// <summary>
        /// Result Callback when Allocating Application Control.
        /// </summary>
        /// <param name="hubAllocationResult">Hub allocation result.</param>
        public void AllocateCallBackAppControl(HubAllocationResult hubAllocationResult)
        {
            // Each callback below only chooses which dictionary the allocation result is recorded
            // in.
            AllocateUserControl(_dictionaryViewsApp, hubAllocationResult);
        }

        /// <summary>
        /// Result Callback when Allocating Auth Control.
        /// </summary>
        /// <param name="hubAllocationResult">Hub allocation result.</param>
        public void AllocateCallBackAuth(HubAllocationResult hubAllocationResult)
        {
            AllocateUserControl(_dictionaryViewsAuth, hubAllocationResult);
        }

        /// <summary>
        /// Result Callback when Allocating Status Control.
        /// </summary>
        /// <param name="hubAllocationResult">Hub allocation result.</param>
        public void AllocateCallBackStatus(HubAllocationResult hubAllocationResult)
        {
            AllocateUserControl(_dictionaryViewStatus, hubAllocationResult);
        }

        /// <summary>
        /// Result Callback when Allocating Quick Access Control.
        /// </summary>
        /// <param name="hubAllocationResult">Hub allocation result.</param>
        public void AllocateCallBackQuickAccess(HubAllocationResult hubAllocationResult)
        {
            AllocateUserControl(_dictionaryQuickAccess, hubAllocationResult);
        }

        /// <summary>
        /// Result Callback when Allocating Quick Access Icon Control.
        /// </summary>
        public void AllocateCallBackQuickAccessIcon(HubAllocationResult hubAllocationResult)
        {
            AllocateUserControl(_dictionaryQuickAccessIcon, hubAllocationResult);
        }

        #endregion

        #region Event Functions

        /// <summary>
        /// Allocate Child Controls based on event triggered in QuickAccessControl
        /// </summary>
        private void OnAllocateChildControls(object sender, EventArgs eventArgs)
        {
            // Raised by the quick access menu's view model; ShowChildControls decides whether a
            // new group is needed.
            ShowChildControls();
        }

        /// <summary>
        /// Allocate Child Controls and closes main menu.
        /// </summary>
        private void OnAutoOpenQuickAccess(object sender, EventArgs e)
        {
            // The cast throws if the sender is not an IParametersUserControl; this handler has no
            // try, so such an exception reaches the caller.
            var parameterControl = (IParametersUserControl)sender;
            if (parameterControl != null)
            {
                // Allocate Child Controls if it is not running
                if (!_dictionaryViewsApp.Any())
                {
                    ShowChildControls();
                }

                //Close QuickAccess Menu
                var quickAccessView = _dictionaryQuickAccess[parameterControl.ControlIdentifier];

                if (quickAccessView != null)
                {
                    // Closes the menu on the display it was allocated to.
                    _hubDisplayService.CloseMenu(quickAccessView.HubAllocationInfo.PhysicalDisplay.Id);
                }
            }
        }

        /// <summary>
        /// Closes QuickAccess Menu
        /// </summary>
        private void OnHideQuickAccess(object sender, EventArgs e)
        {
            // The menu's view model raises this event with itself as sender; its identifier is the
            // key for the menu view.
            var quickAccessViewModel = (QuadeRiaQuickAccessViewModel)sender;
            if (sender is QuadeRiaQuickAccessViewModel)
            {
                var quickAccessView = _dictionaryQuickAccess[quickAccessViewModel.ControlIdentifier];

                if (quickAccessView != null)
                {
                    _hubDisplayService.CloseMenu(quickAccessView.HubAllocationInfo.PhysicalDisplay.Id);
                }
            }
        }

        #endregion

        #region Hub Feature Functions
        /// <inheritdoc />
        public override string HtmlUrlOrContent => _html;
        /// <inheritdoc />
        public override bool OkToSleepDisplay()
        {
            // Always lets the hub put the display to sleep.
            return true;
        }

        /// <inheritdoc />
        public override ModuleManifest ModuleManifest
        {
            get
            {
                return _moduleManifest;
            }
        }

        /// <inheritdoc />
        public override ModuleInfo ModuleInfo
        {
            get
            {
                return _moduleInfo;
            }
        }

        /// <inheritdoc />
        public override Dispatcher CurrentUiDispatcher { get; set; }

        /// <inheritdoc />
        public override void Load()
        {
            // Initialize services
            SetupServices();

            // Services are created first because ShowQuickAccessControlIcon uses the display and
            // logging services.
            _loggingService.LogMessage(_moduleInfo.Id, LogLevel.Debug, _moduleInfo.Name, "QuadeRiaHandlerModule.OnLoad");

            ShowQuickAccessControlIcon();
        }

        /// <inheritdoc />
        public override void Unload()
        {
            // Only logs; views allocated by this module are not released here.
            _loggingService.LogMessage(_moduleInfo.Id, LogLevel.Debug, _moduleInfo.Name, "QuadeRiaHandlerModule.UnLoad");
        }

        /// <inheritdoc />
        public override void SessionKeyChanged(KeyValuePair sessionKey)
        {
            // This and the other session, user and hub callbacks below only write a debug log
            // entry.
            _loggingService.LogMessage(_moduleInfo.Id, LogLevel.Debug, _moduleInfo.Name, "QuadeRiaHandlerModule.SessionKeyChanged");
        }

        /// <inheritdoc />
        public override void UserConnected(UserInfo userInfo)
        {
            _loggingService.LogMessage(_moduleInfo.Id, LogLevel.Debug, _moduleInfo.Name, "QuadeRiaHandlerModule.UserConnected");
        }

        /// <inheritdoc />
        public override void UserInfoChanged(UserInfo userInfo)
        {
            _loggingService.LogMessage(_moduleInfo.Id, LogLevel.Debug, _moduleInfo.Name, "QuadeRiaHandlerModule.UserInfoChanged");
        }

        /// <inheritdoc />
        public override void UserDisconnected(UserInfo userInfo)
        {
            _loggingService.LogMessage(_moduleInfo.Id, LogLevel.Debug, _moduleInfo.Name, "QuadeRiaHandlerModule.UserDisconnected");
        }

        /// <inheritdoc />
        public override void HubConnected(HubInfo hubInfo)
        {
            _loggingService.LogMessage(_moduleInfo.Id, LogLevel.Debug, _moduleInfo.Name, "QuadeRiaHandlerModule.HubConnected");
        }

        /// <inheritdoc />
        public override void HubInfoChanged(HubInfo hubInfo)
        {
            _loggingService.LogMessage(_moduleInfo.Id, LogLevel.Debug, _moduleInfo.Name, "QuadeRiaHandlerModule.HubInfoChanged");
        }

        /// <inheritdoc />
        public override void HubDisconnected(HubInfo hubInfo)
        {
            _loggingService.LogMessage(_moduleInfo.Id, LogLevel.Debug, _moduleInfo.Name, "QuadeRiaHandlerModule.HubDisconnected");
        }

        /// <inheritdoc />
        public override void IncomingMessage(Intel.Unite.Common.Command.Message message)
        {
            // Null data is logged as "No message data"; otherwise the raw UTF-8 text is logged.
            _loggingService.LogMessage(_moduleInfo.Id, LogLevel.Debug, _moduleInfo.Name, message.Data == null ? "No message data" : Encoding.UTF8.GetString(message.Data));
            try
            {
                // Decoding null data throws here, and the catch below logs it.
                var messageString = Encoding.UTF8.GetString(message.Data);
                // Only data type 1 is handled; other types are logged above and otherwise ignored.
                if (message.DataType == 1)
                {
                    // The reply carries the raw incoming text, not the parsed command.
                    QuadeRiaResponse response = new QuadeRiaResponse(_serializer) { MessageProperty = messageString };

                    // The JSON must hold MessageProperty. For example {"MessageProperty":"open"}
                    // toasts "open" and launches the app.
                    var jsonMessage = JsonConvert.DeserializeObject<JsonMessageObject>(messageString);

                    var messageText = jsonMessage.MessageProperty;

                    // The reply is sent before the toast and UI dispatch, so it goes out even if
                    // the dispatch throws.
                    _messagingService.TrySendMessage(response.ToMessage());

                    //Send a Toast message, to trigger other Modules for local apps on HUB.
                    _hubDisplayService.TryShowToastMessage(messageText, 15);

                    //Trigger event in UI to open application from Client Phone
                    CurrentUiDispatcher.Invoke(() =>
                    {
                        // The match is exact and case-sensitive; an exception inside Invoke is
                        // rethrown to this method and caught below.
                        if (messageText.Equals("open"))
                        {
                            _loggingService.LogMessage(_moduleInfo.Id, LogLevel.Debug, _moduleInfo.Name, "calling _quickAccessControlIcon.LaunchApp()");
                            var quickAccessIconViewModel = (QuadeRiaQuickAccessIconViewModel)_quickAccessControlIcon.DataContext;
                            // Uses the icon control from Load; LaunchApp runs on the UI thread
                            // through this dispatch.
                            quickAccessIconViewModel.LaunchApp();
                        }
                        else if (QuadeRiaMessage.FromString(messageText) != QuadeRiaMessage.RemoteMessage.Unknown)
                        {
                            // Sending a remote command needs an app control from an earlier
                            // ShowOtherViewsControl call.
                            var remoteMessage = QuadeRiaMessage.FromString(messageText);
                            ((AppViewModel)_appControl.DataContext).SendMessage(remoteMessage);
                        }
                        else
                        {
                            //Error handling for Unknown Message from Client like Unknown and null.
                            _loggingService.LogMessage(_moduleInfo.Id, LogLevel.Error, _moduleInfo.Name, "Error: received unknown message from client: " + messageText);
                        }
                    });
                }
            }
            catch (Exception exception)
            {
                // Logs the message and stack trace in the text and also passes the exception
                // itself.
                _loggingService.LogException(_moduleInfo.Id, _moduleInfo.Name, "Error in incoming message: " + exception.Message + Environment.NewLine + exception.StackTrace, exception);
            }
        }
        #endregion
    }
}
