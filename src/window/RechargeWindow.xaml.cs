/*
 * Dialog that submits a recharge card number for the registered code and shows the server's answer
 * in msgTBox. Unlike registration, it writes nothing to settings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Util;

namespace DazzleUI2.Demo.window
{
    /// <summary>
    /// RechargeWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RechargeWindow : Window
    {
        public RechargeWindow()
        {
            InitializeComponent();
        }

        private void okBtn_Click(object sender, RoutedEventArgs e)
        {
            String key = Properties.Settings.Default.RegisterCode;
            String rechargeKey = textBox.Text;
            // Both checks run before any request: the app must be registered and the card number
            // must not be blank or whitespace.
            if(!Properties.Settings.Default.isRegistered)
            {
                msgTBox.Text = "请注册";
                return;
            }
            if (string.IsNullOrWhiteSpace(rechargeKey))
            {
                msgTBox.Text = "充值卡号为空";
                return;
            }
            String result = OperateHttpWeb.Recharge(key, rechargeKey);
            if (string.IsNullOrEmpty(result))
            {
                msgTBox.Text = "充值失败，未返回数据";
               
                return;
            }
            // As with registration, any reply containing fail counts as failure. Every other
            // non-empty reply is shown as success.
            if (result.IndexOf("fail") > -1)
            {
                msgTBox.Text = "充值失败：" + result.Trim();
                return;
            }
            msgTBox.Text = "充值成功";
        }

        private void cancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
