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
    }
}
