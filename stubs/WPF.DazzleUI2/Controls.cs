// Stand-in for the WPF.DazzleUI2 skin library, which no package registry serves. The program
// uses only these three controls by name; they are the plain WPF controls, without the skin.
using System.Windows;
using System.Windows.Controls;

namespace WPF.DazzleUI2.Controls
{
    public class DazzleWindow : Window
    {
    }

    public class DazzleTabItem : TabItem
    {
    }

    public class DazzleButton : Button
    {
    }
}
