using System;
using System.Windows.Forms;

namespace Win7_Theme_Converter
{
    /// <summary>
    /// About dialog: the program's name, its version and its image.
    /// </summary>
    public partial class About : Form
    {
        public About()
        {
            InitializeComponent();
            lblVersion.Text = "Version " + Application.ProductVersion;
        }
    }
}
