/*
 * Lists Windows releases from Win95 through Win7, with separate NT 3.51 and NT 4.0 members,
 * followed by WinNewer and Unknown.
 */
using System.Windows.Forms;
using Microsoft.Deployment.Compression;
using Microsoft.Deployment.Compression.Cab;
using Microsoft.Deployment.Compression.Zip;


namespace ThemeDLL
{
    public enum OsType
    {
        Win95,
        Win98,
        Win98SE,
        WinMe,
        WinNT3_51,
        WinNT4_0,
        Win2000,
        WinXP,
        WinVista,
        Win7,
        WinNewer,
        Unknown
    }
}
