/*
 * Drives the main converter form through controls looked up by name, checking how the output-type
 * check boxes, the file-name box and the Convert button change each other. The third test points
 * the form at a temporary theme file by setting a private field through reflection. It then
 * answers the dialogs that the conversion opens with a WinForms timer, so the blocking click
 * returns to the test. Each test disposes its form, and the conversion test also disposes its
 * temporary Windows-like folder.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Win7_Theme_Converter;
using Xunit;

namespace ThemeConverter.Tests
{
    public class Form1Tests
    {
        /// <summary>
        /// Searches nested controls as well (second argument true) and takes the first match, so a
        /// missing name throws IndexOutOfRangeException and a control of another type throws
        /// InvalidCastException.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void OutputTypeBoxesKeepExactlyOneCheckedAndShowKeepInstalledForArchives()
        {
            using (var form = new Form1())
            {
                // The form is shown because a child's Visible reads false while its parent is
                // hidden, so keep.Visible could never read true otherwise.
                form.Show();
                var theme = Find<CheckBox>(form, "cboxThemeFolder");
                var zip = Find<CheckBox>(form, "cboxZipFile");
                var pack = Find<CheckBox>(form, "cboxThemePack");
                var keep = Find<GroupBox>(form, "gboxSave");
                // At start the theme-folder box is checked and the keep-installed group is hidden.
                Assert.True(theme.Checked);
                Assert.False(keep.Visible);

                // Checking one box unchecks the others, and the group shows for both archive kinds
                // (zip and pack).
                zip.Checked = true;
                Assert.False(theme.Checked);
                Assert.True(keep.Visible);

                pack.Checked = true;
                Assert.False(zip.Checked);
                Assert.True(keep.Visible);

                // Unchecking the only checked box is undone, so exactly one box stays checked at
                // all times.
                pack.Checked = false;
                Assert.True(pack.Checked);

                theme.Checked = true;
                Assert.False(pack.Checked);
                Assert.False(keep.Visible);
                theme.Checked = false;
                Assert.True(theme.Checked);
            }
        }

        [Fact]
        public void FileNameBoxEnablesConvertAndDisablesApply()
        {
            using (var form = new Form1())
            {
                // Enabled reads back as set even on a hidden form, so this test does not call
                // Show.
                var name = Find<TextBox>(form, "txtTheme98");
                var convert = Find<Button>(form, "btnConvert");
                var apply = Find<Button>(form, "btnApply");

                name.Text = "Ocean.theme";
                Assert.True(convert.Enabled);
                // Apply is forced on here so that the next edit of the name can be seen to turn it
                // off.
                apply.Enabled = true;
                name.Text = "Ocean2.theme";
                Assert.False(apply.Enabled);

                // An empty name disables Convert again.
                name.Text = "";
                Assert.False(convert.Enabled);
            }
        }

        [Fact]
        public void ConvertingToAThemeShowsThePreviewAndLeavesApplyEnabled()
        {
            using (var win = new TestWindows())
            using (var form = new Form1())
            using (var answer = new Timer { Interval = 200 })
            {
                // Write replaces {R} with the temp root, so the wallpaper line is an absolute path
                // to the bitmap saved below.
                string theme = win.Write(@"in\old\Old98.theme", @"[Control Panel\Desktop]
Wallpaper={R}\in\files\Sea.bmp

[boot]
SCRNSAVE.EXE=
");
                Directory.CreateDirectory(win.Root + @"\in\files");
                // A real 4×3 bitmap is saved so that the preview has an image file it can load.
                using (var sea = new Bitmap(4, 3))
                    sea.Save(win.Root + @"\in\files\Sea.bmp");
                form.Show();
                // GetField returns null if Form1 has no private instance field of this name, and
                // SetValue then throws NullReferenceException.
                typeof(Form1).GetField("themeFile", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, theme);
                Find<TextBox>(form, "txtTheme98").Text = "Old98.theme";
                // renames the theme in the Name Theme dialog, and closes an error box so that a failure ends the test
                answer.Tick += (sender, e) =>
                {
                    // The open forms are copied with ToArray before closing, because closing a
                    // form changes Application.OpenForms during the loop.
                    foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != form).ToArray())
                    {
                        // A NameTheme dialog gets the new name before it closes; any other form,
                        // such as an error box, is simply closed.
                        if (open is NameTheme) ((NameTheme)open).ThemeName = "Sea Breeze";
                        open.Close();
                    }
                };
                // The timer starts before the click because PerformClick blocks in the dialogs'
                // modal loops, and this timer ticks on the UI thread inside them.
                answer.Start();

                Find<Button>(form, "btnConvert").PerformClick();

                // The name box now holds the name typed into the dialog plus ".theme".
                Assert.Equal("Sea Breeze.theme", Find<TextBox>(form, "txtTheme98").Text);
                Assert.NotNull(Find<PictureBox>(form, "picDesktop").Image);
                Assert.True(Find<Button>(form, "btnApply").Enabled);
            }
        }
    }
}
