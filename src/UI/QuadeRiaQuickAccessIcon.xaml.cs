using ZalreDor.ViewModels;
using System.Windows.Controls;

namespace ZalreDor.UI
{
    /// <summary>
    /// The hub's quick-access icon: launches and stops the application.
    /// </summary>
    public partial class QuadeRiaQuickAccessIcon : UserControl
    {
        public QuadeRiaQuickAccessIcon()
        {
            InitializeComponent();
            DataContext = new QuadeRiaQuickAccessIconViewModel();
        }
    }
}
