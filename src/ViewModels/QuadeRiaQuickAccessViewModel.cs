using ZalreDor.Interfaces;
using System;

namespace ZalreDor.ViewModels
{
    /// <summary>
    /// Primary view model for the QuadeRia Quick Access feature.
    /// </summary>
    public class QuadeRiaQuickAccessViewModel : IParametersUserControl
    {
        /// <summary>
        /// Initializes a new <see cref="QuadeRiaQuickAccessViewModel"/>.
        /// </summary>
        public QuadeRiaQuickAccessViewModel()
        {
        }

        #region Events

        /// <summary>
        /// Exposed Event for Allocation
        /// </summary>
        public EventHandler AllocateChildControls;

        /// <summary>
        /// Exposed Event for Deallocation
        /// </summary>
        public EventHandler Deallocated;

        /// <summary>
        /// Event for Deallocation on exit of Quick Access Page
        /// </summary>
        public EventHandler HideQuickAccess;

        #endregion Events

        #region IParametersUserControl

        /// <summary>
        /// This is the identifier attribute of the ParametersUserControl.
        /// </summary>
        public Guid ControlIdentifier { get; set; }
        #endregion IParametersUserControl
    }
}
