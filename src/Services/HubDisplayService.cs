/*
 * Adapts the platform's IHubDisplayManager to IHubDisplayService. Every member forwards its
 * arguments unchanged to the manager given at construction and returns whatever that manager
 * returns. It adds no state, checks or threading of its own, so callbacks run wherever the manager
 * invokes them. Any exception from the manager reaches the caller.
 */
using ZalreDor.Interfaces;
using Intel.Unite.Common.Display;
using Intel.Unite.Common.Display.Hub;
using Intel.Unite.Common.Module.Common;
using System;
using System.Collections.ObjectModel;

namespace ZalreDor.Services
{
    public class HubDisplayService : IHubDisplayService
    {
        private IHubDisplayManager _hubDisplayManager;

        /// <summary>
        /// The manager is stored without a null check, so a null shows up only as a
        /// NullReferenceException on the first call.
        /// </summary>
        public HubDisplayService(IHubDisplayManager hubDisplayManager)
        {
            _hubDisplayManager = hubDisplayManager;
        }

        /// <summary>
        /// Each read returns the manager's collection; nothing is cached here.
        /// </summary>
        public Collection<PhysicalDisplay> AvailableDisplays
        {
            get
            {
                return _hubDisplayManager.AvailableDisplays;
            }
        }

        public void AllocateUiInHubDisplayAsync(UniteImage image, HubAllocationInfo hubAllocationInfo, Action<HubAllocationResult> allocateCallback)
        {
            _hubDisplayManager.AllocateUiInHubDisplayAsync(image, hubAllocationInfo, allocateCallback);
        }

        /// <summary>
        /// The optional screenshot delegate and annotation flags pass through as given, including
        /// their defaults of null and false.
        /// </summary>
        public void AllocateUiInHubDisplayAsync(MarshalNativeHandleContract uiElement, HubAllocationInfo hubAllocationInfo, Action<HubAllocationResult> allocateCallback, GetScreenShot getScreenShotDelegate = null, bool createAnnotationWindow = false, bool allowRemoteAnnotations = false)
        {
            _hubDisplayManager.AllocateUiInHubDisplayAsync(uiElement, hubAllocationInfo, allocateCallback, getScreenShotDelegate, createAnnotationWindow, allowRemoteAnnotations);
        }

        public void DeallocateUiFromHubDisplayAsync(DisplayView allocatedDisplayView, Action<HubAllocationResult> deallocateCallback)
        {
            _hubDisplayManager.DeallocateUiFromHubDisplayAsync(allocatedDisplayView, deallocateCallback);
        }

        public void UpdateUiImage(UniteImage image, DisplayView displayView, Action<HubAllocationResult> allocateCallback)
        {
            _hubDisplayManager.UpdateUiImage(image, displayView, allocateCallback);
        }

        public void CloseMenu(Guid physicalDisplayId)
        {
            _hubDisplayManager.CloseMenu(physicalDisplayId);
        }

        public bool TryShowToastMessage(string text, int visibilityTime)
        {
            return _hubDisplayManager.TryShowToastMessage(text, visibilityTime);
        }
    }
}
