/*
 * Base dialog for entering a name, label, description and either a location or an affinity group
 * for a new hosted service or storage account. Subclasses use the protected controls and supply
 * the OK behaviour by overriding OKHandler. On load, Initialize fetches both the location and the
 * affinity group listings in one LoadingState worker. FillList then turns each XML listing into
 * combo box items, each showing a display text and holding the entry's Name as its value. An empty
 * listing disables its radio button, and a WAException during loading is reported in a message box
 * while the form stays open.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using EasyAzure.Core;

namespace LazybonesCloudConsole.Dialogs
{
    /// <summary>
    /// WACreateNewServiceForm - base form for creating or editing a hosted service or storage account
    /// </summary>
    public class WACreateNewServiceForm : Form
    {
        #region Designer
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        protected System.Windows.Forms.TextBox txtServiceName;
        protected System.Windows.Forms.TextBox txtLabel;
        protected System.Windows.Forms.TextBox txtDescription;
        protected System.Windows.Forms.RadioButton optLocation;
        protected System.Windows.Forms.RadioButton optAffinityGroup;
        protected System.Windows.Forms.ComboBox cboLocation;
        protected System.Windows.Forms.ComboBox cboAffinityGroup;
        protected System.Windows.Forms.Button cmdOK;
        protected System.Windows.Forms.Button cmdCancel;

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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtServiceName = new System.Windows.Forms.TextBox();
            this.txtLabel = new System.Windows.Forms.TextBox();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.optLocation = new System.Windows.Forms.RadioButton();
            this.optAffinityGroup = new System.Windows.Forms.RadioButton();
            this.cboLocation = new System.Windows.Forms.ComboBox();
            this.cboAffinityGroup = new System.Windows.Forms.ComboBox();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(28, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 14);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name:";
            // 
            // txtServiceName
            // 
            this.txtServiceName.Location = new System.Drawing.Point(160, 24);
            this.txtServiceName.Name = "txtServiceName";
            this.txtServiceName.Size = new System.Drawing.Size(280, 22);
            this.txtServiceName.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(28, 59);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(44, 14);
            this.label2.TabIndex = 2;
            this.label2.Text = "Label:";
            // 
            // txtLabel
            // 
            this.txtLabel.Location = new System.Drawing.Point(160, 56);
            this.txtLabel.MaxLength = 100;
            this.txtLabel.Name = "txtLabel";
            this.txtLabel.Size = new System.Drawing.Size(280, 22);
            this.txtLabel.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(28, 91);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(83, 14);
            this.label3.TabIndex = 4;
            this.label3.Text = "Description:";
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(160, 88);
            this.txtDescription.MaxLength = 1024;
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(280, 60);
            this.txtDescription.TabIndex = 5;
            // 
            // optLocation
            // 
            this.optLocation.AutoSize = true;
            this.optLocation.Location = new System.Drawing.Point(28, 164);
            this.optLocation.Name = "optLocation";
            this.optLocation.Size = new System.Drawing.Size(80, 18);
            this.optLocation.TabIndex = 6;
            this.optLocation.Text = "Location:";
            this.optLocation.UseVisualStyleBackColor = true;
            // 
            // cboLocation
            // 
            this.cboLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLocation.FormattingEnabled = true;
            this.cboLocation.Location = new System.Drawing.Point(160, 162);
            this.cboLocation.Name = "cboLocation";
            this.cboLocation.Size = new System.Drawing.Size(280, 22);
            this.cboLocation.TabIndex = 7;
            // 
            // optAffinityGroup
            // 
            this.optAffinityGroup.AutoSize = true;
            this.optAffinityGroup.Location = new System.Drawing.Point(28, 196);
            this.optAffinityGroup.Name = "optAffinityGroup";
            this.optAffinityGroup.Size = new System.Drawing.Size(118, 18);
            this.optAffinityGroup.TabIndex = 8;
            this.optAffinityGroup.Text = "Affinity Group:";
            this.optAffinityGroup.UseVisualStyleBackColor = true;
            // 
            // cboAffinityGroup
            // 
            this.cboAffinityGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAffinityGroup.FormattingEnabled = true;
            this.cboAffinityGroup.Location = new System.Drawing.Point(160, 194);
            this.cboAffinityGroup.Name = "cboAffinityGroup";
            this.cboAffinityGroup.Size = new System.Drawing.Size(280, 22);
            this.cboAffinityGroup.TabIndex = 9;
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(139, 240);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 29);
            this.cmdOK.TabIndex = 10;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(259, 240);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 29);
            this.cmdCancel.TabIndex = 11;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // WACreateNewServiceForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(472, 285);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cboAffinityGroup);
            this.Controls.Add(this.optAffinityGroup);
            this.Controls.Add(this.cboLocation);
            this.Controls.Add(this.optLocation);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtLabel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtServiceName);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WACreateNewServiceForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.WACreateNewServiceForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        #endregion

        #region Public calls
        /// <summary>
        /// WACreateNewServiceForm constructor
        /// </summary>
        public WACreateNewServiceForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handler for OK button, given by each kind of service
        /// </summary>
        public virtual void OKHandler()
        {
        }

        /// <summary>
        /// Fills the locations and affinity groups of the subscription. An option whose list is
        /// empty is disabled, so a checked option always has a selection.
        /// </summary>
        public virtual void Initialize()
        {
            string locations = null;
            string affinityGroups = null;
            // Both listings are fetched in the same worker handler, so if the location call
            // throws, the affinity group call never runs.
            LoadingState ldState = new LoadingState();
            ldState.WorkerHandler += new EventHandler(delegate(object s, EventArgs a)
            {
                // requestID is shared by both calls and the second overwrites the first; neither
                // value is kept after the handler.
                string requestID = null;
                locations = Global.ServiceContext.LocationService.GetLocations(out requestID);
                affinityGroups = Global.ServiceContext.AffinityGroupService.ListAffinityGroups(out requestID);
            });
            ldState.StartWorker();

            // Locations show their DisplayName as-is, while affinity groups show their Label,
            // which the listing carries in Base64; both keep the Name as the item value.
            FillList(cboLocation, optLocation, locations, "//s:Locations/s:Location", "s:DisplayName", false);
            FillList(cboAffinityGroup, optAffinityGroup, affinityGroups, "//s:AffinityGroups/s:AffinityGroup", "s:Label", true);
        }
        #endregion

        #region Private members
        /// <summary>
        /// Adds one ListItem for each listed node: the shown text from NameNode (Base64 when
        /// NameIsBase64), the value from its Name.
        /// </summary>
        private void FillList(ComboBox List, RadioButton Option, string Xml, string ItemPath, string NameNode, bool NameIsBase64)
        {
            XmlDocument xDoc = new XmlDocument();
            // Setting XmlResolver to null before LoadXml keeps the parser from fetching external
            // DTDs or entities while reading the service response.
            xDoc.XmlResolver = null;
            xDoc.LoadXml(Xml);
            XmlNamespaceManager ns = new XmlNamespaceManager(xDoc.NameTable);
            ns.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");

            List.Items.Clear();
            // Paths are evaluated from the document element with the "s" prefix, and a listing
            // with no matching nodes leaves the combo box empty. Each matched node must have both
            // the NameNode child and a Name child.
            foreach (XmlNode node in xDoc.DocumentElement.SelectNodes(ItemPath, ns))
            {
                string name = node.SelectSingleNode(NameNode, ns).InnerText;
                // Example: an affinity group whose Label text is "QUI=" and Name is "grp1" becomes
                // an item shown as "AB" with value "grp1".
                List.Items.Add(new ListItem
                {
                    Name = NameIsBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(name)) : name,
                    Value = node.SelectSingleNode("s:Name", ns).InnerText
                });
            }

            // The first item is preselected so an enabled list never starts blank. An empty list
            // disables only its radio button; the combo box itself stays enabled.
            if (List.Items.Count > 0)
                List.SelectedIndex = 0;
            else
                Option.Enabled = false;
        }
        #endregion

        #region Events
        private void WACreateNewServiceForm_Load(object sender, EventArgs e)
        {
            try
            {
                // Initialize is virtual, so an override runs here inside the same WAException
                // handler.
                Initialize();
            }
            catch (WAException exp)
            {
                MessageBox.Show(String.Format("Service information cannot be loaded because: {0}", exp.Error), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // cmdOK has no DialogResult, so the form stays open after OK unless OKHandler sets
            // DialogResult or closes it. Cancel and Esc close it through cmdCancel's Cancel
            // result.
            OKHandler();
        }
        #endregion
    }
}
