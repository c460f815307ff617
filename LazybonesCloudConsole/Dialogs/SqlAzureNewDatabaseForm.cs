/*
 * Collects a name and a maximum size for a new SQL Azure database and asks a ServerUtility to
 * create it. The constructor builds that ServerUtility from the server name and administrator
 * credentials. The OK handler checks the name, reads the size, hands CreateDatabase to a
 * LoadingState as its WorkerHandler and calls StartWorker. On success it shows a message and
 * closes with OK. A SqlAzureException shows its Error and leaves the dialog open for another try,
 * and Cancel or Esc closes it with Cancel.
 */
using System;
using System.Windows.Forms;
using EasyAzure.SqlAzure;

namespace LazybonesCloudConsole.Dialogs
{
    /// <summary>
    /// SqlAzureNewDatabaseForm - Form for creating a database on a SQL Azure server
    /// </summary>
    public class SqlAzureNewDatabaseForm : Form
    {
        #region Designer
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtDatabaseName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cboSize;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        /// <summary>
        /// Marks the name box when it is empty; it belongs to components, so Dispose releases it.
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
            this.txtDatabaseName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cboSize = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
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
            this.label1.Size = new System.Drawing.Size(107, 14);
            this.label1.TabIndex = 0;
            this.label1.Text = "Database Name:";
            // 
            // txtDatabaseName
            // 
            this.txtDatabaseName.Location = new System.Drawing.Point(150, 24);
            this.txtDatabaseName.MaxLength = 128;
            this.txtDatabaseName.Name = "txtDatabaseName";
            this.txtDatabaseName.Size = new System.Drawing.Size(250, 22);
            this.txtDatabaseName.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(28, 59);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(99, 14);
            this.label2.TabIndex = 2;
            this.label2.Text = "Maximum Size:";
            // 
            // cboSize
            // 
            this.cboSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSize.FormattingEnabled = true;
            this.cboSize.Items.AddRange(new object[] {
            "1",
            "5",
            "10",
            "20",
            "30",
            "40",
            "50"});
            this.cboSize.Location = new System.Drawing.Point(150, 56);
            this.cboSize.Name = "cboSize";
            this.cboSize.Size = new System.Drawing.Size(80, 22);
            this.cboSize.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(236, 59);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(24, 14);
            this.label3.TabIndex = 4;
            this.label3.Text = "GB";
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(124, 102);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 29);
            this.cmdOK.TabIndex = 5;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(244, 102);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 29);
            this.cmdCancel.TabIndex = 6;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // errRequiredFieldValidator
            // 
            this.errRequiredFieldValidator.ContainerControl = this;
            // 
            // SqlAzureNewDatabaseForm
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(442, 147);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cboSize);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtDatabaseName);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SqlAzureNewDatabaseForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "New SQL Azure Database";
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
        /// SqlAzureNewDatabaseForm constructor
        /// </summary>
        public SqlAzureNewDatabaseForm(string ServerName, string AdminLoginName, string AdminPassword)
        {
            InitializeComponent();
            // The same utility is reused on every OK click, so a failed attempt can be retried
            // without rebuilding it.
            _serverUtility = new ServerUtility(ServerName, AdminLoginName, AdminPassword);
            // The smallest size (1 GB) is the default.
            cboSize.SelectedIndex = 0;
        }
        #endregion

        #region Events
        /// <summary>
        /// Event Handler for OK button
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtDatabaseName.Text))
            {
                errRequiredFieldValidator.SetError(txtDatabaseName, "Database Name is required.");
                return;
            }
            // Clears a mark left by an earlier empty attempt.
            errRequiredFieldValidator.SetError(txtDatabaseName, string.Empty);

            string databaseName = txtDatabaseName.Text;
            // The drop-down list holds only whole numbers and starts at index 0, so this parses;
            // choosing "20" passes 20, shown as GB by the label beside it.
            int size = Convert.ToInt32(cboSize.Text);
            try
            {
                using (LoadingState ldState = new LoadingState("Please wait", "Creating SQL Azure Database", "Please wait while system is creating a new database."))
                {
                    // The handler uses the databaseName and size copies read above, not the form's
                    // controls.
                    ldState.WorkerHandler += new EventHandler(delegate(object s, EventArgs a)
                    {
                        _serverUtility.CreateDatabase(databaseName, size);
                    });
                    ldState.StartWorker();
                }

                // Reached only when the using block finishes without a SqlAzureException.
                MessageBox.Show("Database is created successfully.", "Completed", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.DialogResult = DialogResult.OK;
                Close();
            }
            catch (SqlAzureException sqle)
            {
                // Connection failures come here too, with the connection's message.
                MessageBox.Show("Database cannot be created because: " + sqle.Error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
    }
}
