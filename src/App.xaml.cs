/*
 * Startup lets the first command-line argument replace the default SetVersion, then shuts the
 * application down when the assembly file's last write time is more than 800 days old.
 */
using System;
using System.Windows;

namespace BLDC_CTRL1
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public static string SetVersion = "1.0.0.0";


        protected override void OnStartup(StartupEventArgs e)
        {
            // Only the first argument is used, and any further arguments are ignored.
            if (e.Args.Length != 0)
            {
                SetVersion = e.Args[0];
            }

            base.OnStartup(e);

            var buildDate = System.IO.File.GetLastWriteTime(this.GetType().Assembly.Location);

            if ((DateTime.Now - buildDate).TotalDays > 800) Current.Shutdown();
        }

    }
}
