// Stand-in for the hub SDK's display types (Intel.Unite.Common.Display and .Display.Hub): the hub's
// screens, the views a module places on them, and the display manager that places them.
using Intel.Unite.Common.Module.Common;
using System;
using System.Collections.ObjectModel;

namespace Intel.Unite.Common.Display
{
    public enum UniteImageType { Banner }

    public class UniteImage
    {
        public Guid Id { get; set; }
        public UniteImageType ImageType { get; set; }
        public byte[] Data { get; set; }
    }

    /// <summary>
    /// A screen of the hub.
    /// </summary>
    public class PhysicalDisplay
    {
        public Guid Id { get; set; }
    }

    /// <summary>
    /// A view that the hub has placed, with the allocation request it was placed for.
    /// </summary>
    public class DisplayView
    {
        public Guid Id { get; set; }
        public Hub.HubAllocationInfo HubAllocationInfo { get; set; }
    }
}

namespace Intel.Unite.Common.Display.Hub
{
    public enum HubDisplayViewType { All, QuickAccessIcon, QuickAccessMenu, PermanentPin, Slider }

    public class HubAllocationInfo
    {
        public PhysicalDisplay PhysicalDisplay { get; set; }
        public Guid ModuleOwnerId { get; set; }
        public HubDisplayViewType ViewType { get; set; }
        public string FriendlyName { get; set; }
        /// <summary>
        /// The module's own value, handed back on the allocated view.
        /// </summary>
        public object Tag { get; set; }
    }

    public class HubAllocationResult
    {
        public bool Success { get; set; }
        public DisplayView AllocatedView { get; set; }
    }

    /// <summary>
    /// Gives the hub a picture of a view, as image bytes.
    /// </summary>
    public delegate byte[] GetScreenShot();

    public interface IHubDisplayManager
    {
        Collection<PhysicalDisplay> AvailableDisplays { get; }
        void AllocateUiInHubDisplayAsync(UniteImage image, HubAllocationInfo hubAllocationInfo, Action<HubAllocationResult> allocateCallback);
        void AllocateUiInHubDisplayAsync(MarshalNativeHandleContract uiElement, HubAllocationInfo hubAllocationInfo, Action<HubAllocationResult> allocateCallback, GetScreenShot getScreenShotDelegate, bool createAnnotationWindow, bool allowRemoteAnnotations);
        void DeallocateUiFromHubDisplayAsync(DisplayView allocatedDisplayView, Action<HubAllocationResult> deallocateCallback);
        void UpdateUiImage(UniteImage image, DisplayView displayView, Action<HubAllocationResult> allocateCallback);
        void CloseMenu(Guid physicalDisplayId);
        bool TryShowToastMessage(string text, int visibilityTime);
    }
}
