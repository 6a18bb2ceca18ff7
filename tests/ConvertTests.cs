/*
 * Runs ThemeDLL's Theme against a throwaway folder tree from TestWindows. Each test writes the
 * source files and a .theme, builds a Theme on it, sets OSVER, calls FillLists, then calls
 * ChangeName or SaveTheme where needed. It then reads the written .theme text and checks its
 * sections, paths and list contents. In every test here, OSVER is set before FillLists, and
 * ChangeName comes only after FillLists.
 */
using System;
using System.IO;
using ThemeDLL;
using Xunit;

namespace ThemeConverter.Tests
{
    public class ConvertTests
    {
        /// <summary>
        /// An old-style theme with wallpaper, the computer icon, two cursors plus an empty
        /// DefaultValue cursor, one sound, a background colour and a screen saver. The first test
        /// expects each of these in the converted output.
        /// </summary>
        private const string Old98Theme = @"; Old98, a Windows 98 theme
[Control Panel\Desktop]
Wallpaper={R}\in\files\Sea.bmp
TileWallpaper=0
WallpaperStyle=2

[CLSID\{20D04FE0-3AEA-1069-A2D8-08002B30309D}\DefaultIcon]
DefaultValue={R}\in\files\computer.ico

[Control Panel\Cursors]
Arrow={R}\in\files\arrow.cur
AppStarting={R}\in\files\working.ani
DefaultValue=

[AppEvents\Schemes\Apps\.Default\SystemAsterisk]
DefaultValue={R}\in\files\asterisk.wav

[Control Panel\Colors]
Background=0 128 128

[boot]
SCRNSAVE.EXE={R}\in\files\Sea.scr

";

        [Fact]
        public void ConvertsAnOldThemeIntoAWindows7ThemeUnderItsNewName()
        {
            using (var win = new TestWindows())
            {
                foreach (string name in new[] { "Sea.bmp", "computer.ico", "arrow.cur", "working.ani", "asterisk.wav", "Sea.scr" })
                    win.Write(@"in\files\" + name, name);
                // The theme folder as the converted file is expected to spell it, through
                // %USERPROFILE%, rather than the test's real path under win.Themes.
                string folder = @"%USERPROFILE%\AppData\Local\Microsoft\Windows\Themes\New Name";

                var theme = new Theme(win.Write(@"in\old\Old98.theme", Old98Theme), null, null);
                theme.OSVER = OsType.Win7;
                theme.FillLists();
                theme.ChangeName("New Name");

                string written = File.ReadAllText(win.Themes + @"\New Name\New Name.theme");
                Assert.Contains("DisplayName=New Name", written);
                // One contiguous block, so the order matters. The given Arrow and AppStarting keep
                // their places, and the Help and Wait cursors the old theme lacks get Aero
                // defaults between them.
                Assert.Contains(@"[Control Panel\Cursors]" + Environment.NewLine + "Arrow=" + folder + @"\arrow.cur" + Environment.NewLine
                    + @"Help=%SystemRoot%\cursors\aero_helpsel.cur" + Environment.NewLine
                    + "AppStarting=" + folder + @"\working.ani" + Environment.NewLine
                    + @"Wait=%SystemRoot%\cursors\aero_busy.ani", written);
                Assert.Contains(@"Hand=%SystemRoot%\cursors\aero_link.cur", written);
                // The wallpaper is expected to move into DesktopBackground with a lower-cased
                // name, so Sea.bmp becomes sea.bmp; the screen saver Sea.scr becomes sea.scr in
                // the same way.
                Assert.Contains(@"Wallpaper=" + folder + @"\DesktopBackground\sea.bmp", written);
                Assert.Contains(@"DefaultValue=" + folder + @"\computer.ico", written);
                Assert.Contains(@"[VisualStyles]" + Environment.NewLine + @"Path=%SystemRoot%\resources\Themes\Aero\Aero.msstyles" + Environment.NewLine
                    + "Composition=1" + Environment.NewLine + "ColorStyle=NormalColor", written);
                Assert.Contains("[Sounds]" + Environment.NewLine + "; IDS_SCHEME_DEFAULT" + Environment.NewLine + "SchemeName=New Name", written);
                Assert.Contains(@"[AppEvents\Schemes\Apps\.Default\SystemAsterisk]" + Environment.NewLine + "DefaultValue=" + folder + @"\asterisk.wav", written);
                Assert.Contains("Background=0 128 128", written);
                Assert.Contains("SCRNSAVE.EXE=" + folder + @"\sea.scr", written);
                // After the rename, no folder is expected under the old theme name.
                Assert.False(Directory.Exists(win.Themes + @"\Old98"));
                foreach (string name in new[] { @"DesktopBackground\sea.bmp", "computer.ico", "arrow.cur", "working.ani", "asterisk.wav", "sea.scr" })
                    Assert.True(File.Exists(win.Themes + @"\New Name\" + name), name);

                // The expected counts are 5 icons, 15 cursors, 32 colours and 43 sounds. The old
                // Background=0 128 128 is expected at colour index 4.
                Assert.Equal(5, theme.IconList.Count);
                Assert.Equal(5, theme.IconImageList.Images.Count);
                Assert.Equal(15, theme.CursorList.Images.Count);
                Assert.NotNull(theme.GetCursor(2).CursorIco);
                Assert.Equal(32, theme.ColorList.Count);
                Assert.Equal(System.Drawing.Color.FromArgb(0, 128, 128), theme.ColorList[4]);
                Assert.Equal(43, theme.SoundList.Count);

                // Clear is expected to set IconList back to null.
                theme.Clear();
                Assert.Null(theme.IconList);
            }
        }

        [Fact]
        public void ConvertsAnOldThemeWithNoBootSectionAndWritesAnEmptyScreenSaver()
        {
            using (var win = new TestWindows())
            {
                foreach (string name in new[] { "Sea.bmp", "computer.ico", "arrow.cur", "working.ani", "asterisk.wav" })
                    win.Write(@"in\files\" + name, name);

                // Removing from "[boot]" onward drops only that section, because it is the last
                // one. The output must still write [boot] with an empty SCRNSAVE.EXE.
                var theme = new Theme(win.Write(@"in\old\Old98.theme", Old98Theme.Remove(Old98Theme.IndexOf("[boot]"))), null, null);
                theme.OSVER = OsType.Win7;
                theme.FillLists();
                theme.ChangeName("Sea Breeze");

                Assert.Contains("[boot]" + Environment.NewLine + "SCRNSAVE.EXE=" + Environment.NewLine,
                    File.ReadAllText(win.Themes + @"\Sea Breeze\Sea Breeze.theme"));
            }
        }

        /// <summary>A theme already in the Themes folder, naming files that do not exist and a library icon that does.</summary>
        private static Theme Installed(TestWindows win)
        {
            // Only this wallpaper exists. The .wav and .ico named in the theme are absent, and the
            // imageres.dll entry is a library icon given as a resource index.
            win.Write(@"user\AppData\Local\Microsoft\Windows\Themes\Rules\DesktopBackground\sea.bmp", "sea");
            return new Theme(win.Write(@"user\AppData\Local\Microsoft\Windows\Themes\Rules\Rules.theme", @"[AppEvents\Schemes\Apps\.Default\SystemAsterisk]
DefaultValue=%SystemRoot%\media\gone.wav

[CLSID\{20D04FE0-3AEA-1069-A2D8-08002B30309D}\DefaultIcon]
DefaultValue=%SystemRoot%\gone.ico

[CLSID\{59031A47-3F72-44A7-89C5-5595FE6B30EE}\DefaultIcon]
DefaultValue=%SystemRoot%\System32\imageres.dll,-27

"), null, null);
        }

        [Fact]
        public void MissingFilesFallBackToTheDefaultsAndVistaWritesCurrentSoundKeys()
        {
            using (var win = new TestWindows())
            {
                var theme = Installed(win);
                theme.OSVER = OsType.WinVista;
                // FillLists alone, with no ChangeName, is expected to write the theme back in
                // place.
                theme.FillLists();

                string written = File.ReadAllText(win.Themes + @"\Rules\Rules.theme");
                // The missing sound and the missing icon are expected to fall back to the first
                // entries of Globalvars.SOUND and Globalvars.ICONS. The library icon line must be
                // kept verbatim.
                Assert.Equal(Globalvars.SOUND[0], theme.SoundList[0]);
                Assert.Contains(@"[CLSID\{20D04FE0-3AEA-1069-A2D8-08002B30309D}\DefaultIcon]" + Environment.NewLine + "DefaultValue=" + Globalvars.ICONS[0], written);
                Assert.Contains(@"[CLSID\{59031A47-3F72-44A7-89C5-5595FE6B30EE}\DefaultIcon]" + Environment.NewLine + @"DefaultValue=%SystemRoot%\System32\imageres.dll,-27", written);
                // On Vista the sound is expected under the section name ending in \.Current, and
                // the bare section name must be gone.
                Assert.Contains(@"[AppEvents\Schemes\Apps\.Default\SystemAsterisk\.Current]" + Environment.NewLine + "DefaultValue=" + Globalvars.SOUND[0], written);
                Assert.DoesNotContain(@"[AppEvents\Schemes\Apps\.Default\SystemAsterisk]", written);
            }
        }

        [Fact]
        public void TheFactoryThemeSavesAsAeroThemeInItsFolder()
        {
            using (var win = new TestWindows())
            {
                // The test creates Resources\Themes under its root before saving, so aero.theme
                // has a folder to go into.
                Directory.CreateDirectory(win.Root + @"\Windows\Resources\Themes");
                // A Theme built with no path is the factory theme. Changed is set before
                // SaveTheme, and the expected output is aero.theme with DisplayName=Windows 7.
                var aero = new Theme(null, null, null);
                aero.Changed = true;

                aero.SaveTheme();

                Assert.Contains("DisplayName=Windows 7", File.ReadAllText(win.Root + @"\Windows\Resources\Themes\aero.theme"));
            }
        }
    }
}
