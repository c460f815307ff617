/*
 * Shows a read-only dialog that lists the datacenter locations of the subscription held in
 * Global.ServiceContext. When the form loads, it clears the list and fetches the location XML
 * inside a LoadingState wait window. It then turns each Location element into one row showing Name
 * and DisplayName. If no service context is loaded, or the call raises WAException, a message box
 * appears and the list stays empty.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using EasyAzure.Core;

namespace LazybonesCloudConsole.Dialogs
{
    /// <summary>
    /// WALocationsForm - Form listing the datacenter locations available to the loaded subscription
    /// </summary>
    public class WALocationsForm : Form
    {
        #region Designer
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListView lvLocations;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colDisplayName;
        private System.Windows.Forms.Button cmdOK;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent here never assigns components, so this check is what stops a
            // null dereference on close.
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
            this.lvLocations = new System.Windows.Forms.ListView();
            this.colName = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colDisplayName = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.cmdOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvLocations
            // 
            this.lvLocations.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colDisplayName});
            this.lvLocations.FullRowSelect = true;
            this.lvLocations.Location = new System.Drawing.Point(15, 15);
            this.lvLocations.MultiSelect = false;
            this.lvLocations.Name = "lvLocations";
            this.lvLocations.Size = new System.Drawing.Size(450, 250);
            this.lvLocations.TabIndex = 0;
            this.lvLocations.UseCompatibleStateImageBehavior = false;
            this.lvLocations.View = System.Windows.Forms.View.Details;
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 200;
            // 
            // colDisplayName
            // 
            this.colDisplayName.Text = "Display Name";
            this.colDisplayName.Width = 220;
            // 
            // cmdOK
            // 
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Location = new System.Drawing.Point(202, 280);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 29);
            this.cmdOK.TabIndex = 1;
            this.cmdOK.Text = "Close";
            this.cmdOK.UseVisualStyleBackColor = true;
            // 
            // WALocationsForm
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdOK;
            this.ClientSize = new System.Drawing.Size(480, 322);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.lvLocations);
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WALocationsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Available Datacenter Locations";
            this.Load += new System.EventHandler(this.WALocationsForm_Load);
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
        /// WALocationsForm constructor
        /// </summary>
        public WALocationsForm()
        {
            // InitializeComponent also hooks the Load event, so the listing starts when the dialog
            // is first shown rather than here.
            InitializeComponent();
        }
        #endregion

        #region Events
        /// <summary>
        /// Event Handler for Load
        /// </summary>
        private void WALocationsForm_Load(object sender, EventArgs e)
        {
            LoadLocations();
        }

        /// <summary>
        /// Lists the locations of the subscription loaded by GO on the main window
        /// </summary>
        private void LoadLocations()
        {
            // Clearing first means each run replaces the rows instead of appending to them.
            lvLocations.Items.Clear();
            // A null context means no subscription has been loaded yet; returning leaves the list
            // empty.
            if (Global.ServiceContext == null)
            {
                MessageBox.Show("Please load a subscription (GO) first.", "Datacenter Locations", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The delegate below captures this local, which is how the worker's result reaches the
            // XML parsing after the using block.
            string locations = null;
            try
            {
                using (LoadingState ld = new LoadingState("Please wait", "Loading", "Please wait while system is loading datacenter locations from Windows Azure."))
                {
                    // The out argument writes straight into the _requestID field, because an
                    // anonymous delegate cannot take a ref or out to a method local.
                    ld.WorkerHandler += delegate { locations = Global.ServiceContext.LocationService.GetLocations(out _requestID); };
                    ld.StartWorker();
                }
            }
            catch (WAException wae)
            {
                MessageBox.Show("Datacenter locations cannot be loaded because: " + wae.Error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            XmlDocument xmldoc = Helper.ConvertXmlToDoucmentObject(locations);
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmldoc.NameTable);
            // Azure elements carry this default namespace, and XPath 1.0 matches unprefixed names
            // only against no-namespace elements, so every query below must use the "s" prefix.
            nsmgr.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");
            // The leading "//" finds Locations at any depth, and each Location child becomes one
            // row; an empty Locations element yields an empty list.
            foreach (XmlNode location in xmldoc.SelectNodes("//s:Locations/s:Location", nsmgr))
            {
                // Each Location is expected to contain both Name and DisplayName children, because
                // InnerText is read directly from the result of SelectSingleNode.
                ListViewItem item = new ListViewItem(location.SelectSingleNode("s:Name", nsmgr).InnerText);
                item.SubItems.Add(location.SelectSingleNode("s:DisplayName", nsmgr).InnerText);
                lvLocations.Items.Add(item);
            }
        }
        #endregion
    }
}
