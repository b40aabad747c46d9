/*
 * Abstracts the hub display manager so callers can be handed a substitute; HubDisplayService
 * implements it by passing every call straight through. The allocate, deallocate and update calls
 * report their outcome through a HubAllocationResult callback rather than a return value.
 */
using Intel.Unite.Common.Display;
using Intel.Unite.Common.Display.Hub;
using Intel.Unite.Common.Module.Common;
using System;
using System.Collections.ObjectModel;

namespace ZalreDor.Interfaces
{
    public interface IHubDisplayService
    {
        Collection<PhysicalDisplay> AvailableDisplays { get; }
        void AllocateUiInHubDisplayAsync(UniteImage image, HubAllocationInfo hubAllocationInfo, Action<HubAllocationResult> allocateCallback);
        /// <summary>
        /// The screenshot delegate and both annotation flags are optional and default to null and
        /// false.
        /// </summary>
        void AllocateUiInHubDisplayAsync(MarshalNativeHandleContract uiElement, HubAllocationInfo hubAllocationInfo, Action<HubAllocationResult> allocateCallback, GetScreenShot getScreenShotDelegate = null, bool createAnnotationWindow = false, bool allowRemoteAnnotations = false);
        void DeallocateUiFromHubDisplayAsync(DisplayView allocatedDisplayView, Action<HubAllocationResult> deallocateCallback);
        void UpdateUiImage(UniteImage image, DisplayView displayView, Action<HubAllocationResult> allocateCallback);
        void CloseMenu(Guid physicalDisplayId);
        bool TryShowToastMessage(string text, int visibilityTime);
    }
}
