/*
 * Code-behind for a window that only loads its XAML layout.
 */
using System.Windows;

namespace DazzleUI2.Demo
{
    /// <summary>
    /// HistoryWindow.xaml 的交互逻辑
    /// </summary>
    public partial class HistoryWindow : Window
    {
        public HistoryWindow()
        {
            InitializeComponent();
        }
    }
}
