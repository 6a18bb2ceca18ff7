/*
 * Checks the theme parser and the Theme class against theme files written into a temporary
 * Windows-like folder. Most tests write the Ocean theme together with every file it references.
 * They then either build a Theme, which parses the file and moves it into the user's Themes
 * folder, or run ThemeParser.Analyze and then GenerateArrays and read its slot arrays. Expected
 * paths are in the unexpanded %USERPROFILE% form that the parser outputs, while file-existence
 * checks go through the expanded win.Themes path.
 */
using System.Collections.Generic;
using System.IO;
using ThemeDLL;
using Xunit;

namespace ThemeConverter.Tests
{
    public class ParseTests
    {
        /// <summary>
        /// Each {R} becomes the temp root when written, so every reference is an absolute path to a
        /// file that WriteOcean creates. Both sound sections point at the same wav.
        /// </summary>
        private const string OceanTheme = @"; Ocean, a theme in the old style
[Control Panel\Desktop]
Wallpaper={R}\in\files\Ocean.bmp
TileWallpaper=0
WallpaperStyle=2
Pattern=(None)
ScreenSaveActive=1

[CLSID\{20D04FE0-3AEA-1069-A2D8-08002B30309D}\DefaultIcon]
DefaultValue={R}\in\files\computer.ico

[Software\Classes\CLSID\{645FF040-5081-101B-9F08-00AA002F954E}\DefaultIcon]
Full={R}\in\files\full.ico,0
Empty={R}\in\files\empty.ico,0

[Control Panel\Cursors]
Arrow={R}\in\files\arrow.cur
DefaultValue=Ocean

[AppEvents\Schemes\Apps\.Default\SystemAsterisk\.Current]
DefaultValue={R}\in\files\asterisk.wav

[AppEvents\Schemes\Apps\.Default\SystemHand\.Current]
DefaultValue={R}\in\files\asterisk.wav

[Control Panel\Colors]
Background=0 0 128
WindowText=0 0 0

[VisualStyles]
Path=%SystemRoot%\resources\Themes\Aero\Aero.msstyles
ColorStyle=NormalColor

[Slideshow]
Interval=60000
Item0Path={R}\in\files\slide1.jpg

[Theme]
DisplayName=Ocean Breeze

";

        /// <summary>
        /// Each referenced file is written with its own name as content, so that it exists to be
        /// moved; the theme goes last under in\old, and its path is returned.
        /// </summary>
        private static string WriteOcean(TestWindows win)
        {
            foreach (string name in new[] { "Ocean.bmp", "computer.ico", "full.ico", "empty.ico", "arrow.cur", "asterisk.wav", "slide1.jpg" })
                win.Write(@"in\files\" + name, name);
            return win.Write(@"in\old\Ocean.theme", OceanTheme);
        }

        [Fact]
        public void ParsesAnOldThemeIntoSlotsAndMovesItIntoTheThemesFolder()
        {
            using (var win = new TestWindows())
            {
                string file = WriteOcean(win);
                // The expected folder is named after the theme file (Ocean), not after its
                // DisplayName (Ocean Breeze).
                string folder = @"%USERPROFILE%\AppData\Local\Microsoft\Windows\Themes\Ocean";
                // An unrelated file placed beside the theme lets the test check that only the
                // theme and its referenced files leave in\old.
                win.Write(@"in\old\notes.txt", "the user's own file, beside the theme");

                var theme = new Theme(file, null, null);

                Assert.Equal("Ocean Breeze", theme.Name);
                Assert.Equal(folder, theme.ThemeLocation);
                Assert.Equal("Ocean.theme", theme.ThemeFileName);
                Assert.True(theme.Valid);
                // The wallpaper moves into DesktopBackground with its name lowercased (Ocean.bmp
                // to ocean.bmp). The other four slots follow the section's order: TileWallpaper,
                // WallpaperStyle, Pattern and ScreenSaveActive.
                Assert.Equal(new[] { folder + @"\DesktopBackground\ocean.bmp", "0", "2", "(None)", "1" }, theme.DesktopArray);
                Assert.Equal(@"%SystemRoot%\resources\Themes\Aero\Aero.msstyles", theme.VisualArray[0]);
                Assert.Equal("NormalColor", theme.VisualArray[2]);
                Assert.Equal("60000", theme.SlideShowArray[0]);
                // Item0 lands in slot 0 + 5 = 5, and a slide goes into the theme folder itself,
                // not into DesktopBackground.
                Assert.Equal(folder + @"\slide1.jpg", theme.SlideShowArray[5]);

                Assert.True(File.Exists(win.Themes + @"\Ocean\Ocean.theme"));
                Assert.False(File.Exists(file));
                Assert.True(File.Exists(win.Root + @"\in\old\notes.txt"));
                // Every referenced file now sits in the new folder, and only the wallpaper is
                // under DesktopBackground.
                foreach (string name in new[] { @"DesktopBackground\ocean.bmp", "computer.ico", "full.ico", "empty.ico", "arrow.cur", "asterisk.wav", "slide1.jpg" })
                    Assert.True(File.Exists(win.Themes + @"\Ocean\" + name), name);
            }
        }

        [Fact]
        public void SortsIconCursorSoundAndColorSectionsIntoTheirSlots()
        {
            using (var win = new TestWindows())
            {
                string file = WriteOcean(win);
                string folder = @"%USERPROFILE%\AppData\Local\Microsoft\Windows\Themes\Ocean";
                // A bare parser still maps every referenced path into the Themes folder named
                // after the file.
                var parser = new ThemeParser(null);

                parser.Analyze(file);
                parser.GenerateArrays();

                // The first icon section's DefaultValue fills slot 0, and the Full and Empty keys
                // of the second fill slots 3 and 4. Slot 1 is not set by any key and stays "".
                Assert.Equal(folder + @"\computer.ico", parser.IconArray[0]);
                Assert.Equal(folder + @"\full.ico", parser.IconArray[3]);
                Assert.Equal(folder + @"\empty.ico", parser.IconArray[4]);
                Assert.Equal("", parser.IconArray[1]);
                Assert.Equal(folder + @"\arrow.cur", parser.CursorArray[0]);
                // The cursors section's DefaultValue, here the scheme name "Ocean", goes to slot
                // 15, while Arrow goes to slot 0.
                Assert.Equal("Ocean", parser.CursorArray[15]);
                Assert.Equal("", parser.CursorArray[1]);
                Assert.Equal(folder + @"\asterisk.wav", parser.SoundArray[0]);
                // Background fills color slot 4 and WindowText fills slot 31, with the RGB text
                // kept as written.
                Assert.Equal("0 0 128", parser.ColorArray[4]);
                Assert.Equal("0 0 0", parser.ColorArray[31]);
            }
        }

        [Fact]
        public void ParsesAThemeLyingDirectlyInTheThemesFolderWithABareWallpaperName()
        {
            using (var win = new TestWindows())
            {
                // The theme lies directly in the Themes folder rather than in a subfolder.
                // ThemeLocation is then that folder itself, and the bare wallpaper name is kept
                // unchanged.
                var theme = new Theme(win.Write(@"user\AppData\Local\Microsoft\Windows\Themes\Flat.theme", @"[Control Panel\Desktop]
Wallpaper=flat.bmp
TileWallpaper=1

"), null, null);

                Assert.Equal(win.Themes, theme.ThemeLocation);
                Assert.Equal("Flat.theme", theme.ThemeFileName);
                Assert.Equal("flat.bmp", theme.DesktopArray[0]);
            }
        }

        /// <summary>
        /// The sections are written with a trailing newline as Rules.theme, so converted sounds map
        /// to Themes\Rules; the method returns the sound slots after both parser steps.
        /// </summary>
        private static string[] Sort(TestWindows win, string sections)
        {
            var parser = new ThemeParser(null);
            parser.Analyze(win.Write(@"in\old\Rules.theme", sections + "\n"));
            parser.GenerateArrays();
            return parser.SoundArray;
        }

        [Fact]
        public void SoundSorterFillsMissingEventsFromDefaultsAndKeepsTheFirstSlotFourSection()
        {
            using (var win = new TestWindows())
            {
                win.Write(@"in\files\first.wav", "1");
                win.Write(@"in\files\second.wav", "2");
                // The SystemDefault and .Default sections both map to slot 4, and the value from
                // the first section (first.wav) is the one kept.
                string[] sounds = Sort(win, @"[AppEvents\Schemes\Apps\.Default\SystemDefault\.Current]
DefaultValue={R}\in\files\first.wav

[AppEvents\Schemes\Apps\.Default\.Default\.Current]
DefaultValue={R}\in\files\second.wav
");
                // There are 43 sound slots. Every slot other than 4 holds the matching
                // Globalvars.SOUND default, so missing events are filled rather than left empty.
                Assert.Equal(43, sounds.Length);
                Assert.Equal(@"%USERPROFILE%\AppData\Local\Microsoft\Windows\Themes\Rules\first.wav", sounds[4]);
                for (int i = 0; i < 43; i++)
                    if (i != 4)
                        Assert.Equal(Globalvars.SOUND[i], sounds[i]);
            }
        }

        [Fact]
        public void SlideShowItemsLandAtTheirNumberPlusFive()
        {
            using (var win = new TestWindows())
            {
                var parser = new ThemeParser(null);
                // Item2 comes before Item1 in the file, yet each item lands at its number + 5, so
                // 0, 1, 2 land at 5, 6, 7. Slots 2 to 4 stay "".
                parser.Analyze(win.Write(@"in\old\Slides.theme", @"[Slideshow]
Interval=1000
Shuffle=1
Item0Path=%SystemRoot%\a
Item2Path=%SystemRoot%\c
Item1Path=%SystemRoot%\b

"));
                parser.GenerateArrays();

                Assert.Equal(new[] { "1000", "1", "", "", "", @"%SystemRoot%\a", @"%SystemRoot%\b", @"%SystemRoot%\c" },
                    new List<string>(parser.SlideShowArray).GetRange(0, 8).ToArray());

                // a short section whose item number runs past its line count
                parser = new ThemeParser(null);
                parser.Analyze(win.Write(@"in\few\Few.theme", @"[Slideshow]
Interval=1000
Shuffle=1
Item4Path=%SystemRoot%\e

"));
                parser.GenerateArrays();

                // Item4 lands at 4 + 5 = 9 even though the section has only three lines.
                Assert.Equal(@"%SystemRoot%\e", parser.SlideShowArray[9]);
            }
        }
    }
}
