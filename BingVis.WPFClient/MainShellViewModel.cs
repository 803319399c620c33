namespace BingVis.WPFClient {
    /// <summary>
    /// The main shell's DataContext. MainShell.xaml binds nothing yet, so it has no members.
    /// </summary>
    public class MainShellViewModel {
    }
}
