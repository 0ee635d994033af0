namespace InstallDALNOTRO_CE
{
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
            this.button_InstallNand = new System.Windows.Forms.Button();
            this.button_InstallCard = new System.Windows.Forms.Button();
            this.button_InstallMain = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.label2 = new System.Windows.Forms.Label();
            this.button_uninstall = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button_InstallNand
            // 
            this.button_InstallNand.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.button_InstallNand.BackColor = System.Drawing.Color.LightSteelBlue;
            this.button_InstallNand.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.button_InstallNand.Location = new System.Drawing.Point(4, 145);
            this.button_InstallNand.Name = "button_InstallNand";
            this.button_InstallNand.Size = new System.Drawing.Size(220, 43);
            this.button_InstallNand.TabIndex = 8;
            this.button_InstallNand.Text = "Install to NandFlash";
            this.button_InstallNand.Click += new System.EventHandler(this.button_InstallNand_Click);
            // 
            // button_InstallCard
            // 
            this.button_InstallCard.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.button_InstallCard.BackColor = System.Drawing.Color.LightSteelBlue;
            this.button_InstallCard.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.button_InstallCard.Location = new System.Drawing.Point(4, 96);
            this.button_InstallCard.Name = "button_InstallCard";
            this.button_InstallCard.Size = new System.Drawing.Size(220, 43);
            this.button_InstallCard.TabIndex = 7;
            this.button_InstallCard.Text = "Install to Card";
            this.button_InstallCard.Click += new System.EventHandler(this.button_InstallCard_Click);
            // 
            // button_InstallMain
            // 
            this.button_InstallMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.button_InstallMain.BackColor = System.Drawing.Color.LightSteelBlue;
            this.button_InstallMain.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.button_InstallMain.Location = new System.Drawing.Point(4, 47);
            this.button_InstallMain.Name = "button_InstallMain";
            this.button_InstallMain.Size = new System.Drawing.Size(220, 43);
            this.button_InstallMain.TabIndex = 6;
            this.button_InstallMain.Text = "Install to Main Memory";
            this.button_InstallMain.Click += new System.EventHandler(this.button_InstallMain_Click);
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.label1.ForeColor = System.Drawing.Color.MediumBlue;
            this.label1.Location = new System.Drawing.Point(3, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(224, 41);
            this.label1.Text = "Renrefen DALNOTRO Installer V1.1 for WindowsCE / WindowsMobile";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(5, 47);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(220, 43);
            this.progressBar1.Visible = false;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(5, 47);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(220, 141);
            this.label2.Text = "This is not designed to be run from a PC.  Please refer to the installation instructions.";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.label2.Visible = false;
            // 
            // button_uninstall
            // 
            this.button_uninstall.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.button_uninstall.BackColor = System.Drawing.Color.LightSteelBlue;
            this.button_uninstall.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold);
            this.button_uninstall.Location = new System.Drawing.Point(4, 96);
            this.button_uninstall.Name = "button_uninstall";
            this.button_uninstall.Size = new System.Drawing.Size(220, 92);
            this.button_uninstall.TabIndex = 12;
            this.button_uninstall.Text = "Uninstall";
            this.button_uninstall.Click += new System.EventHandler(this.button_uninstall_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.ClientSize = new System.Drawing.Size(228, 195);
            this.Controls.Add(this.button_uninstall);
            this.Controls.Add(this.button_InstallNand);
            this.Controls.Add(this.button_InstallCard);
            this.Controls.Add(this.button_InstallMain);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.label2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.Text = "DALNOTRO Installer";
            this.TopMost = true;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Form1_Paint);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button button_InstallNand;
        private System.Windows.Forms.Button button_InstallCard;
        private System.Windows.Forms.Button button_InstallMain;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button button_uninstall;
    }
}
