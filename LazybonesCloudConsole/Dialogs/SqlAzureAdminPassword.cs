/*
 * Shows a modal dialog that displays a SQL Azure server name and a login name and collects a
 * password for them. The caller builds it with either constructor, shows it, and reads
 * SqlAzureAdminPwd once ShowDialog has returned OK. The OK handler sets OK only when the password
 * box is non-empty, while the Cancel button or Esc closes the dialog with Cancel. The
 * four-argument constructor reuses the same layout for other password prompts by replacing the
 * caption, the prompt text and the login label.
 */
using System;
using System.Windows.Forms;

namespace LazybonesCloudConsole.Dialogs
{
    /// <summary>
    /// SqlAzureAdminPassword - Form asking the administrator password of a SQL Azure server
    /// </summary>
    public class SqlAzureAdminPassword : Form
    {
        #region Designer
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblServerName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblAdminLogin;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        /// <summary>
        /// Puts the "Password is required." mark beside the password box; it is created on
        /// components, so Dispose releases it.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errRequiredFieldValidator;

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
            this.components = new System.ComponentModel.Container();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblServerName = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblAdminLogin = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.errRequiredFieldValidator = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errRequiredFieldValidator)).BeginInit();
            this.SuspendLayout();
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(28, 18);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(386, 32);
            this.label4.TabIndex = 0;
            this.label4.Text = "Please enter the administrator password of this SQL Azure server to list its data" +
                "bases and logins.";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(28, 62);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 14);
            this.label1.TabIndex = 1;
            this.label1.Text = "Server:";
            // 
            // lblServerName
            // 
            this.lblServerName.AutoSize = true;
            this.lblServerName.Location = new System.Drawing.Point(150, 62);
            this.lblServerName.Name = "lblServerName";
            this.lblServerName.Size = new System.Drawing.Size(0, 14);
            this.lblServerName.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(28, 88);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(88, 14);
            this.label2.TabIndex = 3;
            this.label2.Text = "Admin Login:";
            // 
            // lblAdminLogin
            // 
            this.lblAdminLogin.AutoSize = true;
            this.lblAdminLogin.Location = new System.Drawing.Point(150, 88);
            this.lblAdminLogin.Name = "lblAdminLogin";
            this.lblAdminLogin.Size = new System.Drawing.Size(0, 14);
            this.lblAdminLogin.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(28, 117);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 14);
            this.label3.TabIndex = 5;
            this.label3.Text = "Password:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(150, 114);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(250, 22);
            this.txtPassword.TabIndex = 6;
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(124, 158);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 29);
            this.cmdOK.TabIndex = 7;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(244, 158);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 29);
            this.cmdCancel.TabIndex = 8;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // errRequiredFieldValidator
            // 
            this.errRequiredFieldValidator.ContainerControl = this;
            // 
            // SqlAzureAdminPassword
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(442, 203);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lblAdminLogin);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblServerName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label4);
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SqlAzureAdminPassword";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SQL Azure Server Administrator Password";
            ((System.ComponentModel.ISupportInitialize)(this.errRequiredFieldValidator)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        #endregion

        #region Public calls
        /// <summary>
        /// SqlAzureAdminPassword constructor
        /// </summary>
        public SqlAzureAdminPassword(string ServerName, string AdminLoginName)
        {
            InitializeComponent();
            lblServerName.Text = ServerName;
            lblAdminLogin.Text = AdminLoginName;
        }

        /// <summary>
        /// Asks a new password of a login (or, with no LoginName, of the server's administrator)
        /// </summary>
        public SqlAzureAdminPassword(string ServerName, string LoginName, string Title, string Prompt)
            : this(ServerName, LoginName)
        {
            this.Text = Title;
            label4.Text = Prompt;
            label2.Text = "Login:";
            // A null LoginName hides both the "Login:" caption and its value. Any non-null name,
            // even an empty one, keeps them shown.
            label2.Visible = lblAdminLogin.Visible = (LoginName != null);
        }

        /// <summary>
        /// The password entered; read it after ShowDialog returned DialogResult.OK
        /// </summary>
        public string SqlAzureAdminPwd
        {
            get { return txtPassword.Text; }
        }
        #endregion

        #region Events
        /// <summary>
        /// Event Handler for OK button
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            // The caller treats an empty password as "not given", so OK requires one.
            if (string.IsNullOrEmpty(txtPassword.Text))
            {
                // DialogResult stays unset, so the form stays open and the user can type a
                // password and retry.
                errRequiredFieldValidator.SetError(txtPassword, "Password is required.");
                return;
            }

            // This is the only path that sets OK, so a password read after an OK result is never
            // empty.
            this.DialogResult = DialogResult.OK;
            Close();
        }
        #endregion
    }
}
