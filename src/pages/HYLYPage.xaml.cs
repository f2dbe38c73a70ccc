using System.Windows.Controls;

namespace DazzleUI2.Demo.pages
{
    /// <summary>
    /// HYLYPage.xaml 的交互逻辑
    /// </summary>
    public partial class HYLYPage : Page
    {
        public HYLYPage()
        {
            InitializeComponent();
        }
    }
}
