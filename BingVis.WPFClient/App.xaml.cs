using System.Windows;

namespace BingVis.WPFClient {
    /// <summary>
    /// The program's start: it opens the main shell.
    /// </summary>
    public partial class App : Application {
        protected override void OnStartup(StartupEventArgs e) {
            base.OnStartup(e);
            new MainShell().Show();
        }
    }
}
