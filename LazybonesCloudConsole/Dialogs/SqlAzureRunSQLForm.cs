/*
 * Runs one SQL statement at a time against a fixed database and shows either the returned rows or
 * an affected-row count. The constructor builds a ServerUtility from the server name and admin
 * credentials and remembers the database name. Each Run click validates the text, runs it through
 * the utility inside a LoadingState worker, and passes the result to ShowResult. A
 * SqlAzureException is shown in a message box and the form stays open for another attempt.
 */
using System;
using System.Windows.Forms;
using EasyAzure.SqlAzure;

namespace LazybonesCloudConsole.Dialogs
{
    /// <summary>
    /// SqlAzureRunSQLForm - Form for running a SQL statement against a SQL Azure database
    /// </summary>
    public class SqlAzureRunSQLForm : Form
    {
        #region Designer
        /// <summary>
        /// Holds the ErrorProvider so Dispose frees it with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblDatabaseName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtSQL;
        private System.Windows.Forms.Button cmdRun;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DataGridView dgvResult;
        private System.Windows.Forms.Label lblResult;
        private System.Windows.Forms.Button cmdClose;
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
            this.lblDatabaseName = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtSQL = new System.Windows.Forms.TextBox();
            this.cmdRun = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.dgvResult = new System.Windows.Forms.DataGridView();
            this.lblResult = new System.Windows.Forms.Label();
            this.cmdClose = new System.Windows.Forms.Button();
            this.errRequiredFieldValidator = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dgvResult)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errRequiredFieldValidator)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 14);
            this.label1.TabIndex = 0;
            this.label1.Text = "Database:";
            // 
            // lblDatabaseName
            // 
            this.lblDatabaseName.AutoSize = true;
            this.lblDatabaseName.Location = new System.Drawing.Point(110, 18);
            this.lblDatabaseName.Name = "lblDatabaseName";
            this.lblDatabaseName.Size = new System.Drawing.Size(0, 14);
            this.lblDatabaseName.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(103, 14);
            this.label2.TabIndex = 2;
            this.label2.Text = "SQL Statement:";
            // 
            // txtSQL
            // 
            this.txtSQL.AcceptsReturn = true;
            this.txtSQL.Location = new System.Drawing.Point(20, 64);
            this.txtSQL.Multiline = true;
            this.txtSQL.Name = "txtSQL";
            this.txtSQL.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtSQL.Size = new System.Drawing.Size(640, 120);
            this.txtSQL.TabIndex = 3;
            // 
            // cmdRun
            // 
            this.cmdRun.Location = new System.Drawing.Point(585, 192);
            this.cmdRun.Name = "cmdRun";
            this.cmdRun.Size = new System.Drawing.Size(75, 29);
            this.cmdRun.TabIndex = 4;
            this.cmdRun.Text = "Run";
            this.cmdRun.UseVisualStyleBackColor = true;
            this.cmdRun.Click += new System.EventHandler(this.cmdRun_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(20, 207);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(50, 14);
            this.label3.TabIndex = 5;
            this.label3.Text = "Result:";
            // 
            // dgvResult
            // 
            this.dgvResult.AllowUserToAddRows = false;
            this.dgvResult.AllowUserToDeleteRows = false;
            this.dgvResult.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvResult.Location = new System.Drawing.Point(20, 227);
            this.dgvResult.Name = "dgvResult";
            this.dgvResult.ReadOnly = true;
            this.dgvResult.Size = new System.Drawing.Size(640, 240);
            this.dgvResult.TabIndex = 6;
            // 
            // lblResult
            // 
            this.lblResult.Location = new System.Drawing.Point(20, 482);
            this.lblResult.Name = "lblResult";
            this.lblResult.Size = new System.Drawing.Size(540, 14);
            this.lblResult.TabIndex = 7;
            // 
            // cmdClose
            // 
            this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdClose.Location = new System.Drawing.Point(585, 475);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(75, 29);
            this.cmdClose.TabIndex = 8;
            this.cmdClose.Text = "Close";
            this.cmdClose.UseVisualStyleBackColor = true;
            // 
            // errRequiredFieldValidator
            // 
            this.errRequiredFieldValidator.ContainerControl = this;
            // 
            // SqlAzureRunSQLForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdClose;
            this.ClientSize = new System.Drawing.Size(682, 518);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.lblResult);
            this.Controls.Add(this.dgvResult);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cmdRun);
            this.Controls.Add(this.txtSQL);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblDatabaseName);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SqlAzureRunSQLForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Run SQL";
            ((System.ComponentModel.ISupportInitialize)(this.dgvResult)).EndInit();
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

        /// <summary>
        /// Database the statements run against
        /// </summary>
        private string _databaseName = null;
        #endregion

        #region Public calls
        /// <summary>
        /// SqlAzureRunSQLForm constructor
        /// </summary>
        public SqlAzureRunSQLForm(string ServerName, string AdminLoginName, string AdminPassword, string DatabaseName)
        {
            InitializeComponent();
            // Built once and reused by every Run click for the life of the form.
            _serverUtility = new ServerUtility(ServerName, AdminLoginName, AdminPassword);
            _databaseName = DatabaseName;
            // Shows e.g. "db1 (srv1)" for database db1 on server srv1.
            lblDatabaseName.Text = String.Format("{0} ({1})", DatabaseName, ServerName);
        }
        #endregion

        #region Events
        /// <summary>
        /// Event Handler for Run button
        /// </summary>
        private void cmdRun_Click(object sender, EventArgs e)
        {
            // Surrounding blanks are dropped; RunSQL picks a query by a leading SELECT or WITH.
            string sqlStatement = txtSQL.Text.Trim();
            // A statement of only whitespace counts as empty and never reaches the server.
            if (string.IsNullOrEmpty(sqlStatement))
            {
                errRequiredFieldValidator.SetError(txtSQL, "SQL Statement is required.");
                return;
            }
            errRequiredFieldValidator.SetError(txtSQL, string.Empty);
            // Clears the previous status before the call; the grid keeps its old rows until
            // ShowResult replaces them.
            lblResult.Text = string.Empty;

            // Assigned inside the worker delegate and read only after the using block.
            ISqlAzureRunSQLResult result = null;
            try
            {
                using (LoadingState ldState = new LoadingState("Please wait", "Running SQL Statement", "Please wait while system is running the SQL statement."))
                {
                    ldState.WorkerHandler += new EventHandler(delegate(object s, EventArgs a)
                    {
                        result = _serverUtility.RunSQL(_databaseName, sqlStatement);
                    });
                    ldState.StartWorker();
                }

                // Reached only when no exception was raised, so a failed run leaves the previous
                // grid contents in place.
                ShowResult(result);
            }
            catch (SqlAzureException sqle)
            {
                // Connection failures come here too, with the connection's message.
                MessageBox.Show("SQL statement cannot be run because: " + sqle.Error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Private members
        /// <summary>
        /// A query fills the grid; a command empties it and tells the affected row count
        /// </summary>
        private void ShowResult(ISqlAzureRunSQLResult Result)
        {
            // Both branches take their count from GetCommandResult; only the grid and the wording
            // differ.
            if (Result.IsQueryResult())
            {
                dgvResult.DataSource = Result.GetQueryResult();
                lblResult.Text = String.Format("{0} row(s) returned", Result.GetCommandResult());
            }
            else
            {
                // Unbinding removes rows left from an earlier query, so a command shows just its
                // count.
                dgvResult.DataSource = null;
                lblResult.Text = String.Format("{0} row(s) affected", Result.GetCommandResult());
            }
        }
        #endregion
    }
}
