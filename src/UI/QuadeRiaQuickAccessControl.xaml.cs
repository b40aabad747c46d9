using ZalreDor.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZalreDor.UI
{
    /// <summary>
    /// The hub's quick-access menu: each button raises one of its view model's events.
    /// </summary>
    public partial class QuadeRiaQuickAccessControl : UserControl
    {
        private readonly QuadeRiaQuickAccessViewModel _viewModel = new QuadeRiaQuickAccessViewModel();

        public QuadeRiaQuickAccessControl()
        {
            InitializeComponent();
            DataContext = _viewModel;
        }

        private void OnOpenPresentation(object sender, RoutedEventArgs e)
        {
            Raise(_viewModel.AllocateChildControls);
        }

        private void OnHideMenu(object sender, RoutedEventArgs e)
        {
            Raise(_viewModel.HideQuickAccess);
        }

        private void OnRemoveMenu(object sender, RoutedEventArgs e)
        {
            Raise(_viewModel.Deallocated);
        }

        /// <summary>
        /// The module's handlers take the view model as sender and its Guid from the arguments.
        /// </summary>
        private void Raise(EventHandler handler)
        {
            handler?.Invoke(_viewModel, new QuadeRiaEventArgs { ControlIdentifier = _viewModel.ControlIdentifier });
        }
    }
}
