/*
 * Lets the user pick up to 100 images, sends each one to a printed-text or handwriting OCR
 * request, and writes the parsed text either into one combined result under the first image or
 * into one result per image. The start handler checks the registration and trial limits, disables
 * the option controls, starts a 100 ms UI timer and runs forTranslate through a background
 * delegate. The worker and the timer share _status and _PassedTS. The worker moves _status from
 * S2Ting to S2Ted. Each tick advances the clock and redraws the four-step progress strip until
 * S2Ted stops the timer. The remaining buttons open the image, its result file, an edit window or
 * the containing folder.
 */
using DazzleUI2.Demo.ifly.ocr;
using DazzleUI2.Demo.ifly.ocr.model;
using DazzleUI2.Demo.Properties;
using DazzleUI2.Demo.util;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;


namespace DazzleUI2.Demo.pages
{
    ///<summary>
    /// OCRPage.xaml 的交互逻辑 
    ///</summary>   
    public partial class OCRPage : Page
    {
        /// <summary>
        /// Created anew for each run in translateBtn_Click and set to null when the run completes
        /// or fails, so null means no run is ticking.
        /// </summary>
        private DispatcherTimer dispatcherTimer;
        /// <summary>
        /// Tick counter that cycles from 0 to 9; ShowProgress resets it on the tenth tick and
        /// DoShowProgress uses it to shift the moving bar.
        /// </summary>
        private int times = 0;
        /// <summary>
        /// Selected images, bound to dataGrid; their order matters because One mode writes every
        /// result under the first entry's path.
        /// </summary>
        private ObservableCollection<VoiceFileInfo> _li = new ObservableCollection<VoiceFileInfo>();
        /// <summary>
        /// Written by the background worker and read by the timer on the UI thread; it picks the
        /// progress layout and decides whether the clock advances.
        /// </summary>
        private S2TStatus _status = S2TStatus.LoadingFile;
        /// <summary>
        /// Elapsed run time, grown in whole-second steps by ShowProgress and reset to zero when new
        /// files are chosen.
        /// </summary>
        TimeSpan _PassedTS = TimeSpan.Zero;

        //OCR识别类型 手写Handwriting  印刷体Printedtext
        private string ocrType = "Printedtext";
        /// <summary>
        /// Either One, which collects every result under the first image, or Multiple, which saves
        /// each image's result separately; any other value makes forTranslateOne save nothing.
        /// </summary>
        private string saveType = "One";

        public OCRPage()
        {
            InitializeComponent();
        }

        private void translateBtn_Click(object sender, RoutedEventArgs e)
        {
            // An empty list stops here, before any control is disabled.
            if (_li.Count < 1)
            {
                MessageBox.Show("请选择需要识别的文件");
                return;
            }
            if (!Settings.Default.isRegistered && _li.Count() > 1)
            {
                MessageBox.Show("未注册版一次只能选择一个文件");
                return;
            }
            // s2tNum is incremented after every run, so the values 0 through 6 allow seven runs;
            // once it reaches 7 the list is cleared and the run is refused.
            if (!Settings.Default.isRegistered && Settings.Default.s2tNum > 6)
            {
                _li.Clear();
                MessageBox.Show("未注册版最多只能试用7次");
                return;
            }
            // A registered user is checked again on every run; any reply from Verification that
            // lacks the text success refuses the run.
            if (Settings.Default.isRegistered && Util.OperateHttpWeb.Verification(Settings.Default.RegisterCode).IndexOf("success") == -1)
            {
                MessageBox.Show("您已经退出登录，请重新注册");
                return;
            }
            // Disabling the chooser and the radio buttons keeps _li, ocrType and saveType fixed
            // while the worker reads them.
            chooseFileBtn.IsEnabled = false;
            translateBtn.IsEnabled = false;
            HandwritingBtn.IsEnabled = false;
            PrintedtextBtn.IsEnabled = false;
            OneBtn.IsEnabled = false;
            MultipleBtn.IsEnabled = false;
            msgTb.Visibility = Visibility.Visible;
            msgTb.Text = "...";
            progressGrid.Visibility = Visibility.Visible;
            // A 100 ms interval gives about ten ticks per second, and ShowProgress counts one
            // second per ten ticks.
            dispatcherTimer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Render);
            dispatcherTimer.Tick += new EventHandler(ShowProgress);
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            dispatcherTimer.IsEnabled = true;
            dispatcherTimer.Start();
            // Action.BeginInvoke runs the OCR loop on a thread-pool thread so the UI keeps
            // repainting; every UI change made from there is queued back through the Dispatcher.
            new Action(() =>
            {
                try
                {
                    forTranslate();
                }
                catch (Exception ex)
                {
                    // On failure the timer is stopped from the UI thread and the message is shown;
                    // _status keeps whatever value the worker last set.
                    this.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        dispatcherTimer.Stop();
                        dispatcherTimer = null;
                        MessageBox.Show("出错了。" + ex.Message);
                    }), System.Windows.Threading.DispatcherPriority.SystemIdle, null);
                }
                // Queued after the try/catch, so it runs whether the loop succeeded or threw: it
                // re-enables the controls, counts the run toward the trial limit and saves the
                // count.
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    chooseFileBtn.IsEnabled = true;
                    translateBtn.IsEnabled = true;
                    HandwritingBtn.IsEnabled = true;
                    PrintedtextBtn.IsEnabled = true;
                    OneBtn.IsEnabled = true;
                    MultipleBtn.IsEnabled = true;
                    Settings.Default.s2tNum = Settings.Default.s2tNum + 1;
                    Settings.Default.Save();
                }), System.Windows.Threading.DispatcherPriority.SystemIdle, null);
            }).BeginInvoke(null, null);
        }


        /// <summary>
        /// On each tenth tick, times is reset and one second is added, but only while _status is
        /// Loaded or S2Ting, so the clock stays still in Init, LoadingFile and S2Ted. For example,
        /// ticks 1 to 9 leave _PassedTS unchanged, and tick 10 resets times to 0 and adds one
        /// second.
        /// </summary>
        void ShowProgress(object sender, EventArgs e)
        {
            times++;
            if (times >= 10)
            {
                times = 0;
                if (_status == S2TStatus.Loaded || _status == S2TStatus.S2Ting)
                {
                    _PassedTS = _PassedTS.Add(TimeSpan.FromSeconds(1));
                }
            }
            // The redraw is queued at SystemIdle and reads times when it runs, not when it is
            // queued.
            this.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                DoShowProgress(times);
            }), System.Windows.Threading.DispatcherPriority.SystemIdle, null);
        }

        /// <summary>
        /// Lays out the 600-wide strip and the step icons for the current _status. ChangeFile,
        /// LoadingFile and Loaded start the background at 200 with a width of 352 and fill 152.
        /// S2Ting and S2Ted fill 552 and shrink the background to 0. Init shows a 552-wide
        /// background and an empty bar.
        /// </summary>
        private void DoShowProgress(int times)
        {
            string title = string.Format("已经识别时间：{0}", _PassedTS.ToString(@"hh\:mm\:ss"));

            double width = 600d;

            switch (_status)
            {
                // Only Init turns all four icons back to gray; the other cases just switch icons
                // to blue, so steps already shown in blue stay blue until Init runs.
                case S2TStatus.Init:
                    progressBgImg.Margin = new Thickness(24, 0, 0, 0);
                    progressBgImg.Width = width - 48;
                    progressImg.Width = 0;
                    num1Img.Source = new BitmapImage(new Uri("/Skin/num/gray1.jpg", UriKind.Relative));
                    num2Img.Source = new BitmapImage(new Uri("/Skin/num/gray2.jpg", UriKind.Relative));
                    num3Img.Source = new BitmapImage(new Uri("/Skin/num/gray3.jpg", UriKind.Relative));
                    num4Img.Source = new BitmapImage(new Uri("/Skin/num/gray4.jpg", UriKind.Relative));
                    break;
                case S2TStatus.ChangeFile:
                    progressBgImg.Margin = new Thickness(width / 3, 0, 0, 0);
                    progressBgImg.Width = width / 3 * 2 - 48;
                    progressImg.Width = width / 3 - 48;
                    num1Img.Source = new BitmapImage(new Uri("/Skin/num/blue1.jpg", UriKind.Relative));
                    break;
                case S2TStatus.LoadingFile:
                    title = "正在加载文件";
                    progressBgImg.Margin = new Thickness(width / 3, 0, 0, 0);
                    progressBgImg.Width = width / 3 * 2 - 48;
                    progressImg.Width = width / 3 - 48;
                    num1Img.Source = new BitmapImage(new Uri("/Skin/num/blue1.jpg", UriKind.Relative));
                    break;
                case S2TStatus.Loaded:
                    progressBgImg.Margin = new Thickness(width / 3, 0, 0, 0);
                    progressBgImg.Width = width / 3 * 2 - 48;
                    progressImg.Width = width / 3 - 48;
                    num1Img.Source = new BitmapImage(new Uri("/Skin/num/blue1.jpg", UriKind.Relative));
                    num2Img.Source = new BitmapImage(new Uri("/Skin/num/blue2.jpg", UriKind.Relative));
                    break;
                case S2TStatus.S2Ting:
                    progressBgImg.Width = 0;
                    progressImg.Width = width - 48;
                    num1Img.Source = new BitmapImage(new Uri("/Skin/num/blue1.jpg", UriKind.Relative));
                    num2Img.Source = new BitmapImage(new Uri("/Skin/num/blue2.jpg", UriKind.Relative));
                    num3Img.Source = new BitmapImage(new Uri("/Skin/num/blue3.jpg", UriKind.Relative));
                    break;
                case S2TStatus.S2Ted:
                    progressBgImg.Width = 0;
                    progressImg.Width = width - 48;
                    num1Img.Source = new BitmapImage(new Uri("/Skin/num/blue1.jpg", UriKind.Relative));
                    num2Img.Source = new BitmapImage(new Uri("/Skin/num/blue2.jpg", UriKind.Relative));
                    num3Img.Source = new BitmapImage(new Uri("/Skin/num/blue3.jpg", UriKind.Relative));
                    num4Img.Source = new BitmapImage(new Uri("/Skin/num/blue4.jpg", UriKind.Relative));
                    // Stopping here ends the ticks after the first redraw that sees S2Ted; the
                    // null check covers a timer that was already cleared.
                    if (dispatcherTimer != null)
                    {
                        dispatcherTimer.Stop();
                        dispatcherTimer = null;
                    }
                    // The c format prints hh:mm:ss with a day prefix only beyond 24 hours; because
                    // the time grows in whole seconds, no fraction appears.
                    title = string.Format("识别完成  实际转写时间：{0}", _PassedTS.ToString("c"));
                    break;
            }
            msgTb.Text = title;
            // times runs from 0 to 9, so the bar's left edge moves from 24 to 51 and then jumps
            // back on every tenth tick.
            progressImg.Margin = new Thickness(24 + times * 3, 0, 0, 0);
        }

        /// <summary>
        /// Runs on the worker thread. S2Ting starts the clock, and S2Ted after the last file lets
        /// the next redraw complete the strip and stop the timer. An exception from one file skips
        /// the remaining files, and S2Ted is never set.
        /// </summary>
        private void forTranslate()
        {
            _status = S2TStatus.S2Ting;
            foreach (VoiceFileInfo vfi in _li)
            {
                // Refreshes are queued around each file so that its row is redrawn with the Status
                // set before and after recognition.
                refreshDataGrid();
                this.forTranslateOne(vfi);
                refreshDataGrid();
            }
            _status = S2TStatus.S2Ted;
        }

        private void refreshDataGrid()
        {
            this.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                this.dataGrid.Items.Refresh();
            }), System.Windows.Threading.DispatcherPriority.SystemIdle, null);
        }

        private void forTranslateOne(VoiceFileInfo vfi)
        {
            vfi.Status = "识别中...";
            // If ocrType matches neither value, reply stays empty and is still passed to parse.
            string reply = string.Empty;
            if ("Printedtext".Equals(ocrType))
            {
                reply = OcrGeneralRequest.Request(vfi.Path);
            }
            else if ("Handwriting".Equals(ocrType))
            {
                reply = OcrHandwritingRequest.Request(vfi.Path);
            }
            Data data = IFlyOcrUtil.parse(reply);
            if ("One".Equals(saveType))
            {
                // In One mode the first image's pass calls save2File and every later image appends
                // to the same path, so all the text accumulates under the path of _li[0] in list
                // order.
                if (vfi.Equals(_li.ElementAt(0)))
                {
                    UIShell.WpfShellPlugin.OperateSaveFile.save2File(_li.ElementAt(0).Path, data.dataStr);
                }
                else
                {
                    UIShell.WpfShellPlugin.OperateSaveFile.append2File(_li.ElementAt(0).Path, data.dataStr);
                }
            }
            else if ("Multiple".Equals(saveType))
            {
                // Multiple mode writes each result under that image's own path.
                UIShell.WpfShellPlugin.OperateSaveFile.save2File(vfi.Path, data.dataStr);
            }


            vfi.Status = "识别完成";
        }

        private void chooseFileBtn_Click(object sender, RoutedEventArgs e)
        {
            string[] fileInfos = WpfSplit.CommonTools.chooseFile("Image files|*.png;*.jpg;*.bmp");
            // A null array ends the handler and leaves the current list untouched.
            if (fileInfos == null)
            {
                return;
            }
            // More than 100 paths are refused as a whole, whether the user is registered or not.
            if (fileInfos.Length > 100)
            {
                MessageBox.Show("一次最大能选择100个文件");
                return;
            }
            // Unlike the same check in the start handler, this one also empties the current list.
            if (!Settings.Default.isRegistered && fileInfos.Count() > 1)
            {
                _li.Clear();
                MessageBox.Show("未注册版一次只能选择一个文件");
                return;
            }
            if (!Settings.Default.isRegistered && Settings.Default.s2tNum > 6)
            {
                _li.Clear();
                MessageBox.Show("未注册版最多只能试用7次");
                return;
            }
            try
            {
                // The list is replaced, not extended, each time files are chosen.
                _li.Clear();
                foreach (string path in fileInfos)
                {
                    VoiceFileInfo vfi = new VoiceFileInfo();
                    vfi.Path = path;
                    vfi.Status = "新添加";
                    // Name is the text after the last backslash; with no backslash, LastIndexOf
                    // gives -1 and the whole path is kept. For example, C:\scans\a.png gives
                    // a.png.
                    vfi.Name = vfi.Path.Substring(vfi.Path.LastIndexOf("\\") + 1);
                    vfi.tempPath = vfi.Path;
                    _li.Add(vfi);
                }
                // Resetting to Init with zero elapsed time and drawing once turns the icons gray
                // again before the strip is hidden for the next run.
                _status = S2TStatus.Init;
                _PassedTS = TimeSpan.Zero;
                DoShowProgress(0);
                progressGrid.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                // Any failure while building the list shows the message and opens a web page,
                // ignores errors from that launch, and returns before the grid is rebound.
                MessageBox.Show(string.Format("Not a supported input file ({0})", ex.Message));
                try
                {
                    System.Diagnostics.Process.Start("https://www.drarovio.example/notsupport.html");
                }
                catch (Exception)
                {
                }
                return;
            }
            // Clearing ItemsSource first makes the grid rebind even though the same collection
            // instance is assigned again.
            dataGrid.ItemsSource = null;
            dataGrid.ItemsSource = _li;
        }

        /// <summary>
        /// Opens the folder of the first row's image, not the selected row's; errors only go to the
        /// console.
        /// </summary>
        private void openFolderBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dataGrid.HasItems)
                {
                    FileInfo fi = new FileInfo(((VoiceFileInfo)dataGrid.Items.GetItemAt(0)).Path);
                    System.Diagnostics.Process.Start(fi.DirectoryName);
                }
                else
                {
                    MessageBox.Show("没有转写文件");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void playBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                VoiceFileInfo vfi = ((VoiceFileInfo)dataGrid.SelectedItem);
                // With no selection, the first row is selected and used; on an empty grid vfi
                // stays null, and the resulting exception is caught and written to the console.
                if (vfi == null)
                {
                    dataGrid.SelectedIndex = 0;
                    vfi = ((VoiceFileInfo)dataGrid.SelectedItem);
                }
                System.Diagnostics.Process.Start(vfi.Path);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void openDocBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                VoiceFileInfo vfi = ((VoiceFileInfo)dataGrid.SelectedItem);
                if (vfi == null)
                {
                    dataGrid.SelectedIndex = 0;
                    vfi = ((VoiceFileInfo)dataGrid.SelectedItem);
                }
                // The result file is looked up beside the image by appending a fixed suffix to the
                // full path, extension included.
                string filename = vfi.Path + "-文稿-识别结果.doc";
                if (File.Exists(filename))
                {
                    System.Diagnostics.Process.Start(filename);
                }
                else
                {
                    MessageBox.Show("不存在该图片文件对应的识别结果");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void editBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                VoiceFileInfo vfi = ((VoiceFileInfo)dataGrid.SelectedItem);
                if (vfi == null)
                {
                    dataGrid.SelectedIndex = 0;
                    vfi = ((VoiceFileInfo)dataGrid.SelectedItem);
                }
                // This second check covers an empty grid, where selecting index 0 still leaves
                // SelectedItem null.
                if (vfi == null)
                {
                    MessageBox.Show("没有录音文件");
                    return;
                }
                // ShowDialog blocks until the edit window closes; any exception from it is
                // swallowed.
                EditWindow ew = new EditWindow(vfi);
                ew.ShowDialog();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// These four handlers only set the strings that forTranslateOne compares; the XAML checks
        /// PrintedtextBtn and OneBtn at start, which matches the field defaults.
        /// </summary>
        private void HandwritingBtn_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                ocrType = "Handwriting";
            }
            catch
            {

            }
        }

        private void PrintedtextBtn_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                ocrType = "Printedtext";
            }
            catch
            {

            }
        }

        private void MultipleBtn_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                saveType = "Multiple";
            }
            catch
            {

            }
        }

        private void OneBtn_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                saveType = "One";
            }
            catch
            {

            }
        }
    }
}
