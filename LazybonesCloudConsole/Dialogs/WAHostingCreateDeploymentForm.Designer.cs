namespace LazybonesCloudConsole.Dialogs
{
    partial class WAHostingCreateDeploymentForm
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WAHostingCreateDeploymentForm));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtDeploymentName = new System.Windows.Forms.TextBox();
            this.txtDeploymentLabel = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cboStorageAccounts = new System.Windows.Forms.ComboBox();
            this.cboPackageList = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtPackageFilePath = new System.Windows.Forms.TextBox();
            this.cmdBrowsePackageFile = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.txtConfigurationFilePath = new System.Windows.Forms.TextBox();
            this.cmdBrowseConfigurationFile = new System.Windows.Forms.Button();
            this.chkStartAfterDeployment = new System.Windows.Forms.CheckBox();
            this.chkThreatWarningAsError = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.optDeployToProduction = new System.Windows.Forms.RadioButton();
            this.optDeployToStaging = new System.Windows.Forms.RadioButton();
            this.cmdLoadBlobs = new System.Windows.Forms.Button();
            this.errRequiredFieldValidator = new System.Windows.Forms.ErrorProvider(this.components);
            this.label10 = new System.Windows.Forms.Label();
            this.cboConfigFileList = new System.Windows.Forms.ComboBox();
            this.panelUnderProgress = new System.Windows.Forms.Panel();
            this.labelDeploymentProgress = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.bwDeployProgress = new System.ComponentModel.BackgroundWorker();
            this.label11 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errRequiredFieldValidator)).BeginInit();
            this.panelUnderProgress.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(29, 34);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(48, 48);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(85, 34);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(657, 48);
            this.label1.TabIndex = 1;
            this.label1.Text = "Please provide the application deployment information for application deployment process. You can upload your deployment file first or upload by system.";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtDeploymentLabel);
            this.groupBox1.Controls.Add(this.txtDeploymentName);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Location = new System.Drawing.Point(29, 287);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(343, 116);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Deployment Information";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cboConfigFileList);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.cmdLoadBlobs);
            this.groupBox2.Controls.Add(this.cmdBrowsePackageFile);
            this.groupBox2.Controls.Add(this.txtPackageFilePath);
            this.groupBox2.Controls.Add(this.cmdBrowseConfigurationFile);
            this.groupBox2.Controls.Add(this.txtConfigurationFilePath);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.cboPackageList);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Location = new System.Drawing.Point(29, 145);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(719, 136);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Package";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(32, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 14);
            this.label2.TabIndex = 0;
            this.label2.Text = "Name:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(34, 71);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(46, 14);
            this.label3.TabIndex = 1;
            this.label3.Text = "Label:";
            // 
            // txtDeploymentName
            // 
            this.txtDeploymentName.Location = new System.Drawing.Point(86, 38);
            this.txtDeploymentName.Name = "txtDeploymentName";
            this.txtDeploymentName.Size = new System.Drawing.Size(216, 22);
            this.txtDeploymentName.TabIndex = 2;
            // 
            // txtDeploymentLabel
            // 
            this.txtDeploymentLabel.Location = new System.Drawing.Point(86, 68);
            this.txtDeploymentLabel.Name = "txtDeploymentLabel";
            this.txtDeploymentLabel.Size = new System.Drawing.Size(216, 22);
            this.txtDeploymentLabel.TabIndex = 3;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(31, 30);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 14);
            this.label4.TabIndex = 1;
            this.label4.Text = "Package:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(382, 68);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(25, 14);
            this.label5.TabIndex = 2;
            this.label5.Text = "OR";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(421, 28);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(56, 14);
            this.label6.TabIndex = 3;
            this.label6.Text = "Upload:";
            // 
            // cboStorageAccounts
            // 
            this.cboStorageAccounts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboStorageAccounts.FormattingEnabled = true;
            this.cboStorageAccounts.Location = new System.Drawing.Point(132, 102);
            this.cboStorageAccounts.Name = "cboStorageAccounts";
            this.cboStorageAccounts.Size = new System.Drawing.Size(304, 22);
            this.cboStorageAccounts.TabIndex = 4;
            // 
            // cboPackageList
            // 
            this.cboPackageList.DisplayMember = "Name";
            this.cboPackageList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPackageList.FormattingEnabled = true;
            this.cboPackageList.Location = new System.Drawing.Point(102, 27);
            this.cboPackageList.Name = "cboPackageList";
            this.cboPackageList.Size = new System.Drawing.Size(260, 22);
            this.cboPackageList.TabIndex = 5;
            this.cboPackageList.ValueMember = "Item";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(37, 105);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(89, 14);
            this.label7.TabIndex = 6;
            this.label7.Text = "Storage Key:";
            // 
            // txtPackageFilePath
            // 
            this.txtPackageFilePath.Location = new System.Drawing.Point(424, 52);
            this.txtPackageFilePath.Name = "txtPackageFilePath";
            this.txtPackageFilePath.Size = new System.Drawing.Size(246, 22);
            this.txtPackageFilePath.TabIndex = 7;
            // 
            // cmdBrowsePackageFile
            // 
            this.cmdBrowsePackageFile.Location = new System.Drawing.Point(676, 51);
            this.cmdBrowsePackageFile.Name = "cmdBrowsePackageFile";
            this.cmdBrowsePackageFile.Size = new System.Drawing.Size(27, 23);
            this.cmdBrowsePackageFile.TabIndex = 8;
            this.cmdBrowsePackageFile.Text = "...";
            this.cmdBrowsePackageFile.UseVisualStyleBackColor = true;
            this.cmdBrowsePackageFile.Click += new System.EventHandler(this.cmdBrowsePackageFile_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.optDeployToStaging);
            this.groupBox3.Controls.Add(this.optDeployToProduction);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.chkThreatWarningAsError);
            this.groupBox3.Controls.Add(this.chkStartAfterDeployment);
            this.groupBox3.Location = new System.Drawing.Point(390, 287);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(358, 116);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Deploy Options";
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(277, 465);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(78, 29);
            this.cmdOK.TabIndex = 9;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Location = new System.Drawing.Point(418, 465);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(78, 29);
            this.cmdCancel.TabIndex = 10;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(421, 79);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(77, 14);
            this.label8.TabIndex = 4;
            this.label8.Text = "Config File:";
            // 
            // txtConfigurationFilePath
            // 
            this.txtConfigurationFilePath.Location = new System.Drawing.Point(424, 99);
            this.txtConfigurationFilePath.Name = "txtConfigurationFilePath";
            this.txtConfigurationFilePath.Size = new System.Drawing.Size(246, 22);
            this.txtConfigurationFilePath.TabIndex = 8;
            // 
            // cmdBrowseConfigurationFile
            // 
            this.cmdBrowseConfigurationFile.Location = new System.Drawing.Point(676, 98);
            this.cmdBrowseConfigurationFile.Name = "cmdBrowseConfigurationFile";
            this.cmdBrowseConfigurationFile.Size = new System.Drawing.Size(27, 23);
            this.cmdBrowseConfigurationFile.TabIndex = 9;
            this.cmdBrowseConfigurationFile.Text = "...";
            this.cmdBrowseConfigurationFile.UseVisualStyleBackColor = true;
            this.cmdBrowseConfigurationFile.Click += new System.EventHandler(this.cmdBrowseConfigurationFile_Click);
            // 
            // chkStartAfterDeployment
            // 
            this.chkStartAfterDeployment.AutoSize = true;
            this.chkStartAfterDeployment.Location = new System.Drawing.Point(45, 58);
            this.chkStartAfterDeployment.Name = "chkStartAfterDeployment";
            this.chkStartAfterDeployment.Size = new System.Drawing.Size(238, 18);
            this.chkStartAfterDeployment.TabIndex = 10;
            this.chkStartAfterDeployment.Text = "Start after deployment completed";
            this.chkStartAfterDeployment.UseVisualStyleBackColor = true;
            // 
            // chkThreatWarningAsError
            // 
            this.chkThreatWarningAsError.AutoSize = true;
            this.chkThreatWarningAsError.Location = new System.Drawing.Point(45, 82);
            this.chkThreatWarningAsError.Name = "chkThreatWarningAsError";
            this.chkThreatWarningAsError.Size = new System.Drawing.Size(195, 18);
            this.chkThreatWarningAsError.TabIndex = 11;
            this.chkThreatWarningAsError.Text = "Threat or Warning As Error";
            this.chkThreatWarningAsError.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(34, 30);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(72, 14);
            this.label9.TabIndex = 12;
            this.label9.Text = "Deploy to:";
            // 
            // optDeployToProduction
            // 
            this.optDeployToProduction.AutoSize = true;
            this.optDeployToProduction.Location = new System.Drawing.Point(112, 28);
            this.optDeployToProduction.Name = "optDeployToProduction";
            this.optDeployToProduction.Size = new System.Drawing.Size(92, 18);
            this.optDeployToProduction.TabIndex = 13;
            this.optDeployToProduction.TabStop = true;
            this.optDeployToProduction.Text = "Production";
            this.optDeployToProduction.UseVisualStyleBackColor = true;
            // 
            // optDeployToStaging
            // 
            this.optDeployToStaging.AutoSize = true;
            this.optDeployToStaging.Location = new System.Drawing.Point(210, 28);
            this.optDeployToStaging.Name = "optDeployToStaging";
            this.optDeployToStaging.Size = new System.Drawing.Size(73, 18);
            this.optDeployToStaging.TabIndex = 14;
            this.optDeployToStaging.TabStop = true;
            this.optDeployToStaging.Text = "Staging";
            this.optDeployToStaging.UseVisualStyleBackColor = true;
            // 
            // cmdLoadBlobs
            // 
            this.cmdLoadBlobs.Location = new System.Drawing.Point(217, 83);
            this.cmdLoadBlobs.Name = "cmdLoadBlobs";
            this.cmdLoadBlobs.Size = new System.Drawing.Size(146, 38);
            this.cmdLoadBlobs.TabIndex = 9;
            this.cmdLoadBlobs.Text = "Load from selected storage account";
            this.cmdLoadBlobs.UseVisualStyleBackColor = true;
            this.cmdLoadBlobs.Click += new System.EventHandler(this.cmdLoadBlobs_Click);
            // 
            // errRequiredFieldValidator
            // 
            this.errRequiredFieldValidator.ContainerControl = this;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(19, 59);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(77, 14);
            this.label10.TabIndex = 10;
            this.label10.Text = "Config File:";
            // 
            // cboConfigFileList
            // 
            this.cboConfigFileList.DisplayMember = "Name";
            this.cboConfigFileList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboConfigFileList.FormattingEnabled = true;
            this.cboConfigFileList.Location = new System.Drawing.Point(102, 55);
            this.cboConfigFileList.Name = "cboConfigFileList";
            this.cboConfigFileList.Size = new System.Drawing.Size(260, 22);
            this.cboConfigFileList.TabIndex = 11;
            this.cboConfigFileList.ValueMember = "Item";
            // 
            // panelUnderProgress
            // 
            this.panelUnderProgress.Controls.Add(this.progressBar1);
            this.panelUnderProgress.Controls.Add(this.labelDeploymentProgress);
            this.panelUnderProgress.Location = new System.Drawing.Point(30, 409);
            this.panelUnderProgress.Name = "panelUnderProgress";
            this.panelUnderProgress.Size = new System.Drawing.Size(718, 50);
            this.panelUnderProgress.TabIndex = 11;
            this.panelUnderProgress.Visible = false;
            // 
            // labelDeploymentProgress
            // 
            this.labelDeploymentProgress.Location = new System.Drawing.Point(21, 0);
            this.labelDeploymentProgress.Name = "labelDeploymentProgress";
            this.labelDeploymentProgress.Size = new System.Drawing.Size(694, 22);
            this.labelDeploymentProgress.TabIndex = 0;
            this.labelDeploymentProgress.Text = "Deployment is in progress, please wait...";
            this.labelDeploymentProgress.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(225, 24);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(283, 23);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 1;
            // 
            // bwDeployProgress
            // 
            this.bwDeployProgress.WorkerReportsProgress = true;
            this.bwDeployProgress.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwDeployProgress_DoWork);
            this.bwDeployProgress.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bwDeployProgress_ProgressChanged);
            this.bwDeployProgress.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwDeployProgress_RunWorkerCompleted);
            // 
            // label11
            // 
            this.label11.ForeColor = System.Drawing.Color.Red;
            this.label11.Location = new System.Drawing.Point(450, 101);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(283, 28);
            this.label11.TabIndex = 12;
            this.label11.Text = "NOTE: The storage account must contained with subscription with hosted service.";
            // 
            // WAHostingCreateDeploymentForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(776, 508);
            this.ControlBox = false;
            this.Controls.Add(this.label11);
            this.Controls.Add(this.panelUnderProgress);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.cboStorageAccounts);
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.Name = "WAHostingCreateDeploymentForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Create Deployment";
            this.Load += new System.EventHandler(this.WAHostingCreateDeploymentForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errRequiredFieldValidator)).EndInit();
            this.panelUnderProgress.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtDeploymentLabel;
        private System.Windows.Forms.TextBox txtDeploymentName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button cmdBrowsePackageFile;
        private System.Windows.Forms.TextBox txtPackageFilePath;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cboPackageList;
        private System.Windows.Forms.ComboBox cboStorageAccounts;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox chkThreatWarningAsError;
        private System.Windows.Forms.CheckBox chkStartAfterDeployment;
        private System.Windows.Forms.Button cmdBrowseConfigurationFile;
        private System.Windows.Forms.TextBox txtConfigurationFilePath;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.RadioButton optDeployToStaging;
        private System.Windows.Forms.RadioButton optDeployToProduction;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button cmdLoadBlobs;
        private System.Windows.Forms.ErrorProvider errRequiredFieldValidator;
        private System.Windows.Forms.ComboBox cboConfigFileList;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Panel panelUnderProgress;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label labelDeploymentProgress;
        private System.ComponentModel.BackgroundWorker bwDeployProgress;
        private System.Windows.Forms.Label label11;
    }
}
