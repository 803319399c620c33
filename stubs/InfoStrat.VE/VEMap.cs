// Stand-in for the InfoStrat.VE map control, which is not to be had here: a plain WPF control
// named VEMap that draws no map, so MainShell.xaml builds and its window opens.
using System.Windows.Controls;

namespace InfoStrat.VE
{
    public class VEMap : Control
    {
    }
}
