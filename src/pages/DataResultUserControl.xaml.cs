using System;
using System.Windows.Controls;
using DazzleUI2.Demo.util;

namespace DazzleUI2.Demo.pages
{
    /// <summary>
    /// DataResultUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class DataResultUserControl : UserControl
    {
        public DataResultUserControl(EditWindow editWindow, StackPanel stackPanel, DataResult dr, int index)
        {
            InitializeComponent();
            throw new NotImplementedException();
        }
    }
}
