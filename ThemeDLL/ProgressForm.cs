using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Deployment.Compression;
using Microsoft.Deployment.Compression.Cab;
using Microsoft.Deployment.Compression.Zip;

namespace ThemeDLL
{
    /// <summary>
    /// Progress window for archive work; it closes itself when the archive finishes.
    /// </summary>
    public class ProgressForm : Form
    {
        /// <summary>
        /// The range is set once from the first event, since TotalFiles is assumed not to change
        /// during the run.
        /// </summary>
        private bool totalSet = false;
        private Form MainForm;
        public String ProgressFileName { get; set; }
        public ProgressForm()
        {
            InitializeComponent();
        }
        public ProgressForm(String name)
        {
            InitializeComponent();
            this.Text = name;
            // The handle exists before the worker starts, so its events are marshalled (and wait
            // for ShowDialog) even when the archive finishes before the form is shown.
            this.CreateHandle();
        }
        public void updateProgress(object sender, ArchiveProgressEventArgs e)
        {
            try
            {
                // Events arrive on the worker thread, so they are marshalled to the UI thread
                // before any control is touched.
                if (this.InvokeRequired)
                {
                    EventHandler<ArchiveProgressEventArgs> method = new EventHandler<ArchiveProgressEventArgs>(updateProgress);
                    this.Invoke(method, new object[] { sender, e });
                    return;
                }

                if (!totalSet)
                {
                    this.progressBar1.Minimum = 0;
                    // The maximum is TotalFiles - 1 because CurrentFileNumber is zero-based; for
                    // example, 10 files give a range of 0 to 9.
                    this.progressBar1.Maximum = e.TotalFiles - 1;
                    totalSet = true;
                }

                // Without ProgressFileName the label shows the file count; with it, the label
                // shows the name and the percentage, e.g. "pack.zip 40% complete".
                if (String.IsNullOrEmpty(this.ProgressFileName))
                    this.label1.Text = "Compression Processing." + e.TotalFiles.ToString() + " files";
                else
                    this.label1.Text = this.ProgressFileName + " " + (e.TotalFileBytes == 0 ? 0 : e.FileBytesProcessed * 100 / e.TotalFileBytes).ToString() + "% complete";

                this.progressBar1.Value = e.CurrentFileNumber;

                if (e.ProgressType == ArchiveProgressType.FinishArchive)
                    this.Close();
                Console.WriteLine("CurrentFileNumber: " + e.CurrentFileNumber + " total: " + e.TotalFiles);

            }
            catch (Exception ex)
            {
                // Any UI error is shown to the user instead of being passed back to the archive
                // worker.
                MessageBox.Show("failed to make cab: " + ex.Message);
            }
        }

        #region "Boiler Plate"
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(1, 32);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(281, 23);
            this.progressBar1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(1, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(90, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Performing Action";
            // 
            // ProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 57);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.progressBar1);
            this.Name = "ProgressForm";
            this.Text = "ProgressForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label label1;
        #endregion
    }
}
