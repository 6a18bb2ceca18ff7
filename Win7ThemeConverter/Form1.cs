/*
 * Drives the converter window. The user picks a .theme, .zip or .themepack file, and Convert loads
 * it into a ThemeDLL Theme and asks for a new name through NameTheme. The theme is then written
 * out as a themepack or zip file, or its first desktop image is shown as a preview and Apply is
 * enabled. The loaded theme lives in tempTheme, which Convert, MakeThemePack, MakeZipFile and
 * Apply share, so Apply does nothing until a conversion has set it. The three output checkboxes
 * keep one box ticked through their CheckedChanged handlers, and the save group is visible for
 * themepack or zip output.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using ThemeDLL;

namespace Win7_Theme_Converter
{
    public partial class Form1 : Form
    {
        // field for temporary theme
        Theme tempTheme = null;

        #region Fields for file and folder dialogs
        // field for openfiledialog
        OpenFileDialog openFileDialog1 = new OpenFileDialog();
        // field for open file directory
        string openCurrentDirectory = System.Environment.CurrentDirectory;
        // field for selected open directory
        string openSelectedDirectory;
        /// <summary>
        /// Save dialog for themepack output, used by MakeThemePack; after each save its starting
        /// folder moves to the folder just saved to.
        /// </summary>
        SaveFileDialog saveFileDialog1 = new SaveFileDialog();
        // field for save file directory
        string saveCurrentDirectory = System.Environment.CurrentDirectory;
        // field for selected save directory
        string saveSelectedDirectory;
        // field for themefile
        string themeFile;
        #endregion

        #region Fields for saving zip files and themepacks
        /// <summary>
        /// Save dialog for zip output, used by MakeZipFile in the same way as saveFileDialog1.
        /// </summary>
        SaveFileDialog saveFileDialog2 = new SaveFileDialog();
        #endregion


        // field for Os version
        ThemeDLL.OsType OsVersion = OsType.Unknown;

        /// <summary>
        /// Builds the controls, then reduces the detected OS to two values: WinVista is kept, and
        /// any other result, including Unknown or WinNewer, becomes Win7. This value is copied into
        /// OSVER of themes loaded from .zip and .theme files.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
            // get Os version, anything other than vista is treated as win7
            OsVersion = WindowsVersion.getOSInfo();
            if (OsVersion == OsType.WinVista) OsVersion = OsType.WinVista;
            else
                OsVersion = OsType.Win7;
        }

        // form load event
        private void Form1_Load(object sender, EventArgs e)
        {
            #region set dialogboxes
            // set openfiledialog
           openFileDialog1.InitialDirectory = System.Environment.ExpandEnvironmentVariables(Globalvars.THEMEFOLDER);
            openFileDialog1.Title = "Open file containing theme";
            // The first filter entry lists all three accepted extensions together, and FilterIndex
            // 1 selects it; these are the same extensions the switch in btnConvert_Click handles.
            openFileDialog1.Filter = "All Filetypes (*.theme, *.zip, *.themepack)|*.theme;*.zip;*.themepack|Theme files (*.Theme)|*.Theme|ThemePack (*.themepack)|*.themepack|zipped Theme (*.zip)|*.zip";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.Multiselect = false;
            // With RestoreDirectory false the dialog may leave the process current directory
            // changed, which is why btnOpen_Click sets Environment.CurrentDirectory back after a
            // file is chosen.
            openFileDialog1.RestoreDirectory = false;

            // set savefiledialog
            saveFileDialog1.Title = "Save ThemePack as";
            saveFileDialog1.InitialDirectory = System.Environment.ExpandEnvironmentVariables(Globalvars.THEMEFOLDER);
            saveFileDialog1.Filter = "ThemePack (*.themepack)|*.themepack";
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.RestoreDirectory = false;
            tempTheme = null;

            // set savefiledialog
            saveFileDialog2.Title = "Save Zip File as";
            saveFileDialog2.InitialDirectory = System.Environment.ExpandEnvironmentVariables(Globalvars.THEMEFOLDER);
            saveFileDialog2.Filter = "Zip File (*.zip)|*.zip";
            saveFileDialog2.FilterIndex = 1;
            saveFileDialog2.RestoreDirectory = false;


            // The designer starts with the Theme output box ticked, and that output has no
            // keep-installed choice, so the group starts hidden.
            gboxSave.Visible = false;
            #endregion
            tempTheme = null;
            
        }
        // event handler for the btnOpen click
        private void btnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Only the part after the last backslash is shown. If the text changes,
                    // txtTheme98_TextChanged enables Convert and disables Apply, so a newly opened
                    // file must be converted before it can be applied.
                    themeFile = openFileDialog1.FileName;
                    openSelectedDirectory = System.IO.Path.GetDirectoryName(themeFile);
                    txtTheme98.Text = themeFile.Substring(themeFile.LastIndexOf("\\") + 1);
                    // Puts the current directory back to the one captured when the form was
                    // created, while the next Open starts in the folder just picked.
                    System.Environment.CurrentDirectory = openCurrentDirectory;
                    openFileDialog1.InitialDirectory = openSelectedDirectory;
                }

            }
            catch (Exception err)
            { MessageBox.Show("Error opening file occured. " + err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand); }
        }

        // convert button click event
        // Determine file type for this loop
        private void btnConvert_Click(object sender, EventArgs e)
        {
           
            // Each conversion starts with no theme, so if no case loads one, the check after the
            // switch finds tempTheme null and clears the file box and disables both action
            // buttons.
            tempTheme = null;
            string ext;

            // One NameTheme dialog serves the whole conversion; ThemeName is preset to the theme's
            // current name before it is shown, and the trimmed result is passed to ChangeName.
            NameTheme rename_theme = new NameTheme();

            // the previous preview is released, so its wallpaper file is no longer held open
            if (picDesktop.Image != null)
                picDesktop.Image.Dispose();
            picDesktop.Image = null;
            picDesktop.SizeMode = PictureBoxSizeMode.StretchImage;
            // Apply stays off until a preview image has been loaded for the new theme.
            btnApply.Enabled = false;

            // GetExtension returns the extension with its leading dot, and the switch lowercases
            // it, so a file ending in ".ZIP" takes the zip case.
            ext = System.IO.Path.GetExtension(themeFile);
            try
            {
               
                switch (ext.ToLower())
                {
                    // if zip file extradct files 
                    case ".zip":
                        // ThemeZip processes the archive and exposes the themes found in
                        // ThemeFiles. Each one goes through the naming, output and preview steps
                        // in turn, so an archive holding two themes prompts twice and tempTheme
                        // ends as the last one.
                        ThemeDLL.ThemeZip zipfile = new ThemeDLL.ThemeZip(themeFile, "C:\\temp", false);
                        zipfile.ProcessZipFile();
                        Thread.Sleep(500);
                        foreach (string file in zipfile.ThemeFiles)
                        {
                            tempTheme = new ThemeDLL.Theme(file, null, null);
                            tempTheme.Changed = true;
                            tempTheme.OSVER = OsVersion;
                            rename_theme.ThemeName = tempTheme.Name;
                            tempTheme.FillLists();

                            rename_theme.ShowDialog();
                            tempTheme.ChangeName(rename_theme.ThemeName.Trim());
                            // The output choice is checked in a fixed order: themepack first, then
                            // zip, and otherwise a preview that allows Apply.
                            if ((cboxThemePack.Checked) && (txtTheme98.Text != ""))
                            {
                                MakeThemePack();
                                btnApply.Enabled = false;
                            }

                            else if (cboxZipFile.Checked && txtTheme98.Text != "")
                            {
                                MakeZipFile();

                                btnApply.Enabled = false;

                            }

                            else
                            {

                                // If DesktopArray has no entries or the image file cannot be
                                // loaded, this throws into the outer catch, which leaves Apply
                                // disabled.
                                picDesktop.Image = new Bitmap(Environment.ExpandEnvironmentVariables(tempTheme.DesktopArray[0]));
                                picDesktop.SizeMode = PictureBoxSizeMode.StretchImage;
                                btnApply.Enabled = true;
                            }
                        }

                        zipfile = null;

                        break;


                    case ".theme":
                        Thread.Sleep(500);
                        tempTheme = new ThemeDLL.Theme(themeFile, null, null);
                        // An invalid theme shows a message and clears the file box; the cleared
                        // text disables Convert through TextChanged, and the null tempTheme makes
                        // the code after the switch reset the remaining state.
                        if (tempTheme.Valid == false)
                        {
                            MessageBox.Show("Theme file is invalid. Theme file list files that don't exist.");
                            txtTheme98.Text = "";
                            tempTheme = null;
                            break;
                        }
                        else
                        {
                            tempTheme.OSVER = OsVersion;
                            rename_theme.ThemeName = tempTheme.Name;
                            tempTheme.FillLists();
                            rename_theme.ShowDialog();
                            tempTheme.ChangeName(rename_theme.ThemeName.Trim());
                            if (cboxThemePack.Checked && txtTheme98.Text != "")
                            {
                                MakeThemePack();
                                btnApply.Enabled = false;



                            }
                            else

                            if (cboxZipFile.Checked && txtTheme98.Text != "")
                            {
                                MakeZipFile();

                                btnApply.Enabled = false;


                            }
                            else
                            {
                                picDesktop.Image = new Bitmap(Environment.ExpandEnvironmentVariables(tempTheme.DesktopArray[0]));
                                picDesktop.SizeMode = PictureBoxSizeMode.StretchImage;
                                btnApply.Enabled = true;
                            }
                        }

                        break;

                    case ".themepack":

                        Thread.Sleep(500);
                        // Processing the themepack yields ThemeFile, the path of the .theme file
                        // that is then loaded like a plain theme.
                        ThemeDLL.ThemePack themePackfile = new ThemeDLL.ThemePack(themeFile, false);
                        try
                        {
                            themePackfile.ProcessThemePack();
                            tempTheme = new ThemeDLL.Theme(themePackfile.ThemeFile, null, null);
                            rename_theme.ThemeName = tempTheme.Name;
                            tempTheme.FillLists();

                            rename_theme.ShowDialog();
                            tempTheme.ChangeName(rename_theme.ThemeName.Trim());
                            if (cboxThemePack.Checked && txtTheme98.Text != "")
                            {
                                MakeThemePack();

                                btnApply.Enabled = false;


                            }
                            else if (cboxZipFile.Checked && txtTheme98.Text != "")
                            {
                                MakeZipFile();

                                btnApply.Enabled = false;


                            }
                            else
                            {
                                picDesktop.Image = new Bitmap(Environment.ExpandEnvironmentVariables(tempTheme.DesktopArray[0]));
                                picDesktop.SizeMode = PictureBoxSizeMode.StretchImage;
                                btnApply.Enabled = true;
                            }

                        }

                        catch (Exception err)
                        {
                            // This inner catch keeps the failure local, so the code after the
                            // switch still runs; if tempTheme was created before the error, it is
                            // still treated as loaded there.
                            MessageBox.Show("Themepack file failed to convert. Message:" + err.Message, "Error Occurred", MessageBoxButtons.OK);
                            btnApply.Enabled = false;

                            break;
                        }

                        break;

                    default:
                        // Any other extension is rejected, and clearing the text disables Convert
                        // through TextChanged.
                        MessageBox.Show(" Invalid file Selected " + themeFile, "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        txtTheme98.Text = "";
                        break;
                }

                if (null != tempTheme)
                {
                    // themeFile now names the converted theme. For example, ThemeLocation "C:\T"
                    // and ThemeFileName "a.theme" give "C:\T\a.theme", so the box shows "a.theme",
                    // and a later Convert takes the .theme case on that file.
                    themeFile = Environment.ExpandEnvironmentVariables(tempTheme.ThemeLocation + "\\" + tempTheme.ThemeFileName);
                    txtTheme98.Text = themeFile.Substring(themeFile.LastIndexOf("\\") + 1);
                    // This runs after the text change above, because that change fires
                    // TextChanged, which turns Apply off. Apply is on only when a preview was
                    // shown: either the preview output was chosen, or a save dialog was cancelled.
                    btnApply.Enabled = picDesktop.Image != null;
                }
                else
                {
                    txtTheme98.Text = "";
                    themeFile = "";
                    btnConvert.Enabled = false;
                    btnApply.Enabled = false;
                }
        }
            catch (Exception err)
            {
                // Errors not handled inside a case end here, including failures while creating or
                // saving the theme.
                MessageBox.Show("Theme failed to convert. Message:" + err.Message, "Error Occurred", MessageBoxButtons.OK);
                btnApply.Enabled = false;
                
            }
    }


        /// <summary>
        /// Writes tempTheme as a themepack at the path chosen in saveFileDialog1, passing the theme
        /// file, its folder, and whether to keep the theme installed as set by the Yes radio
        /// button. If the dialog is cancelled, it shows the preview and enables Apply, so the
        /// converted theme can still be applied.
        /// </summary>
        private void MakeThemePack()
        {
            ThemeDLL.ThemePack pack;
            bool preserve = false;
            if (rbtnYes.Checked == true)
            {
                preserve = true;
            }
            else
            {
                preserve = false;
            }
			
            if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string packfile = saveFileDialog1.FileName;
                // The chosen folder becomes the dialog's next starting folder, and the process
                // current directory is set back to the value captured at form creation.
                saveSelectedDirectory = System.IO.Path.GetDirectoryName(packfile);
                pack = new ThemeDLL.ThemePack(packfile, false);
				pack.MakeThemePack(tempTheme.ThemeLocation + "\\" + tempTheme.ThemeFileName, tempTheme.ThemeLocation, preserve);
                System.Environment.CurrentDirectory = saveCurrentDirectory;
                saveFileDialog1.InitialDirectory = saveSelectedDirectory;
            }

            else
            {
                picDesktop.Image = new Bitmap(Environment.ExpandEnvironmentVariables(tempTheme.DesktopArray[0]));
                picDesktop.SizeMode = PictureBoxSizeMode.StretchImage;
                btnApply.Enabled = true;

            }
        

        
        }

        /// <summary>
        /// Zip counterpart of MakeThemePack. The chosen path is passed both to the ThemeZip
        /// constructor and to MakeZippedTheme, along with the theme file, its folder and the
        /// keep-installed choice.
        /// </summary>
        private void MakeZipFile()
        {
            ThemeDLL.ThemeZip zip;
            bool preserve = false;
            if (rbtnYes.Checked == true)
            {
                preserve = true;
            }
            else
            {
                preserve = false;
            }
            if (saveFileDialog2.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string zipfile = saveFileDialog2.FileName;
                saveSelectedDirectory = System.IO.Path.GetDirectoryName(zipfile);
                zip = new ThemeDLL.ThemeZip(zipfile, null, false);
                zip.MakeZippedTheme(tempTheme.ThemeLocation + "\\" + tempTheme.ThemeFileName, tempTheme.ThemeLocation, zipfile, preserve);

                    System.Environment.CurrentDirectory = saveCurrentDirectory;
                    saveFileDialog2.InitialDirectory = saveSelectedDirectory;
                }

            else
                {
                    // A cancelled save falls back to showing the preview and enabling Apply, as
                    // MakeThemePack does.
                    picDesktop.Image = new Bitmap(Environment.ExpandEnvironmentVariables(tempTheme.DesktopArray[0]));
                    picDesktop.SizeMode = PictureBoxSizeMode.StretchImage;
                    btnApply.Enabled = true;

                }

            

        
        }

        // event handler for theme folder button click
        private void btnFolder_Click(object sender, EventArgs e)
        {
            // open explorer to Theme folder
            System.Diagnostics.Process.Start(Environment.ExpandEnvironmentVariables(Globalvars.THEMEFOLDER));
        }


        /// <summary>
        /// Convert is enabled whenever the box holds a name, and Apply is turned off on every
        /// change, so any new or cleared file needs a fresh Convert before it can be applied.
        /// </summary>
        private void txtTheme98_TextChanged(object sender, EventArgs e)
        {
            if (txtTheme98.Text != "")
            {
                btnConvert.Enabled = true;
                btnApply.Enabled = false;
            }
            else
            {
                btnConvert.Enabled = false;
                btnApply.Enabled = false;
            }
        }

        /// <summary>
        /// Applies the theme left by the last conversion; for a zip holding several themes, that is
        /// the last one processed.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            if (null == tempTheme)
            {
                // cant apply theme so return
                return;
            }
            tempTheme.ApplyTheme();
        }

        // event handler for themepack checked event
        private void cboxThemePack_CheckedChanged(object sender, EventArgs e)
        {
            // Setting the other boxes false raises their handlers; they find this box already
            // ticked and do not re-tick themselves. Unticking this box while the other two are off
            // ticks it again, so a click on the ticked box never leaves all three clear.
            if (cboxThemePack.Checked == true)
            {
                cboxThemePack.Checked = true;
                cboxThemeFolder.Checked = false;
                cboxZipFile.Checked = false;
                gboxSave.Visible = true;

            }
            else
            {
                // make sure at least one output checkbox is checked
                if (!cboxThemeFolder.Checked && !cboxZipFile.Checked)
                {
                    cboxThemePack.Checked = true;
                    cboxThemeFolder.Checked = false;
                    cboxZipFile.Checked = false;
                    gboxSave.Visible = true;
                }
            }
        }
        

        // event handler for themefolder checked event
        private void cboxThemeFolder_CheckedChanged(object sender, EventArgs e)
        {
            // Same exclusive-choice logic as the themepack handler, but this output hides the
            // keep-installed group.
            if (cboxThemeFolder.Checked == true)
            {
                cboxThemePack.Checked = false;
                cboxThemeFolder.Checked = true;
                cboxZipFile.Checked = false;
                gboxSave.Visible = false;
            }
            else
            {
                // make sure at least one output checkbox is checked
                if (!cboxThemePack.Checked && !cboxZipFile.Checked)
                {
                    cboxThemePack.Checked = false;
                    cboxThemeFolder.Checked = true;
                    cboxZipFile.Checked = false;
                    gboxSave.Visible = false;
                }
            }

        }



        // event handler for zip file checked eventhandler
        private void cboxZipFile_CheckedChanged(object sender, EventArgs e)
        {
            // Same exclusive-choice logic again; zip output shows the keep-installed group, as
            // themepack output does.
            if (cboxZipFile.Checked == true)
            {
                cboxThemePack.Checked = false;
                cboxThemeFolder.Checked = false;
                cboxZipFile.Checked = true;
                gboxSave.Visible = true;
            }
            else
            {
                // make sure at least one output checkbox is checked
                if (!cboxThemePack.Checked && !cboxThemeFolder.Checked)
                {
                    cboxThemePack.Checked = false;
                    cboxThemeFolder.Checked = false;
                    cboxZipFile.Checked = true;
                    gboxSave.Visible = true;
                }
            }
        }

        private void btnAbout_Click(object sender, EventArgs e)
        {
            // launch about dialog
            About aboutdlg = new About();
            // Shown modally, so the main window waits until the About dialog is closed.
            aboutdlg.ShowDialog();

        }

        }
        }
