using System.Windows.Forms;
using Win7_Theme_Converter;
using Xunit;

namespace ThemeConverter.Tests
{
    public class Form1Tests
    {
        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void OutputTypeBoxesKeepExactlyOneCheckedAndShowKeepInstalledForArchives()
        {
            using (var form = new Form1())
            {
                form.Show();
                var theme = Find<CheckBox>(form, "cboxThemeFolder");
                var zip = Find<CheckBox>(form, "cboxZipFile");
                var pack = Find<CheckBox>(form, "cboxThemePack");
                var keep = Find<GroupBox>(form, "gboxSave");
                Assert.True(theme.Checked);
                Assert.False(keep.Visible);

                zip.Checked = true;
                Assert.False(theme.Checked);
                Assert.True(keep.Visible);

                pack.Checked = true;
                Assert.False(zip.Checked);
                Assert.True(keep.Visible);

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
                var name = Find<TextBox>(form, "txtTheme98");
                var convert = Find<Button>(form, "btnConvert");
                var apply = Find<Button>(form, "btnApply");

                name.Text = "Ocean.theme";
                Assert.True(convert.Enabled);
                apply.Enabled = true;
                name.Text = "Ocean2.theme";
                Assert.False(apply.Enabled);

                name.Text = "";
                Assert.False(convert.Enabled);
            }
        }
    }
}
