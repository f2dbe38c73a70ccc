/*
 * Lets the user edit a transcript beside its audio. On load, the subtitle file "<audio
 * path>-字幕.srt" is read into DataResult entries, and each entry with text gets a clickable line
 * control on the left. The rich-text editor on the right is filled from temp\<name>.xaml. While
 * audio plays, TimeChanged events from the wave control move _curIndex to the entry whose time
 * range holds the position, and FlagContent highlights that line. Alt shortcuts also step, replay
 * and copy lines. The editor is written back to the same .xaml file every 15 seconds, on Save or
 * Alt+S, and when the window closes; export writes RTF to a chosen file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using DazzleUI2.Demo.pages;
using DazzleUI2.Demo.util;
using static DazzleUI2.Demo.Global;
using static DazzleUI2.Demo.pages.DataResultUserControl;

namespace DazzleUI2.Demo
{
    /// <summary>
    /// EditWindow.xaml 的交互逻辑
    /// </summary>
    public partial class EditWindow : Window
    {
        /// <summary>
        /// The audio file being edited; its Path is the window title, the base name of the SRT file
        /// and the source of the temp .xaml file name.
        /// </summary>
        private VoiceFileInfo vfi;
        /// <summary>
        /// Holds one entry per SRT block, in file order. _curIndex, FlagContent and the shortcuts
        /// index this list; FlagContent finds the DataResultUserControl that carries the same
        /// index, since ShowContent makes no control for an entry with empty text.
        /// </summary>
        private List<DataResult> _li;
        /// <summary>
        /// Last playback position reported by TimeChanged, zero until the first event; Alt+T
        /// inserts it into the editor as a timestamp.
        /// </summary>
        private TimeSpan _ts = new TimeSpan(0, 0, 0);
        /// <summary>
        /// A DispatcherTimer raises Tick on the UI thread, so save2File can read the editor's
        /// document directly from the handler.
        /// </summary>
        private DispatcherTimer saveDataTimer = new DispatcherTimer();
        /// <summary>
        /// The autosave timer starts here, before the window has loaded, and runs until
        /// Window_Closed stops it.
        /// </summary>
        public EditWindow(VoiceFileInfo vfi)
        {
            InitializeComponent();
            this.vfi = vfi;
            this.Title = vfi.Path;
            this.saveDataTimer.Tick += timeCycle;
            this.saveDataTimer.Interval = new TimeSpan(0, 0, 0, 15);
            this.saveDataTimer.Start();
        }
        /// <summary>
        /// Autosave tick: rewrites the temp .xaml file with the editor's whole current document.
        /// </summary>
        private void timeCycle(Object sender, EventArgs e)
        {
            save2File();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // InitContent runs first so _li and the line controls exist before the wave
                // control starts raising TimeChanged. If InitContent throws, InitWaveFormat is
                // skipped and the message box is shown; the editor is still loaded.
                InitContent();
                InitWaveFormat();
            }
            catch (Exception ex)
            {
                // Parse errors from the SRT file, such as a bad timestamp or a short final block,
                // end up here as a plain message.
                MessageBox.Show(ex.Message);
            }
        }
        private void InitContent()
        {
            // _li stays null when the subtitle file is missing; TimeChanged then returns early and
            // nothing is listed. The editor is loaded in any case, so autosave and close never
            // write an empty document over the saved transcript.
            try
            {
                _li = ReadDataResult();
                if (_li != null)
                {
                    ShowContent();
                }
            }
            finally
            {
                // The finally block loads the right-hand editor even when reading the SRT throws;
                // the exception still reaches Window_Loaded afterwards.
                ShowContentRight();
            }
        }

        /// <summary>
        /// Loads the saved editor content, if any, so edits made in an earlier session reappear.
        /// </summary>
        private void ShowContentRight()
        {
            try
            {

                // Builds a path relative to the current directory from the file name. Example:
                // "D:\audio\talk.wav" gives "\talk.wav" after the last backslash, then
                // "temp\talk.wav". A path with no backslash makes Substring throw, which the catch
                // below absorbs.
                string path = System.IO.Path.Combine("temp" + vfi.Path.Substring(vfi.Path.LastIndexOf("\\")));
                // Drops the last four characters, which is the extension when it has three
                // letters, so "temp\talk.wav" becomes "temp\talk.xaml", the same file save2File
                // writes.
                path = path.Substring(0, path.Length - 4) + ".xaml";
                if (string.IsNullOrEmpty(path))
                {
                    throw new ArgumentNullException();
                }
                // On the first open no temp file exists yet; the exception lands in the catch, and
                // the editor starts empty.
                if (!File.Exists(path))
                {
                    throw new FileNotFoundException();
                }
                using (FileStream stream = File.OpenRead(path))
                {
                    TextRange range = new TextRange(Editor.Document.ContentStart, Editor.Document.ContentEnd);

                    string format = DataFormats.Text;
                    string ext = System.IO.Path.GetExtension(path);
                    // The format is picked from the extension; since the path always ends in
                    // ".xaml" here, the Xaml format applies.
                    if (string.Compare(ext, ".xaml", true) == 0)
                    {
                        format = DataFormats.Xaml;
                    }
                    else if (string.Compare(ext, ".temp", true) == 0)
                    {
                        format = DataFormats.Rtf;
                    }
                    // Load replaces the whole document, as the range spans ContentStart to
                    // ContentEnd.
                    range.Load(stream, format);
                }
            }
            catch (Exception ex)
            {
                // Failures are only written to the console, so the window opens with an empty
                // editor instead of an error.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Reads the SRT as fixed blocks of four lines (number, time range, one text line, blank),
        /// one DataResult per block. It returns null and tells the user when no subtitle file
        /// exists.
        /// </summary>
        private List<DataResult> ReadDataResult()
        {
            string path = vfi.Path + "-字幕.srt";
            if (!File.Exists(path))
            {
                System.Windows.MessageBox.Show("没有可编辑的文档，该音频似乎尚未转写");
                return null;
            }

            List<DataResult> li = new List<DataResult>();

            using StreamReader sr = new StreamReader(new FileStream(path, FileMode.Open));
            string l = sr.ReadLine();
            while (l != null)
            {
                // Arguments are evaluated left to right, so the reads give timeLine, text and
                // separator in turn. A block with fewer than four lines passes null, and
                // SerializerDR throws; Window_Loaded then shows the message.
                DataResult dr = SerializerDR(l, sr.ReadLine(), sr.ReadLine(), sr.ReadLine());
                li.Add(dr);
                l = sr.ReadLine();
            }
            return li;
        }
        /// <summary>
        /// Converts one block's time range to millisecond Bg and Ed values and keeps its text line
        /// as Onebest.
        /// </summary>
        private DataResult SerializerDR(string index, string timeLine, string text, string separator)
        {
            DataResult dr = new DataResult();
            int arrow = timeLine.IndexOf("-->");
            String bg = timeLine.Substring(0, arrow).Trim();
            // Example: "00:01:02,500" splits on ',' into "00:01:02" and "500", giving 500 +
            // (0*3600 + 1*60 + 2)*1000 = 62500. A value with ':' but no ',' leaves Bg at its
            // default.
            if (bg.IndexOf(":") > -1)
            {
                String[] bgs = bg.Split(',');
                if (bgs.Length > 1)
                {
                    int cmss = int.Parse(bgs[1]);
                    string[] hmss = bgs[0].Split(':');
                    cmss += (int.Parse(hmss[0]) * 60 * 60 + int.Parse(hmss[1]) * 60 + int.Parse(hmss[2])) * 1000;
                    dr.Bg = cmss;
                }
            }
            else
            {
                // A value without ':' is taken as milliseconds already.
                dr.Bg = int.Parse(bg);
            }

            // arrow + 3 skips the three characters of "-->".
            String ed = timeLine.Substring(arrow + 3).Trim();
            // The end time follows the same two forms as the start time.
            if (ed.IndexOf(":") > -1)
            {
                String[] eds = ed.Split(',');
                if (eds.Length > 1)
                {
                    int cmss = int.Parse(eds[1]);
                    string[] hmss = eds[0].Split(':');
                    cmss += (int.Parse(hmss[0]) * 60 * 60 + int.Parse(hmss[1]) * 60 + int.Parse(hmss[2])) * 1000;
                    dr.Ed = cmss;
                }
            }
            else
            {
                dr.Ed = int.Parse(ed);
            }
            dr.Onebest = text;
            return dr;
        }

        /// <summary>
        /// Adds a 5-pixel spacer above and below each line control. Each control gets its index in
        /// _li rather than its position among the panel's children, which FlagContent relies on.
        /// </summary>
        private void ShowContent()
        {
            for (int i = 0; i < _li.Count; i++)
            {
                if (_li.ElementAt(i) != null && !string.IsNullOrEmpty(_li.ElementAt(i).Onebest))
                {
                    TextBlock topSpacer = new TextBlock();
                    topSpacer.Height = 5;
                    OldTxtStackPanel.Children.Add(topSpacer);
                    DataResultUserControl drUC = new DataResultUserControl(this, OldTxtStackPanel, _li.ElementAt(i), i);
                    OldTxtStackPanel.Children.Add(drUC);
                    TextBlock bottomSpacer = new TextBlock();
                    bottomSpacer.Height = 5;
                    OldTxtStackPanel.Children.Add(bottomSpacer);
                }
            }
        }
        /// <summary>
        /// The handler is attached after the wave control is set up, so only time changes after
        /// that point move the highlight.
        /// </summary>
        private void InitWaveFormat()
        {
            waveFormatUserControl.InitWaveFormat(vfi);
            waveFormatUserControl.TimeChanged += WaveFormatUserControl_TimeChanged;
        }
        /// <summary>
        /// Index into _li of the line being played or selected. It starts at 0 and is moved by
        /// TimeChanged and by Alt+PageUp/PageDown.
        /// </summary>
        private int _curIndex = 0;
        /// <summary>
        /// Finds the entry whose open range Bg &lt; t &lt; Ed holds the playback time. It tries the
        /// current entry, then the next and the previous ones, and only then scans the whole list.
        /// The comparisons are strict: with entries 0–2000 and 2000–4000 ms, t = 2000 matches
        /// neither, so _curIndex and the highlight stay put. The same happens for any time in a gap
        /// between lines.
        /// </summary>
        private void WaveFormatUserControl_TimeChanged(object sender, TimeEventArgs e)
        {
            if (_li == null)
            {
                return;
            }
            _ts = e.TimeSpan;

            // The cast truncates to whole milliseconds, the unit of Bg and Ed.
            int ts = (int)_ts.TotalMilliseconds;
            int lastIndex = _curIndex;
            DataResult dr = _li.ElementAt(_curIndex);
            //当前索引段可以匹配当前播放的时间
            if (dr.Bg < ts && dr.Ed > ts)
            {
                return;
            }
            //检查相邻下一个索引段可以匹配当前时间
            if (_li.Count > _curIndex + 1)
            {
                DataResult drNext = _li.ElementAt(_curIndex + 1);
                if (drNext.Bg < ts && drNext.Ed > ts)
                {
                    _curIndex++;
                    FlagContent(lastIndex);
                    return;
                }
            }
            //检查相邻上一个索引段可以匹配当前播放时间
            if (_curIndex - 1 >= 0)
            {
                DataResult drPre = _li.ElementAt(_curIndex - 1);
                if (drPre.Bg < ts && drPre.Ed > ts)
                {
                    _curIndex--;
                    FlagContent(lastIndex);
                    return;
                }
            }
            //遍历
            for (int i = 0; i < _li.Count; i++)
            {
                DataResult drFor = _li.ElementAt(i);
                if (drFor.Bg < ts && drFor.Ed > ts)
                {
                    _curIndex = i;
                    FlagContent(lastIndex);
                    return;
                }
            }

        }
        /// <summary>
        /// Greys the previous line, scrolls, then marks the current one yellow. An entry with empty
        /// text has no control: none is greyed for it, and when it is the current one the
        /// exception is swallowed and nothing is marked.
        /// </summary>
        private void FlagContent(int lastIndex)
        {
            try
            {
                var userControl = this.OldTxtStackPanel.Children.OfType<DataResultUserControl>().FirstOrDefault(c => c.index == lastIndex);
                if (userControl != null)
                {
                    userControl.border.Background = Brushes.Gray;
                }
                var drUC = this.OldTxtStackPanel.Children.OfType<DataResultUserControl>().First(c => c.index == _curIndex);
                double offsetY = this.MyScrollViewer.VerticalOffset;
                Point point1 = new Point(0, offsetY);
                Point point2 = drUC.TransformToVisual(this.MyScrollViewer).Transform(point1);
                this.MyScrollViewer.ScrollToVerticalOffset(point2.Y - 50);
                drUC.border.Background = Brushes.Yellow;
            }
            catch (Exception)
            {
            }
        }

        private void OldTxtStackPanel_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Appends the text of every line control, in panel order, to the end of the editor with
        /// nothing between them; entries with empty text have no control and add nothing.
        /// </summary>
        private void all2RightBtn_Click(object sender, RoutedEventArgs e)
        {
            foreach (var item in this.OldTxtStackPanel.Children.OfType<DataResultUserControl>())
            {
                this.Editor.AppendText(item.textBlock.Text);
            }
        }

        /// <summary>
        /// On failure the error is shown, and the early return skips the success message.
        /// </summary>
        private void saveBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                save2File();
            }
            catch (Exception ex)
            {
                MessageBox.Show("保存失败：" + ex.Message);
                return;
            }
            MessageBox.Show("保存成功");
        }

        /// <summary>
        /// Overwrites temp\&lt;name&gt;.xaml in full on every call.
        /// </summary>
        private void save2File()
        {
            ////导出为XAML
            string path = System.IO.Path.Combine("temp" + vfi.Path.Substring(vfi.Path.LastIndexOf("\\")));
            // The path is derived the same way as in ShowContentRight, so load and save use one
            // file. The temp folder must already exist under the current directory, as File.Create
            // makes no folders.
            path = path.Substring(0, path.Length - 4) + ".xaml";
            // File.Create truncates any existing file before the document is written.
            using (FileStream stream = File.Create(path))
            {
                TextRange range = new TextRange(Editor.Document.ContentStart, Editor.Document.ContentEnd);

                string format = DataFormats.Text;
                string ext = System.IO.Path.GetExtension(path);
                if (string.Compare(ext, ".xaml", true) == 0)
                {
                    format = DataFormats.Xaml;
                }
                else if (string.Compare(ext, ".rtf", true) == 0)
                {
                    format = DataFormats.Rtf;
                }
                range.Save(stream, format);
            }
        }
        /// <summary>
        /// Lets the user choose a file name, starting in the Documents folder, and writes the
        /// editor's document there.
        /// </summary>
        private void exportBtn_Click(object sender, RoutedEventArgs e)
        {
            string docPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
            sfd.InitialDirectory = docPath;
            sfd.Filter = "doc文档|*.doc";
            // ShowDialog returns true only when the user confirms a file name; cancel skips
            // writing.
            if ((bool)sfd.ShowDialog())
            {
                using (FileStream fs = File.Create(sfd.FileName))
                {
                    // Writes RTF, which word processors open from a .doc file.
                    TextRange textRange = new TextRange(Editor.Document.ContentStart, Editor.Document.ContentEnd);
                    textRange.Save(fs, DataFormats.Rtf);
                }
                MessageBox.Show("保存成功");
            }
        }

        /// <summary>
        /// Hands the entry to the wave control to play; Alt+Down and the line stepping shortcuts
        /// also go through the wave control's play.
        /// </summary>
        internal void play(DataResult dr)
        {
            waveFormatUserControl.play(dr);
        }
        /// <summary>
        /// Appends the entry's text to the end of the editor document, not at the caret; Alt+V uses
        /// this for the current line.
        /// </summary>
        public void export2R(DataResult dr)
        {
            Editor.AppendText(dr.Onebest);
        }

        /// <summary>
        /// On Enter, every line control is reset to gray, which also clears the yellow current-line
        /// mark. Lines containing the search text are then painted YellowGreen.
        /// </summary>
        private void SearchBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return)
            {
                return;
            }
            string txt = this.SearchBox.Text;
            foreach (var item in this.OldTxtStackPanel.Children.OfType<DataResultUserControl>())
            {
                ((Border)item.textBlock.Parent).Background = Brushes.Gray;
                // The match is case-sensitive. An empty search box matches every line, since
                // IndexOf("") returns 0.
                if (item.textBlock.Text.IndexOf(txt) > -1)
                {
                    ((Border)item.textBlock.Parent).Background = Brushes.YellowGreen;
                }
            }
        }

        private void Editor_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Handled on the window's preview event, so the Alt shortcuts work whichever control has
        /// focus. e.Handled is never set, so the key still reaches the focused control. Each block
        /// tests the live key state on its own. Any exception is swallowed, for example from _li
        /// being null when no subtitle file was found.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyboardDevice.IsKeyDown(Key.LeftAlt) || e.KeyboardDevice.IsKeyDown(Key.RightAlt))
                {
                    if (e.KeyboardDevice.IsKeyDown(Key.Up))
                    {
                        //播放暂停
                        this.waveFormatUserControl.playOrPause();
                    }
                }

                if (e.KeyboardDevice.IsKeyDown(Key.LeftAlt) || e.KeyboardDevice.IsKeyDown(Key.RightAlt))
                {
                    if (e.KeyboardDevice.IsKeyDown(Key.Down))
                    {
                        //重头播
                        if (_curIndex > -1 && _curIndex < _li.Count())
                        {
                            this.waveFormatUserControl.play(this._li.ElementAt(_curIndex));
                        }
                    }
                }

                if (e.KeyboardDevice.IsKeyDown(Key.LeftAlt) || e.KeyboardDevice.IsKeyDown(Key.RightAlt))
                {
                    if (e.KeyboardDevice.IsKeyDown(Key.PageUp))
                    {
                        //上一句
                        if (_curIndex > 0)
                        {
                            int lastIndex = _curIndex;
                            _curIndex--;
                            FlagContent(lastIndex);
                            this.waveFormatUserControl.play(this._li.ElementAt(_curIndex));
                        }
                    }
                }

                if (e.KeyboardDevice.IsKeyDown(Key.LeftAlt) || e.KeyboardDevice.IsKeyDown(Key.RightAlt))
                {
                    if (e.KeyboardDevice.IsKeyDown(Key.PageDown))
                    {
                        //下一句
                        if (_curIndex < _li.Count - 1)
                        {
                            int lastIndex = _curIndex;
                            _curIndex++;
                            FlagContent(lastIndex);
                            this.waveFormatUserControl.play(this._li.ElementAt(_curIndex));
                        }
                    }
                }

                if (e.KeyboardDevice.IsKeyDown(Key.LeftAlt) || e.KeyboardDevice.IsKeyDown(Key.RightAlt))
                {
                    // Key.Add and Key.Subtract are the numeric keypad plus and minus keys.
                    if (e.KeyboardDevice.IsKeyDown(Key.Add))
                    {
                        //加速
                        this.waveFormatUserControl.fast();
                    }
                }

                if (e.KeyboardDevice.IsKeyDown(Key.LeftAlt) || e.KeyboardDevice.IsKeyDown(Key.RightAlt))
                {
                    if (e.KeyboardDevice.IsKeyDown(Key.Subtract))
                    {
                        //减速
                        this.waveFormatUserControl.fastback();
                    }
                }

                if (e.KeyboardDevice.IsKeyDown(Key.LeftAlt) || e.KeyboardDevice.IsKeyDown(Key.RightAlt))
                {
                    if (e.KeyboardDevice.IsKeyDown(Key.V))
                    {
                        //导出
                        if (_curIndex > -1 && _curIndex < _li.Count())
                        {
                            this.export2R(this._li.ElementAt(_curIndex));
                        }
                    }
                }

                if (e.KeyboardDevice.IsKeyDown(Key.LeftAlt) || e.KeyboardDevice.IsKeyDown(Key.RightAlt))
                {
                    if (e.KeyboardDevice.IsKeyDown(Key.T))
                    {
                        // The fields are not zero-padded: a position of 00:01:05.070 is inserted
                        // as "0:1:5.70：".
                        string timeStr = $"{_ts.Hours}:{_ts.Minutes}:{_ts.Seconds}.{_ts.Milliseconds}：";
                        this.Editor.Focus();
                        // Focus moves to the editor first so the text goes in at its caret.
                        this.Editor.CaretPosition.InsertTextInRun(timeStr);
                    }
                }

                if (e.KeyboardDevice.IsKeyDown(Key.LeftAlt) || e.KeyboardDevice.IsKeyDown(Key.RightAlt))
                {
                    if (e.KeyboardDevice.IsKeyDown(Key.A))
                    {
                        this.Editor.Focus();
                        this.Editor.CaretPosition.InsertTextInRun($"A：");
                    }
                }

                if (e.KeyboardDevice.IsKeyDown(Key.LeftAlt) || e.KeyboardDevice.IsKeyDown(Key.RightAlt))
                {
                    if (e.KeyboardDevice.IsKeyDown(Key.B))
                    {
                        this.Editor.Focus();
                        this.Editor.CaretPosition.InsertTextInRun($"B：");
                    }
                }

                if (e.KeyboardDevice.IsKeyDown(Key.LeftAlt) || e.KeyboardDevice.IsKeyDown(Key.RightAlt))
                {
                    if (e.KeyboardDevice.IsKeyDown(Key.S))
                    {
                        // Calls the Save button handler directly, so the same success or failure
                        // message box appears.
                        this.saveBtn_Click(null, null);
                    }
                }

                if (e.KeyboardDevice.IsKeyDown(Key.LeftAlt) || e.KeyboardDevice.IsKeyDown(Key.RightAlt))
                {
                    if (e.KeyboardDevice.IsKeyDown(Key.E))
                    {
                        // Opens the same save dialog as the Export button.
                        this.exportBtn_Click(null, null);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows the list of Alt shortcuts that Window_PreviewKeyDown handles.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Alt+Up：播放、暂停\n\rAlt+V：拷贝当前句到右侧\n\rAlt+Down：重听当前句\n\rAlt+PageUp：上一句\n\rAlt+PageDown：下一句\n\rAlt+Add：快进\n\rAlt+Subtract：减速\n\rAlt+T：插入时间\n\rAlt+A：插入说话人A\n\rAlt+B：插入说话人B\n\rAlt+S：保存\n\rAlt+E：导出", "快捷键使用说明");
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // comBtnFontSize is still null while InitializeComponent is building the window, so
            // selection events raised then are ignored.
            if (this.comBtnFontSize != null)
            {
                // The chosen size is passed through Editor.Tag before the FontSize format object
                // is applied to the editor.
                FontSize fs = (FontSize)e.AddedItems[0];
                this.Editor.Tag = fs.FontID;
                DemoRichText.Model.BTNType btnType = DemoRichText.Model.BTNType.FontSize;
                DemoRichText.Model.RichFormatFactory.CreateRichFormat(btnType).SetFormat(this.Editor);
            }
        }

        private void btnBold_Click(object sender, RoutedEventArgs e)
        {
            DemoRichText.Model.BTNType btnType;
            // The clicked button's Tag must name a BTNType member; a Tag that doesn't parse does
            // nothing.
            if (Enum.TryParse<DemoRichText.Model.BTNType>(((Button)sender).Tag.ToString(), out btnType))
            {
                DemoRichText.Model.RichFormatFactory.CreateRichFormat(btnType).SetFormat(this.Editor);
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // The timer is stopped and released first so no tick runs after the window has closed.
            // The final save then writes the last edits.
            if (saveDataTimer != null)
            {
                saveDataTimer.Stop();
                saveDataTimer = null;
            }
            save2File();
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            PrintDialog pd = new PrintDialog();
            // GetValueOrDefault treats a dialog closed without an answer as cancel.
            if (true == pd.ShowDialog().GetValueOrDefault())
            {
                // Prints the editor's FlowDocument through its paginator; the string is the print
                // job description.
                pd.PrintDocument(((IDocumentPaginatorSource)Editor.Document).DocumentPaginator, "printing as paginator");
            }
        }
    }
}
