/*
 * Collects an admin login, password and location, then asks the loaded subscription's SQL Azure
 * service to create a server. On Load, LoadLocations fetches the location XML through a
 * LoadingState worker and fills the drop-down with ListItem entries. OK runs ValidateFields,
 * copies the inputs and calls the service's Create inside a second LoadingState worker. Both
 * service calls write their request ID into the shared _requestID field. A WAException caught in
 * either handler is shown in a message box and leaves the form open; success reports the new
 * server name and closes with DialogResult.OK.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using EasyAzure.Core;

namespace LazybonesCloudConsole.Dialogs
{
    /// <summary>
    /// SqlAzureNewServerForm - Form for creating a SQL Azure server in the loaded subscription
    /// </summary>
    public class SqlAzureNewServerForm : Form
    {
        #region Designer
        /// <summary>
        /// Owns the ErrorProvider, which is created with this container, so Dispose frees it along
        /// with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtAdminLogin;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtConfirmPassword;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cboLocation;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        /// <summary>
        /// Attached to the form through ContainerControl; ValidateFields clears and sets its
        /// per-control messages on each OK click.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errRequiredFieldValidator;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed parts are released only on an explicit Dispose, not from the finalizer path.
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
            this.txtAdminLogin = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtConfirmPassword = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cboLocation = new System.Windows.Forms.ComboBox();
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
            this.label1.Size = new System.Drawing.Size(88, 14);
            this.label1.TabIndex = 0;
            this.label1.Text = "Admin Login:";
            // 
            // txtAdminLogin
            // 
            this.txtAdminLogin.Location = new System.Drawing.Point(170, 24);
            this.txtAdminLogin.MaxLength = 128;
            this.txtAdminLogin.Name = "txtAdminLogin";
            this.txtAdminLogin.Size = new System.Drawing.Size(250, 22);
            this.txtAdminLogin.TabIndex = 1;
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
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(28, 123);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 14);
            this.label4.TabIndex = 6;
            this.label4.Text = "Location:";
            // 
            // cboLocation
            // 
            this.cboLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLocation.FormattingEnabled = true;
            this.cboLocation.Location = new System.Drawing.Point(170, 120);
            this.cboLocation.Name = "cboLocation";
            this.cboLocation.Size = new System.Drawing.Size(250, 22);
            this.cboLocation.TabIndex = 7;
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(134, 166);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 29);
            this.cmdOK.TabIndex = 8;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(254, 166);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 29);
            this.cmdCancel.TabIndex = 9;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // errRequiredFieldValidator
            // 
            this.errRequiredFieldValidator.ContainerControl = this;
            // 
            // SqlAzureNewServerForm
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(462, 211);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cboLocation);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtConfirmPassword);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtAdminLogin);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SqlAzureNewServerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "New SQL Azure Server";
            this.Load += new System.EventHandler(this.SqlAzureNewServerForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errRequiredFieldValidator)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        #endregion

        #region Private fields
        /// <summary>
        /// RequestID of the last management call
        /// </summary>
        private string _requestID = null;
        #endregion

        #region Public calls
        /// <summary>
        /// SqlAzureNewServerForm constructor
        /// </summary>
        public SqlAzureNewServerForm()
        {
            // Also wires the Load and OK Click handlers, so the events below fire only after this
            // call.
            InitializeComponent();
        }
        #endregion

        #region Events
        /// <summary>
        /// Event Handler for Load: fills the location list
        /// </summary>
        private void SqlAzureNewServerForm_Load(object sender, EventArgs e)
        {
            // Skips the management call when the form is hosted in the designer.
            if (this.DesignMode)
                return;

            try
            {
                // Only WAException is caught here; any other exception, such as one from parsing
                // the location XML, leaves this handler.
                LoadLocations();
            }
            catch (WAException wae)
            {
                // The form stays open with an empty list; OK then asks for a location.
                MessageBox.Show("Locations cannot be loaded because: " + wae.Error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Event Handler for OK button
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            // ValidateFields checks every field before returning, so all problems are marked at
            // once rather than one per click.
            if (!ValidateFields())
                return;

            // The worker reads copies, not the controls.
            string adminLogin = txtAdminLogin.Text;
            string adminPassword = txtPassword.Text;
            // Safe to cast because ValidateFields has rejected a null selection and LoadLocations
            // adds only ListItem entries; Value is the location's Name, not its display text.
            string location = (cboLocation.SelectedItem as ListItem).Value;
            // Set inside the worker delegate and read after the using block, so the code relies on
            // StartWorker having run the handler by the time it returns.
            string serverName = null;

            try
            {
                using (LoadingState ldState = new LoadingState("Please wait", "Creating SQL Azure Server", "Please wait while system is creating a new SQL Azure server."))
                {
                    ldState.WorkerHandler += new EventHandler(delegate(object s, EventArgs a)
                    {
                        // The call returns the new server's name; the out argument overwrites
                        // _requestID with this request's ID.
                        serverName = Global.ServiceContext.SQLAzureService.Create(adminLogin, adminPassword, location, out _requestID);
                    });
                    ldState.StartWorker();
                }

                MessageBox.Show(String.Format("SQL Azure server \"{0}\" is created successfully.", serverName), "Completed", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Lets the caller tell a created server apart from Cancel, whose button returns
                // DialogResult.Cancel.
                this.DialogResult = DialogResult.OK;
                Close();
            }
            catch (WAException wae)
            {
                // The form stays open with its fields filled, so the user can retry without
                // retyping.
                MessageBox.Show("SQL Azure server cannot be created because: " + wae.Error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Private members
        /// <summary>
        /// Lists the subscription's locations into cboLocation (shown by DisplayName, valued by Name)
        /// </summary>
        private void LoadLocations()
        {
            string locations = null;
            using (LoadingState ldState = new LoadingState("Please wait", "Loading Locations", "Please wait while system is loading locations from Windows Azure."))
            {
                ldState.WorkerHandler += new EventHandler(delegate(object s, EventArgs a)
                {
                    // Returns the raw location list as an XML string, parsed below.
                    locations = Global.ServiceContext.LocationService.GetLocations(out _requestID);
                });
                ldState.StartWorker();
            }

            XmlDocument xDoc = new XmlDocument();
            // Stops the parser from resolving external resources such as DTDs while loading the
            // response.
            xDoc.XmlResolver = null;
            xDoc.LoadXml(locations);
            XmlNamespaceManager ns = new XmlNamespaceManager(xDoc.NameTable);
            // Response elements sit in this namespace, so XPath needs a prefix for it; "s" is only
            // a local alias.
            ns.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");

            // Clearing first keeps a repeated load from duplicating entries.
            cboLocation.Items.Clear();
            foreach (XmlNode location in xDoc.DocumentElement.SelectNodes("//s:Locations/s:Location", ns))
            {
                // Name is read unconditionally and is the value sent to Create.
                string name = location.SelectSingleNode("s:Name", ns).InnerText;
                XmlNode displayName = location.SelectSingleNode("s:DisplayName", ns);
                // DisplayName is optional and falls back to Name, e.g. a Location holding only
                // <Name>A</Name> is listed as "A" with value "A".
                cboLocation.Items.Add(new ListItem { Name = (displayName != null ? displayName.InnerText : name), Value = name });
            }

            // Preselects the first location; with an empty list SelectedItem stays null and
            // ValidateFields reports the missing location.
            if (cboLocation.Items.Count > 0)
                cboLocation.SelectedIndex = 0;
        }

        /// <summary>
        /// Marks empty fields and a mismatched confirmation; true when all are valid
        /// </summary>
        private bool ValidateFields()
        {
            // An empty message removes the icon, so marks from a previous click do not linger.
            errRequiredFieldValidator.SetError(txtAdminLogin, string.Empty);
            errRequiredFieldValidator.SetError(txtPassword, string.Empty);
            errRequiredFieldValidator.SetError(txtConfirmPassword, string.Empty);
            errRequiredFieldValidator.SetError(cboLocation, string.Empty);

            bool valid = true;
            // No trimming here, so a login of only spaces passes this check.
            if (string.IsNullOrEmpty(txtAdminLogin.Text))
            {
                errRequiredFieldValidator.SetError(txtAdminLogin, "Admin Login is required.");
                valid = false;
            }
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
            if (cboLocation.SelectedItem == null)
            {
                errRequiredFieldValidator.SetError(cboLocation, "Location is required.");
                valid = false;
            }
            // False when any check failed; every failed field already carries its own mark.
            return valid;
        }
        #endregion
    }
}
