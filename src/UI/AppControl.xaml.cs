using ZalreDor.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace ZalreDor.UI
{
    /// <summary>
    /// The presentation view: the application's window is put over ApplicationArea.
    /// </summary>
    public partial class AppControl : UserControl
    {
        private readonly AppViewModel _viewModel = new AppViewModel();

        public AppControl()
        {
            InitializeComponent();
            DataContext = _viewModel;
        }

        /// <summary>
        /// Once shown, hands the view model the view's window and the area's place in it, in pixels.
        /// </summary>
        private async void OnLoaded(object sender, RoutedEventArgs e)
        {
            Loaded -= OnLoaded;
            var source = (HwndSource)PresentationSource.FromVisual(ApplicationArea);
            var toPixels = source.CompositionTarget.TransformToDevice;
            var topLeft = toPixels.Transform(ApplicationArea.TransformToAncestor(source.RootVisual).Transform(new Point(0, 0)));
            var size = toPixels.Transform(new Vector(ApplicationArea.ActualWidth, ApplicationArea.ActualHeight));
            await _viewModel.ShowApplicationAsync(source.Handle, (int)topLeft.X, (int)topLeft.Y, (int)size.X, (int)size.Y);
        }
    }
}
