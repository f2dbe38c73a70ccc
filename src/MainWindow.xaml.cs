/*
 * Hosts the main window. The constructor applies App's visibility flags to the tabs, replaces the
 * default Guid setting with a new one, and on first start runs plug-in setup on a background
 * thread. On load, each frame navigates to its page, with a smaller page set when App.lyzx2 is not
 * Visible. The stored register code is then checked against the server in the background, and the
 * result is written back to settings and shown in reTB. Closing is refused while App.programStatus
 * is Audio, and a logout record is sent once the window has closed.
 */
using ICSharpCode.SharpZipLib.Zip;
using LOGSDK;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using WPF.DazzleUI2.Controls;
using dub.Util;
using DazzleUI2.Demo.Properties;
using DazzleUI2.Demo.util;
using DazzleUI2.Demo.log;
using Util;
using Stream = System.IO.Stream;
using System.Drawing.Imaging;
using DazzleUI2.Demo;

namespace DazzleUI2.Demo
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : DazzleWindow
    {
        public MainWindow()
        {
            InitializeComponent();
            titleLabel.Content = App.title;
            this.ocrTabItem.Visibility = App.ocr;
            this.lyzx2TabItem.Visibility = App.lyzx2;
            this.sszxTabItem.Visibility = App.sszx;
            this.gdgjTabitem.Visibility = App.gdgj;
            this.xfkfptTabItem.Visibility = App.xfkfpd;
            // A Guid equal to its default setting value means none was generated yet. A new one is
            // saved so later runs keep the same value.
            if ("123456".Equals(Settings.Default.Guid))
            {
                Settings.Default.Guid = System.Guid.NewGuid().ToString();
                Settings.Default.Save();
            }
           
            if (Properties.Settings.Default.isFirstStart)
            {
                // Delegate BeginInvoke runs SetUpPlug on a pool thread so downloads don't block
                // the window. The flag is cleared right away, so setup is tried only on the first
                // start, even if it fails.
                new Action(() => {
                    SetUpPlug();
                }).BeginInvoke(null, null);
                Properties.Settings.Default.isFirstStart = false;
                Properties.Settings.Default.Save();
            }
        }

        private void SetUpPlug()
        {
            
            System.OperatingSystem osInfo = System.Environment.OSVersion;
            // A major version below 6 is older than Windows Vista, and that is the only case that
            // downloads the bundle.
            if (osInfo.Version.Major < 6)
            {
                DownLoadFFmpeg();
            }

        }

        private void DownLoadFFmpeg()
        {
            string path =System.Environment.CurrentDirectory;
            string url = Settings.Default.downloadUrl + "bin.zip";
            // The bin folder is emptied first, then bin.zip is downloaded into it and extracted in
            // place, so old and new files don't mix.
            deleteBinDir();
            string zipPath = path + "/bin/bin.zip";
            // Unzip runs only when HttpDownload reports success.
            if (OperateHttpWeb.HttpDownload(url, zipPath))
            {
                ZipHelper zipHelper = new ZipHelper();
                zipHelper.UnZip(zipPath, path + "/bin/");
            }
        }

        /// <summary>
        /// Deletes every file and subdirectory inside bin under the current directory but keeps bin
        /// itself. Any exception is rethrown to the caller.
        /// </summary>
        private void deleteBinDir()
        {
            try
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(System.Environment.CurrentDirectory + "/bin");
                foreach (FileSystemInfo fsInfo in directoryInfo.GetFileSystemInfos())
                {
                    if (fsInfo is DirectoryInfo)
                    {
                        DirectoryInfo diInfo = new DirectoryInfo(fsInfo.FullName); 
                        diInfo.Delete(true);
                    }
                    else
                    {
                        File.Delete(fsInfo.FullName);
                    }
                }
            }
            catch (Exception)
            {
                
                throw;
            }

        }

        /// <summary>
        /// Downloads the x86 runtime installer into the current directory and starts it. A launch
        /// failure is ignored.
        /// </summary>
        private void SetUpVC86()
        {
            
            
            string path = System.Environment.CurrentDirectory;
            string url = "https://files.vendorsite.example/%E8%BD%AF%E4%BB%B6/vc_redist.x86.exe";
            string exePath = path + "/vc_redist.x86.exe";
            if (OperateHttpWeb.HttpDownload(url, exePath))
            {
                try
                {
                    System.Diagnostics.Process.Start(exePath);
                }
                catch (Exception)
                {

                }
            }
        }


        private void DazzleButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void DazzleButton_Click_1(object sender, RoutedEventArgs e)
        {
            if(this.WindowState == WindowState.Maximized)
            {
                this.WindowState = WindowState.Normal;
            }else
            {
                this.WindowState = WindowState.Maximized;
            }
        }

        private void DazzleButton_Click_2(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void DazzleWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // When lyzx2 is Visible, four feature frames get their pages. Otherwise only
            // xfyunFrame loads IflyPage and zxzxTabItem is selected so a visible tab is active.
            if (App.lyzx2 == System.Windows.Visibility.Visible)
            {
                ocrFrame.Navigate(new Uri("pages/OCRPage.xaml", UriKind.Relative));
                lyzxFrame2.Navigate(new Uri("pages/LYZXAliPage.xaml", UriKind.Relative));
                realTimeFrame.Navigate(new Uri("pages/RealTimePage.xaml", UriKind.Relative));
                xfyunFrame.Navigate(new Uri("pages/ZhushouPage.xaml", UriKind.Relative));
            }
            else
            {
                this.zxzxTabItem.IsSelected = true;
                xfyunFrame.Navigate(new Uri("pages/IflyPage.xaml", UriKind.Relative));
            }
            historyFrame.Navigate(new Uri("pages/ZXJLPage.xaml", UriKind.Relative));
            jszxFrame.Navigate(new Uri("pages/JSZXPage.xaml", UriKind.Relative));
            
            hylyFrame.Navigate(new Uri("pages/HYLYPage.xaml", UriKind.Relative));

            helpFrame.Navigate(new Uri("pages/HelpPage.xaml", UriKind.Relative));
            // Returns at once, because the server check runs on a background thread.
            Verification();


        }

        private void Verification()
        {
            // An empty code skips the server and marks the app unregistered. The RegisterCode
            // default is not empty, so a fresh install still reaches the server.
            if (!String.IsNullOrEmpty(Properties.Settings.Default.RegisterCode))
            {
                new Action(() =>
                {
                    String key = Properties.Settings.Default.RegisterCode;
                    String result = OperateHttpWeb.Verification(key);
                    // The reply is matched by substring: success first, then the edition markers.
                    // A successful reply with no edition marker counts as the basic edition.
                    if (result.IndexOf ("success")>-1)
                    {
                        string version = "基础版";
                        if (result.IndexOf("ixteRa高级版") > -1)
                        {
                            version = "高级版";
                        }
                        else if (result.IndexOf("ixteRa在线") > -1)
                        {
                            version = "在线版";
                            // An online-edition code is kept but marked unregistered, and the
                            // thread returns here. reTB, the log call and the later Save are
                            // skipped, which is why Save is called in this branch.
                            if(App.title.Contains("好易迅转写专家"))
                            {
                                Settings.Default.RegisterCode = key;
                                Settings.Default.isRegistered = false;
                                Settings.Default.Save();
                                return;
                            }
                        }
                        // This runs off the UI thread, so reTB is updated through the Dispatcher.
                        // SystemIdle queues the update behind other pending UI work.
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            
                            reTB.Text = "已注册(" + version + ")";
                        }), System.Windows.Threading.DispatcherPriority.SystemIdle, null);
                        Settings.Default.Version = version;
                        Settings.Default.isRegistered = true;
                    }
                    else
                    {
                        Settings.Default.isRegistered = false;
                        // Only a reply containing timeout shows the trial-expired box. Other
                        // failures just leave isRegistered false.
                        if (result.IndexOf("timeout") > -1)
                        {
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                MessageBox.Show("试用已到期");

                            }), System.Windows.Threading.DispatcherPriority.SystemIdle, null);
                        }
                    }
                    Settings.Default.Save();

                    // The raw reply is encoded as a JSON string literal before being sent as the
                    // login record.
                    String json = JsonConvert.SerializeObject(result);
                    AlibabaLog.PutData(AlibabaLog.Login, json, "s2t");
                }).BeginInvoke(null, null);
                return;
            }
            Settings.Default.isRegistered = false;
        }

        private void registerBtn_Click(object sender, RoutedEventArgs e)
        {
            RegisterWindow rw = new RegisterWindow();
            rw.Owner = this;
            // ShowDialog blocks until RegisterWindow closes, so the label below reflects whatever
            // that window saved into settings.
            rw.ShowDialog();
            if (Settings.Default.isRegistered)
            {
                this.reTB.Text = "已注册(" + Settings.Default.Version + ")";
            }
            else
            {
                this.reTB.Text = "注册登录";
            }
        }

        private void DazzleWindow_Closing(object sender, CancelEventArgs e)
        {
            // Closing is cancelled only while programStatus is Audio. Any other status lets the
            // window close.
            if (App.programStatus == ProgramStatus.Audio)
            {
                MessageBox.Show("正在进行录音，请先关闭录音");
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// This button and the next two open the same site in the default browser. A failure to
        /// launch is ignored.
        /// </summary>
        private void DazzleButton_Click_3(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("https://www.vendorsite.example");
            }
            catch (Exception)
            {

            }
        }

        private void DazzleButton_Click_4(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("https://www.vendorsite.example");
            }
            catch (Exception)
            {

            }
        }

        private void DazzleButton_Click_5(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("https://www.vendorsite.example");
            }
            catch (Exception)
            {

            }
        }

        private void DazzleWindow_Closed(object sender, EventArgs e)
        {
            // Sends a logout record with an empty payload, pairing with the login record sent by
            // Verification.
            AlibabaLog.PutData(AlibabaLog.Logout, "", "s2t");
        }

        private void xfkfptTabItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MessageBox.Show("mdmmsaf");
            // Handled stays false so routing of the click continues past this handler.
            e.Handled = false;
        }
    }
}
