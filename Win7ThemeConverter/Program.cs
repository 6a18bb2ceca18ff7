/*
 * Entry point that opens the converter window on Vista, Windows 7 or newer systems, warning first
 * on newer ones. Any other detected version gets a message, and Main returns without opening a
 * window.
 */
namespace Win7_Theme_Converter
{
    using System;
    using System.Windows.Forms;
    using ThemeDLL;

    static class Program
    {

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // get os info
            OsType OsVersion = WindowsVersion.getOSInfo();
            switch (OsVersion)

            {

                // WinVista falls through to the Win7 case, so both start the form the same way.
                case OsType.WinVista:

                case OsType.Win7:
                    {
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);
                        Application.Run(new Form1());
                        
                        break;
                    }
                case OsType.WinNewer:
                    {
                        MessageBox.Show("This program has not been tested for this Os. May behave in Unexpected ways.");
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);
                        Application.Run(new Form1());
                        
                        break;
                 }
                // Unknown and any other value land here; no message loop is running yet, so Main
                // simply ends after the message.
                default:
                    {
                        MessageBox.Show("Invalid version of windows. Program is meant for windows vista and newer.");
                        Application.Exit();
                        break;
                    }
 

            }

        }
    }
}
