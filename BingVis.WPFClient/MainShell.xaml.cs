/*
 * Builds the window from its XAML, then gives it a new view model for data binding.
 */
using System.Windows;

namespace BingVis.WPFClient {
    public partial class MainShell : Window {
        public MainShell() {
            InitializeComponent();
            this.DataContext = new MainShellViewModel();
        }
    }
}
