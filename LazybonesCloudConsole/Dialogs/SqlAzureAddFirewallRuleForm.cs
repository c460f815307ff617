/*
 * Collects a rule name and either a start and end IPv4 address or a request to let the service
 * detect the caller's address. It then creates a firewall rule on the SQL Azure server passed to
 * the constructor. The detect box disables the address boxes and clears their marks. OK validates
 * the name and, unless detecting, both addresses, marking every bad box at once. It then calls
 * CreateRule or CreateRuleWithDetectedIP, each of which runs the service call through a
 * LoadingState worker. The dialog closes with OK only when the call does not throw a WAException;
 * otherwise it reports the error and stays open.
 */
using System;
using System.Net;
using System.Windows.Forms;
using EasyAzure.Core;

namespace LazybonesCloudConsole.Dialogs
{
    /// <summary>
    /// SqlAzureAddFirewallRuleForm - Form for adding a firewall rule to a SQL Azure server
    /// </summary>
    public class SqlAzureAddFirewallRuleForm : Form
    {
        #region Designer
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtRuleName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtStartIP;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtEndIP;
        private System.Windows.Forms.CheckBox chkDetectIP;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        /// <summary>
        /// Marks the rule name and address boxes that fail validation.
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
            this.txtRuleName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtStartIP = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtEndIP = new System.Windows.Forms.TextBox();
            this.chkDetectIP = new System.Windows.Forms.CheckBox();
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
            this.label1.Size = new System.Drawing.Size(78, 14);
            this.label1.TabIndex = 0;
            this.label1.Text = "Rule Name:";
            // 
            // txtRuleName
            // 
            this.txtRuleName.Location = new System.Drawing.Point(170, 24);
            this.txtRuleName.MaxLength = 128;
            this.txtRuleName.Name = "txtRuleName";
            this.txtRuleName.Size = new System.Drawing.Size(250, 22);
            this.txtRuleName.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(28, 59);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(122, 14);
            this.label2.TabIndex = 2;
            this.label2.Text = "Start IP Address:";
            // 
            // txtStartIP
            // 
            this.txtStartIP.Location = new System.Drawing.Point(170, 56);
            this.txtStartIP.MaxLength = 15;
            this.txtStartIP.Name = "txtStartIP";
            this.txtStartIP.Size = new System.Drawing.Size(150, 22);
            this.txtStartIP.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(28, 91);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(114, 14);
            this.label3.TabIndex = 4;
            this.label3.Text = "End IP Address:";
            // 
            // txtEndIP
            // 
            this.txtEndIP.Location = new System.Drawing.Point(170, 88);
            this.txtEndIP.MaxLength = 15;
            this.txtEndIP.Name = "txtEndIP";
            this.txtEndIP.Size = new System.Drawing.Size(150, 22);
            this.txtEndIP.TabIndex = 5;
            // 
            // chkDetectIP
            // 
            this.chkDetectIP.AutoSize = true;
            this.chkDetectIP.Location = new System.Drawing.Point(170, 120);
            this.chkDetectIP.Name = "chkDetectIP";
            this.chkDetectIP.Size = new System.Drawing.Size(164, 18);
            this.chkDetectIP.TabIndex = 6;
            this.chkDetectIP.Text = "Detect my IP address";
            this.chkDetectIP.UseVisualStyleBackColor = true;
            this.chkDetectIP.CheckedChanged += new System.EventHandler(this.chkDetectIP_CheckedChanged);
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(134, 162);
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
            this.cmdCancel.Location = new System.Drawing.Point(254, 162);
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
            // SqlAzureAddFirewallRuleForm
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(462, 207);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.chkDetectIP);
            this.Controls.Add(this.txtEndIP);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtStartIP);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtRuleName);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SqlAzureAddFirewallRuleForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Add Firewall Rule";
            ((System.ComponentModel.ISupportInitialize)(this.errRequiredFieldValidator)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        #endregion

        #region Private fields
        /// <summary>
        /// SQL Azure server the rule is added to
        /// </summary>
        private string _sqlazureServerName = null;

        /// <summary>
        /// RequestID of the last management call
        /// </summary>
        private string _requestID = null;
        #endregion

        #region Public calls
        /// <summary>
        /// SqlAzureAddFirewallRuleForm constructor
        /// </summary>
        public SqlAzureAddFirewallRuleForm(string ServerName)
        {
            InitializeComponent();
            // Every rule created by this dialog goes to this server.
            _sqlazureServerName = ServerName;
        }
        #endregion

        #region Events
        /// <summary>
        /// Event Handler for Detect my IP address: the service then picks the address itself
        /// </summary>
        private void chkDetectIP_CheckedChanged(object sender, EventArgs e)
        {
            // While detection is on, the typed addresses are ignored, so the boxes are disabled.
            txtStartIP.Enabled = txtEndIP.Enabled = !chkDetectIP.Checked;
            // Clears old marks on boxes that are no longer validated.
            errRequiredFieldValidator.SetError(txtStartIP, string.Empty);
            errRequiredFieldValidator.SetError(txtEndIP, string.Empty);
        }

        /// <summary>
        /// Event Handler for OK button
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Only the name mark is cleared here. ParseIPAddress clears or sets the address marks
            // itself.
            errRequiredFieldValidator.SetError(txtRuleName, string.Empty);
            bool valid = true;
            if (string.IsNullOrEmpty(txtRuleName.Text))
            {
                errRequiredFieldValidator.SetError(txtRuleName, "Rule Name is required.");
                valid = false;
            }

            // Both addresses are checked, so every wrong box is marked at once.
            IPAddress startIP = null;
            IPAddress endIP = null;
            if (!chkDetectIP.Checked)
            {
                // Both boxes are parsed even if the first fails, so both can be marked in one
                // pass.
                startIP = ParseIPAddress(txtStartIP, "Start IP Address");
                endIP = ParseIPAddress(txtEndIP, "End IP Address");
                // For example, a valid name with an unreadable end address gives startIP set,
                // endIP null, and valid false.
                valid = valid && startIP != null && endIP != null;
            }
            if (!valid)
                return;

            try
            {
                if (chkDetectIP.Checked)
                    CreateRuleWithDetectedIP(txtRuleName.Text);
                else
                    CreateRule(txtRuleName.Text, startIP, endIP);

                // Reached only when the create call returned without throwing.
                this.DialogResult = DialogResult.OK;
                Close();
            }
            catch (WAException wae)
            {
                // The dialog stays open with its inputs, so the user can correct them and press OK
                // again.
                MessageBox.Show("Firewall rule cannot be created because: " + wae.Error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Private members
        /// <summary>
        /// Reads a dotted IPv4 address from the box; marks the box and returns null when it is not one
        /// </summary>
        private IPAddress ParseIPAddress(TextBox Box, string FieldName)
        {
            IPAddress address = null;
            if (!IPAddress.TryParse(Box.Text.Trim(), out address))
            {
                errRequiredFieldValidator.SetError(Box, FieldName + " must be an IP address such as 192.168.0.1.");
                return null;
            }
            // Clears a mark left by an earlier failed attempt.
            errRequiredFieldValidator.SetError(Box, string.Empty);
            return address;
        }

        /// <summary>
        /// Creates the rule for the given address range
        /// </summary>
        private void CreateRule(string RuleName, IPAddress StartIP, IPAddress EndIP)
        {
            // The using block disposes the loading state after StartWorker returns.
            using (LoadingState ldState = new LoadingState("Please wait", "Creating SQL Azure Server Firewall Rule", "Please wait while system is creating SQL Azure Server's firewall rule."))
            {
                ldState.WorkerHandler += new EventHandler(delegate(object s, EventArgs a)
                {
                    // The request ID is written through out into the field, so it keeps only the
                    // last call's value.
                    Global.ServiceContext.SQLAzureService.CreateFirewallRule(_sqlazureServerName, RuleName, StartIP, EndIP, out _requestID);
                });
                ldState.StartWorker();
            }
        }

        /// <summary>
        /// Creates the rule for the address the service sees, and tells that address
        /// </summary>
        private void CreateRuleWithDetectedIP(string RuleName)
        {
            IPAddress detectedIP = null;
            using (LoadingState ldState = new LoadingState("Please wait", "Creating SQL Azure Server Firewall Rule", "Please wait while system is detecting your IP address and creating the firewall rule."))
            {
                ldState.WorkerHandler += new EventHandler(delegate(object s, EventArgs a)
                {
                    // The service fills detectedIP, which is a captured local that the message
                    // below reads.
                    Global.ServiceContext.SQLAzureService.CreateFirewallRuleWithIPAutoDetection(_sqlazureServerName, RuleName, out detectedIP, out _requestID);
                });
                ldState.StartWorker();
            }

            // If detectedIP is still null, String.Format shows an empty string in its place.
            MessageBox.Show(String.Format("Firewall rule is created for your IP address {0}.", detectedIP), "Completed", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        #endregion
    }
}
