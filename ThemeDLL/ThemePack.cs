using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Deployment.Compression.Cab;

namespace ThemeDLL
{
    /// <summary>
    /// Class for handling making and processing ThemePack files and .theme files
    /// </summary>
    public class ThemePack
    {
        /// <summary>
        /// Cabinet file handler
        /// </summary>
        private Cab_Maker cab;
        /// <summary>
        /// File list within the .cab/.themepack file
        /// </summary>
        private string[] files;
        /// <summary>
        /// Progress form handler
        /// </summary>
        private ProgressForm progForm;
        /// <summary>
        /// Event handler for cabinet manager
        /// </summary>
        public EventHandler<Microsoft.Deployment.Compression.ArchiveProgressEventArgs> progressHandler;
        /// <summary>
        /// .theme extracted file name 
        /// </summary>
        public string ThemeFile { get { return themeFile; } }
        /// <summary>
        /// Folder where the cab file is extracted to
        /// </summary>
        public string Folder { get { return folder; } }


        private string packFile = "";
        private string themeFile = "";
        private string themeName = "";
        private string folder = "";

        /// <summary>
        /// Constructor for ThemePack
        /// </summary>
        /// <param name="packFile">ThemePack file path</param>
        /// <param name="allUsers">All users folder for ThemePack</param>
        public ThemePack(string packFile, bool allUsers)
        {
            this.packFile = packFile;
        }

        /// <summary>
        /// Method for processing ThemePack files and extract necessary contents. 
        /// </summary>
        public void ProcessThemePack()
        {
            int copyNumber = 1;
            List<string> textLines = new List<string>();

            cab = new Cab_Maker(packFile);
            files = cab.GetContents();

            //Get .theme file
            foreach (string sFile in files)
            {
                if (sFile.ToLower().EndsWith(".theme"))
                {
                    themeName = sFile.Remove(sFile.LastIndexOf("."));
                }
            }

            if (themeName == "")
            {
                 throw new ArgumentException("Invalid themepack. There is no .theme file", "Theme Pack");
            }

            //Prepare temporary folder for cab extraction target directory.
            this.folder = Globalvars.THEMEFOLDER + @"\" + themeName;
            if (Directory.Exists(Environment.ExpandEnvironmentVariables(folder)))
            {
                // The pre-increment makes the first suffix " (2)", so a second copy of "Ocean"
                // lands in "Ocean (2)" and not "Ocean (1)".
                this.folder += " (" + ++copyNumber + ")";
            }

            while (Directory.Exists(Environment.ExpandEnvironmentVariables(folder)))
            {
                // Replaces everything after the last "(" with the counter, so "Ocean (2)" becomes
                // "Ocean (3)" and so on until a folder name is free. This relies on the suffix
                // having been added just above; a theme name that itself contains "(" would be cut
                // at that bracket.
                folder = folder.Remove(folder.LastIndexOf("(") + 1) + copyNumber++ + ")";
            }

            // Every target path is checked before anything is created or extracted, so a theme
            // name or a bundle entry holding ".." or a rooted path makes the method throw while
            // the disk is still untouched.
            CheckInsideFolder(Globalvars.THEMEFOLDER, folder);
            foreach (string sFile in files)
            {
                // Each bundle entry is joined to the folder as given, so an entry such as "..\x"
                // resolves outside the folder and stops the unpack here.
                CheckInsideFolder(folder, folder + @"\" + sFile);
            }

            Directory.CreateDirectory(Environment.ExpandEnvironmentVariables(folder));

            //Extracting Themepack .cab file
            progForm = new ProgressForm("Extract Data from ThemePack");
            progressHandler += progForm.updateProgress;
            // Extraction runs before ShowDialog, and the progress form is only shown once
            // ExtractAll returns.
            cab.ExtractAll(Environment.ExpandEnvironmentVariables(folder), ref progressHandler);
            progForm.ShowDialog();
            progressHandler -= progForm.updateProgress;

            themeFile = folder + @"\" + themeName + ".theme";
            CheckInsideFolder(folder, themeFile);

            //Checking that theme file exists.
            if (File.Exists(Environment.ExpandEnvironmentVariables(themeFile)))
            {
                //Reading theme file and fixing relative paths
                StreamReader rFile = new StreamReader(Environment.ExpandEnvironmentVariables(themeFile));
                string line = rFile.ReadLine();

                while (line != null)
                {
                    // The last "DisplayName=" line wins, and its value is used as the new folder
                    // and file name.
                    if (line.ToLower().StartsWith("displayname="))
                    {
                        themeName = line.Substring(line.IndexOf("=") + 1);             
                    }

                    textLines.Add(line);
                    line = rFile.ReadLine();
                }
                rFile.Close();

                // The old theme file is deleted only after its lines are held in memory, because
                // it is written again later, perhaps under a new name.
                File.Delete(Environment.ExpandEnvironmentVariables(themeFile));

                copyNumber = 1;

                //renames folder and .theme file to match with "displayname=" field, unless it is a
                //resource reference ("@themeui.dll,-2013") or holds characters a file name can't
                if (!themeName.ToLower().Equals(folder.ToLower().Substring(folder.LastIndexOf(@"\") + 1)) && !themeName.StartsWith("@") && themeName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0)
                {
                    string newFolder = Environment.ExpandEnvironmentVariables(folder.Remove(folder.LastIndexOf(@"\") + 1) + themeName);

                    if (Directory.Exists(Environment.ExpandEnvironmentVariables(newFolder)))
                    {
                        newFolder += " (" + copyNumber + ")";
                    }

                    while (Directory.Exists(Environment.ExpandEnvironmentVariables(newFolder)))
                    {
                        // Here the counter starts at 1 and is pre-incremented inside the loop, so
                        // the first clash gives " (1)" and later clashes give " (2)", " (3)" and
                        // so on.
                        newFolder = newFolder.Remove(newFolder.LastIndexOf("(") + 1) + (copyNumber += 1) + ")";
                    }

                    //Moving folder
                    CheckInsideFolder(Globalvars.THEMEFOLDER, newFolder);
                    Directory.Move(Environment.ExpandEnvironmentVariables(folder), newFolder);
                    this.folder = newFolder;
                    
                    //"The Fully Qualified .theme file path"
                    if (folder.Contains("("))
                    {
                        themeFile = folder + @"\" + themeName + " (" + copyNumber + ").theme";
                    }
                    else
                    {
                        themeFile = folder + @"\" + themeName + ".theme";
                    }
                }

                //Writing file path data to .theme file
                CheckInsideFolder(Globalvars.THEMEFOLDER, themeFile);
                // The theme file path is checked again because the display name read from the file
                // can hold path characters.
                StreamWriter wFile = new StreamWriter(Environment.ExpandEnvironmentVariables(themeFile)); 
                foreach (string textLine in textLines.ToArray())
                {
                    // Only a value that looks like a file name (it has a dot, no environment
                    // variable and is not empty) is made absolute, for example
                    // "Wallpaper=ocean.jpg" becomes "Wallpaper=<folder>\ocean.jpg". Any other line
                    // with a dot after "=" is rewritten the same way.
                    if (textLine.Contains("=") && textLine.Contains(".") && !textLine.Contains("%") && !textLine.EndsWith("=")) //Wallpaper=ocean.jpg
                    {
                        string valueName = textLine.Remove(textLine.IndexOf("=") + 1);
                        string valueData = textLine.Substring(textLine.IndexOf("=") + 1);

                        valueName = valueName + folder + @"\" + valueData;
                        wFile.WriteLine(valueName);
                    }
                    else if (textLine.Contains(Globalvars.THEMEFOLDER)) //DisplayName=%USERPROFILE%\AppData\Local\Microsoft\Windows\Themes\TestTheme
                    {
                        string valueName = textLine.Remove(textLine.IndexOf("=") + 1);
                        // Keeps the path below the theme's earlier folder and rebuilds it under the
                        // current folder, so values written for that folder follow the rename.
                        string valueData = textLine.Substring(textLine.IndexOf(@"Windows\Themes\") + 15);
                        valueData = valueData.Substring(valueData.IndexOf(@"\") + 1);

                        valueName = valueName + folder + @"\" + valueData;
                        wFile.WriteLine(valueName);
                    }
                    else
                    {
                        wFile.WriteLine(textLine);
                    }
                }
                wFile.Close();
            }
            else
            {
                throw new ArgumentException("Theme file wasn't extracted correctly.", "Theme Pack");
            }

        }

        /// <summary>
        /// Method for making ThemePack files with .cab extention.
        /// </summary>
        /// <param name="inThemeFile">Input .theme file path</param>
        /// <param name="inFolder">Input folder path for making cab/themepack file</param>
        /// <param name="SaveFolder">Save input folder and .theme files if set</param>
        public void MakeThemePack(string inThemeFile, string inFolder, bool SaveFolder)
        {
            themeFile = inThemeFile;
            string saveFile = themeFile;
            folder = inFolder;

            List<string> textLines = new List<string>();
            List<string> fileList = new List<string>();

            cab = new Cab_Maker(packFile);

            this.themeName = inThemeFile.Substring(inThemeFile.LastIndexOf(@"\") + 1);
            if (File.Exists(Environment.ExpandEnvironmentVariables(themeFile)) && Directory.Exists(Environment.ExpandEnvironmentVariables(folder)))
            {
                if (SaveFolder)
                {
                    // The original theme file is parked in the themes folder under its own name,
                    // because it is deleted below and moved back once packing is done. A copy left
                    // there by an earlier failed run is replaced.
                    File.Copy(Environment.ExpandEnvironmentVariables(themeFile), Environment.ExpandEnvironmentVariables(Globalvars.THEMEFOLDER) + @"\" + themeName, true);
                }
                
                StreamReader rFile = new StreamReader(Environment.ExpandEnvironmentVariables(themeFile));

                string line = rFile.ReadLine();

                while (line != null)
                {
                    //Getting data from old .theme file
                    textLines.Add(line);
                    line = rFile.ReadLine();
                }
                rFile.Close();

                File.Delete(Environment.ExpandEnvironmentVariables(themeFile));


                // The name must contain a dot, which is true for a path ending in ".theme", or
                // Remove throws.
                string newThemeName = themeName.Remove(themeName.LastIndexOf("."));

                //Building new acceptable .theme file name
                char invalidChar = '\n';
                // Strips one disallowed character per pass until only letters, digits and spaces
                // are left. For example "My-Theme!" becomes "MyTheme".
                while ((invalidChar = GetInvalidChar(newThemeName)) != '\n')
                {
                    if (invalidChar != '\n')
                    {
                        string tmp = newThemeName.Remove(newThemeName.IndexOf(invalidChar));
                        string tmp2 = newThemeName.Substring(newThemeName.IndexOf(invalidChar) + 1);
                        newThemeName = tmp + tmp2;
                    }
                }

                // The name is cut to at most nine characters, so "OceanBreezeBlue" becomes
                // "OceanBree".
                if (newThemeName.Length > 9)
                {
                    newThemeName = newThemeName.Remove(9);
                }

                themeFile = folder + @"\" + newThemeName + ".Theme";

                //Writing to .theme file and abit of path fixing...
                StreamWriter wFile = new StreamWriter(Environment.ExpandEnvironmentVariables(themeFile));
                foreach (string textLine in textLines.ToArray())
                {
                    if (textLine.Contains("=") && textLine.Contains("."))
                    {
                        if (!textLine.Contains("%SystemRoot%") || textLine.Contains(@"%SystemRoot%\Resources"))
                        {
                            if (!textLine.EndsWith("="))
                            {
                                string val;
                                string valName;
                                string valData;

                                // Background entries are pointed at the bundle's DesktopBackground
                                // folder by file name only, and any trailing ",n" is removed.
                                // These files are not added to the file list, so they must already
                                // be in the resource folder.
                                if (textLine.StartsWith("Wallpaper=") || textLine.StartsWith("Item"))
                                {
                                    valName = textLine.Remove(textLine.IndexOf("=") + 1);
                                    valData = textLine.Substring(textLine.LastIndexOf(@"\") + 1);
                                    if (valData.Contains(","))
                                    {
                                        valData = valData.Remove(valData.LastIndexOf(","));
                                    }
                                    valName = valName + @"DesktopBackground\" + valData;
                                }
                                else
                                {
                                    valName = textLine.Remove(textLine.IndexOf("=") + 1);
                                    valData = textLine.Substring(textLine.LastIndexOf(@"\") + 1);

                                    if (valData.Contains(","))
                                    {
                                        valData = valData.Remove(valData.LastIndexOf(","));
                                        val = textLine.Substring(textLine.IndexOf("=") + 1);
                                        val = val.Remove(val.LastIndexOf(","));
                                    }
                                    else
                                    {
                                        val = textLine.Substring(textLine.IndexOf("=") + 1);
                                    }

                                    // Only files that exist are listed, and each expanded path
                                    // appears at most once. The list decides which loose files in
                                    // the folder survive.
                                    if (File.Exists(Environment.ExpandEnvironmentVariables(val)) && !fileList.Contains(Environment.ExpandEnvironmentVariables(val)))
                                    {
                                        fileList.Add(Environment.ExpandEnvironmentVariables(val));
                                    }

                                    valName += valData;

                                }
                                wFile.WriteLine(valName);
                                continue;
                            }

                        }
                    }
                        
                    //Fixing theme format, required to work with cab/themepack formant
                    if (textLine.StartsWith("ImagesRootPath="))
                    {
                        string val = "ImagesRootPath=DesktopBackground";
                        wFile.WriteLine(val);
                    }
                    else
                    {
                        wFile.WriteLine(textLine);
                    }                   
                }
                wFile.Close();                

                //Adding .theme file path to necessary file list 
                fileList.Add(Environment.ExpandEnvironmentVariables(themeFile));

                //Adding to .cab/.themepack file process...
                progForm = new ProgressForm("Making Themepack");
                progressHandler += progForm.updateProgress;
                AddToCabFile(fileList, folder, SaveFolder);
                progForm.ShowDialog();
                progressHandler -= progForm.updateProgress;

                // Drops the cab reference before the theme file and folder are deleted.
                cab = null;
                
                File.Delete(Environment.ExpandEnvironmentVariables(themeFile));

                if (SaveFolder)
                {
                    File.Move(Environment.ExpandEnvironmentVariables(Globalvars.THEMEFOLDER) + @"\" + themeName, Environment.ExpandEnvironmentVariables(saveFile));
                }
                else
                {
                    ForceDeleteDirectory(Environment.ExpandEnvironmentVariables(folder));
                }
            }
            else
            {
                throw new ArgumentException("Theme file given doesn't exists or Directory doesn't exists.", "Theme Pack");
            }
        }

        /// <summary>
        /// Method for adding input folder contents to targeted .cab/.themepack file.
        /// </summary>
        /// <param name="fileList">Files for adding to .cab/.themepack file</param>
        /// <param name="inFolder">Input folder path from which file is added.</param>
        /// <param name="saveFolder">The folder is kept, so nothing is deleted from it and it is packed whole</param>
        private void AddToCabFile(List<string> fileList, string inFolder, bool saveFolder)
        {
            string [] folderFiles = Directory.GetFiles(Environment.ExpandEnvironmentVariables(inFolder));

            foreach (string file in folderFiles)
            {
                // Text files are always kept. Any other top-level file that was not collected is
                // deleted from the input folder before the cab is built, unless the folder is kept.
                if (file.ToLower().Contains(".txt") || file.ToLower().Contains(".text"))
                {
                    fileList.Add(file);
                }

                if (!saveFolder && !fileList.Contains(file))
                {
                    File.Delete(file);
                }
            }

            // The "other" subfolder is removed before packing, unless the folder is kept.
            if (!saveFolder && Directory.Exists(Environment.ExpandEnvironmentVariables(inFolder) + @"\other"))
            {
                ForceDeleteDirectory(Environment.ExpandEnvironmentVariables(inFolder) + @"\other");
            }

            cab.AddFolder(Environment.ExpandEnvironmentVariables(inFolder), ref progressHandler);   
        }

        /// <summary>
        /// Method for forcing deletion of folders, clearing file attributes first.
        /// </summary>
        /// <param name="path">Folder path</param>
        public void ForceDeleteDirectory(string path)
        {
            // Attributes are set to Normal throughout the tree first, because Delete fails on
            // read-only entries.
            var directory = new DirectoryInfo(path) { Attributes = FileAttributes.Normal };

            foreach (var info in directory.GetFileSystemInfos("*", SearchOption.AllDirectories))
            {
                info.Attributes = FileAttributes.Normal;
            }

            directory.Delete(true);
        }

        /// <summary>
        /// Method for making sure a path lies within a base folder.
        /// </summary>
        /// <param name="baseFolder">Base folder path</param>
        /// <param name="path">Path to check</param>
        private static void CheckInsideFolder(string baseFolder, string path)
        {
            // The base gets exactly one trailing separator so that "Themes\Ocean" does not count
            // as lying inside "Themes\Oce" through a plain prefix match.
            string basePath = Path.GetFullPath(Environment.ExpandEnvironmentVariables(baseFolder)).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // GetFullPath collapses ".." segments, which is why the comparison is made on full
            // paths and not on the raw strings.
            string fullPath = Path.GetFullPath(Environment.ExpandEnvironmentVariables(path));
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid themepack. A path points outside the theme folder", "Theme Pack");
            }
        }

        /// <summary>
        /// Method for getting invalid characters in a folder/file name
        /// </summary>
        /// <param name="testString">String to check or filter</param>
        /// <returns>A invalid folder/file name character. If everything is ok returns '\n' character</returns>
        private char GetInvalidChar(String testString)
        {
            char result = '\n';
            char[] testChars = testString.ToCharArray();
            foreach (char character in testChars)
            {
                if (!Char.IsLetterOrDigit(character) && character != ' ')
                {
                    result = character;
                    break;
                }
            }
            // Guards the '\n' sentinel. Because '\n' is never a letter or digit, this check only
            // resets a value that is already the sentinel.
            if (Char.IsLetterOrDigit(result))
            {
                result = '\n';
            }
            return result;
        }        
    }
}
