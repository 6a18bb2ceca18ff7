/*
 * Exercises theme-pack and zip handling. The tests unpack packs from tests/data into the Themes
 * folder, make a pack from an installed theme, report an unreadable zip once, refuse malformed
 * packs, and set the progress form's label. Each pack is first copied under the temporary root, so
 * processing works on that copy. The zip test closes its message boxes with a UI-thread timer and
 * records each distinct form, so it can count how many boxes appeared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Deployment.Compression;
using ThemeDLL;
using Xunit;

namespace ThemeConverter.Tests
{
    public class ThemePackTests
    {
        /// <summary>Copies a pack from tests/data (cabinets made with gcab -c -z) under Root.</summary>
        private static string Pack(TestWindows win, string name)
        {
            // File.Copy does not overwrite, so copying the same pack name twice into one
            // environment throws IOException.
            File.Copy(TestWindows.InRepository(Path.Combine("tests", "data", name)), win.Root + @"\" + name);
            return win.Root + @"\" + name;
        }

        [Fact]
        public void ProcessesAThemePackIntoTheThemesFolderUnderItsDisplayName()
        {
            using (var win = new TestWindows())
            {
                var themePack = new ThemePack(Pack(win, "Ocean.themepack"), false);

                themePack.ProcessThemePack();

                // The new folder takes the pack theme's DisplayName, Ocean Breeze, rather than the
                // pack's file name.
                string folder = win.Themes + @"\Ocean Breeze";
                Assert.Equal(folder + @"\Ocean Breeze.theme", themePack.ThemeFile);
                // No folder is left behind under the pack's own name.
                Assert.False(Directory.Exists(win.Themes + @"\Ocean"));
                Assert.Equal(324, new FileInfo(folder + @"\DesktopBackground\sea.jpg").Length);
                // The wallpaper line is rewritten to an absolute path in the new DesktopBackground
                // folder.
                Assert.Contains(@"Wallpaper=" + folder + @"\DesktopBackground\sea.jpg", File.ReadAllText(themePack.ThemeFile));

                // The unpacked file parses as a normal theme, and slot 3 of the visual-style array
                // reads NormalSize.
                var theme = new Theme(themePack.ThemeFile, null, null);
                Assert.Equal("Ocean Breeze", theme.Name);
                Assert.Equal(folder + @"\DesktopBackground\sea.jpg", theme.DesktopArray[0]);
                Assert.Equal("NormalSize", theme.VisualArray[3]);

                // a display name that is a resource reference keeps the pack's own name
                var resourcePack = new ThemePack(Pack(win, "Resource.themepack"), false);
                resourcePack.ProcessThemePack();

                // This ThemeFile is given in %USERPROFILE% form, unlike the first pack's expanded
                // path.
                Assert.Equal(@"%USERPROFILE%\AppData\Local\Microsoft\Windows\Themes\Forest\Forest.theme", resourcePack.ThemeFile);
                Assert.Contains(@"Wallpaper=%USERPROFILE%\AppData\Local\Microsoft\Windows\Themes\Forest\DesktopBackground\tree.jpg",
                    File.ReadAllText(win.Themes + @"\Forest\Forest.theme"));
            }
        }

        [Fact]
        public void MakingAPackThatKeepsTheThemeInstalledLeavesItsFolderWhole()
        {
            using (var win = new TestWindows())
            {
                // The folder is given unexpanded, in the same form that theme files use for their
                // own paths.
                const string folder = @"%USERPROFILE%\AppData\Local\Microsoft\Windows\Themes\Sea";
                string theme = win.Write(@"user\AppData\Local\Microsoft\Windows\Themes\Sea\Sea.theme", @"[Theme]
DisplayName=Sea

[Control Panel\Desktop]
Wallpaper=" + folder + @"\DesktopBackground\sea.jpg
");
                string original = File.ReadAllText(theme);
                win.Write(@"user\AppData\Local\Microsoft\Windows\Themes\Sea\DesktopBackground\sea.jpg", "sea");
                win.Write(@"user\AppData\Local\Microsoft\Windows\Themes\Sea\notes.doc", "the user's own file");
                win.Write(@"user\AppData\Local\Microsoft\Windows\Themes\Sea\Other\extra.dat", "kept aside");
                // A leftover Sea.theme directly in Themes must be gone after the pack is made, as
                // checked below.
                win.Write(@"user\AppData\Local\Microsoft\Windows\Themes\Sea.theme", "parked by an earlier run that failed");

                // The final true asks for the theme to stay installed, and the pack is written to
                // Root\Sea.themepack.
                new ThemePack(win.Root + @"\Sea.themepack", false).MakeThemePack(folder + @"\Sea.theme", folder, true);

                Assert.True(File.Exists(win.Root + @"\Sea.themepack"));
                // The installed theme's text is unchanged, and files the theme does not name,
                // nested ones included, stay in its folder.
                Assert.Equal(original, File.ReadAllText(theme));
                Assert.False(File.Exists(win.Themes + @"\Sea.theme"));
                Assert.True(File.Exists(win.Themes + @"\Sea\notes.doc"));
                Assert.True(File.Exists(win.Themes + @"\Sea\Other\extra.dat"));
            }
        }

        [Fact]
        public void AZipThatCannotBeReadShowsItsErrorOnceAndGivesNoThemes()
        {
            using (var win = new TestWindows())
            using (var answer = new Timer { Interval = 200 })
            {
                File.WriteAllText(win.Root + @"\broken.zip", "not a zip");
                // A set counts each form once, even if it is still open on a later tick.
                var boxes = new HashSet<Form>();
                answer.Tick += (sender, e) =>
                {
                    // No main form is open here, so every open form is closed.
                    foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        boxes.Add(open);
                        open.Close();
                    }
                };
                answer.Start();
                var zip = new ThemeZip(win.Root + @"\broken.zip", win.Root, false);

                // ProcessZipFile returns once the error box is closed, without throwing.
                zip.ProcessZipFile();

                // Exactly one form appeared, so the error was shown once.
                Assert.Single(boxes);
                Assert.Empty(zip.ThemeFiles);
            }
        }

        [Fact]
        public void RefusesPacksWithoutAThemeOrWithEntriesOutsideTheirFolder()
        {
            using (var win = new TestWindows())
            {
                // A pack with no .theme file throws ArgumentException, and the message prefix is
                // checked.
                var noTheme = Assert.Throws<ArgumentException>(() => new ThemePack(Pack(win, "NoTheme.themepack"), false).ProcessThemePack());
                Assert.StartsWith("Invalid themepack. There is no .theme file", noTheme.Message);

                var escape = Assert.Throws<ArgumentException>(() => new ThemePack(Pack(win, "Escape.themepack"), false).ProcessThemePack());
                Assert.StartsWith("Invalid themepack. A path points outside the theme folder", escape.Message);
                // The Themes folder stays empty after both refusals, and nothing was written into
                // the folder above it.
                Assert.Empty(Directory.GetFileSystemEntries(win.Themes));
                Assert.False(File.Exists(win.Root + @"\user\AppData\Local\Microsoft\Windows\evil.txt"));
            }
        }

        [Fact]
        public void ProgressLabelShowsTheFileCountOrTheNamedFilesPercentage()
        {
            using (var form = new ProgressForm("Making ZipFile"))
            {
                var label = form.Controls.Find("label1", true)[0];
                // The totals are picked so that both label forms can be told apart: 3 files for
                // the count, and 40 of 100 bytes for the 40%.
                var progress = new ArchiveProgressEventArgs(ArchiveProgressType.FinishFile, "a.jpg", 1, 3, 10, 10, "", 0, 1, 0, 0, 40, 100);

                // Without ProgressFileName, the label shows the total file count.
                form.updateProgress(null, progress);
                Assert.Equal("Compression Processing.3 files", label.Text);

                // Once a name is set, the same progress shows that name and the byte percentage.
                form.ProgressFileName = "pack.zip";
                form.updateProgress(null, progress);
                Assert.Equal("pack.zip 40% complete", label.Text);
            }
        }
    }
}
