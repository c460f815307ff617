/*
 * Shows a read-only dialog that lists the guest operating systems available to the subscription in
 * Global.ServiceContext. When the form loads, it clears the list and fetches the OS listing XML
 * inside a LoadingState wait window. It then parses each OperatingSystem element into a
 * five-column row. Label and FamilyLabel arrive as Base64 and are decoded as UTF-8; Version,
 * IsDefault and IsActive are shown as raw text. A missing service context or a WAException ends
 * the load with a message box and an empty list.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using EasyAzure.Core;

namespace LazybonesCloudConsole.Dialogs
{
    /// <summary>
    /// WAOSVersionForm - Form listing the guest operating systems available to the loaded subscription
    /// </summary>
    public class WAOSVersionForm : Form
    {
        #region Designer
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListView lvOSes;
        private System.Windows.Forms.ColumnHeader colVersion;
        private System.Windows.Forms.ColumnHeader colLabel;
        private System.Windows.Forms.ColumnHeader colFamily;
        private System.Windows.Forms.ColumnHeader colIsDefault;
        private System.Windows.Forms.ColumnHeader colIsActive;
        private System.Windows.Forms.Button cmdOK;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never creates components in this form, so this null check skips
            // disposal and only the base cleanup runs.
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
            this.lvOSes = new System.Windows.Forms.ListView();
            this.colVersion = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colLabel = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colFamily = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colIsDefault = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colIsActive = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.cmdOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvOSes
            // 
            this.lvOSes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colVersion,
            this.colLabel,
            this.colFamily,
            this.colIsDefault,
            this.colIsActive});
            this.lvOSes.FullRowSelect = true;
            this.lvOSes.Location = new System.Drawing.Point(15, 15);
            this.lvOSes.MultiSelect = false;
            this.lvOSes.Name = "lvOSes";
            this.lvOSes.Size = new System.Drawing.Size(880, 300);
            this.lvOSes.TabIndex = 0;
            this.lvOSes.UseCompatibleStateImageBehavior = false;
            this.lvOSes.View = System.Windows.Forms.View.Details;
            // 
            // colVersion
            // 
            this.colVersion.Text = "Version";
            this.colVersion.Width = 200;
            // 
            // colLabel
            // 
            this.colLabel.Text = "Label";
            this.colLabel.Width = 330;
            // 
            // colFamily
            // 
            this.colFamily.Text = "Family";
            this.colFamily.Width = 190;
            // 
            // colIsDefault
            // 
            this.colIsDefault.Text = "Default";
            this.colIsDefault.Width = 65;
            // 
            // colIsActive
            // 
            this.colIsActive.Text = "Active";
            this.colIsActive.Width = 65;
            // 
            // cmdOK
            // 
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Location = new System.Drawing.Point(417, 330);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 29);
            this.cmdOK.TabIndex = 1;
            this.cmdOK.Text = "Close";
            this.cmdOK.UseVisualStyleBackColor = true;
            // 
            // WAOSVersionForm
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdOK;
            this.ClientSize = new System.Drawing.Size(910, 372);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.lvOSes);
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WAOSVersionForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Client OSes";
            this.Load += new System.EventHandler(this.WAOSVersionForm_Load);
            this.ResumeLayout(false);

        }

        #endregion
        #endregion

        #region Private fields
        /// <summary>
        /// RequestID of the listing call
        /// </summary>
        private string _requestID = null;
        #endregion

        #region Public calls
        /// <summary>
        /// WAOSVersionForm constructor
        /// </summary>
        public WAOSVersionForm()
        {
            // The Load handler is wired inside InitializeComponent, so the OS list is fetched on
            // first display, not during construction.
            InitializeComponent();
        }
        #endregion

        #region Events
        /// <summary>
        /// Event Handler for Load
        /// </summary>
        private void WAOSVersionForm_Load(object sender, EventArgs e)
        {
            LoadOSes();
        }

        /// <summary>
        /// Lists the guest operating systems of the subscription loaded by GO on the main window
        /// </summary>
        private void LoadOSes()
        {
            // Clearing before any early return means a failed load still leaves an empty list
            // rather than stale rows.
            lvOSes.Items.Clear();
            if (Global.ServiceContext == null)
            {
                MessageBox.Show("Please load a subscription (GO) first.", "Client OSes", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The closure in the worker delegate writes this local, and parsing below reads it
            // once the wait window is disposed.
            string oses = null;
            try
            {
                using (LoadingState ld = new LoadingState("Please wait", "Loading", "Please wait while system is loading operating systems from Windows Azure."))
                {
                    // The request ID is stored in the _requestID field through the out argument;
                    // the field is not read anywhere in this form.
                    ld.WorkerHandler += delegate { oses = Global.ServiceContext.OSInformationService.ListOSes(out _requestID); };
                    ld.StartWorker();
                }
            }
            catch (WAException wae)
            {
                // On this path the method returns before parsing, so a null oses string is never
                // handed to the XML converter.
                MessageBox.Show("Operating systems cannot be loaded because: " + wae.Error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            XmlDocument xmldoc = Helper.ConvertXmlToDoucmentObject(oses);
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmldoc.NameTable);
            // The "s" prefix binds the Azure namespace so the namespaced element names in the
            // XPath queries can match.
            nsmgr.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");
            // Each OperatingSystem element under OperatingSystems produces exactly one row, in
            // document order.
            foreach (XmlNode os in xmldoc.SelectNodes("//s:OperatingSystems/s:OperatingSystem", nsmgr))
            {
                ListViewItem item = new ListViewItem(os.SelectSingleNode("s:Version", nsmgr).InnerText);
                // The Label text is Base64 of UTF-8 bytes; for example "QUJD" decodes to bytes 65,
                // 66, 67 and displays as "ABC". Text that is not valid Base64 makes
                // Convert.FromBase64String throw FormatException.
                item.SubItems.Add(Encoding.UTF8.GetString(Convert.FromBase64String(os.SelectSingleNode("s:Label", nsmgr).InnerText)));
                // FamilyLabel is decoded the same way as Label, through Base64 and then UTF-8.
                item.SubItems.Add(Encoding.UTF8.GetString(Convert.FromBase64String(os.SelectSingleNode("s:FamilyLabel", nsmgr).InnerText)));
                // IsDefault and IsActive are copied as raw text, so the column shows strings such
                // as "true" or "false" exactly as the service sent them.
                item.SubItems.Add(os.SelectSingleNode("s:IsDefault", nsmgr).InnerText);
                item.SubItems.Add(os.SelectSingleNode("s:IsActive", nsmgr).InnerText);
                lvOSes.Items.Add(item);
            }
        }
        #endregion
    }
}
