using Microsoft.Win32;

namespace WpfSplit
{
    public static class CommonTools
    {
        /// <summary>
        /// Lets the user pick several files; null when none was chosen. A null filter offers the
        /// audio and video formats the online page lists.
        /// </summary>
        public static string[] chooseFile(string filter)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Multiselect = true;
            dialog.Filter = filter ?? "音视频文件|*.mp3;*.wav;*.wma;*.aiff;*.aac;*.m4a;*.mp4;*.avi;*.mov;*.rmvb;*.rm;*.asf;*.wmv";
            // The working directory stays where the temp folder was made.
            dialog.RestoreDirectory = true;
            return dialog.ShowDialog() == true ? dialog.FileNames : null;
        }
    }
}
