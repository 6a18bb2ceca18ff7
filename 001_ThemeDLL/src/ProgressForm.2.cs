using System;
using System.Windows.Forms;
using Microsoft.Deployment.Compression;

namespace ThemeDLL
{
	public partial class ProgressForm : Form
	{
		public String ProgressFileName { get; set; }
		public ProgressForm(string name)
		{
			InitializeComponent();
			this.Text = name.ToString();

		}
		/// <summary>
		/// Wired as a progress handler for the archive calls. Without ProgressFileName the label
		/// shows the file count; with it, the label shows the name and the percentage, e.g.
		/// "pack.zip 40% complete".
		/// </summary>
		public void updateProgress(object sender,ArchiveProgressEventArgs e)
		{
			if (String.IsNullOrEmpty(this.ProgressFileName))
			{
				fileLabel.Text = "Compression Processing."+((int)e.TotalFilesToProcess).ToString()+" files";
			}
			else
			{
				fileLabel.Text = this.ProgressFileName.ToString() + " "+ ((int)e.ProgressPercentage).ToString() + "% complete";
			}

			fileProgress.Value = (int)e.CurrentFileNumber;
			fileProgress.Maximum = (int)e.TotalFilesToProcess;
		}
	}
}
