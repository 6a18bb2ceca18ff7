/*
 * Reads an INI-style .theme file, files the lines of each section into per-section lists, and can
 * then rebuild the file text or pass the lists to sorter classes. Analyze first decides the
 * theme's folder: a file already under the user's Themes folder or under
 * Globalvars.RESOURCESFOLDER stays where it is, while a file anywhere else is moved into a new
 * Themes subfolder, and the changed flag then makes the handlers copy each referenced file beside
 * it and rewrite its path. Analyze reads lines from one shared StreamReader and passes each to
 * determineString. Its handlers keep reading from that same reader until the next line starting
 * with '[' (StringHandler also stops at a blank line), so the main loop mostly sees section
 * headers. Options and GenerateArrays read the lists filled this way and give full results only
 * after Analyze.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace ThemeDLL
{
    /// <summary>
    /// This Class parses Theming File, Extracts and Sorts all Items, and moves them to the ThemeFolder
    /// </summary>
    public class ThemeParser
    {

        
        #region Vars

        //Arrays and lists containing all the Data
        string[] iconArray = null;
        /// <summary>
        /// Filled only by GenerateArrays; each stays null until that method runs.
        /// </summary>
        string[] cursorArray = null;
        string[] desktopArray = null;
        string[] soundArray = null;
        string[] colorArray = null;
        /// <summary>
        /// Screensaver path from [boot]; empty when that section has no value or does not appear.
        /// </summary>
        string screenSaver = "";
        string[] slideShowArray = null;
        string[] visualArray = null;

        //Copy of Array Column, strings
        string themeName = null;
        /// <summary>
        /// Reset to empty by Analyze and set otherwise only by NameHandler.
        /// </summary>
        string brandImage = null;
        string schemeName = null;
        /// <summary>
        /// Value after '=' on the first key line under [MasterThemeSelector].
        /// </summary>
        string mtsm = null;
        /// <summary>
        /// Value of the second key line under [MasterThemeSelector], written back under the
        /// ThemeColorBPP key.
        /// </summary>
        string themeColor = null;

        //Filereader object, opens file
        StreamReader fileReader = null;

        //Sorter objects, sorts into array
        IconSorter iconSort = null;
        CursorSorter cursorSort = null;
        DesktopSorter desktopSort = null;
        SoundSorter soundSort = null;
        ColorSorter colorSort = null;
        SlideShowSorter slideShowSort = null;
        VisualSorter visualSort = null;

        #endregion
        #region Fields

        //Where to get ItemFiles from
        const string THEMEHEADER = "[Theme]";
        /// <summary>
        /// Exact headers are matched by switch cases, while SOUNDSTRINGSTART, ICONSTART and
        /// ALTICONSTART are matched with Contains because the header text goes on past them.
        /// </summary>
        const string CURSORHEADER = "[Control Panel\\Cursors]";
        const string DESKTOPHEADER = "[Control Panel\\Desktop]";
        const string SOUNDSTRINGSTART = "[AppEvents\\Schemes";
        const string SOUNDHEADER = "[Sounds]";
        const string COLORSHEADER = "[Control Panel\\Colors]";
        const string METRICHEADER = "[Metrics]";
        const string BOOTHEADER = "[boot]";
        const string MASTERHEADER = "[MasterThemeSelector]";
        const string ICONSTART = "[CLSID\\";
        const string ALTICONSTART = "[Software\\Classes\\CLSID\\";
        const string VISUALHEADER = "[VisualStyles]";
        const string SLIDESHOWHEADER = "[Slideshow]";

        //No more Magic Strings Required. All root for themes 
        const string FINALFOLDER = "%USERPROFILE%\\AppData\\Local\\Microsoft\\Windows\\Themes";

        string tempDirectory;

        //Lists for different sections
        List<string> otherList = new List<string>();
        /// <summary>
        /// Each list gathers whole sections in file order, each stored section followed by an empty
        /// separator line; Options joins them in a fixed order.
        /// </summary>
        List<string> desktopList = new List<string>();
        List<string> colorList = new List<string>();
        List<string> visualList = new List<string>();
        List<string> metricList = new List<string>();
        List<string> iconList = new List<string>();
        List<string> soundList = new List<string>();
        List<string> cursorList = new List<string>();
        List<string> bootlist = new List<string>();
        List<string> slideshowList = new List<string>();
        List<string> MasterList = new List<string>();

        /// <summary>
        /// May begin with the unexpanded %USERPROFILE% or RESOURCESFOLDER text, so file-system
        /// calls expand it first.
        /// </summary>
        string themesFolder = "";

        /// <summary>
        /// Set by the first [Theme] section, so a later [Theme] section cannot rename the theme.
        /// </summary>
        bool themeNamed = false;
        /// <summary>
        /// True only when Analyze moved the file into a new folder; it makes the handlers run
        /// CopyFromOld on their lines.
        /// </summary>
        bool changed = false;
        bool resourceTheme = false;

        /// <summary>
        /// Once set, StringFileHandler stops checking where referenced files live for the rest of
        /// the parse, across all sections.
        /// </summary>
        bool locationFine = false;

        #endregion
        #region Constructor

        /// <summary>
        /// Default contructor for Theme Parser
        /// </summary>
        /// <param name="tempDir">A temporary folder holding the .theme File thats being Parsed: its other files go to Other and it is deleted; null leaves the theme's folder as it is</param>
        public ThemeParser(string tempDir)
        {
            tempDirectory = tempDir;
            // This heading line counts toward otherList.Count, so Options reports at least 1 other
            // item even when none were found.
            otherList.Add("OTHER ITEMS FOUND.");
        }

        #endregion
        #region Properties

        /// <summary>
        /// Sound Array of all Sound Data
        /// </summary>
        public string[] SoundArray
        {
            get
            {
                return soundArray;
            }
        }

        /// <summary>
        /// Array containing String Paths of all Icons
        /// </summary>
        public string[] IconArray
        {
            get
            {
                return iconArray;
            }
        }

        /// <summary>
        /// Array containing String Paths of all Cursors
        /// </summary>
        public string[] CursorArray
        {
            get
            {
                return cursorArray;
            }
        }

        /// <summary>
        /// Array containing String Paths of all Desktop Background Images
        /// </summary>
        public string[] DesktopArray
        {
            get
            {
                return desktopArray;
            }
        }

        /// <summary>
        /// Array containing individual Colour Items
        /// </summary>
        public string[] ColorArray
        {
            get
            {
                return colorArray;
            }
        }

        /// <summary>
        /// Array containing all the visualStyle entries
        /// </summary>
        public string[] VisualArray
        {
            get
            {
                return visualArray;
            }
        }

        /// <summary>
        /// Array containing all the slideshow entries
        /// </summary>
        public string[] SlideShowArray
        {
            get
            {
                return slideShowArray;
            }
        }

        /// <summary>
        /// Array of all the items in the Metrics Heading
        /// </summary>
        public string[] MetricArray
        {
            get
            {
                // Unlike the other arrays, this one is built from metricList on each call, so it
                // is available right after Analyze without GenerateArrays.
                return metricList.ToArray();
            }
        }

        /// <summary>
        /// The Name of the theme
        /// </summary>
        public string ThemeName
        {
            get
            {
                return this.themeName;
            }
        }

        /// <summary>
        /// The SchemeName string of the theme
        /// </summary>
        public string SchemeName
        {
            get 
            {
                return this.schemeName;
            }
        }

        /// <summary>
        /// The Brand Image string of the Theme File
        /// </summary>
        public string BrandImage
        {
            get
            {
                return this.brandImage;
            }
        }

        /// <summary>
        /// String containing the filename of the ScreenSaver
        /// </summary>
        public string ScreenSaver
        {
            get
            {
                return this.screenSaver;
            }
        }

        /// <summary>
        /// Returns a match case sensitive search string for the current theme
        /// </summary>
        public string MTSM
        {
            get
            {
                return this.mtsm;
            }
        }

        /// <summary>
        /// Has the theme been changed?
        /// </summary>
        public bool ThemeChanged
        {
            get
            {
                return this.changed;
            }
        }

        /// <summary>
        /// Is this a resource theme?
        /// </summary>
        public bool ResourceTheme
        {
            get
            {
                return this.resourceTheme;
            }
        }

        public string ThemeColor
        {
            get
            {
                return themeColor;
            }
        }

        /// <summary>
        /// The themes Folder
        /// </summary>
        public string Folder
        {
            get
            {
                return themesFolder;
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Analyzes the file Theme, Moves Items over too after sorting, and builds up arrays and strings containing data
        /// </summary>
        /// <param name="file">File to be Analyzed, to include Path</param>
        public void Analyze(string file)
        {
            string temp;

            string folderFiles = file;
            // Cleared on each call, while the lists and the themeNamed flag keep whatever an
            // earlier Analyze call gathered.
            brandImage = "";

            // Comparisons are case-insensitive and are tried against both the raw %USERPROFILE%
            // form and its expansion, so either spelling of the path is recognised.
            if (folderFiles.ToLower().StartsWith(FINALFOLDER.ToLower()))
            {
                // Already in the unexpanded Themes folder: the theme folder is the file's own
                // directory, left unexpanded.
                themesFolder = folderFiles.Remove(folderFiles.LastIndexOf("\\"));
            }
            else if (folderFiles.ToLower().StartsWith(Environment.ExpandEnvironmentVariables(FINALFOLDER).ToLower()))
            {
                // The expanded form is mapped back to the unexpanded prefix: a file at <expanded
                // Themes>\Blue\Blue.theme gives temp ending in \Blue, so themesFolder becomes
                // FINALFOLDER\Blue, while a file directly in the Themes root keeps the expanded
                // root.
                temp = folderFiles.Remove(folderFiles.LastIndexOf("\\"));
                if (temp.ToLower().Equals(Environment.ExpandEnvironmentVariables(FINALFOLDER).ToLower()) == false)
                {
                    temp = temp.Substring(temp.LastIndexOf("\\") + 1);
                    themesFolder = FINALFOLDER + "\\" + temp;
                }
                else
                {
                    themesFolder = temp;
                }

            }
            else if (folderFiles.ToLower().StartsWith(Globalvars.RESOURCESFOLDER.ToLower()))
            {
                // Files under the resources folder are used in place and flagged as resource
                // themes.
                themesFolder = folderFiles.Remove(folderFiles.LastIndexOf("\\"));
                resourceTheme = true;
            }
            else if (folderFiles.ToLower().StartsWith(Environment.ExpandEnvironmentVariables(Globalvars.RESOURCESFOLDER).ToLower()))
            {
                // Same mapping as the Themes case, rebuilt on the unexpanded RESOURCESFOLDER
                // prefix unless the file sits in that folder's root.
                temp = folderFiles.Remove(folderFiles.LastIndexOf("\\"));
                if (temp.ToLower().Equals(Environment.ExpandEnvironmentVariables(Globalvars.RESOURCESFOLDER).ToLower()) == false)
                {
                    temp = temp.Substring(temp.LastIndexOf("\\"));
                    themesFolder = Globalvars.RESOURCESFOLDER + "\\" + temp;
                }
                else
                {
                    themesFolder = temp;
                }
                resourceTheme = true;
            }
            else
            {
                // Any other location moves the theme under the Themes folder: for D:\x\Blue.theme,
                // temp is Blue.theme, the folder becomes FINALFOLDER\Blue and file becomes
                // FINALFOLDER\Blue\Blue.theme.
                changed = true;
                temp = folderFiles.Substring(folderFiles.LastIndexOf("\\") + 1);

                // Remove throws ArgumentOutOfRangeException when the file name has no dot, because
                // LastIndexOf then returns -1.
                themesFolder = FINALFOLDER + "\\" + temp.Remove(temp.LastIndexOf("."));

                Directory.CreateDirectory(Environment.ExpandEnvironmentVariables(themesFolder));

                // File.Move throws when a file of the same name already exists in the target
                // folder.
                File.Move(folderFiles, Environment.ExpandEnvironmentVariables(themesFolder) + "\\" + temp);

                file = themesFolder + "\\" + temp;
            }

            // Expanded because file may now begin with %USERPROFILE%.
            fileReader = new StreamReader(Environment.ExpandEnvironmentVariables(file));

            temp = file.Substring(file.LastIndexOf("\\")+1);
            // Default name taken from the file name, matched without regard to case, so Blue.theme
            // gives Blue; a [Theme] DisplayName line can replace it. A name without .theme makes
            // IndexOf return -1 and Remove throw.
            themeName = temp.Remove(temp.ToLower().IndexOf(".theme"));



            try
            {
                // The handlers also read ahead from fileReader, so determineString receives only
                // the lines they leave, mainly section headers and blank lines, each trimmed
                // before matching.
                temp = fileReader.ReadLine();
                while (!fileReader.EndOfStream)
                {
                    determineString(temp.Trim());
                    temp = fileReader.ReadLine();

                }
            }
            finally
            {
                // Closed even when a handler throws, such as the ArgumentException from
                // StringFileHandler.
                fileReader.Close();
            }

            if (Directory.Exists(this.tempDirectory))
            {
                // Only top-level files are moved into Other, under lower-cased names; subfolders
                // are removed with the folder below.
                if (Directory.GetFiles(this.tempDirectory).Length > 0)
                {
                    Directory.CreateDirectory(Environment.ExpandEnvironmentVariables(themesFolder) + "\\Other\\");
                    string otherName;
                    foreach (string other in Directory.GetFiles(this.tempDirectory))
                    {
                        otherName = other.Substring(other.LastIndexOf("\\") + 1);
                        File.Move(other, Environment.ExpandEnvironmentVariables(themesFolder) + "\\Other\\" + otherName.ToLower());
                    }
                }
            }

            if (Directory.Exists(this.tempDirectory))
            {
                // Runs whether or not any files were moved, removing the folder and everything it
                // still holds.
                ForceDeleteDirectory(tempDirectory);
            }
        }
        
        /// <summary>
        /// Provides Acess rights to delete the directories, and continutes till it deletes everything
        /// </summary>
        /// <param name="path">The path containing the files to be deleted</param>
        public void ForceDeleteDirectory(string path)
        {

            // Clearing the attributes of the folder and of every file and subfolder beneath it
            // lets Delete(true) remove read-only entries that would otherwise make it fail.
            var directory = new DirectoryInfo(path) { Attributes = FileAttributes.Normal };

            foreach (var info in directory.GetFileSystemInfos("*", SearchOption.AllDirectories))
            {
                info.Attributes = FileAttributes.Normal;
            }

            directory.Delete(true);
        }

        /// <summary>
        /// Adds lines to a list
        /// </summary>
        /// <param name="line">Line/String to be added to the List </param>
        /// <param name="list">The List to have an item added to it</param>
        private bool AddToList(string line, List<string> list)
        {
            string temp = line;

            bool write = false;

            // A line already in the list is dropped unless it holds DefaultValue=, which may
            // repeat. A null line passes this test because list.Contains(null) is false, and the
            // null check below then rejects it, so nothing is added.
            if (list.Contains(temp) == false || line.Contains("DefaultValue="))
            {

                if (line != null)
                {

                    // Cuts from the last comma unless the line mentions %systemroot% in any case:
                    // Key=a,b,c is stored as Key=a,b, while a %SystemRoot% value keeps its suffix.
                    if (temp.Contains(",") == true && !temp.ToLower().Contains("%systemroot%"))
                    {
                        temp = temp.Remove(temp.LastIndexOf(","));
                    }

                    list.Add(temp);
                    write = true;

                }


            }
            // Callers use this result for a section header to decide whether to store that
            // section's body at all.
            return write;
        }

        /// <summary>
        /// Reads the line and groups it into the right Array
        /// </summary>
        /// <param name="line">Line to be determined and grouped</param>
        private void determineString(string line)
        {
            string temp;
            

            #region if block
            if (line.Equals(THEMEHEADER))
            {
                // Reads ahead on the shared reader and skips only one ';' line before the value
                // line.
                temp = fileReader.ReadLine();
                if (themeNamed == false)
                {
                    //In case of other lines in between
                    if (temp.Contains(";"))
                    {
                        temp = fileReader.ReadLine();
                    }
                    
                    // A value naming a .dll leaves the name taken from the file; otherwise the
                    // text after '=' becomes the name, so DisplayName=Blue gives Blue. The header
                    // is not stored, and the next [Theme] line reaches the default case and goes
                    // to otherList with the rest of the section.
                    if (!temp.ToLower().Contains(".dll"))
                    {
                        themeName = temp.Substring(temp.IndexOf("=") + 1);
                    }
                    themeNamed = true;
                }
            }
            else if (line.Contains(";"))//Comment in the middle of the line makes this unusable
            {
                
            }
            else if (line.Contains(ICONSTART))
            {

                StringFileHandler(line, iconList);
            }
            else if (line.Contains(ALTICONSTART))
            {

                StringFileHandler(line, iconList);
            }
            else if (line.Contains(SOUNDSTRINGSTART))
            {

                // Each AppEvents scheme section goes to soundList through the same handler that
                // can relocate files.
                StringFileHandler(line, soundList);
            }
            else

                #endregion
            switch (line)
            {
                #region switch block

                // Only the first key line is read and kept as schemeName. The header is not stored
                // because Options writes [Sounds] and SchemeName itself, and any further lines in
                // the section reach the default case.
                case SOUNDHEADER:


                    temp = fileReader.ReadLine();
                    //In case of other lines in between
                    if (temp.Contains(";"))
                    {
                        temp = fileReader.ReadLine();
                    }


                    // IndexOf returns -1 when there is no '=', so Substring(0) keeps the whole
                    // line.
                    schemeName = temp.Substring(temp.IndexOf("=") + 1);
                    break;

                // Sections that hold file paths use StringFileHandler, which can relocate the
                // files; the others use StringHandler.
                case CURSORHEADER:


                    StringFileHandler(line, cursorList);
                    break;

                case DESKTOPHEADER:


                    StringFileHandler(line, desktopList);
                    break;


                case COLORSHEADER:


                    StringHandler(line, colorList);
                    break;

                case METRICHEADER:


                    StringHandler(line, metricList);
                    break;

                case BOOTHEADER:
                    temp = fileReader.ReadLine();
                    //In case of other lines in between
                    if (temp.Contains(";"))
                    {
                        temp = fileReader.ReadLine();
                    }

                    // An empty value, as in SCRNSAVE.EXE=, leaves screenSaver empty. A value is
                    // copied into the theme folder when the file was moved; CopyFromOld gets only
                    // the value, so no key prefix is added back.
                    if (temp.Substring(temp.IndexOf("=") + 1) != "")
                    {

                        screenSaver = temp.Substring(temp.IndexOf("=") + 1);
                        if (changed)
                        {
                            screenSaver = CopyFromOld(screenSaver);
                        }
                    }
                    else
                    {
                        screenSaver = "";
                    }
                    // The section is rebuilt as three lines (the header, SCRNSAVE.EXE and a blank)
                    // whatever key name the original used.
                    bootlist.Add(line);
                    bootlist.Add("SCRNSAVE.EXE=" + screenSaver);
                    bootlist.Add("");
                    break;

                case MASTERHEADER:
                    temp = fileReader.ReadLine();
                    //In case of other lines in between
                    if (temp.Contains(";"))
                    {
                        temp = fileReader.ReadLine();
                    }

                    // The first key's value is stored whatever its key name; the second key line
                    // read below is optional.
                    mtsm = temp.Substring(temp.IndexOf("=") + 1);
                    MasterList.Add(line);
                    MasterList.Add("MTSM=" + mtsm);

                    temp = fileReader.ReadLine();
                    // Reaching the end of the stream here leaves the section with only its MTSM
                    // line.
                    if (temp == null)
                    {
                        break;
                    }
                    //In case of other lines in between
                    if (temp.Contains(";"))
                    {
                        temp = fileReader.ReadLine();
                    }

                    themeColor = temp.Substring(temp.IndexOf("=") + 1);
                    // Written under the ThemeColorBPP key whatever key was read.
                    MasterList.Add("ThemeColorBPP=" + themeColor);
                    break;

                // Blank lines between sections are skipped.
                case "":
                    break;

                case SLIDESHOWHEADER:


                    StringFileHandler(line, slideshowList);
                    break;

                case VISUALHEADER:


                    StringHandler(line, visualList);
                    break;

                default:
                    // Unrecognised headers and stray key lines go to otherList together with the
                    // lines that follow them.
                    StringHandler(line, otherList);
                    break;
                #endregion
            }

        }

        /// <summary>
        /// Internal Method used to copy over referenced file over to new folder
        /// </summary>
        /// <param name="file">The file to be copied over</param>
        /// <returns>String containing the new file path</returns>
        private string CopyFromOld(string file)
        {
            string fileHolder;
            string indexSuffix = "";
            string firstMatch = "";
            string temp;
            string plusThemesPath;

            fileHolder = file;

            // Only values that look like file names are relocated: a dot is required, and section
            // headers, which contain '[', are excluded.
            if (fileHolder.Contains(".") == true && fileHolder.Contains("[") == false && fileHolder != "")
            {

                if (fileHolder.Contains("=") == true)
                {
                    // Splits Wallpaper=C:\a\b.jpg into firstMatch Wallpaper= and fileHolder
                    // C:\a\b.jpg; the two are joined again at the end.
                    firstMatch = fileHolder.Remove(fileHolder.IndexOf("=") + 1);
                    fileHolder = fileHolder.Substring(fileHolder.IndexOf("=") + 1);

                }

                if (fileHolder.Contains(",") == true)
                {

                    // A trailing index such as ,0 is cut off for the file lookup and appended
                    // again afterwards.
                    indexSuffix = fileHolder.Substring(fileHolder.LastIndexOf(","));
                    fileHolder = fileHolder.Remove(fileHolder.LastIndexOf(","));
                }


                // Case-sensitive test; only the text after the last '%' is kept and joined to the
                // expanded Windows folder, so %WinDir%\Web\a.jpg becomes <Windows
                // folder>\Web\a.jpg.
                if (fileHolder.Contains("%WinDir%") == true)
                {
                    fileHolder = fileHolder.Substring(fileHolder.LastIndexOf("%") + 1);

                    if (fileHolder.StartsWith("\\"))
                    {
                        fileHolder = Environment.ExpandEnvironmentVariables("%WinDir%") + fileHolder;
                    }
                    else
                    {
                        fileHolder = Environment.ExpandEnvironmentVariables("%WinDir%") + "\\" + fileHolder;
                    }

                }

                else if (fileHolder.Contains("%ThemeDir%") == true)
                {
                    // %ThemeDir% paths are resolved against Globalvars.THEMEDIR64 first, then
                    // THEMEDIR32 when the file is not there. If the 64-bit folder exists but
                    // neither folder holds the file, fileHolder stays a bare \name and the
                    // existence check below fails.
                    fileHolder = fileHolder.Substring(fileHolder.LastIndexOf("%") + 1);
                    if (fileHolder.StartsWith("\\") == false)
                    {
                        fileHolder = "\\" + fileHolder;
                    }

                    //Gotta do 32-bit and 64-bit type stuff
                    if (Directory.Exists(Globalvars.THEMEDIR64))
                    {
                        plusThemesPath = (Globalvars.THEMEDIR64 + fileHolder);


                        if (File.Exists(plusThemesPath))
                        {
                            fileHolder = plusThemesPath;
                        }
                        else
                        {
                            plusThemesPath = (Globalvars.THEMEDIR32 + fileHolder);

                            if (File.Exists(plusThemesPath))
                            {
                                fileHolder = plusThemesPath;
                            }
                        }
                    }
                    else
                    {
                        fileHolder = Globalvars.THEMEDIR32 + fileHolder;
                    }
                }

                // Lower-cased file name used as the name of the copy in the theme folder.
                temp = fileHolder.Substring(fileHolder.LastIndexOf("\\") + 1).ToLower();

                fileHolder = Environment.ExpandEnvironmentVariables(fileHolder);


                if (File.Exists(fileHolder))
                {
                    // Wallpaper= and Path= values go into a DesktopBackground subfolder and any
                    // other file goes into the theme folder itself; the returned path uses the
                    // unexpanded themesFolder.
                    if (firstMatch.ToLower().Equals("wallpaper=") || firstMatch.ToLower().Equals("path="))
                    {
                        if (!Directory.Exists(Environment.ExpandEnvironmentVariables(this.themesFolder) + "\\DesktopBackground"))
                        {
                            Directory.CreateDirectory(Environment.ExpandEnvironmentVariables(this.themesFolder) + "\\DesktopBackground");
                        }
                        TransferFile(fileHolder, Environment.ExpandEnvironmentVariables(this.themesFolder) + "\\DesktopBackground\\" + temp.ToLower());
                        fileHolder = this.themesFolder + "\\DesktopBackground\\" + temp.ToLower();
                    }
                    else
                    {
                        TransferFile(fileHolder, Environment.ExpandEnvironmentVariables(this.themesFolder) + "\\" + temp.ToLower());
                        fileHolder = this.themesFolder + "\\" + temp.ToLower();
                    }
                }
                else
                {
                    // A missing file empties the path but keeps the key and suffix, so
                    // Wallpaper=C:\gone.jpg,0 becomes Wallpaper=,0.
                    fileHolder = "";
                }


                if (indexSuffix != "")
                {
                    fileHolder = fileHolder + indexSuffix;
                }

                if (firstMatch != "")
                {
                    fileHolder = firstMatch + fileHolder;
                }



            }
            else
            {
                // Of the lines that fail the file-name test, ImagesRootPath= is pointed at the
                // DesktopBackground subfolder where wallpapers are copied; any other line, section
                // headers included, is returned unchanged.
                if (fileHolder.ToLower().StartsWith("imagesrootpath="))
                {
                    fileHolder = "ImagesRootPath=" + this.themesFolder + "\\DesktopBackground";
                }
                else
                {
                    fileHolder = file;
                }
            }
            return fileHolder;
        }

        /// <summary>
        /// Moves a file that lies in the working folder the parser was given; files elsewhere are copied and left in place
        /// </summary>
        /// <param name="source">The referenced file</param>
        /// <param name="destination">The new file path</param>
        private void TransferFile(string source, string destination)
        {
            if (!string.IsNullOrEmpty(tempDirectory))
            {
                string fullSource = Path.GetFullPath(source);
                // The trailing backslash keeps a sibling such as C:\tmp2 from matching a working
                // folder of C:\tmp.
                string baseDir = Path.GetFullPath(tempDirectory).TrimEnd('\\') + "\\";
                if (fullSource.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                {
                    File.Move(source, destination);
                    return;
                }
            }
            // Overwrites any existing copy at the destination.
            File.Copy(source, destination, true);
        }

        /// <summary>
        /// Handles individual colour items, most key:value pairs are handled here
        /// </summary>
        /// <param name="line">The line that is supposed to be matched</param>
        /// <param name="list">The list the data will go into</param>
        private void StringHandler(string line, List<string> list)
        {
            string temp;
            // A duplicate header returns false, so the body of that section is still read through
            // but not stored.
            bool run = AddToList(line, list);
            // Stops after consuming a blank line or at the end of the stream; EndOfStream is
            // tested first, so ReadLine does not return null here.
            while (!fileReader.EndOfStream && (temp = fileReader.ReadLine()) != "")
            {
                if (run == true)
                {
                    // Body lines also go through AddToList, so a line already stored in this list
                    // is dropped and trailing commas are cut.
                    AddToList(temp, list);
                }
                // 91 is '[': stopping when the next line starts a section leaves that header for
                // the loop in Analyze to read.
                if (fileReader.Peek() == 91)
                {
                    break;
                }
            }

            if (run == true)
            {
                // The empty separator is added only after a stored section.
                list.Add("");
            }
        }

        /// <summary>
        /// Handler for the string related to filenames, moves item over if theme has been changed
        /// </summary>
        /// <param name="line">The line that is Checked</param>
        /// <param name="list">Data repository list</param>
        private void StringFileHandler(string line, List<string> list)
        {
            if (changed == true)
            {
                // Header lines contain '[', so CopyFromOld returns them unchanged.
                line = CopyFromOld(line);
            }

            string temp;

            string valueFolder;

            bool run = AddToList(line, list);
            // Unlike StringHandler, this loop does not stop at blank lines, only at the end of the
            // stream or before the next '[' line.
            while (!fileReader.EndOfStream)
            {
                temp = fileReader.ReadLine();

                // Until locationFine is set, the folder of each key line is checked before the
                // line is stored.
                if (locationFine == false && temp.Contains("="))
                {

                    valueFolder = temp.Substring(temp.IndexOf("=") + 1);

                    // A value with a dot and a backslash is treated as a file path and cut to its
                    // directory, so C:\t\a.ico becomes C:\t.
                    if (valueFolder.Contains(".") && valueFolder.Contains("\\"))
                    {
                        valueFolder = valueFolder.Remove(valueFolder.LastIndexOf("\\"));
                    }

                    // Comparisons are case-sensitive on expanded paths; a folder under the system
                    // root, or one equal to themesFolder, ends the check.
                    if (!Environment.ExpandEnvironmentVariables(valueFolder).StartsWith(Environment.ExpandEnvironmentVariables("%systemroot%")))
                    {
                        if (!Environment.ExpandEnvironmentVariables(valueFolder).Equals(Environment.ExpandEnvironmentVariables(themesFolder)))
                        {

                            // If the theme file is not yet in themesFolder but sits in the
                            // referenced folder, it is moved across and the check repeats on the
                            // next line; if it is already there the check ends; otherwise parsing
                            // stops with ArgumentException.
                            if (!File.Exists(Environment.ExpandEnvironmentVariables(themesFolder) + "\\" + themeName + ".theme") && File.Exists(Environment.ExpandEnvironmentVariables(valueFolder) + "\\" + themeName + ".theme"))
                            {
                                File.Move(Environment.ExpandEnvironmentVariables(valueFolder) + "\\" + themeName + ".theme", Environment.ExpandEnvironmentVariables(themesFolder) + "\\" + themeName + ".theme");
                            }
                            else if (File.Exists(Environment.ExpandEnvironmentVariables(themesFolder) + "\\" + themeName + ".theme"))
                            {
                                locationFine = true;
                            }
                            else
                            {
                                throw new ArgumentException("File doesn't Exist. " + temp, "original");
                            }
                        }
                        else
                        {
                            locationFine = true;
                        }
                    }
                    else
                    {
                        locationFine = true;
                    }

                }

                if (changed == true)
                {
                    // Each body line is relocated, when the theme was moved, before it is stored.
                    temp = CopyFromOld(temp);
                }

                if (run == true)
                {
                    AddToList(temp, list);
                }
                // Stopping before a '[' line without consuming it hands the next header back to
                // Analyze.
                if (fileReader.Peek() == 91)
                {
                    break;
                }
            }

            if (run == true)
            {
                list.Add("");
            }

        }

        /// <summary>
        /// Handler for the DisplayName@oemname.inf= modification
        /// </summary>
        private void NameHandler()
        {
            string brandLine;
            // Consumes the next line; only a DisplayName= line sets themeName, using the text
            // after the last '='.
            string nameLine = fileReader.ReadLine();
            if (nameLine.Contains("DisplayName="))
            {
                themeName = nameLine.Substring(nameLine.LastIndexOf("=") + 1);


                // The following line is consumed as well and sets brandImage only if it holds
                // BrandImage=.
                brandLine = fileReader.ReadLine();
                if (brandLine.Contains("BrandImage="))
                {
                    brandImage = brandLine.Substring(brandLine.LastIndexOf("=") + 1);
                }




            }
        }

        /// <summary>
        /// Returns a List containing the Theme Output file strings
        /// </summary>
        public List<string> Options
        {
            get
            {
                List<string> temp = new List<string>();
                #region ThemeHeader
                temp.Clear();
                // The [Theme] section is rebuilt from themeName and brandImage rather than from
                // stored lines, and the icon, cursor and desktop sections follow it.
                temp.Add(THEMEHEADER);
                temp.Add("DisplayName=" + themeName);
                temp.Add("BrandImage=" + brandImage);
                temp.Add("");

                if (iconList != null)
                {
                    foreach (string item in iconList.ToArray())
                    {
                        temp.Add(item);
                    }
                }
                if (cursorList != null)
                {
                    foreach (string item in cursorList.ToArray())
                    {
                        temp.Add(item);
                    }
                }
                if (desktopList != null)
                {
                    foreach (string item in desktopList.ToArray())
                    {
                        temp.Add(item);
                    }
                }
                #endregion


                // [Sounds] is likewise rebuilt from schemeName, ahead of the sound scheme
                // sections.
                temp.Add(SOUNDHEADER);
                temp.Add("SchemeName=" + schemeName);
                temp.Add("");

                if (soundList != null)
                {
                    foreach (string item in soundList.ToArray())
                    {
                        temp.Add(item);
                    }
                }
                if (colorList != null)
                {
                    foreach (string item in colorList.ToArray())
                    {
                        temp.Add(item);
                    }
                }
                if (metricList != null)
                {
                    foreach (string item in metricList.ToArray())
                    {
                        temp.Add(item);
                    }
                }
                if (bootlist != null)
                {
                    foreach (string item in bootlist.ToArray())
                    {
                        temp.Add(item);
                    }
                }
                if (visualList != null)
                {
                    foreach (string item in visualList.ToArray())
                    {
                        temp.Add(item);
                    }
                }
                if (MasterList.Count > 0)
                {
                    foreach (string item in MasterList.ToArray())
                    {
                        temp.Add(item);
                    }
                }
                if (slideshowList != null)
                {
                    foreach (string item in slideshowList.ToArray())
                    {
                        temp.Add(item);
                    }
                }


                // Counts every line added so far, headers and blanks included; with all lists
                // empty that is the 4 [Theme] lines plus the 3 [Sounds] lines, so it reads 7.
                temp.Add("Amount of items: " + temp.Count);
                temp.Add("");

                if (otherList != null)
                {
                    foreach (string item in otherList.ToArray())
                    {
                        temp.Add(item);
                    }
                }


                temp.Add("");
                // Also counts the heading line seeded by the constructor and the blank separators
                // after stored sections.
                temp.Add("Amount of other Stuff: " + otherList.Count);

                return temp;


            }
        }


        /// <summary>
        /// Generates all Arrays using Sorters, for more information, check the Sorter class
        /// </summary>
        public void GenerateArrays()
        {
            // Each list is passed by ref, so a sorter constructor can replace the parser's list
            // object, and the sorted result is taken from ItemArray. Call this after Analyze,
            // because the lists are empty before it runs.
            iconSort = new IconSorter(ref iconList);
            this.iconArray = iconSort.ItemArray;

            cursorSort = new CursorSorter(ref cursorList);
            this.cursorArray = cursorSort.ItemArray;

            desktopSort = new DesktopSorter(ref desktopList);
            this.desktopArray = desktopSort.ItemArray;

            soundSort = new SoundSorter(ref soundList);
            this.soundArray = soundSort.ItemArray;

            colorSort = new ColorSorter(ref colorList);
            this.colorArray = colorSort.ItemArray;

            slideShowSort = new SlideShowSorter(ref slideshowList);
            this.slideShowArray = slideShowSort.ItemArray;

            visualSort = new VisualSorter(ref visualList);
            this.visualArray = visualSort.ItemArray;

            //Garbage collection
            iconSort = null;
            cursorSort = null;
            desktopSort = null;
            soundSort = null;
            colorSort = null;
            slideShowSort = null;
            visualSort = null;

        }

        #endregion

    }

}
