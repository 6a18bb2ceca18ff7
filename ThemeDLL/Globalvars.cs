/*
 * Holds the baseline values the theme code falls back on: default theme names and file paths,
 * default icon, cursor, desktop, sound, color, visual-style and slideshow entries, and a helper
 * that sets a window's owner through a user32 call. The arrays are positional, so each index means
 * the same setting as the matching slot of a sorter; ICONS, DESKTOP and VISUALAERO have 5, 5 and 7
 * entries, the sizes IconSorter, DesktopSorter and VisualSorter give their items. Most paths keep
 * %SystemRoot%-style environment variables unexpanded, so callers must expand them before using
 * them on the file system.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ThemeDLL
{
    /// <summary>
    /// Only static and const members are declared here. The arrays are readonly fields, but their
    /// elements can still be assigned, and such a write would change the default for every later
    /// reader.
    /// </summary>
    public class Globalvars
    {
        public const String DEFAULTMTSM = "DABJDKT";
        /// <summary>
        /// The leading @ and the trailing comma and negative number form a Windows indirect
        /// resource reference into mmres.dll, not a literal scheme name.
        /// </summary>
        public const String DEFAULTSOUNDSCHEMENAME = "@%SystemRoot%\\System32\\mmres.dll,-800";
        /// <summary>
        /// Display labels for entries that are not theme files; the brackets and spaces are part of
        /// each value, so any comparison against them must use the exact string.
        /// </summary>
        public const String DEFAULTTHEMENAME = "<Default>";
        public const String PREVIOUSTHEMENAME = "< Previouse Settings >";
        public const String CURRENTTHEMENAME = "< Current Settings >";
        /// <summary>
        /// Unlike most array entries, this is a literal drive path with no environment variable to
        /// expand.
        /// </summary>
        public const String DEFAULTTHEMEFILE = "C:\\Windows\\Resources\\Themes\\aero.theme";
        /// <summary>
        /// Equals the 16 entries of CURSORS and is the slot count CursorSorter uses.
        /// </summary>
        public const int CURSORSIZE = 16;

        /// <summary>
        /// HandleRef keeps the managed wrapper from being collected while the native call runs; the
        /// int result is the previous value at that index.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        public static extern int SetWindowLong(HandleRef hWnd, int nIndex, HandleRef dwNewLong);

        public static void SetOwner(IWin32Window child, IWin32Window owner)
        {
            // Index -8 is the Win32 GWL_HWNDPARENT index, which for a top-level window changes its
            // owner rather than its parent.
            SetWindowLong(new HandleRef(child, child.Handle), -8, new HandleRef(owner, owner.Handle));
        }


        /*
         * These classes are for global default values.  The classes that determine the values of the actual form rely on this class for a baseline.
         */
        //These values are the default value for the ICONS and CURSORS
        public static readonly string[] ICONS = {"%SystemRoot%\\System32\\imageres.dll,-109","%SystemRoot%\\System32\\imageres.dll,-123","%SystemRoot%\\System32\\imageres.dll,-25","%SystemRoot%\\System32\\imageres.dll,-54","%SystemRoot%\\System32\\imageres.dll,-55"};
        /// <summary>
        /// Indices follow CursorSorter's slots, e.g. index 0 (Arrow) is aero_arrow.cur and index 15
        /// (DefaultValue) holds the scheme label "Windows Aero" rather than a file.
        /// </summary>
        public static readonly string[] CURSORS = {"%SystemRoot%\\cursors\\aero_arrow.cur","%SystemRoot%\\cursors\\aero_helpsel.cur",
                                                    "%SystemRoot%\\cursors\\aero_working.ani","%SystemRoot%\\cursors\\aero_busy.ani","%SystemRoot%\\cursors\\cross_rm.cur","%SystemRoot%\\cursors\\beam_i.cur",
                                                    "%SystemRoot%\\cursors\\aero_pen.cur", "%SystemRoot%\\cursors\\aero_unavail.cur","%SystemRoot%\\cursors\\aero_ns.cur",
                                                    "%SystemRoot%\\cursors\\aero_ew.cur","%SystemRoot%\\cursors\\aero_nwse.cur","%SystemRoot%\\cursors\\aero_nesw.cur",
                                                    "%SystemRoot%\\cursors\\aero_move.cur", "%SystemRoot%\\cursors\\aero_up.cur", "%SystemRoot%\\cursors\\aero_link.cur", "Windows Aero"};

        //These values are for the DESKTOP TAB
        public static readonly string[] DESKTOP = { "%SystemRoot%\\web\\wallpaper\\Windows\\img0.jpg", "0", "10", "",""};
        //These are the default sounds
        public static readonly string[] SOUND = {"%SystemRoot%\\media\\Windows Error.wav","","%SystemRoot%\\media\\Windows Battery Critical.wav","%SystemRoot%\\media\\Windows Critical Stop.wav",
                                                    "%SystemRoot%\\media\\Windows Ding.wav","%SystemRoot%\\media\\Windows Hardware Insert.wav","%SystemRoot%\\media\\Windows Hardware Remove.wav",
                                                    "%SystemRoot%\\media\\Windows Hardware Fail.wav","%SystemRoot%\\media\\Windows Exclamation.wav","%SystemRoot%\\media\\Windows Shutdown.wav",
                                                    "%SystemRoot%\\media\\Windows Battery Low.wav", "", "","", "","%SystemRoot%\\media\\Windows Notify.wav",
                                                    "%SystemRoot%\\media\\Windows Notify.wav", "","","","","","","","","%SystemRoot%\\media\\Windows Balloon.wav",
                                                    "%SystemRoot%\\media\\Windows Logon Sound.wav","%SystemRoot%\\media\\Windows Logoff Sound.wav","%SystemRoot%\\media\\Windows Logon Sound.wav",
                                                    "%SystemRoot%\\media\\Windows User Account Control.wav","%SystemRoot%\\media\\Windows Recycle.wav", "", "%SystemRoot%\\media\\Windows Pop-up Blocked.wav",
                                                    "","%SystemRoot%\\media\\ding.wav","%SystemRoot%\\media\\tada.wav","%SystemRoot%\\media\\Windows Feed Discovered.wav",
                                                    "%SystemRoot%\\media\\Windows Ringin.wav","","","","%SystemRoot%\\media\\Windows Information Bar.wav",
                                                    "%SystemRoot%\\media\\Windows Navigation Start.wav"
                                                 };
        //This array is for the colors
        public static readonly string[] AEROCOLOR = {"180 180 180", "153 180 209", "192 192 192", "171 171 171", "0 0 0",
                                                 "0 0 0", "105 105 105", "240 240 240", "255 255 255", "227 227 227",

                                                 "160 160 160", "0 0 0", "185 209 234", "215 228 242", "109 109 109",
                                                 "51 153 255", "255 255 255", "0 102 204", "244 247 252", "191 205 219",

                                                 "67 78 84", "0 0 0", "255 255 225", "240 240 240", "240 240 240",
                                                 "51 153 255", "0 0 0", "200 200 200", "0 0 0", "255 255 255",

                                                 "100 100 100", "0 0 0"};//end color array

        /// <summary>
        /// Same 32-entry layout as AEROCOLOR and ColorSorter; each entry is a space-separated
        /// decimal red, green and blue triple, e.g. index 0 is "212 208 200".
        /// </summary>
        public static readonly string[] COLORCLASSIC = {"212 208 200", "10 36 106", "192 192 192", "128 128 128", "58 110 165",
                                                 "181 181 181", "64 64 64", "212 208 200", "255 255 255", "212 208 200",

                                                 "128 128 128", "0 0 0", "166 202 240", "192 192 192", "128 128 128",
                                                 "10 36 106", "255 255 255", "0 0 128", "212 208 200", "128 128 128",

                                                 "212 208 200", "0 0 0", "255 255 225", "212 208 200", "212 208 200",
                                                 "10 36 106", "0 0 0", "212 208 200", "255 255 255", "255 255 255",

                                                 "0 0 0", "0 0 0"};

        //default visual settings
        public static readonly string[] VISUALAERO = {"%SystemRoot%\\resources\\Themes\\Aero\\Aero.msstyles", "1", "NormalColor", "NormalSize", "0x6B74B8FC","1","10"};
        /// <summary>
        /// Uses the seven-slot layout of VISUALAERO, with empty strings where no value is set.
        /// </summary>
        public static readonly string[] VISUALXP = { "%WinDir%resources\\Themes\\luna\\luna.msstyles", "", "NormalColor", "NormalSize", "", "", "" };
        /// <summary>
        /// Six entries; indices 2 and 3 are indirect resource references into themeui.dll rather
        /// than plain names.
        /// </summary>
        public static readonly string[] VISUALCLASSIC = { "", "", "@themeui.dll,-854", "@themeui.dll,-2019", "0", "" };

        //Slide Show Theme
        public static readonly string[] SLIDESHOW = {"1800000", "0", "", "", "",""};

        //Remember these folders:
        public const string THEMEFOLDER = "%USERPROFILE%\\AppData\\Local\\Microsoft\\Windows\\Themes";
        /// <summary>
        /// Left unexpanded like the array paths, so it needs expansion before any directory lookup.
        /// </summary>
        public const string RESOURCESFOLDER = "%SystemRoot%\\Resources\\Themes";
        /// <summary>
        /// THEMEDIR32 and THEMEDIR64 are literal paths that differ only in the Program Files folder
        /// they point to.
        /// </summary>
        public const string THEMEDIR32 = "C:\\Program Files\\Plus!\\Themes";
        public const string THEMEDIR64 = "C:\\Program Files (x86)\\Plus!\\Themes";
    }
}
