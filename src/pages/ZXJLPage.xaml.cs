using System.Windows;
using System.Windows.Controls;

namespace DazzleUI2.Demo.pages
{
    /// <summary>
    /// ZXJLPage.xaml 的交互逻辑
    /// </summary>
    public partial class ZXJLPage : Page
    {
        public ZXJLPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads the records again each time the tab or the history window shows the page.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            dataGrid.ItemsSource = UIShell.WpfShellPlugin.OperateSaveFile.readLog();
        }
    }
}
