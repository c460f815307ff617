/*
 * Shows the affinity groups of the current subscription as rows in a list view when the form
 * loads. Loading is one pass. It clears the list, stops with a message when no service context is
 * set, and fetches the group listing as XML inside a LoadingState worker. It then parses the XML
 * and adds one row per group with its name, decoded label, description and location. A WAException
 * from the fetch ends the pass with an error box and leaves the list empty. The single Close
 * button is both accept and cancel button, so Enter and Esc also close the form.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using EasyAzure.Core;

namespace LazybonesCloudConsole.Dialogs
{
    /// <summary>
    /// WAAffinityGroupForm - Form listing the affinity groups of the loaded subscription
    /// </summary>
    public class WAAffinityGroupForm : Form
    {
        #region Designer
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListView lvAffinityGroups;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colLabel;
        private System.Windows.Forms.ColumnHeader colDescription;
        private System.Windows.Forms.ColumnHeader colLocation;
        private System.Windows.Forms.Button cmdOK;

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
            this.lvAffinityGroups = new System.Windows.Forms.ListView();
            this.colName = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colLabel = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colDescription = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colLocation = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.cmdOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvAffinityGroups
            // 
            this.lvAffinityGroups.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colLabel,
            this.colDescription,
            this.colLocation});
            this.lvAffinityGroups.FullRowSelect = true;
            this.lvAffinityGroups.Location = new System.Drawing.Point(15, 15);
            this.lvAffinityGroups.MultiSelect = false;
            this.lvAffinityGroups.Name = "lvAffinityGroups";
            this.lvAffinityGroups.Size = new System.Drawing.Size(750, 250);
            this.lvAffinityGroups.TabIndex = 0;
            this.lvAffinityGroups.UseCompatibleStateImageBehavior = false;
            this.lvAffinityGroups.View = System.Windows.Forms.View.Details;
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 160;
            // 
            // colLabel
            // 
            this.colLabel.Text = "Label";
            this.colLabel.Width = 160;
            // 
            // colDescription
            // 
            this.colDescription.Text = "Description";
            this.colDescription.Width = 250;
            // 
            // colLocation
            // 
            this.colLocation.Text = "Location";
            this.colLocation.Width = 150;
            // 
            // cmdOK
            // 
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Location = new System.Drawing.Point(352, 280);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 29);
            this.cmdOK.TabIndex = 1;
            this.cmdOK.Text = "Close";
            this.cmdOK.UseVisualStyleBackColor = true;
            // 
            // WAAffinityGroupForm
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdOK;
            this.ClientSize = new System.Drawing.Size(780, 322);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.lvAffinityGroups);
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WAAffinityGroupForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Affinity Groups";
            this.Load += new System.EventHandler(this.WAAffinityGroupForm_Load);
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
        /// WAAffinityGroupForm constructor
        /// </summary>
        public WAAffinityGroupForm()
        {
            InitializeComponent();
        }
        #endregion

        #region Events
        /// <summary>
        /// Event Handler for Load
        /// </summary>
        private void WAAffinityGroupForm_Load(object sender, EventArgs e)
        {
            LoadAffinityGroups();
        }

        /// <summary>
        /// Lists the affinity groups of the subscription loaded by GO on the main window
        /// </summary>
        private void LoadAffinityGroups()
        {
            // Clearing first means a repeated load never doubles rows, and each early return below
            // leaves the list empty rather than stale.
            lvAffinityGroups.Items.Clear();
            if (Global.ServiceContext == null)
            {
                MessageBox.Show("Please load a subscription (GO) first.", "Affinity Groups", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            string groups = null;
            try
            {
                using (LoadingState ld = new LoadingState("Please wait", "Loading", "Please wait while system is loading affinity groups from Windows Azure."))
                {
                    // The handler writes into the captured local groups, and the parse below reads
                    // it only after the using block ends, so it relies on StartWorker having run
                    // the handler by then.
                    ld.WorkerHandler += delegate { groups = Global.ServiceContext.AffinityGroupService.ListAffinityGroups(out _requestID); };
                    ld.StartWorker();
                }
            }
            catch (WAException wae)
            {
                MessageBox.Show("Affinity groups cannot be loaded because: " + wae.Error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Parsing is outside the try, so an error while reading the XML does not produce the
            // message box above.
            XmlDocument xmldoc = Helper.ConvertXmlToDoucmentObject(groups);
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmldoc.NameTable);
            // The "s" prefix maps the listing's namespace; without it the XPath queries below
            // match nothing and the list stays empty.
            nsmgr.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");
            foreach (XmlNode group in xmldoc.SelectNodes("//s:AffinityGroups/s:AffinityGroup", nsmgr))
            {
                // Each group node is expected to carry Name, Label, Description and Location
                // children, filled in that order to match the designer's column order.
                ListViewItem item = new ListViewItem(group.SelectSingleNode("s:Name", nsmgr).InnerText);
                // The label arrives Base64-encoded and is decoded as UTF-8 before display: for
                // example "QUI=" yields bytes 0x41 0x42 and shows "AB".
                item.SubItems.Add(Encoding.UTF8.GetString(Convert.FromBase64String(group.SelectSingleNode("s:Label", nsmgr).InnerText)));
                item.SubItems.Add(group.SelectSingleNode("s:Description", nsmgr).InnerText);
                item.SubItems.Add(group.SelectSingleNode("s:Location", nsmgr).InnerText);
                lvAffinityGroups.Items.Add(item);
            }
        }
        #endregion
    }
}
