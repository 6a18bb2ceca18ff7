using System;
using System.Windows.Forms;

namespace Win7_Theme_Converter
{
    /// <summary>
    /// Shows the converted theme's name and lets the user change it before the theme is renamed.
    /// </summary>
    public partial class NameTheme : Form
    {
        public NameTheme()
        {
            InitializeComponent();
        }

        // the name shown to the user, and the one they chose
        public string ThemeName
        {
            get { return txtName.Text; }
            set { txtName.Text = value; }
        }
    }
}
