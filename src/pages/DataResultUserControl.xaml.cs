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
        /// <summary>
        /// The entry's index in the editor's list. Entries with empty text get no control, so it
        /// can differ from the control's position among its siblings.
        /// </summary>
        internal readonly int index;

        public DataResultUserControl(EditWindow editWindow, StackPanel stackPanel, DataResult dr, int index)
        {
            InitializeComponent();
            this.index = index;
            this.textBlock.Text = dr.Onebest;
            // Clicking the line plays it; the arrow copies it to the editor on the right.
            this.border.MouseLeftButtonUp += (s, e) => editWindow.play(dr);
            this.export2RBtn.Click += (s, e) => editWindow.export2R(dr);
        }
    }
}
