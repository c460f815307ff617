/*
 * Creates a login on a SQL Azure server from a name and a password typed twice. ValidateFields
 * marks every empty or mismatched box in one pass and gates the OK handler. That handler passes
 * the name and password to ServerUtility.CreateLogin through a LoadingState worker. The
 * ServerUtility is built once in the constructor from the administrator's server, login and
 * password, and it is reused on every attempt. Success shows a message and closes with OK. A
 * SqlAzureException shows its Error and leaves the dialog open, while Cancel or Esc closes it with
 * Cancel.
 */
using System;
using System.Windows.Forms;
using EasyAzure.SqlAzure;

namespace LazybonesCloudConsole.Dialogs
{
    /// <summary>
    /// SqlAzureNewLoginForm - Form for creating a login on a SQL Azure server
    /// </summary>
    public class SqlAzureNewLoginForm : Form
    {
        #region Designer
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtLoginName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtConfirmPassword;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        /// <summary>
        /// Shows per-box messages for the login, password and confirmation; being on components, it
        /// is released by Dispose.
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
            this.label1 = new System.Windows.Forms.Label();
            this.txtLoginName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtConfirmPassword = new System.Windows.Forms.TextBox();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.errRequiredFieldValidator = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errRequiredFieldValidator)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(28, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(85, 14);
            this.label1.TabIndex = 0;
            this.label1.Text = "Login Name:";
            // 
            // txtLoginName
            // 
            this.txtLoginName.Location = new System.Drawing.Point(170, 24);
            this.txtLoginName.MaxLength = 128;
            this.txtLoginName.Name = "txtLoginName";
            this.txtLoginName.Size = new System.Drawing.Size(250, 22);
            this.txtLoginName.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(28, 59);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 14);
            this.label2.TabIndex = 2;
            this.label2.Text = "Password:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(170, 56);
            this.txtPassword.MaxLength = 128;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(250, 22);
            this.txtPassword.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(28, 91);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(126, 14);
            this.label3.TabIndex = 4;
            this.label3.Text = "Confirm Password:";
            // 
            // txtConfirmPassword
            // 
            this.txtConfirmPassword.Location = new System.Drawing.Point(170, 88);
            this.txtConfirmPassword.MaxLength = 128;
            this.txtConfirmPassword.Name = "txtConfirmPassword";
            this.txtConfirmPassword.PasswordChar = '*';
            this.txtConfirmPassword.Size = new System.Drawing.Size(250, 22);
            this.txtConfirmPassword.TabIndex = 5;
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(134, 134);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 29);
            this.cmdOK.TabIndex = 6;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(254, 134);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 29);
            this.cmdCancel.TabIndex = 7;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // errRequiredFieldValidator
            // 
            this.errRequiredFieldValidator.ContainerControl = this;
            // 
            // SqlAzureNewLoginForm
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(462, 179);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.txtConfirmPassword);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtLoginName);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SqlAzureNewLoginForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "New SQL Azure Login";
            ((System.ComponentModel.ISupportInitialize)(this.errRequiredFieldValidator)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        #endregion

        #region Private fields
        /// <summary>
        /// Utility connected with the server's administrator login
        /// </summary>
        private ServerUtility _serverUtility = null;
        #endregion

        #region Public calls
        /// <summary>
        /// SqlAzureNewLoginForm constructor
        /// </summary>
        public SqlAzureNewLoginForm(string ServerName, string AdminLoginName, string AdminPassword)
        {
            InitializeComponent();
            _serverUtility = new ServerUtility(ServerName, AdminLoginName, AdminPassword);
        }
        #endregion

        #region Events
        /// <summary>
        /// Event Handler for OK button
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Invalid input stops here with the marks set by ValidateFields and no server call.
            if (!ValidateFields())
                return;

            // These copies are read before the worker starts, and the handler below uses them
            // instead of the text boxes.
            string loginName = txtLoginName.Text;
            string password = txtPassword.Text;
            try
            {
                using (LoadingState ldState = new LoadingState("Please wait", "Creating SQL Azure Login", "Please wait while system is creating a new login."))
                {
                    ldState.WorkerHandler += new EventHandler(delegate(object s, EventArgs a)
                    {
                        // Only the first password box is sent; the confirmation serves solely for
                        // the check in ValidateFields.
                        _serverUtility.CreateLogin(loginName, password);
                    });
                    ldState.StartWorker();
                }

                MessageBox.Show("Login is created successfully.", "Completed", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.DialogResult = DialogResult.OK;
                Close();
            }
            catch (SqlAzureException sqle)
            {
                // Connection failures and a too simple password come here too.
                MessageBox.Show("Login cannot be created because: " + sqle.Error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Private members
        /// <summary>
        /// Marks empty fields and a mismatched confirmation; true when all are valid
        /// </summary>
        private bool ValidateFields()
        {
            // Clearing all three first keeps a mark from an earlier click from staying once its
            // field has been fixed.
            errRequiredFieldValidator.SetError(txtLoginName, string.Empty);
            errRequiredFieldValidator.SetError(txtPassword, string.Empty);
            errRequiredFieldValidator.SetError(txtConfirmPassword, string.Empty);

            // No check returns early, so one click can mark the name and the password together.
            bool valid = true;
            if (string.IsNullOrEmpty(txtLoginName.Text))
            {
                errRequiredFieldValidator.SetError(txtLoginName, "Login Name is required.");
                valid = false;
            }
            // Mismatch is tested only when the password is filled. An empty password with a typed
            // confirmation gives just "Password is required.", and a password "abc" with
            // confirmation "abd" marks only the confirmation box.
            if (string.IsNullOrEmpty(txtPassword.Text))
            {
                errRequiredFieldValidator.SetError(txtPassword, "Password is required.");
                valid = false;
            }
            else if (txtPassword.Text != txtConfirmPassword.Text)
            {
                errRequiredFieldValidator.SetError(txtConfirmPassword, "Passwords do not match.");
                valid = false;
            }
            return valid;
        }
        #endregion
    }
}
