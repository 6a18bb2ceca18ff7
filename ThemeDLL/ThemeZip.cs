using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Deployment.Compression;
using System.Windows.Forms;

namespace ThemeDLL
{
	/// <summary>
	/// Class to process .themepack files
	/// </summary>
	public class ThemeZip
	{
		/// <summary>
		/// Path to the theme folder per user
		/// </summary>
		private const string USERFOLDER = "%USERPROFILE%\\AppData\\Local\\Microsoft\\Windows\\Themes";
		/// <summary>
		/// Path to the theme folder for all users
		/// </summary>
		private const string RESOURCESFOLDER = "%SystemRoot%\\Resources\\Themes";
		

		StreamReader fileReader = null;
		StreamWriter fileWriter = null;
		Zip_Maker zip;
		
		private List<String> themeContents = new List<String>();
		private List<String> themeFiles = new List<string>();
		private List<String> fileList = new List<string>();

		String fileName = null;
		String workingFolder = null;
		String extractFolder = null;
		String themeFolder = null;
		String tempFolder = null;

		public EventHandler<ArchiveProgressEventArgs> progressHandler;
		
		ProgressForm progForm;

		bool allUsers = false;


		enum fileType
		{
			Theme,
			Picture,
			Icon,
			Cursor,
			sound,
			Screensaver,
			DLL,
			Text,
			None,
			Unknown
		}

		public ThemeZip(String file, String workFolder,bool allUsers)
		{
			this.fileName = file;
			this.workingFolder = workFolder;
			this.allUsers = allUsers;
		}

		/// <summary>
		/// Deletes a Folder even if the files or folders in the folder are set to read only
		/// </summary>
		/// <param name="path">Path to the Folder to Delete</param>
		public void ForceDeleteDirectory(string path)
		{
			// Read-only flags are cleared on the folder and on every nested entry first, because
			// Delete(true) fails on read-only items.
			var directory = new DirectoryInfo(path) { Attributes = FileAttributes.Normal };

			foreach (var info in directory.GetFileSystemInfos("*", SearchOption.AllDirectories))
			{
				info.Attributes = FileAttributes.Normal;
			}

			directory.Delete(true);

		}

		/// <summary>
		/// Validates that the Zip contains a theme file
		/// </summary>
		/// <param name="listFile">List of Files in the Zip</param>
		/// <returns>true is the zip contains a .theme file else false</returns>
		public bool ValidateTheme(String[] listFile)
		{	
			bool validated = false;
			
			foreach (String a in listFile)
			{

				// This is a substring match, so names such as "a.themepack" or "x.theme.bak" also
				// count as theme files.
				if (a.ToLower().Contains(".theme"))
				{
					validated = true;
				}
			}
			return validated;
		}

		/// <summary>
		/// List of Files in the Zip
		/// </summary>
		public List<String> zipContents
		{
			get { return fileList; }
		}

		/// <summary>
		/// Paths of all the theme files that are in the Zip
		/// </summary>
		public String[] ThemeFiles
		{
			get { return themeFiles.ToArray(); }
		}

		/// <summary>
		/// Contents of the last .theme loaded from the zip to allow for writing out your own .theme file from the code
		/// </summary>
		public String[] ContentsOfTheme
		{
			get { return themeContents.ToArray(); }
		}

		#region Processing Zip

		/// <summary>
		/// Processes a given zip and converts the .theme files in the Zip so that they will show up in the personalization control panel
		/// </summary>
		public void ProcessZipFile()
		{

			String fileString, fileT, tempString, fileStringTemp, folderPart;
			List<String> themeEntries= new List<string>();
			List<String> referencedNames = new List<string>();

			zip = new Zip_Maker(fileName);

			try
			{
				// The extract folder is shared between runs, so anything left from an earlier run
				// is removed before the new pack is listed.
				extractFolder = workingFolder + "\\extract\\";

				if (Directory.Exists(extractFolder))
				{
					ForceDeleteDirectory(extractFolder);
				}

				fileList = zip.GetList();

				if (ValidateTheme(fileList.ToArray()))
				{

					Directory.CreateDirectory(extractFolder);

					progForm = new ProgressForm("Extract Data from Zip File.");

					this.progressHandler += new EventHandler<ArchiveProgressEventArgs>(progForm.updateProgress);

					zip.ExtractAll(extractFolder, ref progressHandler);

					progForm.ShowDialog();
					this.progressHandler -= progForm.updateProgress;
				}


			}
			catch (Exception e)
			{
				MessageBox.Show("ThemeZip Error: "+e.ToString());
				return;
			}

			// themeFolder keeps its environment variables unexpanded. They are expanded at each
			// file system call, and tempFolder is written into the theme text in its unexpanded
			// form.
			if (allUsers)
			{
				themeFolder = RESOURCESFOLDER;
			}
			else
			{
				themeFolder = USERFOLDER;
			}

			if (ValidateTheme(fileList.ToArray()))
			{
				int themes = 0;

				foreach (String i in fileList.ToArray())
				{
					// An entry is skipped when its bare name is already listed as a root-level
					// entry, so the same theme is not installed twice.
					if (i.ToLower().Contains(".theme")&& !themeEntries.Contains(i))
					{
						if (i.Contains("\\") || i.Contains("/"))
						{
							if (i.Contains("\\"))
							{
								if (!themeEntries.Contains(i.Substring(i.LastIndexOf("\\") + 1)))
								{
									themeEntries.Add(i);
								}
							}
							else
							{
								if (!themeEntries.Contains(i.Substring(i.LastIndexOf("/") + 1)))
								{
									themeEntries.Add(i);
								}
							}
						}
						else
						{
							themeEntries.Add(i);
						}
						
					}
				}

				foreach (String themeEntry in themeEntries.ToArray())
				{
					// Entries whose path resolves outside extractFolder, e.g. "..\x.theme", are
					// skipped.
					if (!IsInsideFolder(extractFolder, extractFolder + themeEntry))
					{
						continue;
					}
					
					if (themeEntry.Contains("\\"))
					{
						fileString = themeEntry.Substring(themeEntry.LastIndexOf("\\") + 1);
					}
					else
					{
						fileString = themeEntry;
					}
					
					if (fileString.Contains("/"))
					{
						fileString = fileString.Substring(fileString.LastIndexOf("/") + 1);
					}
					// The name is cut at the first ".theme", ignoring case, so "Blue.Theme" gives
					// "Blue". fileName is overwritten with this base name and from here on no
					// longer holds the pack path.
					fileString = fileString.Remove(fileString.ToLower().IndexOf(".theme"));
					fileName = fileString;

					// Commas are dropped from the folder name only: "a,b" becomes "ab", while the
					// .theme file keeps "a,b".
					while (fileString.Contains(","))
					{
						fileString = fileString.Remove(fileString.IndexOf(",")) + fileString.Substring(fileString.IndexOf(",")+1);
					}
					
					tempFolder = themeFolder + "\\" + fileString.Trim();

					// If "Blue" already exists, "Blue (1)" is tried, then "Blue (2)" and so on.
					// The counter is shared by every theme in the pack, so a later theme may start
					// at a higher number.
					if (Directory.Exists(Environment.ExpandEnvironmentVariables(tempFolder)))
					{
						tempFolder = tempFolder + " (" + (++themes) + ")";

					}
					while (Directory.Exists(Environment.ExpandEnvironmentVariables(tempFolder)))
					{
						tempFolder = tempFolder.Remove(tempFolder.LastIndexOf("(") + 1) + (++themes) + ")";

					}

					// The recorded theme path carries the same suffix as its folder, e.g. "Blue
					// (2)\Blue (2).theme".
					if(tempFolder.EndsWith(")")&&themes!=0)
					{
						themeFiles.Add(Environment.ExpandEnvironmentVariables(tempFolder+"\\"+fileName+" ("+themes+").theme"));
					}
					else
					{
						themeFiles.Add(Environment.ExpandEnvironmentVariables(tempFolder + "\\" + fileName + ".theme"));
					}

					Directory.CreateDirectory(Environment.ExpandEnvironmentVariables(tempFolder));
					Directory.CreateDirectory(Environment.ExpandEnvironmentVariables(tempFolder) + "\\DesktopBackground");
					Directory.CreateDirectory(Environment.ExpandEnvironmentVariables(tempFolder) + "\\Other");

					fileReader = new StreamReader(extractFolder + themeEntry);
					themeContents.Clear();
					referencedNames.Clear();

					// The last line read is not rewritten inside the loop; it is appended as read
					// after the loop.
					tempString = fileReader.ReadLine();


					while (!fileReader.EndOfStream)
					{
						if (tempString.Contains("/"))
						{
							tempString = ChangeSlash(tempString);
						}

						if (tempString.Contains("="))
						{
							if (tempString.Substring(tempString.IndexOf("=")+1).Contains("."))
							{
								// Value lines containing a dot are rewritten. A bare %ThemeDir%
								// file goes to tempFolder plus the lowercased name, %WinDir%
								// becomes %SystemRoot%\ plus the text after the last %,
								// %SystemRoot% lines stay unchanged, other values move to
								// tempFolder plus their bare name, and Path= lines are only
								// lowercased.
								if (tempString.ToLower().Contains("%themedir%") && !tempString.Contains("\\")&&!tempString.StartsWith("Path="))
								{
									fileStringTemp = tempString.Remove(tempString.IndexOf("=") + 1) + tempFolder + "\\" + tempString.Substring(tempString.LastIndexOf("%") + 1).ToLower();
								}
								else
								{
                                    
									if (tempString.ToLower().Contains("%windir%"))
									{
										fileStringTemp = tempString.Remove(tempString.IndexOf("=") + 1) + "%SystemRoot%\\" + tempString.Substring(tempString.LastIndexOf("%") + 1);
									}
									else if (tempString.ToLower().Contains("%systemroot%"))
									{
										fileStringTemp = tempString;
									}
									else if (!tempString.ToLower().StartsWith("path="))
									{
										fileStringTemp = tempString.Remove(tempString.IndexOf("=") + 1) + tempFolder + "\\" + tempString.Substring(tempString.LastIndexOf("\\") + 1).ToLower();
									}
									else
									{
										fileStringTemp = tempString.ToLower();
									}
								}
								// The wallpaper is pointed at the DesktopBackground subfolder,
								// which is where pictures are copied below.
								if (fileStringTemp.ToLower().StartsWith("wallpaper="))
								{
									fileStringTemp = fileStringTemp.Remove(fileStringTemp.IndexOf("=") + 1) + tempFolder + "\\DesktopBackground\\" + fileStringTemp.Substring(fileStringTemp.LastIndexOf("\\") + 1).ToLower();
								}
								themeContents.Add(fileStringTemp);

								// A resource index is removed only for the name list, e.g.
								// "x\icons.dll,-12" gives "icons.dll"; themeContents already holds
								// the form with the index.
								if (fileStringTemp.Substring(fileStringTemp.LastIndexOf("\\")).Contains(","))
								{
									folderPart = fileStringTemp.Remove(fileStringTemp.LastIndexOf("\\")+1);
									fileStringTemp = fileStringTemp.Substring(fileStringTemp.LastIndexOf("\\") + 1);
									fileStringTemp = fileStringTemp.Remove(fileStringTemp.LastIndexOf(","));
									fileStringTemp = folderPart + fileStringTemp;
								}

								if (!fileStringTemp.StartsWith("Path="))
								{
									tempString = fileStringTemp.Substring(tempString.IndexOf("=")+1);

									// referencedNames collects the lowercased bare names the theme
									// refers to. It decides below whether a file goes to the theme
									// folder root or to Other.
									referencedNames.Add(tempString.Substring(tempString.LastIndexOf("\\") + 1).ToLower());
								}
								
							}
							else
							{
								themeContents.Add(tempString);
							}
						}
						else
						{
							themeContents.Add(tempString);
						}
						tempString = fileReader.ReadLine();
					}

					themeContents.Add(tempString);
					
					fileReader.Close();

					// Loose .txt and .text files at the root of the extract folder are added by
					// bare name so they are copied as well.
					String[] extractedFiles = System.IO.Directory.GetFiles(extractFolder);

					foreach (String a in extractedFiles)
					{
						if (a.ToLower().EndsWith(".txt") || a.ToLower().EndsWith(".text"))
						{
							this.fileList.Add(a.Substring(a.LastIndexOf("\\") + 1));
						}
					}

					foreach (String temp in this.fileList.ToArray())
					{
						fileT = temp;

						if (fileT.Contains("/"))
						{
							fileT = ChangeSlash(fileT);
						}

						if (!IsInsideFolder(extractFolder, extractFolder + fileT))
						{
							continue;
						}

						fileString = fileT;
						if (fileString.Contains("\\"))
						{
							fileString = fileString.Substring(fileString.LastIndexOf("\\") + 1);
						}

						fileType type = GetFileType(fileString);

						// Files that are not pictures or text and are not named by the theme go to
						// Other. Named files are sorted by type. An existing target is never
						// overwritten; the existence check uses the original case, while the copy
						// uses the lowercased name.
						if (type != fileType.Picture && type != fileType.Text && (!(referencedNames.Contains(fileString.ToLower())||fileString.ToLower().Contains(".theme"))))
						{
	
							if (fileString.Contains("\\"))
							{
								fileString = fileString.Substring(fileString.LastIndexOf("\\") + 1);
							}
							if (!File.Exists(Environment.ExpandEnvironmentVariables(tempFolder) + "\\Other\\" + fileString))
							{
								File.Copy(extractFolder + fileT, Environment.ExpandEnvironmentVariables(tempFolder) + "\\Other\\" + fileString.ToLower());
							}
						}
						else
						{
							switch (type)
							{
								// Theme files and files with an unknown extension or no extension
								// are not copied.
								case fileType.Theme:
								case fileType.None:
								case fileType.Unknown:
									break;
								case fileType.Icon:
								case fileType.Cursor:
								case fileType.sound:
								case fileType.Screensaver:
								case fileType.DLL:
								case fileType.Text:
									if (!File.Exists(Environment.ExpandEnvironmentVariables(tempFolder) + "\\" + fileString))
									{
										File.Copy(extractFolder + fileT, Environment.ExpandEnvironmentVariables(tempFolder) + "\\" + fileString.ToLower());
									}
									break;
								case fileType.Picture:
									if (!File.Exists(Environment.ExpandEnvironmentVariables(tempFolder) + "\\DesktopBackground\\" + fileString))
									{
										File.Copy(extractFolder + fileT, Environment.ExpandEnvironmentVariables(tempFolder) + "\\DesktopBackground\\" + fileString.ToLower());
									}
									break;
							}
						}
					}

					// This uses the same suffix rule as the entry added to themeFiles, so the
					// written file matches the recorded path.
					if (tempFolder.EndsWith(")")&&themes!=0)
					{
						fileString = fileName + " (" + themes + ").theme";
					}
					else
					{
						fileString = fileName + ".theme";
					}


					fileWriter = new StreamWriter(Environment.ExpandEnvironmentVariables(tempFolder) + "\\" + fileString);

					foreach (String a in themeContents.ToArray())
					{
						fileWriter.WriteLine(a);
					}

					fileWriter.Close();
					fileReader.Close();
				}
				// The extract folder and the zip listing are cleared once all themes are
				// processed, so zipContents is empty afterwards.
				ForceDeleteDirectory(extractFolder);
				fileList.Clear();
			}
			else
			{
				MessageBox.Show("Zip doesn't contain a theme file.");
				if (Directory.Exists(extractFolder))
				{
					ForceDeleteDirectory(extractFolder);
				}
			}

		}
		
		/// <summary>
		/// Checks that a path resolves to a location inside the given folder
		/// </summary>
		/// <param name="folder">base folder</param>
		/// <param name="path">path to check</param>
		/// <returns>true if the path is inside the folder</returns>
		private bool IsInsideFolder(String folder, String path)
		{
			// A trailing separator is appended so that "C:\x\extract2" does not match the base
			// "C:\x\extract".
			String basePath = Path.GetFullPath(folder);
			if (!basePath.EndsWith("\\"))
			{
				basePath += "\\";
			}
			return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Changes all the '/' to '\' in the Paths
		/// </summary>
		/// <param name="fileString">original path</param>
		/// <returns>slash change path</returns>
		private String ChangeSlash(String fileString)
		{
			String tempString=fileString;

			// Slashes are replaced one at a time from the right; the result equals replacing every
			// '/' with '\'.
			while (tempString.Contains("/"))
			{
				String fileT = tempString.Remove(tempString.LastIndexOf("/"));
				String fileP = tempString.Substring(tempString.LastIndexOf("/") + 1);
                tempString = fileT + "\\" + fileP;
			}
			return tempString;
		}
		
		/// <summary>
		///  Gets the Filetype of a file based on the extension.
		/// </summary>
		/// <param name="file">path to the file</param>
		/// <returns>fileType</returns>
		private fileType GetFileType(String file)
		{
			if (file.Contains("."))
			{
				// The extension is taken from the last dot, so "a.b.PNG" gives ".png" and is
				// treated as a picture. A name without a dot is reported as None.
				String fileString = file.Substring(file.LastIndexOf("."));

				switch (fileString.ToLower())
				{
					case ".theme":
						return fileType.Theme;
					case ".jpg":
					case ".jpeg":
					case ".bmp":
					case ".dib":
					case ".tif":
					case ".png":
					case ".gif":
						return fileType.Picture;
					case ".wav":
						return fileType.sound;
					case ".cur":
					case ".ani":
						return fileType.Cursor;
					case ".ico":
						return fileType.Icon;
					case ".scr":
						return fileType.Screensaver;
					case ".dll":
						return fileType.DLL;
					case ".text":
					case ".txt":
						return fileType.Text;
					default:
						return fileType.Unknown;
				}
			}
			return fileType.None;
		}
		#endregion

		/// <summary>
		/// Makes a Zipped .themepack from a given .theme and a given folder
		/// </summary>
		/// <param name="inThemeFile">path to the theme file</param>
		/// <param name="inFolder">folder that the Theme resources are stored</param>
		/// <param name="outPackFile">output zip file path</param>
		/// <param name="SaveFolder">do you want to keep the Folder</param>
		public void MakeZippedTheme(String inThemeFile, String inFolder,String outPackFile,bool SaveFolder)
		{
			StreamReader tFileReader = null;
			StreamWriter tFileWriter = null;
			String tFile,tFile2,themeFileName;
			List<String> fileContents=new List<string>();
			List<String> fileList=new List<string>();
			


			this.zip=new Zip_Maker(outPackFile);

			themeFileName=inThemeFile.Substring(inThemeFile.LastIndexOf("\\")+1);

			// Both paths may contain environment variables; every file system call expands them.
			if (File.Exists(Environment.ExpandEnvironmentVariables(inThemeFile)) && Directory.Exists(Environment.ExpandEnvironmentVariables(inFolder)))
			{
				if (SaveFolder)
				{
					// With SaveFolder set, a copy of the original theme is parked in the user
					// theme folder and moved back after zipping, because the theme file here is
					// rewritten and later deleted. A copy left there by an earlier failed run is
					// replaced.
					File.Copy(Environment.ExpandEnvironmentVariables(inThemeFile), Environment.ExpandEnvironmentVariables(USERFOLDER) + "\\" + themeFileName, true);
				}

				tFileReader = new StreamReader(Environment.ExpandEnvironmentVariables(inThemeFile));
				tFile = tFileReader.ReadLine();
				// The final line is added after the loop, and only when it is not null, so an
				// empty file yields no lines.
				while (!tFileReader.EndOfStream)
				{
					fileContents.Add(tFile);
					tFile = tFileReader.ReadLine();
				}
				if (tFile != null)
				{
					fileContents.Add(tFile);
				}

				tFileReader.Close();

				File.Delete(Environment.ExpandEnvironmentVariables(inThemeFile));

				tFileWriter = new StreamWriter(Environment.ExpandEnvironmentVariables(inThemeFile));

				foreach (String a in fileContents.ToArray())
				{
					// Lines under %SystemRoot% are written unchanged unless they point into
					// %SystemRoot%\Resources.
					if (a.Contains("=") && a.Contains("."))
					{
						if (!a.Contains("%SystemRoot%") || a.Contains("%SystemRoot%\\Resources"))
						{
							if (!a.EndsWith("="))
							{
                                // The wallpaper becomes the relative path
                                // "DesktopBackground\name", with any comma suffix dropped.
                                if (a.StartsWith("Wallpaper="))
                                {
                                    tFile = a.Remove(a.IndexOf("=") + 1);
                                    tFile2 = a.Substring(a.LastIndexOf("\\") + 1);
                                    if (tFile2.Contains(","))
                                    {
                                        tFile2 = tFile2.Remove(tFile2.LastIndexOf(","));
                                    }
                                    tFile = tFile + "DesktopBackground\\" + tFile2;
                                }
                                else
                                {
                                    // Other values lose the text after their last comma. Existing
                                    // files they name are collected for the zip, each only once.
                                    tFile = a.Remove(a.IndexOf("=") + 1);
                                    tFile2 = a.Substring(a.IndexOf("=") + 1);

                                    if (tFile2.Contains(","))
    									{
    										tFile2 = tFile2.Remove(tFile2.LastIndexOf(","));
    									}
                                    else
                                    {
                                        tFile2 = a.Substring(a.IndexOf("=") + 1);
                                    }

                                    if (File.Exists(Environment.ExpandEnvironmentVariables(tFile2)) && !fileList.Contains(Environment.ExpandEnvironmentVariables(tFile2)))
                                    {
                                        fileList.Add(Environment.ExpandEnvironmentVariables(tFile2));
                                    }

                                    tFile = tFile + tFile2;
                                }
								tFileWriter.WriteLine(tFile);
							}
							else
							{
								tFileWriter.WriteLine(a);
							}
							
						}
						else
						{
							tFileWriter.WriteLine(a);
						}
					}
					else
					{
						tFileWriter.WriteLine(a);
					}
				}

				tFileWriter.Close();
				
				// The rewritten theme is listed so that AddToZipFile keeps it in the folder.
				fileList.Add(Environment.ExpandEnvironmentVariables(inThemeFile));
				
				progForm = new ProgressForm("Making ZipFile");
				this.progressHandler += new EventHandler<ArchiveProgressEventArgs>(progForm.updateProgress);
				
				// Progress reaches the form through progressHandler. ShowDialog blocks until the
				// form is closed.
				AddToZipFile(fileList,Environment.ExpandEnvironmentVariables(inFolder),SaveFolder);

				progForm.ShowDialog();
				this.progressHandler -= progForm.updateProgress;
				zip = null;



				// The rewritten theme is deleted. If SaveFolder is set the original is restored
				// from the parked copy; otherwise the whole resource folder is deleted.
				File.Delete(Environment.ExpandEnvironmentVariables(inThemeFile));



				if (SaveFolder)
				{
                    File.Move(Environment.ExpandEnvironmentVariables(USERFOLDER) + "\\" + themeFileName, Environment.ExpandEnvironmentVariables(inThemeFile));
				}
				else
				{
					ForceDeleteDirectory(Environment.ExpandEnvironmentVariables(inFolder));
				}
			}
			else
			{
				throw new ArgumentException("Zip file given doesn't exists or Directory doesn't exists.", "original");
			}
		}
		
		/// <summary>
		/// Adds the files in the folder and files in the fileList to the pack file
		/// </summary>
		/// <param name="fileList">List of files to add</param>
		/// <param name="inFolder">path to the folder that has the theme's resources</param>
		/// <param name="saveFolder">the folder is kept, so nothing is deleted from it and it is zipped whole</param>
		private void AddToZipFile(List<String> fileList,String inFolder,bool saveFolder)
		{
			// Only top-level files are examined. Unless the folder is kept, every file not in
			// fileList is deleted from inFolder before zipping. Names containing ".txt" or ".text"
			// anywhere are kept.
			String[] files= Directory.GetFiles(inFolder);

			foreach (String file in files)
			{
                if (file.ToLower().Contains(".txt") || file.ToLower().Contains(".text"))
                {
                    fileList.Add(file);
                }
				
				if (!saveFolder && !fileList.Contains(file))
				{

					File.Delete(file);
				}
			}

            // The Other subfolder is removed, so its contents are not packed, unless the folder is kept.
            if (!saveFolder && Directory.Exists(inFolder + "\\other"))
            {
                ForceDeleteDirectory(inFolder + "\\other");
            }

			zip.AddFolder(inFolder, ref this.progressHandler);
		}
	}

	/// <summary>
	/// WindowsVersion class
	/// </summary>
	public class WindowsVersion
	{
		/// <summary>
		/// Checks what OS you are using
		/// </summary>
		/// <returns></returns>
		public static OsType getOSInfo()
		{

			OperatingSystem os = Environment.OSVersion;
			Version vs = os.Version;

			OsType operatingSystem = OsType.Unknown;

			// The 9x family is chosen by minor version: 0 is Win95, 10 is Win98 and 90 is WinMe;
			// any other value stays Unknown.
			if (os.Platform == PlatformID.Win32Windows)
			{
				switch (vs.Minor)
				{
					case 0:
						operatingSystem = OsType.Win95;
						break;
					case 10:
						if (vs.Build == 2222)
						{
							operatingSystem = OsType.Win98SE;
						}
						else
						{
							operatingSystem = OsType.Win98;
						}
						break;
					case 90:
						operatingSystem = OsType.WinMe;
						break;
				}
			}
			else if (os.Platform == PlatformID.Win32NT)
			{
				// NT versions are chosen by major and minor version. 6.2 and above, and any major
				// version above 6, are reported as WinNewer.
				switch (vs.Major)
				{
					case 3:
						operatingSystem = OsType.WinNT3_51;
						break;
					case 4:
						operatingSystem = OsType.WinNT4_0;
						break;
					case 5:
						if (vs.Minor == 0)
							operatingSystem = OsType.Win2000;
						else
							operatingSystem = OsType.WinXP;
						break;
					case 6:
						if (vs.Minor == 0)
							operatingSystem = OsType.WinVista;
						else if (vs.Minor == 1)
							operatingSystem = OsType.Win7;
						else
							operatingSystem = OsType.WinNewer;
						break;
					default:
						if (vs.Major > 6)
							operatingSystem = OsType.WinNewer;
						else
							operatingSystem = OsType.Unknown;
						break;
				}
			}
			return operatingSystem;
		}
	}
}
