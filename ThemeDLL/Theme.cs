/*
 * Holds one desktop theme as parallel arrays of setting strings, loaded either from the built-in
 * defaults in Globalvars or from a .theme file through ThemeParser, and writes those settings back
 * out as a .theme file. After construction, FillLists replaces referenced files that do not exist
 * with the Globalvars defaults inside the arrays, builds the icon, cursor, color and sound lists a
 * UI can show, and derives the Windows 7/XP style flags. FillLists then forces a save. SaveTheme
 * opens the shared writeTheme stream and calls the write methods in a fixed order, so those
 * methods work only while SaveTheme holds the stream open. OsVersion, set through OSVER, decides
 * which keys and sound sections are written and whether slideshow data is adjusted. ChangeName
 * moves the theme folder, repoints paths that lay inside it and saves under the new name, while
 * ApplyTheme hands the saved file to the shell.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace ThemeDLL
{
	/// <summary>
	/// Every array is read by fixed slot positions that the write methods map to keys, so the
	/// arrays need at least the lengths the writers index: 5 icons, 16 cursors, 5 desktop values,
	/// 43 sounds, 32 colors and 7 visual-style values. On Windows 7 the slideshow array needs at
	/// least 6 entries, because UpdateSlideshowArray reads slots 0 to 5.
	/// </summary>
	public class Theme
	{
        #region Data Members

        #region Local Data Members

        /// <summary>
        /// Icon slots in the order writeIcons emits them: 0 Computer, 1 Documents, 2 Network, 3
        /// Recycle Bin full, 4 Recycle Bin empty. An entry is either a file path or "path,index",
        /// where the text after the last comma selects the icon inside the file. Paths may hold
        /// %VARIABLES%, which every file check expands first.
        /// </summary>
        private string[] iconArray = null;

        /// <summary>
        /// Cursor file paths: slots 0 to 14 become the named keys in writeCursors, from Arrow to
        /// Hand, and slot 15 is written as DefaultValue. MakeDispCurArray and ChangeFolderName
        /// rewrite entries in place, so the saved file reflects their substitutions.
        /// </summary>
        private string[] cursorArray = null;

        /// <summary>
        /// Desktop values by slot, as writeDesktop emits them: 0 Wallpaper, 1 TileWallpaper, 2
        /// WallpaperStyle, 3 Pattern, 4 ScreenSaveActive. The constructor also reads slot 3 as an
        /// image path when slot 0 names an HTML page.
        /// </summary>
        private string[] desktopArray = null;

        /// <summary>
        /// Sound file paths, one per system event. The two sound writers map slots to event keys
        /// out of numeric order, and slot 4 feeds both default-beep keys. They index up to slot 42,
        /// so at least 43 entries are needed. An empty entry is kept and written as an empty value.
        /// </summary>
        private string[] soundArray = null;

        /// <summary>
        /// System colors as space-separated decimal "R G B" text, 32 slots in the key order of
        /// writeColors. Empty slots are skipped when saving, and colorList shows the aero default
        /// for them.
        /// </summary>
        private string[] colorArray = null;

        /// <summary>
        /// Slideshow values by slot: 0 Interval, 1 Shuffle, 2 ImagesRootPath, 3 ImagesRootPIDL, 4
        /// RSSFeed, and from 5 onward individual image paths. The factory theme sets the array to
        /// null, and the copy constructor keeps a null as null.
        /// </summary>
        private string[] slideShowArray = null;

        /// <summary>
        /// Folder holding the .theme file and its DesktopBackground subfolder. It is stored
        /// unexpanded, and each disk access expands environment variables first. ApplyTheme treats
        /// an empty value as having nothing to open.
        /// </summary>
        private string themeLocation = "";

        /// <summary>
        /// Bare file name such as "Blue.theme", without a folder; it is joined to themeLocation
        /// with a backslash for saving, deleting and applying.
        /// </summary>
        private string themeFileName = "";

        /// <summary>
        /// Visual style values by slot: 0 Path, 1 Composition, 2 ColorStyle, 3 Size, 4
        /// ColorizationColor, 5 Transparency, 6 VisualStyleVersion. Slot 0 decides the style flags
        /// in FillLists. writeVisualStyles fills all slots from defaults when slot 0 is empty.
        /// </summary>
        private string[] visualArray = null;

        /// <summary>
        /// Slot 0 is written as IconMetrics and slot 1 as NonclientMetrics by writeMetrics; the
        /// factory theme leaves this null.
        /// </summary>
        private string[] metricArray = null;

        private string themeName;

        private string brandImage;

        /// <summary>
        /// Starts as the scheme name from the parser or the default, but both sound writers
        /// overwrite it with themeName before writing SchemeName, so after a save it equals the
        /// theme name.
        /// </summary>
        private string SoundSchemeName;

        private string screenSaver;

        /// <summary>
        /// Written verbatim as the MTSM key under [MasterThemeSelector].
        /// </summary>
        private string mtsm;

        /// <summary>
        /// Written as ThemeColorBPP. The factory constructor never sets it, so a factory theme
        /// writes an empty value.
        /// </summary>
        private string themeColor;

        /// <summary>
        /// Starts true and is recomputed only for parsed themes, so a factory-built theme reports
        /// valid.
        /// </summary>
        private bool themeValid = true;

        /// <summary>
        /// Built by MakeIconLists with one image per icon slot, at 32x32 and 32-bit depth. It is
        /// null before FillLists and again after Clear.
        /// </summary>
        private ImageList icons;

        /// <summary>
        /// Bitmap copies of the same icons. A slot whose bitmap conversion throws is left out, so
        /// positions line up with the icons ImageList only when every conversion succeeded.
        /// </summary>
        private List<Image> iconImages;

        /// <summary>
        /// Filled by MakeDispCurArray in cursor slot order, one image per loaded cursor.
        /// </summary>
        private ImageList cursors;

        /// <summary>
        /// Copy of the sound entries taken after MakeSoundList has replaced files that do not exist
        /// with defaults.
        /// </summary>
        private List<string> soundList;

        /// <summary>
        /// Parsed display colors, with the aero default standing in for empty slots; colorArray
        /// itself is not changed by the parsing.
        /// </summary>
        private List<Color> colorList;

        /// <summary>
        /// One Pointer per cursor slot, read by GetCursor. It is sized by Globalvars.CURSORSIZE,
        /// and slots past a load failure stay null.
        /// </summary>
        private Pointer[] dispcurArray;

        /// <summary>
        /// Gate for SaveTheme: a file is written only while this is true, and a finished save sets
        /// it back to false. FillLists and ChangeName set it, callers can set it through Changed,
        /// and the parser can start it out true.
        /// </summary>
        private bool changedTheme;

        /// <summary>
        /// Taken from the parser; the factory theme sets it false.
        /// </summary>
        private bool resourceTheme;

        /// <summary>
        /// Style flags derived in FillLists from visualArray[0]; each branch there sets at most one
        /// of the pair. win7Theme also steers UpdateSlideshowArray and writeSlideshow.
        /// </summary>
        private bool win7Theme;

        /// <summary>
        /// FillLists sets this true only when the visual path equals the XP default path.
        /// </summary>
        private bool winxpTheme;

        /// <summary>
        /// When true, an empty visual path no longer clears both style flags in FillLists.
        /// writeVisualStyles then writes only Path, ColorStyle and Size. Every constructor leaves
        /// it false, so it has to be set through ClassicVisual after construction.
        /// </summary>
        private bool classicVisual;

        /// <summary>
        /// Target OS for output. It defaults to Win7 and changes only through OSVER, which the copy
        /// constructor does not carry over.
        /// </summary>
        private OsType OsVersion = OsType.Win7;

        /// <summary>
        /// Open only inside SaveTheme. The public write methods all write to it, so calling them on
        /// their own throws.
        /// </summary>
        private StreamWriter writeTheme;

        #endregion

        #region Public Data Members

        /// <summary>
        /// Win32 call that extracts nIcons icons from an .exe, .dll or .ico file, starting at
        /// iconIndex. It puts large icon handles into largeIcon and small ones into smallIcon;
        /// MakeIconLists asks for one icon per call.
        /// </summary>
        [DllImport("Shell32", CharSet = CharSet.Auto)]
        extern internal static int ExtractIconEx(string libName, int iconIndex, IntPtr[] largeIcon, IntPtr[] smallIcon, int nIcons);

        /// <summary>
        /// Win32 call that releases an icon handle such as those returned by ExtractIconEx.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// Null until FillLists has run and again after Clear; the same holds for IconList and
        /// CursorList.
        /// </summary>
        public ImageList IconImageList
        {
            get { return icons; }
        }

        /// <summary>
        /// Write-only. Set it before FillLists or SaveTheme, because the target OS decides whether
        /// the slideshow data is adjusted and which keys and sections are written.
        /// </summary>
        public OsType OSVER
        {
            set { OsVersion = value; }
        }

        public List<Image> IconList
        {
            get { return iconImages; }
        }

        public ImageList CursorList
        {
            get { return cursors; }
        }

        public bool ResourceTheme
        {
            get { return resourceTheme; }
        }

        /// <summary>
        /// Returns the live array rather than a copy, so edits by a caller change what the next
        /// save writes.
        /// </summary>
        public string[] DesktopArray
        {
            get { return desktopArray; }
        }

        public List<string> SoundList
        {
            get { return soundList; }
        }

        public List<Color> ColorList
        {
            get { return colorList; }
        }

        public string[] VisualArray
        {
            get { return visualArray; }
        }

        public string[] SlideShowArray
        {
            get { return slideShowArray; }
        }

        public string[] MetricArray
        {
            get { return metricArray; }
        }

        public string SchemeName
        {
            get { return SoundSchemeName; }
        }

        public string BrandImage
        {
            get { return brandImage; }
        }

        public string ScreenSaver
        {
            get { return screenSaver; }
        }

        public string MTSM
        {
            get { return mtsm; }
        }

        public string ThemeColor
        {
            get { return themeColor; }
        }

        public string Name
        {
            get { return themeName; }
        }

        /// <summary>
        /// Setting this true makes the next SaveTheme rewrite the file even when nothing was edited
        /// through this class.
        /// </summary>
        public bool Changed
        {
            get { return changedTheme; }
            set { changedTheme = value; }
        }

        public override string ToString()
        {
            return themeName;
        }

        /// <summary>
        /// Result of DetermineThemeValid for parsed themes, or the initial true for the factory
        /// theme.
        /// </summary>
        public bool Valid
        {
            get { return themeValid; }
        }

        public string ThemeLocation
        {
            get { return themeLocation; }
        }

        public string ThemeFileName
        {
            get { return themeFileName; }
        }

        /// <summary>
        /// FillLists recomputes this from visualArray[0] and overwrites any value set here; the
        /// same applies to WindowsXPTheme.
        /// </summary>
        public bool Windows7Theme
        {
            get { return win7Theme; }
            set { win7Theme = value; }
        }

        public bool WindowsXPTheme
        {
            get { return winxpTheme; }
            set { winxpTheme = value; }
        }

        /// <summary>
        /// Set this before FillLists and SaveTheme, since both read it to pick the style flags and
        /// the visual-style keys.
        /// </summary>
        public bool ClassicVisual
        {
            get { return classicVisual; }
            set { classicVisual = value; }
        }

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// A null fileName builds the factory theme from Globalvars defaults. Otherwise the file is
        /// parsed by a ThemeParser created with workingDir, and a non-null _themeName replaces the
        /// name read from the file. Neither path builds the display lists or writes anything;
        /// FillLists does both.
        /// </summary>
        public Theme(string fileName, string workingDir, string _themeName)
        {
            if (fileName == null)
            {
                //set factory settings
                iconArray = Globalvars.ICONS;
                cursorArray = Globalvars.CURSORS;
                desktopArray = Globalvars.DESKTOP;
                soundArray = Globalvars.SOUND;
                colorArray = Globalvars.AEROCOLOR;
                slideShowArray = null;
                visualArray = Globalvars.VISUALAERO;
                metricArray = null;
                // The factory theme is saved and applied as aero.theme in its folder.
                themeFileName = "aero.theme";
                themeLocation = Globalvars.RESOURCESFOLDER;
                themeName = "Windows 7";
                brandImage = "";
                SoundSchemeName = Globalvars.DEFAULTSOUNDSCHEMENAME;
                screenSaver = "";
                // Until FillLists or Changed sets this flag, SaveTheme writes nothing for the
                // factory theme.
                changedTheme = false;
                resourceTheme = false;
                mtsm = Globalvars.DEFAULTMTSM;
                win7Theme = true;
                winxpTheme = false;
                classicVisual = false;
            }
            else
            {
                string imagePath;
                // The parser is asked for Folder only after Analyze, and for the arrays only after
                // GenerateArrays, and this constructor keeps that order.
                ThemeParser parser = new ThemeParser(workingDir);
                parser.Analyze(fileName);

                // Keeps the text after the last backslash, so "Themes\Blue\blue.theme" gives
                // "blue.theme". A name with no backslash gives LastIndexOf -1, which plus 1 starts
                // at 0 and keeps the whole string.
                themeFileName = fileName.Substring(fileName.LastIndexOf("\\") + 1);
                themeLocation = parser.Folder;
                parser.GenerateArrays();

                //Get Arrays
                iconArray = parser.IconArray;
                cursorArray = parser.CursorArray;
                desktopArray = parser.DesktopArray;
                // An HTML page as wallpaper is replaced by a plain image taken from the Pattern
                // slot. The check needs desktopArray to have at least 4 slots, and a ".html" name
                // already contains ".htm".
                if (desktopArray[0].ToLower().Contains(".htm") || desktopArray[0].ToLower().Contains(".html"))
                {
                    // Slot 3 counts as an image path only when it holds a backslash. For example
                    // "D:\Pics\sky.jpg" yields "sky.jpg", and the wallpaper becomes
                    // themeLocation\DesktopBackground\sky.jpg. Slot 3 is then cleared so no
                    // Pattern value is saved.
                    if (desktopArray[3].ToLower().Contains(@"\"))
                    {
                        imagePath = desktopArray[3].Substring(desktopArray[3].LastIndexOf(@"\") + 1);
                        // DesktopArray returns the same array as desktopArray, so this writes the
                        // field directly.
                        DesktopArray[0] = themeLocation + @"\DesktopBackground\" + imagePath;
                        desktopArray[3] = "";
                    }
                    else
                    {
                        // With no usable path in slot 3, the page is dropped and the wallpaper
                        // left empty.
                        DesktopArray[0] = "";
                    }
                }
                soundArray = parser.SoundArray;
                colorArray = parser.ColorArray;
                visualArray = parser.VisualArray;
                slideShowArray = parser.SlideShowArray;
                metricArray = parser.MetricArray;
                if (_themeName != null)
                {
                    themeName = _themeName;
                }
                else
                {
                    themeName = parser.ThemeName;
                }
                // The parser decides whether the new theme starts out marked changed, which would
                // make the next SaveTheme rewrite it.
                changedTheme = parser.ThemeChanged;
                resourceTheme = parser.ResourceTheme;
                brandImage = parser.BrandImage;
                SoundSchemeName = parser.SchemeName;
                screenSaver = parser.ScreenSaver;
                mtsm = parser.MTSM;
                themeColor = parser.ThemeColor;
	            parser = null;

                // Validity is judged right after loading and before FillLists can put defaults
                // into empty slots, so it reflects only what the file itself supplied.
                themeValid = DetermineThemeValid();

                // The style flags keep their false defaults until FillLists derives them.
                classicVisual = false;
            }
        }

        /// <summary>
        /// Copies the setting arrays into new arrays and copies the scalar settings. It does not
        /// copy the display lists, dispcurArray, changedTheme, resourceTheme, themeValid, the style
        /// flags or OsVersion. Those keep their field defaults, so the copy needs FillLists and
        /// OSVER before use.
        /// </summary>
        public Theme(Theme origTheme)
        {
            iconArray = new string[origTheme.iconArray.Length];
            cursorArray = new string[origTheme.cursorArray.Length];
            desktopArray = new string[origTheme.desktopArray.Length];
            soundArray = new string[origTheme.soundArray.Length];
            colorArray = new string[origTheme.colorArray.Length];
            visualArray = new string[origTheme.visualArray.Length];

            origTheme.iconArray.CopyTo(iconArray, 0);
            origTheme.cursorArray.CopyTo(cursorArray, 0);
            origTheme.desktopArray.CopyTo(desktopArray, 0);
            origTheme.soundArray.CopyTo(soundArray, 0);
            origTheme.colorArray.CopyTo(colorArray, 0);

            // themeFileName, themeLocation, themeName and mtsm are copied without null checks, so
            // the source must have them set. brandImage, SoundSchemeName and screenSaver fall back
            // to "" when the source holds null.
            themeFileName = new string(origTheme.themeFileName.ToCharArray());
            themeLocation = new string(origTheme.themeLocation.ToCharArray());

            // A null slideshow array stays null in the copy, and so does a null metric array
            // below.
            if (origTheme.slideShowArray != null)
            {
                slideShowArray = new string[origTheme.slideShowArray.Length];
                origTheme.slideShowArray.CopyTo(slideShowArray, 0);
            }
            else
                slideShowArray = null;

            origTheme.visualArray.CopyTo(visualArray, 0);

            if (origTheme.metricArray != null)
            {
                metricArray = new string[origTheme.metricArray.Length];
                origTheme.metricArray.CopyTo(metricArray, 0);
            }
            else
                metricArray = null;

            themeName = new string(origTheme.themeName.ToCharArray());
            if (origTheme.brandImage != null)
                brandImage = new string(origTheme.brandImage.ToCharArray());
            else
                brandImage = "";
            if (origTheme.SoundSchemeName != null)
                SoundSchemeName = new string(origTheme.SoundSchemeName.ToCharArray());
            else
                SoundSchemeName = "";
            if (origTheme.screenSaver != null)
                screenSaver = new string(origTheme.screenSaver.ToCharArray());
            else
                screenSaver = "";
            mtsm = new string(origTheme.mtsm.ToCharArray());
            // Strings are immutable, so sharing the reference has the same effect as the character
            // copies used for the other strings.
            themeColor = origTheme.themeColor;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// A theme counts as valid while at least one of the icon, cursor, desktop or sound groups
        /// has a non-empty entry. Starting at 4 and subtracting at most 4 means the count only
        /// reaches 0 when all four are missing or blank.
        /// </summary>
        private bool DetermineThemeValid()
        {
            // Example: icons and cursors filled but desktop and sound blank gives 4 - 2 = 2, so
            // the theme is valid. Only sound filled gives 1, which is still valid.
            int count = 4;
            if (!ArrayValid(iconArray))
                --count;
            if (!ArrayValid(cursorArray))
                --count;
            if (!ArrayValid(desktopArray))
                --count;
            if (!ArrayValid(soundArray))
                --count;

            return count > 0;
        }

        /// <summary>
        /// An array passes when at least one entry is not exactly "". Null passes nothing, and a
        /// zero-length array gives 0 &lt; 0, which is false. A null entry is not equal to "", so it
        /// counts as filled. Example: ["", "x", ""] has 2 blanks out of 3, and 2 &lt; 3, so it is
        /// valid.
        /// </summary>
        private bool ArrayValid(string[] testArray)
        {
            int totalCount = 0;
            int sectionCount = 0;
            if (testArray != null)
            {
                totalCount = testArray.Length;
                foreach (string field in testArray)
                {
                    if (field == "")
                        ++sectionCount;
                }

                return sectionCount < totalCount;
            }

            return false;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Must run after construction and before the lists, GetCursor or Clear are used. Each Make
        /// step writes its default substitutions back into the setting arrays, so the file saved at
        /// the end of this method references the defaults instead of the files that do not exist.
        /// </summary>
        public void FillLists()
        {
            MakeDispCurArray();
            MakeIconLists();
            MakeSoundList();
            MakeColorList();
            // An empty path with classic off clears both flags. The XP default path selects XP.
            // Any other path, or an empty path with classic on, selects Windows 7.
            if (visualArray[0] == "" && !classicVisual)
            {
                win7Theme = false;
                winxpTheme = false;
            }
            else if (visualArray[0] == Globalvars.VISUALXP[0])
            {
                winxpTheme = true;
                win7Theme = false;
            }
            else
            {
                win7Theme = true;
                winxpTheme = false;
            }
            // Runs after the flags are set because its empty-slideshow case depends on win7Theme.
            UpdateSlideshowArray();

            // Forces SaveTheme to write, so every call to FillLists also rewrites the .theme file.
            changedTheme = true;
            SaveTheme();
        }

        /// <summary>
        /// Acts only for Windows 7 and points a folder- or item-based slideshow at the theme's own
        /// DesktopBackground folder. The folder path is built unexpanded from themeLocation, so
        /// ChangeFolderName gets the new folder after it updates themeLocation. RSS or PIDL
        /// slideshows only get missing Interval and Shuffle values filled in.
        /// </summary>
        private void UpdateSlideshowArray()
        {
            string nameFix;
            string backgroundFolder = themeLocation + @"\DesktopBackground";
            if (OsVersion == OsType.Win7)
            {
                // Slots 4 and 3 empty means the slideshow has neither an RSS feed nor a PIDL
                // source.
                if (slideShowArray[4] == "" && slideShowArray[3] == "")
                {
                    // No root path and no items in a theme not flagged as Windows 7: the slideshow
                    // is set up on the background folder with the default interval and shuffle.
                    if (slideShowArray[2] == "" && slideShowArray[5] == "" && !win7Theme)
                    {
                        slideShowArray[2] = backgroundFolder;
                        slideShowArray[0] = Globalvars.SLIDESHOW[0];
                        slideShowArray[1] = Globalvars.SLIDESHOW[1];
                    }
                    else if ((SlideShowArray[2] != "" || slideShowArray[5] != "") && Environment.ExpandEnvironmentVariables(slideShowArray[2]) != Environment.ExpandEnvironmentVariables(backgroundFolder))
                    {
                        if (slideShowArray[0] == "")
                            slideShowArray[0] = Globalvars.SLIDESHOW[0];
                        if (slideShowArray[1] == "")
                            slideShowArray[1] = Globalvars.SLIDESHOW[1];
                        slideShowArray[2] = backgroundFolder;
                        // Items are rewritten only when slot 5 is filled and there are at least 7
                        // slots. An entry containing both "." and a backslash keeps only its file
                        // name, so "D:\Pics\a.jpg" becomes themeLocation\DesktopBackground\a.jpg.
                        if (slideShowArray[5] != "" && slideShowArray.Length > 6)
                        {
                            for (int i = 5; i < slideShowArray.Length; ++i)
                            {
                                if (slideShowArray[i].Contains(".") && slideShowArray[i].Contains(@"\"))
                                {
                                    nameFix = slideShowArray[i];
                                    nameFix = nameFix.Substring(nameFix.LastIndexOf(@"\") + 1);
                                    slideShowArray[i] = backgroundFolder + @"\" + nameFix;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // RSS or PIDL sources are left alone apart from filling an empty interval or
                    // shuffle from the defaults.
                    if (slideShowArray[0] == "")
                        slideShowArray[0] = Globalvars.SLIDESHOW[0];
                    if (slideShowArray[1] == "")
                        slideShowArray[1] = Globalvars.SLIDESHOW[1];
                }
            }
        }

        /// <summary>
        /// Drops the display lists and disposes both ImageLists. It uses the lists without null
        /// checks, so it must follow FillLists, and FillLists must run again before the lists or
        /// GetCursor are used.
        /// </summary>
        public void Clear()
        {
            dispcurArray = null;
            iconImages.Clear();
            iconImages = null;
            icons.Dispose();
            icons = null;
            cursors.Dispose();
            cursors = null;
            soundList.Clear();
            soundList = null;
            colorList.Clear();
            colorList = null;
        }

        /// <summary>
        /// Loads a Pointer for each cursor slot into dispcurArray and collects each Pointer's
        /// CursorIco in the cursors ImageList, in slot order.
        /// </summary>
        private void MakeDispCurArray()
        {
            int i = 0;
            cursors = new ImageList();

            try
            {
                dispcurArray = new Pointer[Globalvars.CURSORSIZE];
                // Stops before the last slot, which writeCursors writes as DefaultValue rather
                // than as a cursor file.
                for (i = 0; i < cursorArray.Length - 1; ++i)
                {
                    // An empty, null or nonexistent path loads the Globalvars default for the same
                    // slot. The default is also written back into cursorArray so the saved file
                    // points at it.
                    if (cursorArray[i] == "" || cursorArray[i] == null || File.Exists(Environment.ExpandEnvironmentVariables(cursorArray[i])) == false)
                    {
                        dispcurArray[i] = new Pointer(Environment.ExpandEnvironmentVariables(Globalvars.CURSORS[i]));
                        cursors.Images.Add(dispcurArray[i].CursorIco);
                        cursorArray[i] = Globalvars.CURSORS[i];
                    }
                    else
                    {
                        dispcurArray[i] = new Pointer(Environment.ExpandEnvironmentVariables(cursorArray[i]));
                        cursors.Images.Add(dispcurArray[i].CursorIco);
                    }
                }
                cursors.ColorDepth = ColorDepth.Depth32Bit;
                cursors.ImageSize = new Size(32, 32);
            }
            catch (Exception e)
            {
                // Any failure shows the slot index and ends the method. Later slots get no
                // Pointer, and the ImageList's size and depth settings are not applied.
                MessageBox.Show("error occured in Cursors: " + e.Message + ". index: " + i, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Turns each "R G B" text into a Color for display, in slot order, and leaves colorArray
        /// unchanged.
        /// </summary>
        private void MakeColorList()
        {
            colorList = new List<Color>();
            try
            {
                string[] colorSplit;
                Color tempColor;
                int rVal, gVal, bVal;

                for (int i = 0; i < colorArray.Length; ++i)
                {
                    // An empty slot borrows the aero default at the same index, so colorArray
                    // needs no more slots than Globalvars.AEROCOLOR.
                    if (colorArray[i] != "")
                        colorSplit = colorArray[i].Split(' ');
                    else
                        colorSplit = Globalvars.AEROCOLOR[i].Split(' ');
                    rVal = Convert.ToInt32(colorSplit[0]);
                    gVal = Convert.ToInt32(colorSplit[1]);
                    bVal = Convert.ToInt32(colorSplit[2]);

                    // Example: "0 120 215" gives Color.FromArgb(0, 120, 215) with full alpha. A
                    // value outside 0 to 255 makes FromArgb throw, and non-numeric text makes
                    // Convert throw.
                    tempColor = Color.FromArgb(rVal, gVal, bVal);
                    colorList.Add(tempColor);
                }
            }
            catch (Exception e)
            {
                // A bad entry ends parsing: colorList keeps only the colors parsed before it.
                MessageBox.Show("error occured: " + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Keeps each sound path whose file exists, and keeps empty entries, because
        /// File.Exists("") is false but the second test accepts "". A path whose file does not
        /// exist is replaced, in soundArray as well, by the default for the same slot. A null entry
        /// makes ExpandEnvironmentVariables throw.
        /// </summary>
        private void MakeSoundList()
        {
            soundList = new List<string>();
            for (int i = 0; i < soundArray.Length; ++i)
            {
                if (File.Exists(Environment.ExpandEnvironmentVariables(soundArray[i])) || soundArray[i] == "")
                {
                    soundList.Add(soundArray[i]);
                }
                else
                {
                    soundArray[i] = Globalvars.SOUND[i];
                    soundList.Add(soundArray[i]);
                }
            }
        }

        /// <summary>
        /// For each icon slot, the entry is made to point at an existing file, falling back to the
        /// Globalvars default for that slot. The method then splits off any ",index", extracts one
        /// icon and adds it to both icon lists.
        /// </summary>
        private void MakeIconLists()
        {
            Icon tempIcon;
            string iconPath, iconIndex;
            IntPtr[] iconIndexPointer = new IntPtr[1];
            IntPtr[] iconSmallIndexPointer = new IntPtr[1];
            int _index;

            iconImages = new List<Image>();
            icons = new ImageList();

            for (int i = 0; i < iconArray.Length; ++i)
            {
                // Null and empty entries both take the slot's default before any file test.
                if (iconArray[i] == null)
                {
                    iconArray[i] = Globalvars.ICONS[i];
                }

                if (iconArray[i] == "")
                {
                    iconArray[i] = Globalvars.ICONS[i];
                }

                // A "path,index" entry is checked in the comma branch below, by its file part. The
                // default itself may carry ",index".
                if (!iconArray[i].Contains(",") && File.Exists(Environment.ExpandEnvironmentVariables(iconArray[i])) == false)
                {
                    iconArray[i] = Globalvars.ICONS[i];
                }

                // The file part before the last comma must exist or the default is used. Example:
                // "icons\pc.dll,3" gives iconPath "icons\pc.dll" and index 3.
                if (iconArray[i].Contains(","))
                {
                    if (File.Exists(Environment.ExpandEnvironmentVariables(iconArray[i].Remove(iconArray[i].LastIndexOf(",")))) == false)
                    {
                        iconArray[i] = Globalvars.ICONS[i];
                    }
                    iconPath = iconArray[i].Remove(iconArray[i].LastIndexOf(","));
                    iconIndex = iconArray[i].Substring(iconArray[i].LastIndexOf(",") + 1);
                    // Convert.ToInt32 accepts surrounding spaces, so the ", 0" suffix that
                    // writeIcons appends parses as 0.
                    _index = Convert.ToInt32(iconIndex);
                }
                else
                {
                    iconPath = iconArray[i];
                    _index = 0;
                }

                // The one-element handle arrays are shared by every slot, and each call overwrites
                // the handles from the previous slot. Only the first handle of each size is used.
                Theme.ExtractIconEx(Environment.ExpandEnvironmentVariables(iconPath), _index, iconIndexPointer, iconSmallIndexPointer, 1);
                try
                {
                    //try to get the largest form of the icon
                    tempIcon = Icon.FromHandle(iconIndexPointer[0]);
                }
                catch (Exception)
                {
                    //but if that fails, try to get the smaller of the two forms
                    tempIcon = Icon.FromHandle(iconSmallIndexPointer[0]);
                }
                // Both the ImageList add and ToBitmap run before tempIcon is disposed. ToBitmap
                // produces a separate Bitmap, so the entry in iconImages stays usable afterwards.
                icons.Images.Add(tempIcon);
                try
                {
                    iconImages.Add(tempIcon.ToBitmap());
                }
                catch (Exception e)
                {
                    MessageBox.Show("error occured in Make Icon: " + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                tempIcon.Dispose();
            }

            // The ImageList's depth and image size are set once, after every slot has been added.
            icons.ColorDepth = ColorDepth.Depth32Bit;
            icons.ImageSize = new Size(32, 32);
        }
        /// <returns>Returns an object that contains the Cursor, Cursor BMP, and Cursor Fullsize BMP.</returns>
        public Pointer GetCursor(int index)
        {
            // Returns the Pointer for a cursor slot, in cursorArray order. This is valid only
            // after FillLists, and a slot past a load failure holds null.
            return dispcurArray[index];
        }

        /// <summary>
        /// Renames the theme. If the name changes, the folder moves first, then the old .theme file
        /// is deleted from its new location and the new file name is set. FillLists runs in every
        /// case and saves the theme, so even an unchanged name rewrites the file.
        /// </summary>
        public void ChangeName(string newName)
        {
            if (newName != themeName)
            {
                ChangeFolderName(newName);
                // themeLocation already points at the moved folder here, so this deletes the
                // old-named file that moved with it.
                File.Delete(Environment.ExpandEnvironmentVariables(themeLocation + @"\" + themeFileName));
                themeName = newName;

                // The file name keeps commas while the folder drops them: "Ocean, Deep" gives the
                // file "Ocean, Deep.theme" in a folder named "Ocean Deep".
                themeFileName = themeName + ".theme";

                changedTheme = true;
            }

            FillLists();
        }

        /// <summary>
        /// Moves the theme folder to Globalvars.THEMEFOLDER\newName and repoints each stored path
        /// that lay inside the old folder. Nothing moves when the expanded old and new locations
        /// are equal, for example when only the commas differ.
        /// </summary>
        private void ChangeFolderName(string newName)
        {
            string newLocation = Globalvars.THEMEFOLDER + "\\" + newName;
            string filterFile;

            // Removes every comma from the target path one at a time, so "Ocean, Deep" becomes
            // "Ocean Deep".
            while (newLocation.Contains(","))
            {
                newLocation = newLocation.Remove(newLocation.IndexOf(",")) + newLocation.Substring((newLocation.IndexOf(",") + 1));
            }
            if (Environment.ExpandEnvironmentVariables(themeLocation) != Environment.ExpandEnvironmentVariables(newLocation))
            {
                // Directory.Move throws if the target folder already exists, and in that case no
                // paths are rewritten.
                Directory.Move(Environment.ExpandEnvironmentVariables(themeLocation), Environment.ExpandEnvironmentVariables(newLocation));

                #region Update File Locations

                #region Update Cursor Lcoations

                // An entry counts as inside the old folder when its expanded text contains the
                // expanded old location, compared case-sensitively. Only the text after the last
                // backslash is kept, so "old\sub\a.cur" becomes "new\a.cur" and subfolders are
                // flattened.
                for (int i = 0; i < cursorArray.Length; ++i)
                {
                    if (Environment.ExpandEnvironmentVariables(cursorArray[i]).Contains(Environment.ExpandEnvironmentVariables(themeLocation)))
                    {
                        filterFile = cursorArray[i].Substring(cursorArray[i].LastIndexOf("\\") + 1);
                        cursorArray[i] = newLocation + "\\" + filterFile;
                    }
                }

                #endregion

                #region Update Icon Locations

                for (int i = 0; i < iconArray.Length; ++i)
                {
                    // Keeping only the text after the last backslash also keeps any ",index", so
                    // "old\icons.dll,2" becomes "new\icons.dll,2".
                    if (Environment.ExpandEnvironmentVariables(iconArray[i]).Contains(Environment.ExpandEnvironmentVariables(themeLocation)))
                    {
                        filterFile = iconArray[i].Substring(iconArray[i].LastIndexOf("\\") + 1);
                        iconArray[i] = newLocation + "\\" + filterFile;
                    }
                }

                #endregion

                #region Update Sound Locations

                for (int i = 0; i < soundArray.Length; ++i)
                {
                    if (Environment.ExpandEnvironmentVariables(soundArray[i]).Contains(Environment.ExpandEnvironmentVariables(themeLocation)))
                    {
                        filterFile = soundArray[i].Substring(soundArray[i].LastIndexOf("\\") + 1);
                        soundArray[i] = newLocation + "\\" + filterFile;
                    }
                }

                #endregion

                #region Update Screensaver Location

                if (Environment.ExpandEnvironmentVariables(screenSaver).Contains(Environment.ExpandEnvironmentVariables(themeLocation)))
                {
                    filterFile = screenSaver.Substring(screenSaver.LastIndexOf("\\") + 1);
                    screenSaver = newLocation + "\\" + filterFile;
                }

                #endregion

                #region Update Desktop Location

                // The wallpaper is repointed into the DesktopBackground subfolder of the new
                // location, wherever it sat in the old one.
                if (Environment.ExpandEnvironmentVariables(desktopArray[0]).Contains(Environment.ExpandEnvironmentVariables(themeLocation)))
                {
                    filterFile = desktopArray[0].Substring(desktopArray[0].LastIndexOf("\\") + 1);
                    desktopArray[0] = newLocation + "\\DesktopBackground\\" + filterFile;
                }

                #endregion

                // The new, unexpanded location is stored before UpdateSlideshowArray, so the
                // slideshow is checked against and moved to the new background folder.
                themeLocation = newLocation;

                UpdateSlideshowArray();
                #endregion
            }
        }

        /// <summary>
        /// Writes the whole theme only when changedTheme is set; otherwise it does nothing. The
        /// sections always come in the same order: theme header, icons, cursors, desktop, colors,
        /// boot, master selector, slideshow, visual styles and sounds. The flag is cleared only
        /// after the writer closes.
        /// </summary>
        public void SaveTheme()
        {
            if (changedTheme)
            {
                // An existing file is deleted and then created again, so the save replaces it
                // completely.
                if (File.Exists(Environment.ExpandEnvironmentVariables(themeLocation + @"\" + themeFileName)))
                {
                    //if file already exists (aka not first time save)
                    File.Delete(Environment.ExpandEnvironmentVariables(themeLocation + @"\" + themeFileName));
                    writeTheme = new StreamWriter(Environment.ExpandEnvironmentVariables(themeLocation + @"\" + themeFileName));
                }
                else
                {
                    //save file if it doesnt already exist (aka save as)
                    writeTheme = new StreamWriter(Environment.ExpandEnvironmentVariables(themeLocation + @"\" + themeFileName));
                }

                // Lines starting with ";" are comments in the .theme file.
                writeTheme.WriteLine("; Created with Windows 7 Architect");
                writeTheme.WriteLine("; written by Jordan Reyes.");
                writeTheme.WriteLine("[Theme]");
                writeTheme.WriteLine("DisplayName=" + themeName);
                // A null brandImage concatenates as empty, which writes "BrandImage=".
                writeTheme.WriteLine("BrandImage=" + brandImage);
                writeTheme.WriteLine("");
                writeTheme.WriteLine("");

                writeIcons();

                writeCursors();

                writeDesktop();

                writeColors();

                writeTheme.WriteLine("[boot]");
                writeTheme.WriteLine("SCRNSAVE.EXE=" + screenSaver);
                writeTheme.WriteLine("");
                writeTheme.WriteLine("");

                writeTheme.WriteLine("[MasterThemeSelector]");
                writeTheme.WriteLine("MTSM=" + mtsm);
                writeTheme.WriteLine("ThemeColorBPP=" + themeColor);
                writeTheme.WriteLine("");
                writeTheme.WriteLine("");

                writeSlideshow();

                writeVisualStyles();

                //playStyle
                if (OsVersion == OsType.Win7)
                {
                    // Only Win7 uses writeWin7Sound. Every other OsVersion takes
                    // writeWinVistaSound, which adds the XP-only events itself.
                    writeWin7Sound();
                }
                else
                {
                    writeWinVistaSound();
                }
                // Closing flushes the file before the flag is cleared.
                writeTheme.Close();

                changedTheme = false;
            }
        }

        #region Theme Writing Methods

        /// <summary>
        /// Writes one section per filled icon slot. It needs at least 5 icon slots and is called
        /// from SaveTheme while writeTheme is open.
        /// </summary>
        public void writeIcons()
        {
            if (iconArray[0] != "")
            {
                writeTheme.WriteLine(@"; Computer");
                writeTheme.WriteLine(@"[CLSID\{20D04FE0-3AEA-1069-A2D8-08002B30309D}\DefaultIcon]");
                writeTheme.WriteLine(@"DefaultValue=" + iconArray[0]);
            }

            // Slot 1 is written under the same key for every OS; only the comment label differs
            // between XP and the others.
            if (iconArray[1] != "" && OsVersion != OsType.WinXP)
            {
                writeTheme.WriteLine("");
                writeTheme.WriteLine(@"; UserFiles, Documents");
                writeTheme.WriteLine(@"[CLSID\{59031A47-3F72-44A7-89C5-5595FE6B30EE}\DefaultIcon]");
                writeTheme.WriteLine(@"DefaultValue=" + iconArray[1]);
            }

            if (iconArray[1] != "" && OsVersion == OsType.WinXP)
            {
                writeTheme.WriteLine("");
                writeTheme.WriteLine(@"; Documents");
                writeTheme.WriteLine(@"[CLSID\{59031A47-3F72-44A7-89C5-5595FE6B30EE}\DefaultIcon]");
                writeTheme.WriteLine(@"DefaultValue=" + iconArray[1]);
            }

            if (iconArray[2] != "")
            {
                writeTheme.WriteLine("");
                writeTheme.WriteLine(@"; Network ");
                writeTheme.WriteLine(@"[CLSID\{F02C1A0D-BE21-4350-88B0-7367FC96EF3C}\DefaultIcon]");
                writeTheme.WriteLine(@"DefaultValue=" + iconArray[2]);
            }

            if (iconArray[3] != "")
            {
                writeTheme.WriteLine("");
                writeTheme.WriteLine(@"; Recyle Bin");
                writeTheme.WriteLine(@"[CLSID\{645FF040-5081-101B-9F08-00AA002F954E}\DefaultIcon]");
                // A Recycle Bin entry without ",index" gets ", 0" appended, so "bin.ico" is
                // written as "Full=bin.ico, 0".
                if (iconArray[3].Contains(","))
                {
                    writeTheme.WriteLine(@"Full=" + iconArray[3]);
                }
                else
                {
                    writeTheme.WriteLine(@"Full=" + iconArray[3] + ", 0");
                }

                // The empty-bin icon in slot 4 is written only inside this block, so it is dropped
                // whenever slot 3 is empty.
                if (iconArray[4].Contains(","))
                {
                    writeTheme.WriteLine(@"Empty=" + iconArray[4]);
                }
                else
                {
                    writeTheme.WriteLine(@"Empty=" + iconArray[4] + ", 0");
                }
            }
            writeTheme.WriteLine("");
            writeTheme.WriteLine("");
        }

        /// <summary>
        /// Writes one key per filled cursor slot, so empty slots are left out of the file.
        /// </summary>
        public void writeCursors()
        {
            writeTheme.WriteLine(@"[Control Panel\Cursors]");
            if (cursorArray[0] != "")
                writeTheme.WriteLine(@"Arrow=" + cursorArray[0]);
            if (cursorArray[1] != "")
                writeTheme.WriteLine(@"Help=" + cursorArray[1]);
            if (cursorArray[2] != "")
                writeTheme.WriteLine(@"AppStarting=" + cursorArray[2]);
            if (cursorArray[3] != "")
                writeTheme.WriteLine(@"Wait=" + cursorArray[3]);
            if (cursorArray[4] != "")
                writeTheme.WriteLine(@"Crosshair=" + cursorArray[4]);
            if (cursorArray[5] != "")
                writeTheme.WriteLine(@"IBeam=" + cursorArray[5]);
            if (cursorArray[6] != "")
                writeTheme.WriteLine(@"NWPen=" + cursorArray[6]);
            if (cursorArray[7] != "")
                writeTheme.WriteLine(@"No=" + cursorArray[7]);
            if (cursorArray[8] != "")
                writeTheme.WriteLine(@"SizeNS=" + cursorArray[8]);
            if (cursorArray[9] != "")
                writeTheme.WriteLine(@"SizeWE=" + cursorArray[9]);
            if (cursorArray[10] != "")
                writeTheme.WriteLine(@"SizeNWSE=" + cursorArray[10]);
            if (cursorArray[11] != "")
                writeTheme.WriteLine(@"SizeNESW=" + cursorArray[11]);
            if (cursorArray[12] != "")
                writeTheme.WriteLine(@"SizeAll=" + cursorArray[12]);
            if (cursorArray[13] != "")
                writeTheme.WriteLine(@"UpArrow=" + cursorArray[13]);
            if (cursorArray[14] != "")
                writeTheme.WriteLine(@"Hand=" + cursorArray[14]);
            // Slot 15 is written even when empty.
            writeTheme.WriteLine(@"DefaultValue=" + cursorArray[15]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine("");
        }

        /// <summary>
        /// Wallpaper, Pattern and ScreenSaveActive are written even when empty. Empty tile and
        /// style values fall back to the Globalvars desktop defaults at the same slot.
        /// </summary>
        public void writeDesktop()
        {
            writeTheme.WriteLine(@"[Control Panel\Desktop]");
            writeTheme.WriteLine(@"Wallpaper=" + desktopArray[0]);
            if (desktopArray[1] != "")
                writeTheme.WriteLine(@"TileWallpaper=" + desktopArray[1]);
            else
                writeTheme.WriteLine(@"TileWallpaper=" + Globalvars.DESKTOP[1]);
            if (desktopArray[2] != "")
                writeTheme.WriteLine(@"WallpaperStyle=" + desktopArray[2]);
            else
                writeTheme.WriteLine(@"WallpaperStyle=" + Globalvars.DESKTOP[2]);
            writeTheme.WriteLine(@"Pattern=" + desktopArray[3]);
            writeTheme.WriteLine("ScreenSaveActive=" + desktopArray[4]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine("");
        }

        /// <summary>
        /// Writes the Windows 7 sound section: each event key gets the sound slot named beside it,
        /// and an empty slot is written as an empty value. Slots 31 and 38 are not written here;
        /// only writeWinVistaSound writes them, and only for XP.
        /// </summary>
        public void writeWin7Sound()
        {
            writeTheme.WriteLine(@"[Sounds]");
            writeTheme.WriteLine(@"; IDS_SCHEME_DEFAULT");
            // The scheme name is always replaced by the theme name before it is written.
            SoundSchemeName = this.themeName;
            writeTheme.WriteLine(@"SchemeName=" + SoundSchemeName);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; default beep");
            // Slot 4 feeds both the .Default and SystemDefault keys.
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\.Default]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[4]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\SystemDefault]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[4]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Program Error");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\AppGPFault]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[19]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; CCSelect - happens when something is selected (Keep blank)");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\CCSelect]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[23]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; change theme");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\ChangeTheme]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[26]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Close Program");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\Close]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[1]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Critical Battery Alarm");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\CriticalBatteryAlarm]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[2]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Device connect");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\DeviceConnect]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[5]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Device Failed to Connect");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\DeviceFail]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[7]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Device Disconnect");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\DeviceDisconnect]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[6]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; New Fax Notification");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\FaxBeep]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[15]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; New Mail Notification");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\MailBeep]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[16]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Low Battery Alarm");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\LowBatteryAlarm]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[10]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Maximize");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\Maximize]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[11]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Menu Command");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\MenuCommand]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[12]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Menu Popup");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\MenuPopup]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[13]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Minimize");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\Minimize]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[14]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Open Program");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\Open]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[17]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Print Complete");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\PrintComplete]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[18]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Restore Down");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\RestoreDown]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[21]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Restore Up");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\RestoreUp]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[22]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Show Toolbar Band");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\ShowBand]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[24]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Asterisk");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\SystemAsterisk]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[0]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Exclamation");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\SystemExclamation]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[8]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Exit WIndows");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\SystemExit]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[9]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Crtical Stop");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\SystemHand]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[3]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; System Notification");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\SystemNotification]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[25]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Question");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\SystemQuestion]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[20]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; LogOff");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\WindowsLogoff]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[27]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Logon");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\WindowsLogon]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[28]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Windows User Account Control");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\WindowsUAC]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[29]);
            writeTheme.WriteLine("");
            // From here the events sit under the Explorer application rather than .Default, unlike
            // the same events in writeWinVistaSound.
            writeTheme.WriteLine(@"; Empty Recycling Bin");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\Explorer\EmptyRecycleBin]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[30]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Blocked Pop-Up Window");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\Explorer\BlockedPopup]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[32]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Complete Navigation");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\Explorer\ActivatingDocument]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[33]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; FaxError");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\Explorer\FaxError]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[34]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Fax Sent");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\Explorer\FaxSent]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[35]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Feed Discovered");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\Explorer\FeedDiscovered]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[36]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Incoming Call (RingIn)");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\Explorer\FaxLineRings]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[37]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Move Menu Item");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\Explorer\MoveMenuItem]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[39]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Search Provider Discovered");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\Explorer\SearchProviderDiscovered]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[40]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Notification Bar");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\Explorer\SecurityBand]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[41]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Start Navigation");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\Explorer\Navigating]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[42]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine("");
        }


        /// <summary>
        /// Writes the sound section for every OS other than Windows 7. Each key ends in \.Current,
        /// and Empty Recycle Bin sits under .Default. XP adds SystemStart, RingIn and Ringout.
        /// Slots 34 and 35 are not written by this method.
        /// </summary>
        public void writeWinVistaSound()
        {
            writeTheme.WriteLine(@"[Sounds]");
            writeTheme.WriteLine(@"; IDS_SCHEME_DEFAULT");
            SoundSchemeName = this.themeName;
            writeTheme.WriteLine(@"SchemeName=" + SoundSchemeName);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; default beep");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\.Default\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[4]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\SystemDefault\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[4]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Program Error");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\AppGPFault\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[19]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; CCSelect - happens when something is selected (Keep blank)");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\CCSelect\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[23]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; change theme");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\ChangeTheme\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[26]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Close Program");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\Close\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[1]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Critical Battery Alarm");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\CriticalBatteryAlarm\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[2]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Device connect");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\DeviceConnect\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[5]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Device Failed to Connect");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\DeviceFail\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[7]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Device Disconnect");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\DeviceDisconnect\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[6]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; New Fax Notification");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\FaxBeep\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[15]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; New Mail Notification");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\MailBeep\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[16]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Low Battery Alarm");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\LowBatteryAlarm\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[10]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Maximize");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\Maximize\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[11]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Menu Command");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\MenuCommand\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[12]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Menu Popup");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\MenuPopup\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[13]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Minimize");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\Minimize\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[14]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Open Program");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\Open\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[17]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Print Complete");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\PrintComplete\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[18]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Restore Down");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\RestoreDown\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[21]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Restore Up");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\RestoreUp\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[22]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Show Toolbar Band");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\ShowBand\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[24]);
            writeTheme.WriteLine(@"; Asterisk");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\SystemAsterisk\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[0]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Exclamation");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\SystemExclamation\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[8]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Exit WIndows");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\SystemExit\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[9]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Crtical Stop");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\SystemHand\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[3]);
            writeTheme.WriteLine(@"; System Notification");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\SystemNotification\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[25]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Question");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\SystemQuestion\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[20]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; LogOff");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\WindowsLogoff\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[27]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Logon");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\WindowsLogon\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[28]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Windows User Account Control");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\WindowsUAC\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[29]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Empty Recycling Bin");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\EmptyRecycleBin\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[30]);
            writeTheme.WriteLine("");
            // XP also gets the Start Windows event from slot 31.
            if (OsVersion == OsType.WinXP)
            {
                writeTheme.WriteLine(@"; Start Windows");
                writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\SystemStart\.Current]");
                writeTheme.WriteLine(@"DefaultValue=" + soundArray[31]);
                writeTheme.WriteLine("");
            }

            writeTheme.WriteLine(@"; Blocked Pop-Up Window");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\Explorer\BlockedPopup\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[32]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Complete Navigation");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\Explorer\ActivatingDocument\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[33]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Feed Discovered");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\Explorer\FeedDiscovered\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[36]);
            writeTheme.WriteLine("");
            // XP also gets RingIn and Ringout from slots 37 and 38, written under .Default.
            if (OsVersion == OsType.WinXP)
            {
                writeTheme.WriteLine(@"; RingIn");
                writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\RingIn\.Current]");
                writeTheme.WriteLine(@"DefaultValue=" + soundArray[37]);
                writeTheme.WriteLine("");

                writeTheme.WriteLine(@"; Ringout");
                writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\.Default\Ringout\.Current]");
                writeTheme.WriteLine(@"DefaultValue=" + soundArray[38]);
                writeTheme.WriteLine("");
            }
            writeTheme.WriteLine(@"; Move Menu Item");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\Explorer\MoveMenuItem\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[39]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Search Provider Discovered");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\Explorer\SearchProviderDiscovered\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[40]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Notification Bar");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\Explorer\SecurityBand\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[41]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine(@"; Start Navigation");
            writeTheme.WriteLine(@"[AppEvents\Schemes\Apps\Explorer\Navigating\.Current]");
            writeTheme.WriteLine(@"DefaultValue=" + soundArray[42]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine("");
        }

        /// <summary>
        /// Writes each filled color slot as raw "R G B" text, so empty slots keep whatever the
        /// system already uses.
        /// </summary>
        public void writeColors()
        {
            writeTheme.WriteLine("[Control Panel\\Colors]");
            if (colorArray[0] != "")
                writeTheme.WriteLine("ActiveBorder=" + colorArray[0]);
            if (colorArray[1] != "")
                writeTheme.WriteLine("ActiveTitle=" + colorArray[1]);
            if (colorArray[2] != "")
                writeTheme.WriteLine("ActiveTitleText=" + colorArray[2]);
            if (colorArray[3] != "")
                writeTheme.WriteLine("AppWorkspace=" + colorArray[3]);
            if (colorArray[4] != "")
                writeTheme.WriteLine("Background=" + colorArray[4]);
            if (colorArray[5] != "")
                writeTheme.WriteLine("ButtonAlternateFace=" + colorArray[5]);
            if (colorArray[6] != "")
                writeTheme.WriteLine("ButtonDkShadow=" + colorArray[6]);
            if (colorArray[7] != "")
                writeTheme.WriteLine("ButtonFace=" + colorArray[7]);
            if (colorArray[8] != "")
                writeTheme.WriteLine("ButtonHilight=" + colorArray[8]);
            if (colorArray[9] != "")
                writeTheme.WriteLine("ButtonLight=" + colorArray[9]);
            if (colorArray[10] != "")
                writeTheme.WriteLine("ButtonShadow=" + colorArray[10]);
            if (colorArray[11] != "")
                writeTheme.WriteLine("ButtonText=" + colorArray[11]);
            if (colorArray[12] != "")
                writeTheme.WriteLine("GradientActiveTitle=" + colorArray[12]);
            if (colorArray[13] != "")
                writeTheme.WriteLine("GradientInactiveTitle=" + colorArray[13]);
            if (colorArray[14] != "")
                writeTheme.WriteLine("GrayText=" + colorArray[14]);
            if (colorArray[15] != "")
                writeTheme.WriteLine("Hilight=" + colorArray[15]);
            if (colorArray[16] != "")
                writeTheme.WriteLine("HilightText=" + colorArray[16]);
            if (colorArray[17] != "")
                writeTheme.WriteLine("HotTrackingColor=" + colorArray[17]);
            if (colorArray[18] != "")
                writeTheme.WriteLine("InactiveBorder=" + colorArray[18]);
            if (colorArray[19] != "")
                writeTheme.WriteLine("InactiveTitle=" + colorArray[19]);
            if (colorArray[20] != "")
                writeTheme.WriteLine("InactiveTitleText=" + colorArray[20]);
            if (colorArray[21] != "")
                writeTheme.WriteLine("InfoText=" + colorArray[21]);
            if (colorArray[22] != "")
                writeTheme.WriteLine("InfoWindow=" + colorArray[22]);
            if (colorArray[23] != "")
                writeTheme.WriteLine("Menu=" + colorArray[23]);
            if (colorArray[24] != "")
                writeTheme.WriteLine("MenuBar=" + colorArray[24]);
            if (colorArray[25] != "")
                writeTheme.WriteLine("MenuHilight=" + colorArray[25]);
            if (colorArray[26] != "")
                writeTheme.WriteLine("MenuText=" + colorArray[26]);
            if (colorArray[27] != "")
                writeTheme.WriteLine("Scrollbar=" + colorArray[27]);
            if (colorArray[28] != "")
                writeTheme.WriteLine("TitleText=" + colorArray[28]);
            if (colorArray[29] != "")
                writeTheme.WriteLine("Window=" + colorArray[29]);
            if (colorArray[30] != "")
                writeTheme.WriteLine("WindowFrame=" + colorArray[30]);
            if (colorArray[31] != "")
                writeTheme.WriteLine("WindowText=" + colorArray[31]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine("");
        }

        /// <summary>
        /// Needs a non-null metric array with at least 2 entries; the factory theme has null there.
        /// </summary>
        public void writeMetrics()
        {
            writeTheme.WriteLine("[Metrics]");
            writeTheme.WriteLine("IconMetrics=" + metricArray[0]);
            writeTheme.WriteLine("NonclientMetrics=" + metricArray[1]);
            writeTheme.WriteLine("");
            writeTheme.WriteLine("");
        }

        /// <summary>
        /// The [Slideshow] section is written only for Windows 7, and only when the theme's
        /// background folder holds more than one file. A folder with a single image keeps just the
        /// static wallpaper. A theme without that folder, such as one with no wallpaper, counts as
        /// having no files.
        /// </summary>
        public void writeSlideshow()
        {
            int indexVal = 0;
            string backgroundFolder = Environment.ExpandEnvironmentVariables(themeLocation + @"\DesktopBackground");
            // Every file in the folder counts toward the slideshow test, whatever its type.
            string[] slideShows = Directory.Exists(backgroundFolder) ? Directory.GetFiles(backgroundFolder) : new string[0];

            //check to make sure theme has background
                if (OsVersion == OsType.Win7 && slideShows.Length > 1)
                {
                    // The section is written for themes not flagged as Windows 7, or when an
                    // interval or shuffle value is set.
                    if (!win7Theme || slideShowArray[0] != "" || slideShowArray[1] != "")
                    {
                        #region Create Slide Show

                        writeTheme.WriteLine("[Slideshow]");
                        //if the theme uses rss
                        if (slideShowArray[4] != "")
                        {
                            writeTheme.WriteLine("RSSFeed=" + slideShowArray[4]);
                            writeTheme.WriteLine("Interval=" + slideShowArray[0]);
                            writeTheme.WriteLine("Shuffle=" + slideShowArray[1]);
                        }
                        //if the theme handles its wallpaper source with a PIDL (refers to a file system item like a folder)
                        else if (slideShowArray[3] != "")
                        {
                            writeTheme.WriteLine("ImagesRootPIDL=" + slideShowArray[3]);
                            writeTheme.WriteLine("Interval=" + slideShowArray[0]);
                            writeTheme.WriteLine("Shuffle=" + slideShowArray[1]);
                        }
                        //if the theme actually has a path set for the desktop wallpaper
                        else
                        {
                            //if there is a path inputted by the user, make sure to save it
                            if (slideShowArray[2] != "")
                            {
                                writeTheme.WriteLine("Interval=" + slideShowArray[0]);
                                writeTheme.WriteLine("Shuffle=" + slideShowArray[1]);
                                writeTheme.WriteLine("ImagesRootPath=" + slideShowArray[2]);
                                //if there are links to pictures, make sure to integrate them
                                if (slideShowArray[5] != "")
                                {
                                    //if there is more than 1
                                    if (slideShowArray.Length > 6)
                                    {
                                        // Items are numbered only for filled slots, so slots 5 =
                                        // "a.jpg", 6 = "" and 7 = "b.jpg" give Item0Path=a.jpg and
                                        // Item1Path=b.jpg.
                                        for (int i = 5; i < slideShowArray.Length; ++i)
                                        {
                                            if (slideShowArray[i] != "")
                                            {
                                                writeTheme.WriteLine("Item" + indexVal++ + "Path=" + slideShowArray[i]);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // With exactly 6 slots, the single item in slot 5 is
                                        // written as Item0Path.
                                        writeTheme.WriteLine("Item" + indexVal++ + "Path=" + slideShowArray[5]);
                                    }
                                }
                            }
                            else
                            {
                                if (slideShowArray[5] != "")
                                {
                                    // Without a stored root path, the theme's unexpanded
                                    // background folder is written as the root.
                                    writeTheme.WriteLine("ImagesRootPath=" + themeLocation + @"\DesktopBackground");

                                    writeTheme.WriteLine("Interval=" + slideShowArray[0]);
                                    writeTheme.WriteLine("Shuffle=" + slideShowArray[1]);

                                    //if there is more than 1
                                    if (slideShowArray.Length > 6)
                                    {
                                        for (int i = 5; i < slideShowArray.Length; ++i)
                                        {
                                            if (slideShowArray[i] != "")
                                            {
                                                writeTheme.WriteLine("Item" + indexVal++ + "Path=" + slideShowArray[i]);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        writeTheme.WriteLine("Item" + indexVal++ + "Path=" + slideShowArray[5]);
                                    }
                                }
                                else
                                {
                                    writeTheme.WriteLine("ImagesRootPath=" + themeLocation + @"\DesktopBackground");

                                    writeTheme.WriteLine("Interval=" + slideShowArray[0]);
                                    writeTheme.WriteLine("Shuffle=" + slideShowArray[1]);
                                }
                            }
                        }
                        writeTheme.WriteLine("");
                        #endregion
                    }
                }
        }

        /// <summary>
        /// Writes the [VisualStyles] section in one of three ways: a classic style, a style with an
        /// empty path that defaults are put into, or a stored style. On an empty path it also
        /// stores the defaults into visualArray. The next FillLists then finds a non-empty path and
        /// sets a style flag instead of clearing both.
        /// </summary>
        public void writeVisualStyles()
        {
            //Parse Visuals
            writeTheme.WriteLine("[VisualStyles]");

            // For a classic style on XP, only the section header is written.
            if (classicVisual)
            {
                if (OsVersion != OsType.WinXP)
                {
                    writeTheme.WriteLine("Path=" + visualArray[0]);
                    writeTheme.WriteLine("ColorStyle=" + visualArray[2]);
                    writeTheme.WriteLine("Size=" + visualArray[3]);
                }
            }
            else if (visualArray[0] == "")
            {
                // The aero defaults are both written and stored, so later saves and FillLists see
                // them.
                if (OsVersion == OsType.WinVista || OsVersion == OsType.Win7)
                {
                    writeTheme.WriteLine("Path=" + Globalvars.VISUALAERO[0]);
                    visualArray[0] = Globalvars.VISUALAERO[0];
                    writeTheme.WriteLine("Composition=" + Globalvars.VISUALAERO[1]);
                    visualArray[1] = Globalvars.VISUALAERO[1];
                    writeTheme.WriteLine("ColorStyle=" + Globalvars.VISUALAERO[2]);
                    visualArray[2] = Globalvars.VISUALAERO[2];
                    writeTheme.WriteLine("Size=" + Globalvars.VISUALAERO[3]);
                    visualArray[3] = Globalvars.VISUALAERO[3];
                    writeTheme.WriteLine("ColorizationColor=" + Globalvars.VISUALAERO[4]);
                    visualArray[4] = Globalvars.VISUALAERO[4];
                    writeTheme.WriteLine("Transparency=" + Globalvars.VISUALAERO[5]);
                    visualArray[5] = Globalvars.VISUALAERO[5];
                    writeTheme.WriteLine("VisualStyleVersion=" + Globalvars.VISUALAERO[6]);
                    visualArray[6] = Globalvars.VISUALAERO[6];
                }
                else if (OsVersion == OsType.WinXP)
                {
                    // XP writes only Path, ColorStyle and Size but stores all 7 XP defaults.
                    writeTheme.WriteLine("Path=" + Globalvars.VISUALXP[0]);
                    visualArray[0] = Globalvars.VISUALXP[0];
                    visualArray[1] = Globalvars.VISUALXP[1];
                    writeTheme.WriteLine("ColorStyle=" + Globalvars.VISUALXP[2]);
                    visualArray[2] = Globalvars.VISUALXP[2];
                    writeTheme.WriteLine("Size=" + Globalvars.VISUALXP[3]);
                    visualArray[3] = Globalvars.VISUALXP[3];
                    visualArray[4] = Globalvars.VISUALXP[4];
                    visualArray[5] = Globalvars.VISUALXP[5];
                    visualArray[6] = Globalvars.VISUALXP[6];
                }
            }
            else
            {
                // An XP style saved for any other OS is replaced by the aero defaults before
                // writing.
                if (visualArray[0] == Globalvars.VISUALXP[0] && OsVersion != OsType.WinXP)
                {
                    visualArray = Globalvars.VISUALAERO;
                }
                if (OsVersion == OsType.WinVista || OsVersion == OsType.Win7)
                {
                    writeTheme.WriteLine("Path=" + visualArray[0]);
                    writeTheme.WriteLine("Composition=" + visualArray[1]);
                    writeTheme.WriteLine("ColorStyle=" + visualArray[2]);
                    writeTheme.WriteLine("Size=" + visualArray[3]);
                    writeTheme.WriteLine("ColorizationColor=" + visualArray[4]);
                    writeTheme.WriteLine("Transparency=" + visualArray[5]);
                    writeTheme.WriteLine("VisualStyleVersion=" + visualArray[6]);
                }
                else if (OsVersion == OsType.WinXP)
                {
                    writeTheme.WriteLine("Path=" + visualArray[0]);
                    writeTheme.WriteLine("ColorStyle=" + visualArray[2]);
                    writeTheme.WriteLine("Size=" + visualArray[3]);
                }
            }
            writeTheme.WriteLine("");
            writeTheme.WriteLine("");
        }

        #endregion

        /// <summary>
        /// Opening the .theme file through the shell applies it. The return value reports only that
        /// a location was set, not that applying succeeded.
        /// </summary>
        public bool ApplyTheme()
        {
            if (themeLocation != "")
            {
                // Only an empty location returns false. If the file itself does not exist,
                // Process.Start throws instead.
                System.Diagnostics.Process.Start(Environment.ExpandEnvironmentVariables(themeLocation + @"\" + themeFileName));
                return true;
            }
            return false;
        }

        #endregion
	}
}
