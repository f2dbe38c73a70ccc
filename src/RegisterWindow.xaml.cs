/*
 * Dialog that checks a registration code with the server and stores the outcome in settings.
 * Register validates the input, calls OperateHttpWeb.Register and classifies the reply by
 * substring. Every outcome after the empty-input check saves the key and the isRegistered flag,
 * plus the edition on success, and MainWindow reads these after the dialog closes.
 */
using DazzleUI2.Demo.Properties;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Util;

namespace DazzleUI2.Demo
{
    /// <summary>
    /// RegisterWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RegisterWindow : Window
    {
        public RegisterWindow()
        {
            InitializeComponent();
            // The PasswordBox starts with the saved code, so pressing OK without editing checks
            // that code again.
            textBox.Password = Settings.Default.RegisterCode; ;
            if (Settings.Default.isRegistered)
            {
                msgTBox.Text = "已注册";
            }
        }

        private void okBtn_Click(object sender, RoutedEventArgs e)
        {
            Register();
        }

        private void Register()
        { 
            String key = textBox.Password;
            if (string.IsNullOrEmpty(key))
            {
                msgTBox.Text = "请填写注册码";
                return;
            }
            String result = OperateHttpWeb.Register(key);
            // An empty reply and one containing fail both keep the typed key but mark it
            // unregistered, so MainWindow's startup check retries it next launch.
            if (string.IsNullOrEmpty(result))
            {
                msgTBox.Text = "注册失败，未返回数据";
                Settings.Default.RegisterCode = key;
                Settings.Default.isRegistered = false;
                Settings.Default.Save();
                return;
            }
            if (result.IndexOf("fail") > -1)
            {
                msgTBox.Text = "注册失败：" + result.Trim();
                Settings.Default.RegisterCode = key;
                Settings.Default.isRegistered = false;
                Settings.Default.Save();
                return;
            }
            // The edition is chosen by substring, testing the advanced marker before the online
            // one, and neither means basic. For example, a reply containing both markers counts as
            // advanced.
            string version = "基础版";
            if (result.IndexOf("ixteRa高级版") > -1)
            {
                version = "高级版";
            }
            else if (result.IndexOf("ixteRa在线") > -1)
            {
                version = "在线版";
                // Online-edition codes are refused in this build, matching MainWindow's startup
                // check.
                if (App.title.Contains("好易迅转写专家"))
                {
                    msgTBox.Text = "注册失败：在线版注册码请使用单独版本";
                    Settings.Default.RegisterCode = key;
                    Settings.Default.isRegistered = false;
                    Settings.Default.Save();
                    return;
                }
            }
            msgTBox.Text = "注册成功(" + version + ")";
            Settings.Default.RegisterCode = key;
            Settings.Default.Version = version;
            Settings.Default.isRegistered = true;
            Settings.Default.Save();
        }

        private void cancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                e.Handled = true;
                String url = "https://www.vendorsite.example/goumaiS2T.html";
                if (!string.IsNullOrWhiteSpace(url))
                {
                    System.Diagnostics.Process.Start(url);
                }
            }
            catch
            {

            }
        }
    }
}
