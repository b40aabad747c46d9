// Stand-in for the hub's display manager: one display, views allocated and deallocated at once
// through the callbacks, and everything it would show printed to the console.
using Intel.Unite.Common.Display;
using Intel.Unite.Common.Display.Hub;
using Intel.Unite.Common.Module.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace HubStandIn
{
    public class StandInDisplayManager : IHubDisplayManager
    {
        public Collection<PhysicalDisplay> AvailableDisplays { get; } = new Collection<PhysicalDisplay> { new PhysicalDisplay { Id = Guid.NewGuid() } };

        public List<DisplayView> AllocatedViews { get; } = new List<DisplayView>();

        public void AllocateUiInHubDisplayAsync(UniteImage image, HubAllocationInfo hubAllocationInfo, Action<HubAllocationResult> allocateCallback)
        {
            Allocate("image of " + image.Data.Length + " bytes", hubAllocationInfo, allocateCallback);
        }

        public void AllocateUiInHubDisplayAsync(MarshalNativeHandleContract uiElement, HubAllocationInfo hubAllocationInfo, Action<HubAllocationResult> allocateCallback, GetScreenShot getScreenShotDelegate, bool createAnnotationWindow, bool allowRemoteAnnotations)
        {
            // The element, screenshot delegate and annotation flags are ignored in this stub,
            // which only records the allocation info and calls back, whereas the hub shows the
            // given element on its display.
            Allocate("control", hubAllocationInfo, allocateCallback);
        }

        public void DeallocateUiFromHubDisplayAsync(DisplayView allocatedDisplayView, Action<HubAllocationResult> deallocateCallback)
        {
            bool removed = AllocatedViews.Remove(allocatedDisplayView);
            Console.WriteLine("hub: deallocated {0} '{1}': {2}", allocatedDisplayView.HubAllocationInfo.ViewType, allocatedDisplayView.HubAllocationInfo.FriendlyName, removed);
            deallocateCallback(new HubAllocationResult { Success = removed, AllocatedView = allocatedDisplayView });
        }

        public void UpdateUiImage(UniteImage image, DisplayView displayView, Action<HubAllocationResult> allocateCallback)
        {
            bool known = AllocatedViews.Contains(displayView);
            Console.WriteLine("hub: image of {0} bytes on {1} '{2}': {3}", image.Data.Length, displayView.HubAllocationInfo.ViewType, displayView.HubAllocationInfo.FriendlyName, known);
            allocateCallback(new HubAllocationResult { Success = known, AllocatedView = displayView });
        }

        public void CloseMenu(Guid physicalDisplayId)
        {
            // This stub only prints, while the hub closes the menu on that display.
            Console.WriteLine("hub: menu closed on display {0}", physicalDisplayId);
        }

        public bool TryShowToastMessage(string text, int visibilityTime)
        {
            Console.WriteLine("hub: toast '{0}', visible {1}", text, visibilityTime);
            return true;
        }

        private void Allocate(string what, HubAllocationInfo hubAllocationInfo, Action<HubAllocationResult> allocateCallback)
        {
            var view = new DisplayView { Id = Guid.NewGuid(), HubAllocationInfo = hubAllocationInfo };
            AllocatedViews.Add(view);
            Console.WriteLine("hub: allocated {0} '{1}' ({2}) as view {3}", hubAllocationInfo.ViewType, hubAllocationInfo.FriendlyName, what, view.Id);
            allocateCallback(new HubAllocationResult { Success = true, AllocatedView = view });
        }
    }
}
