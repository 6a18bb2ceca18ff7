// Stand-in for Windows Vista/7 starting the program. Under Mono, WindowsVersion.getOSInfo
// answers Unknown, so Program.Main shows its OS message and exits; this opens Form1 the way
// Program.Main does on Vista/7.
using System;
using System.Windows.Forms;

static class Launcher
{
    [STAThread]
    static void Main()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        Application.Run(new Win7_Theme_Converter.Form1());
    }
}
