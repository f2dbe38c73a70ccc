/*
 * Starts the application as a single instance and holds process-wide static state that MainWindow
 * reads: the window title, the visibility of five tab items, and the program status that stops the
 * main window from closing while it is Audio.
 */
using System;
using System.Threading;
using System.Windows;

namespace DazzleUI2.Demo
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public static ProgramStatus programStatus = ProgramStatus.None;

        public static string title= "好易迅转写专家4.5.14";

        public static System.Windows.Visibility lyzx2 = System.Windows.Visibility.Visible;

        public static System.Windows.Visibility ocr = System.Windows.Visibility.Visible;

        public static System.Windows.Visibility sszx = System.Windows.Visibility.Visible;

        public static System.Windows.Visibility gdgj = System.Windows.Visibility.Collapsed;

        public static System.Windows.Visibility xfkfpd = System.Windows.Visibility.Visible;


        public EventWaitHandle ProgramStarted { get; set; }
        protected override void OnStartup(StartupEventArgs e)
        {
            bool createdNew;
            // The handle name is shared across processes. Only the first launch creates it, so a
            // second launch sees createdNew false and exits before any window opens.
            ProgramStarted = new EventWaitHandle(false, EventResetMode.AutoReset, "ixteRa", out createdNew);
            if (!createdNew)
            {
                //app is already running! Exiting the application
                Current.Shutdown();
                // Shutdown only asks the application to stop, while Exit ends the process at once,
                // so the rest of OnStartup never runs.
                System.Environment.Exit(0);
            }
            // Every conversion, piece and EditWindow's autosave writes into temp\.
            System.IO.Directory.CreateDirectory("temp");
            base.OnStartup(e);
        }
    }
}
