namespace Win7_Theme_Converter
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using ThemeDLL;
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.txtTheme98 = new System.Windows.Forms.TextBox();
            this.btnOpen = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnConvert = new System.Windows.Forms.Button();
            this.btnFolder = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.picDesktop = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.gboxOutput = new System.Windows.Forms.GroupBox();
            this.cboxZipFile = new System.Windows.Forms.CheckBox();
            this.cboxThemeFolder = new System.Windows.Forms.CheckBox();
            this.cboxThemePack = new System.Windows.Forms.CheckBox();
            this.btnAbout = new System.Windows.Forms.Button();
            this.gboxSave = new System.Windows.Forms.GroupBox();
            this.rbtnNo = new System.Windows.Forms.RadioButton();
            this.rbtnYes = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.picDesktop)).BeginInit();
            this.gboxOutput.SuspendLayout();
            this.gboxSave.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtTheme98
            // 
            this.txtTheme98.BackColor = System.Drawing.Color.White;
            this.txtTheme98.Location = new System.Drawing.Point(12, 228);
            this.txtTheme98.Name = "txtTheme98";
            this.txtTheme98.ReadOnly = true;
            this.txtTheme98.Size = new System.Drawing.Size(475, 20);
            this.txtTheme98.TabIndex = 0;
            this.txtTheme98.TextChanged += new System.EventHandler(this.txtTheme98_TextChanged);
            // 
            // btnOpen
            // 
            this.btnOpen.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.btnOpen.Location = new System.Drawing.Point(12, 254);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(117, 23);
            this.btnOpen.TabIndex = 1;
            this.btnOpen.Text = "Open Theme";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 201);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(102, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Windows 98 Theme";
            // 
            // btnConvert
            // 
            this.btnConvert.Enabled = false;
            this.btnConvert.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnConvert.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.btnConvert.Location = new System.Drawing.Point(340, 36);
            this.btnConvert.Name = "btnConvert";
            this.btnConvert.Size = new System.Drawing.Size(147, 66);
            this.btnConvert.TabIndex = 3;
            this.btnConvert.Text = "Convert";
            this.btnConvert.UseVisualStyleBackColor = true;
            this.btnConvert.Click += new System.EventHandler(this.btnConvert_Click);
            // 
            // btnFolder
            // 
            this.btnFolder.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.btnFolder.Location = new System.Drawing.Point(370, 254);
            this.btnFolder.Name = "btnFolder";
            this.btnFolder.Size = new System.Drawing.Size(117, 23);
            this.btnFolder.TabIndex = 4;
            this.btnFolder.Text = "Themes Folder";
            this.btnFolder.UseVisualStyleBackColor = true;
            this.btnFolder.Click += new System.EventHandler(this.btnFolder_Click);
            // 
            // btnApply
            // 
            this.btnApply.Enabled = false;
            this.btnApply.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnApply.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.btnApply.Location = new System.Drawing.Point(340, 120);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(147, 66);
            this.btnApply.TabIndex = 5;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // picDesktop
            // 
            this.picDesktop.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.picDesktop.Location = new System.Drawing.Point(12, 36);
            this.picDesktop.Name = "picDesktop";
            this.picDesktop.Size = new System.Drawing.Size(200, 150);
            this.picDesktop.TabIndex = 6;
            this.picDesktop.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 13);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(88, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Desktop Preview";
            // 
            // gboxOutput
            // 
            this.gboxOutput.Controls.Add(this.cboxZipFile);
            this.gboxOutput.Controls.Add(this.cboxThemeFolder);
            this.gboxOutput.Controls.Add(this.cboxThemePack);
            this.gboxOutput.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.gboxOutput.Location = new System.Drawing.Point(218, 36);
            this.gboxOutput.Name = "gboxOutput";
            this.gboxOutput.Size = new System.Drawing.Size(116, 88);
            this.gboxOutput.TabIndex = 10;
            this.gboxOutput.TabStop = false;
            this.gboxOutput.Text = "Output Type";
            // 
            // cboxZipFile
            // 
            this.cboxZipFile.AutoSize = true;
            this.cboxZipFile.Location = new System.Drawing.Point(3, 42);
            this.cboxZipFile.Name = "cboxZipFile";
            this.cboxZipFile.Size = new System.Drawing.Size(60, 17);
            this.cboxZipFile.TabIndex = 2;
            this.cboxZipFile.Text = "Zip File";
            this.cboxZipFile.UseVisualStyleBackColor = true;
            this.cboxZipFile.CheckedChanged += new System.EventHandler(this.cboxZipFile_CheckedChanged);
            // 
            // cboxThemeFolder
            // 
            this.cboxThemeFolder.AutoSize = true;
            this.cboxThemeFolder.Checked = true;
            this.cboxThemeFolder.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cboxThemeFolder.Location = new System.Drawing.Point(3, 19);
            this.cboxThemeFolder.Name = "cboxThemeFolder";
            this.cboxThemeFolder.Size = new System.Drawing.Size(59, 17);
            this.cboxThemeFolder.TabIndex = 1;
            this.cboxThemeFolder.Text = "Theme";
            this.cboxThemeFolder.UseVisualStyleBackColor = true;
            this.cboxThemeFolder.CheckedChanged += new System.EventHandler(this.cboxThemeFolder_CheckedChanged);
            // 
            // cboxThemePack
            // 
            this.cboxThemePack.AutoSize = true;
            this.cboxThemePack.Location = new System.Drawing.Point(3, 65);
            this.cboxThemePack.Name = "cboxThemePack";
            this.cboxThemePack.Size = new System.Drawing.Size(84, 17);
            this.cboxThemePack.TabIndex = 0;
            this.cboxThemePack.Text = "ThemePack";
            this.cboxThemePack.UseVisualStyleBackColor = true;
            this.cboxThemePack.CheckedChanged += new System.EventHandler(this.cboxThemePack_CheckedChanged);
            // 
            // btnAbout
            // 
            this.btnAbout.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.btnAbout.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.btnAbout.Location = new System.Drawing.Point(191, 254);
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.Size = new System.Drawing.Size(117, 23);
            this.btnAbout.TabIndex = 11;
            this.btnAbout.Text = "About";
            this.btnAbout.UseVisualStyleBackColor = true;
            this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
            // 
            // gboxSave
            // 
            this.gboxSave.Controls.Add(this.rbtnNo);
            this.gboxSave.Controls.Add(this.rbtnYes);
            this.gboxSave.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.gboxSave.Location = new System.Drawing.Point(218, 130);
            this.gboxSave.Name = "gboxSave";
            this.gboxSave.Size = new System.Drawing.Size(116, 56);
            this.gboxSave.TabIndex = 12;
            this.gboxSave.TabStop = false;
            this.gboxSave.Text = "Keep Theme Installed";
            // 
            // rbtnNo
            // 
            this.rbtnNo.AutoSize = true;
            this.rbtnNo.Location = new System.Drawing.Point(69, 33);
            this.rbtnNo.Name = "rbtnNo";
            this.rbtnNo.Size = new System.Drawing.Size(39, 17);
            this.rbtnNo.TabIndex = 1;
            this.rbtnNo.Text = "No";
            this.rbtnNo.UseVisualStyleBackColor = true;
            // 
            // rbtnYes
            // 
            this.rbtnYes.AutoSize = true;
            this.rbtnYes.Checked = true;
            this.rbtnYes.Location = new System.Drawing.Point(6, 33);
            this.rbtnYes.Name = "rbtnYes";
            this.rbtnYes.Size = new System.Drawing.Size(43, 17);
            this.rbtnYes.TabIndex = 0;
            this.rbtnYes.TabStop = true;
            this.rbtnYes.Text = "Yes";
            this.rbtnYes.UseVisualStyleBackColor = true;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Silver;
            this.ClientSize = new System.Drawing.Size(499, 279);
            this.Controls.Add(this.gboxSave);
            this.Controls.Add(this.btnAbout);
            this.Controls.Add(this.gboxOutput);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.picDesktop);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnFolder);
            this.Controls.Add(this.btnConvert);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnOpen);
            this.Controls.Add(this.txtTheme98);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.RightToLeftLayout = true;
            this.Text = "Win7 Theme Converter";
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picDesktop)).EndInit();
            this.gboxOutput.ResumeLayout(false);
            this.gboxOutput.PerformLayout();
            this.gboxSave.ResumeLayout(false);
            this.gboxSave.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox txtTheme98;
        private System.Windows.Forms.Button btnOpen;

        private System.Windows.Forms.Label label1;


        private System.Windows.Forms.Button btnConvert;

        private System.Windows.Forms.Button btnFolder;
        private System.Windows.Forms.Button btnApply;
        
        private System.Windows.Forms.PictureBox picDesktop;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox gboxOutput;
        private System.Windows.Forms.CheckBox cboxThemeFolder;
        private System.Windows.Forms.CheckBox cboxThemePack;
        private System.Windows.Forms.Button btnAbout;
        private System.Windows.Forms.CheckBox cboxZipFile;
        private System.Windows.Forms.GroupBox gboxSave;
        private System.Windows.Forms.RadioButton rbtnNo;
        private System.Windows.Forms.RadioButton rbtnYes;
    }
        
}
