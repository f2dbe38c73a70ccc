using System.Windows.Controls;

namespace DazzleUI2.Demo.pages
{
    /// <summary>
    /// RealTimePage.xaml 的交互逻辑
    /// </summary>
    public partial class RealTimePage : Page
    {
        public RealTimePage()
        {
            InitializeComponent();
        }
    }
}
