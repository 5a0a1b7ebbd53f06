namespace PrisaTor
{
    partial class frmPreferences
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPreferences));
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.gbLogin = new System.Windows.Forms.GroupBox();
            this.mbAccessCode = new System.Windows.Forms.MaskedTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbActive = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gbNotifications = new System.Windows.Forms.GroupBox();
            this.cbSound = new System.Windows.Forms.CheckBox();
            this.cbNotifications = new System.Windows.Forms.CheckBox();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.btnSave = new System.Windows.Forms.Button();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbScan = new System.Windows.Forms.ToolStripButton();
            this.tsbStatus = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbLogoff = new System.Windows.Forms.ToolStripButton();
            this.tsbDisconnect = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbClose = new System.Windows.Forms.ToolStripButton();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiScan = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiLogOff = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDisconnect = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiClose = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnHotspot = new System.Windows.Forms.Button();
            this.gbActions = new System.Windows.Forms.GroupBox();
            this.btnSupport = new System.Windows.Forms.Button();
            this.btnSales = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            this.gbLogin.SuspendLayout();
            this.gbNotifications.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.gbActions.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbLogo
            // 
            this.pbLogo.Image = ((System.Drawing.Image)(resources.GetObject("pbLogo.Image")));
            this.pbLogo.Location = new System.Drawing.Point(4, 6);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new System.Drawing.Size(72, 100);
            this.pbLogo.TabIndex = 0;
            this.pbLogo.TabStop = false;
            // 
            // gbLogin
            // 
            this.gbLogin.Controls.Add(this.mbAccessCode);
            this.gbLogin.Controls.Add(this.label1);
            this.gbLogin.Controls.Add(this.cbActive);
            this.gbLogin.Location = new System.Drawing.Point(86, 28);
            this.gbLogin.Name = "gbLogin";
            this.gbLogin.Size = new System.Drawing.Size(133, 93);
            this.gbLogin.TabIndex = 1;
            this.gbLogin.TabStop = false;
            this.gbLogin.Text = "Login Configuration";
            // 
            // mbAccessCode
            // 
            this.mbAccessCode.Location = new System.Drawing.Point(10, 63);
            this.mbAccessCode.Mask = "0000000000000000";
            this.mbAccessCode.Name = "mbAccessCode";
            this.mbAccessCode.Size = new System.Drawing.Size(109, 20);
            this.mbAccessCode.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 47);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Access Code";
            // 
            // cbActive
            // 
            this.cbActive.AutoSize = true;
            this.cbActive.Checked = true;
            this.cbActive.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbActive.Location = new System.Drawing.Point(10, 19);
            this.cbActive.Name = "cbActive";
            this.cbActive.Size = new System.Drawing.Size(56, 17);
            this.cbActive.TabIndex = 0;
            this.cbActive.Text = "Active";
            this.cbActive.UseVisualStyleBackColor = true;
            // 
            // gbNotifications
            // 
            this.gbNotifications.Controls.Add(this.cbSound);
            this.gbNotifications.Controls.Add(this.cbNotifications);
            this.gbNotifications.Location = new System.Drawing.Point(86, 127);
            this.gbNotifications.Name = "gbNotifications";
            this.gbNotifications.Size = new System.Drawing.Size(133, 70);
            this.gbNotifications.TabIndex = 2;
            this.gbNotifications.TabStop = false;
            this.gbNotifications.Text = "Notifications";
            // 
            // cbSound
            // 
            this.cbSound.AutoSize = true;
            this.cbSound.Checked = true;
            this.cbSound.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbSound.Location = new System.Drawing.Point(10, 46);
            this.cbSound.Name = "cbSound";
            this.cbSound.Size = new System.Drawing.Size(80, 17);
            this.cbSound.TabIndex = 1;
            this.cbSound.Text = "Play Sound";
            this.cbSound.UseVisualStyleBackColor = true;
            // 
            // cbNotifications
            // 
            this.cbNotifications.AutoSize = true;
            this.cbNotifications.Checked = true;
            this.cbNotifications.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbNotifications.Location = new System.Drawing.Point(10, 23);
            this.cbNotifications.Name = "cbNotifications";
            this.cbNotifications.Size = new System.Drawing.Size(120, 17);
            this.cbNotifications.TabIndex = 0;
            this.cbNotifications.Text = "Enable Notifications";
            this.cbNotifications.UseVisualStyleBackColor = true;
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.BalloonTipText = "MITEVEX Hotspot";
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "MITEVEX Hotspot";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseClick);
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseClick);
            // 
            // btnSave
            // 
            this.btnSave.Image = ((System.Drawing.Image)(resources.GetObject("btnSave.Image")));
            this.btnSave.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSave.Location = new System.Drawing.Point(86, 203);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(133, 35);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "Save";
            this.btnSave.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.AutoSize = false;
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbScan,
            this.tsbStatus,
            this.toolStripSeparator2,
            this.tsbLogoff,
            this.tsbDisconnect,
            this.toolStripSeparator3,
            this.tsbClose});
            this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStrip1.Location = new System.Drawing.Point(1, 2);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(352, 23);
            this.toolStrip1.TabIndex = 4;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbScan
            // 
            this.tsbScan.Image = global::PrisaTor.Properties.Resources.Scan;
            this.tsbScan.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbScan.Name = "tsbScan";
            this.tsbScan.Size = new System.Drawing.Size(52, 20);
            this.tsbScan.Text = "Scan";
            this.tsbScan.Click += new System.EventHandler(this.tsbScan_Click);
            // 
            // tsbStatus
            // 
            this.tsbStatus.Image = global::PrisaTor.Properties.Resources.Status;
            this.tsbStatus.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbStatus.Name = "tsbStatus";
            this.tsbStatus.Size = new System.Drawing.Size(59, 20);
            this.tsbStatus.Text = "Status";
            this.tsbStatus.Click += new System.EventHandler(this.tsbStatus_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 23);
            // 
            // tsbLogoff
            // 
            this.tsbLogoff.Enabled = false;
            this.tsbLogoff.Image = global::PrisaTor.Properties.Resources.LogOff;
            this.tsbLogoff.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbLogoff.Name = "tsbLogoff";
            this.tsbLogoff.Size = new System.Drawing.Size(64, 20);
            this.tsbLogoff.Text = "LogOff";
            this.tsbLogoff.Click += new System.EventHandler(this.tsbLogoff_Click);
            // 
            // tsbDisconnect
            // 
            this.tsbDisconnect.Enabled = false;
            this.tsbDisconnect.Image = global::PrisaTor.Properties.Resources.Disconnect;
            this.tsbDisconnect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDisconnect.Name = "tsbDisconnect";
            this.tsbDisconnect.Size = new System.Drawing.Size(86, 20);
            this.tsbDisconnect.Text = "Disconnect";
            this.tsbDisconnect.Click += new System.EventHandler(this.tsbDisconnect_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 23);
            // 
            // tsbClose
            // 
            this.tsbClose.Image = global::PrisaTor.Properties.Resources.Close;
            this.tsbClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbClose.Name = "tsbClose";
            this.tsbClose.Size = new System.Drawing.Size(56, 20);
            this.tsbClose.Text = "Close";
            this.tsbClose.Click += new System.EventHandler(this.tsbClose_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiScan,
            this.tsmiLogOff,
            this.tsmiDisconnect,
            this.tsmiInfo,
            this.toolStripSeparator1,
            this.tsmiRestore,
            this.tsmiClose});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(134, 142);
            this.contextMenuStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStrip1_ItemClicked);
            // 
            // tsmiScan
            // 
            this.tsmiScan.Name = "tsmiScan";
            this.tsmiScan.Size = new System.Drawing.Size(133, 22);
            this.tsmiScan.Text = "Scan";
            // 
            // tsmiLogOff
            // 
            this.tsmiLogOff.Enabled = false;
            this.tsmiLogOff.Name = "tsmiLogOff";
            this.tsmiLogOff.Size = new System.Drawing.Size(133, 22);
            this.tsmiLogOff.Text = "LogOff";
            // 
            // tsmiDisconnect
            // 
            this.tsmiDisconnect.Enabled = false;
            this.tsmiDisconnect.Name = "tsmiDisconnect";
            this.tsmiDisconnect.Size = new System.Drawing.Size(133, 22);
            this.tsmiDisconnect.Text = "Disconnect";
            // 
            // tsmiInfo
            // 
            this.tsmiInfo.Name = "tsmiInfo";
            this.tsmiInfo.Size = new System.Drawing.Size(133, 22);
            this.tsmiInfo.Text = "Info";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(130, 6);
            // 
            // tsmiRestore
            // 
            this.tsmiRestore.Name = "tsmiRestore";
            this.tsmiRestore.Size = new System.Drawing.Size(133, 22);
            this.tsmiRestore.Text = "Restore";
            // 
            // tsmiClose
            // 
            this.tsmiClose.Name = "tsmiClose";
            this.tsmiClose.Size = new System.Drawing.Size(133, 22);
            this.tsmiClose.Text = "Close";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 253);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(353, 22);
            this.statusStrip1.TabIndex = 6;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(70, 17);
            this.toolStripStatusLabel1.Text = "Initializing...";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.pbLogo);
            this.panel1.Location = new System.Drawing.Point(1, 28);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(81, 221);
            this.panel1.TabIndex = 7;
            // 
            // btnHotspot
            // 
            this.btnHotspot.Image = global::PrisaTor.Properties.Resources.map_show;
            this.btnHotspot.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnHotspot.Location = new System.Drawing.Point(6, 12);
            this.btnHotspot.Name = "btnHotspot";
            this.btnHotspot.Size = new System.Drawing.Size(116, 62);
            this.btnHotspot.TabIndex = 8;
            this.btnHotspot.Text = "Hot Spot Map";
            this.btnHotspot.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnHotspot.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnHotspot.UseVisualStyleBackColor = true;
            this.btnHotspot.Click += new System.EventHandler(this.btnHotspot_Click);
            // 
            // gbActions
            // 
            this.gbActions.Controls.Add(this.btnSupport);
            this.gbActions.Controls.Add(this.btnSales);
            this.gbActions.Controls.Add(this.btnHotspot);
            this.gbActions.Location = new System.Drawing.Point(222, 28);
            this.gbActions.Name = "gbActions";
            this.gbActions.Size = new System.Drawing.Size(127, 221);
            this.gbActions.TabIndex = 9;
            this.gbActions.TabStop = false;
            // 
            // btnSupport
            // 
            this.btnSupport.Image = global::PrisaTor.Properties.Resources.support;
            this.btnSupport.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnSupport.Location = new System.Drawing.Point(6, 148);
            this.btnSupport.Name = "btnSupport";
            this.btnSupport.Size = new System.Drawing.Size(116, 62);
            this.btnSupport.TabIndex = 10;
            this.btnSupport.Text = "Support";
            this.btnSupport.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnSupport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnSupport.UseVisualStyleBackColor = true;
            this.btnSupport.Click += new System.EventHandler(this.btnSupport_Click);
            // 
            // btnSales
            // 
            this.btnSales.Image = global::PrisaTor.Properties.Resources.map_show;
            this.btnSales.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnSales.Location = new System.Drawing.Point(6, 80);
            this.btnSales.Name = "btnSales";
            this.btnSales.Size = new System.Drawing.Size(116, 62);
            this.btnSales.TabIndex = 9;
            this.btnSales.Text = "Sales Location Map";
            this.btnSales.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnSales.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnSales.UseVisualStyleBackColor = true;
            this.btnSales.Click += new System.EventHandler(this.btnSales_Click);
            // 
            // frmPreferences
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(353, 275);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.gbLogin);
            this.Controls.Add(this.gbNotifications);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.gbActions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPreferences";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MITEVEX Hotspot Preferences";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmPreferences_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmPreferences_FormClosed);
            this.Load += new System.EventHandler(this.frmPreferences_Load);
            this.Resize += new System.EventHandler(this.frmPreferences_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.gbLogin.ResumeLayout(false);
            this.gbLogin.PerformLayout();
            this.gbNotifications.ResumeLayout(false);
            this.gbNotifications.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.gbActions.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pbLogo;
        private System.Windows.Forms.GroupBox gbLogin;
        private System.Windows.Forms.CheckBox cbActive;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.MaskedTextBox mbAccessCode;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.GroupBox gbNotifications;
        private System.Windows.Forms.CheckBox cbNotifications;
        private System.Windows.Forms.CheckBox cbSound;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.ToolStripButton tsbStatus;
        private System.Windows.Forms.ToolStripButton tsbClose;
        private System.Windows.Forms.ToolStripMenuItem tsmiRestore;
        private System.Windows.Forms.ToolStripMenuItem tsmiClose;
        public System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripMenuItem tsmiInfo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        public System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.ToolStripButton tsbLogoff;
        public System.Windows.Forms.ToolStripButton tsbScan;
        public System.Windows.Forms.ToolStripMenuItem tsmiScan;
        public System.Windows.Forms.ToolStripMenuItem tsmiLogOff;
        public System.Windows.Forms.StatusStrip statusStrip1;
        public System.Windows.Forms.ToolStrip toolStrip1;
        public System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        public System.Windows.Forms.ToolStripButton tsbDisconnect;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        public System.Windows.Forms.ToolStripMenuItem tsmiDisconnect;
        private System.Windows.Forms.Button btnHotspot;
        private System.Windows.Forms.GroupBox gbActions;
        private System.Windows.Forms.Button btnSupport;
        private System.Windows.Forms.Button btnSales;
    }
}
