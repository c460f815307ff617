/*
 * Lists the firewall rules of one SQL Azure server and lets the user add or delete rules,
 * reloading the list after each change. LoadFirewallRules fetches the rules XML through a
 * LoadingState worker, fills the three-column list and sizes each column to its widest text. A
 * delete runs on a LoadingState worker that records the outcome in _deleteFailed and
 * _deletedFailedReason, which the click handler reads once StartWorker returns. Adding is done in
 * SqlAzureAddFirewallRuleForm, and the list is reloaded only when that form returns OK.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.WindowsAzure.StorageClient;
using EasyAzure.Core;
using EasyAzure.SqlAzure;
using EasyAzure.WindowsAzure;
using LazybonesCloudConsole.Dialogs;


namespace LazybonesCloudConsole.TypeEditors
{
    /// <summary>
    /// SqlAzureServerFirewallEditor type editor
    /// </summary>
    public class SqlAzureServerFirewallEditor : Form
    {
        private PictureBox pictureBox1;
        private Label label3;
        private Label label2;
        private ListView lvFirewallRules;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private Button cmdOK;
        private Button cmdDeleteRule;
        private Button cmdAddRule;
        #region designer
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlAzureServerFirewallEditor));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lvFirewallRules = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdDeleteRule = new System.Windows.Forms.Button();
            this.cmdAddRule = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(36, 25);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(48, 48);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(105, 25);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(448, 62);
            this.label3.TabIndex = 11;
            this.label3.Text = resources.GetString("label3.Text");
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(33, 111);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(98, 14);
            this.label2.TabIndex = 12;
            this.label2.Text = "Firewall Rules:";
            // 
            // lvFirewallRules
            // 
            this.lvFirewallRules.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.lvFirewallRules.FullRowSelect = true;
            this.lvFirewallRules.GridLines = true;
            this.lvFirewallRules.Location = new System.Drawing.Point(36, 137);
            this.lvFirewallRules.MultiSelect = false;
            this.lvFirewallRules.Name = "lvFirewallRules";
            this.lvFirewallRules.Size = new System.Drawing.Size(517, 201);
            this.lvFirewallRules.TabIndex = 13;
            this.lvFirewallRules.UseCompatibleStateImageBehavior = false;
            this.lvFirewallRules.View = System.Windows.Forms.View.Details;
            this.lvFirewallRules.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lvFirewallRules_ItemSelectionChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Name";
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Start IP address";
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "End IP Address";
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(461, 403);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(92, 31);
            this.cmdOK.TabIndex = 14;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdDeleteRule
            // 
            this.cmdDeleteRule.Location = new System.Drawing.Point(461, 344);
            this.cmdDeleteRule.Name = "cmdDeleteRule";
            this.cmdDeleteRule.Size = new System.Drawing.Size(92, 31);
            this.cmdDeleteRule.TabIndex = 15;
            this.cmdDeleteRule.Text = "Delete...";
            this.cmdDeleteRule.UseVisualStyleBackColor = true;
            this.cmdDeleteRule.Click += new System.EventHandler(this.cmdDeleteRule_Click);
            // 
            // cmdAddRule
            // 
            this.cmdAddRule.Location = new System.Drawing.Point(36, 344);
            this.cmdAddRule.Name = "cmdAddRule";
            this.cmdAddRule.Size = new System.Drawing.Size(92, 31);
            this.cmdAddRule.TabIndex = 17;
            this.cmdAddRule.Text = "Add...";
            this.cmdAddRule.UseVisualStyleBackColor = true;
            this.cmdAddRule.Click += new System.EventHandler(this.cmdAddRule_Click);
            // 
            // SqlAzureServerFirewallTypeEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(599, 446);
            this.Controls.Add(this.cmdAddRule);
            this.Controls.Add(this.cmdDeleteRule);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.lvFirewallRules);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.pictureBox1);
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SqlAzureServerFirewallTypeEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SQL Azure Server Firewall";
            this.Load += new System.EventHandler(this.SqlAzureServerFirewallEditor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion

        #region Private fields
        /// <summary>
        /// SQL Azure Server Firewall string in XML format
        /// </summary>
        private string _sqlazureFirewallRules = null;

        /// <summary>
        /// Current SQL Azure Server Name
        /// </summary>
        private string _sqlazureServerName = null;

        /// <summary>
        /// Each service call overwrites this request ID; nothing in this class reads it back.
        /// </summary>
        private string _requestID= null;
        #endregion

        #region Private members
        /// <summary>
        /// The delete worker sets these two fields, and cmdDeleteRule_Click reads them and resets
        /// them after StartWorker returns.
        /// </summary>
        private Boolean _deleteFailed = false;
        private string _deletedFailedReason = null;
        #endregion

        #region Public calls

        /// <summary>
        /// SqlAzureServerFirewallEditor constructor
        /// </summary>
        public SqlAzureServerFirewallEditor(string ServerName)
        {
            InitializeComponent();
            _sqlazureServerName = ServerName;
        }
        #endregion

        #region Button events
        /// <summary>
        /// Event handler for OK button
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Event handler for ListView selected changed event
        /// </summary>
        private void lvFirewallRules_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Delete stays enabled only while a row is selected, which cmdDeleteRule_Click relies
            // on when it reads SelectedItems[0].
            this.cmdDeleteRule.Enabled = (this.lvFirewallRules.SelectedItems.Count > 0);
        }

        private void SqlAzureServerFirewallEditor_Load(object sender, EventArgs e)
        {
            // Skipping the load in the designer avoids calling the remote service there.
            if (this.DesignMode)
                return;          
            LoadFirewallRules();
        }

        /// <summary>
        /// Event handler for Delete rule button
        /// </summary>
        private void cmdDeleteRule_Click(object sender, EventArgs e)
        {
            // The rule is identified by the row's first column, the Name text set in
            // LoadFirewallRules.
            string ruleToDelete = this.lvFirewallRules.SelectedItems[0].Text;
            LoadingState ldState = new LoadingState("Please wait", "Deleting SQL Azure Server Firewall Rule", "Please wait while system is deleting SQL Azure Server's firewall rule.");
            ldState.WorkerHandler += new EventHandler(delegate(object s, EventArgs a)
                {
                    try
                    {
                        // Both catch blocks turn any exception into a reason string, so nothing
                        // propagates out of the worker handler.
                        Global.ServiceContext.SQLAzureService.DeleteFirewallRule(_sqlazureServerName, ruleToDelete, out _requestID);
                        // Success clears both fields, so a failure left from an earlier attempt is
                        // not reported again.
                        _deletedFailedReason = null;
                        _deleteFailed = false;
                    }
                    catch(WAException exp)
                    {
                        _deleteFailed = true;
                        _deletedFailedReason = exp.Error;
                    }
                    catch(Exception exp)
                    {
                        _deleteFailed = true;
                        _deletedFailedReason = exp.Message;
                    }
                }
            );
            ldState.StartWorker();

            // The list is reloaded only after a successful delete, so a failed attempt leaves it
            // as shown.
            if (!_deleteFailed)
            {
                MessageBox.Show("Firewall rule is deleted successfully.", "Completed", MessageBoxButtons.OK, MessageBoxIcon.Information);
                LoadFirewallRules();
            }
            else
            {
                // Both fields are reset after the failure is read, so the next delete starts from
                // a clean state.
                _deleteFailed = false;
                MessageBox.Show("Firewall rule is failed: " + _deletedFailedReason, "Completed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                _deletedFailedReason = null;
            }
        }

        /// <summary>
        /// Event handler for Add rule button
        /// </summary>
        private void cmdAddRule_Click(object sender, EventArgs e)
        {
            using(SqlAzureAddFirewallRuleForm ruleFrm = new SqlAzureAddFirewallRuleForm(_sqlazureServerName))
            {
                // A cancelled add dialog triggers no reload.
                if(ruleFrm.ShowDialog() == DialogResult.OK)
                {
                    LoadFirewallRules();
                }
            }
        }

        /// <summary>
        /// Load the firewall rule inications
        /// </summary>
        private void LoadFirewallRules()
        {
            LoadingState ldState = new LoadingState();

            ldState.WorkerHandler += new EventHandler(delegate(object s, EventArgs a)
            {
                // The handler runs on the LoadingState worker, and the XML it stores is parsed
                // after StartWorker returns.
                _sqlazureFirewallRules = Global.ServiceContext.SQLAzureService.ListFirewallRules(this._sqlazureServerName,out _requestID);
            });

            ldState.StartWorker();

            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            XmlNamespaceManager ns = null;

            // The response is written as UTF-8 to a new temp file, parsed from there and the file
            // deleted.
            // GetByteCount equals the length of the GetBytes array. A null response makes GetBytes
            // throw.
            FileInfo fi = new FileInfo(Path.GetTempFileName());
            // Path.GetTempFileName creates an empty file, and OpenWrite writes from its start.
            FileStream stream = fi.OpenWrite();
            stream.Write(Encoding.UTF8.GetBytes(_sqlazureFirewallRules), 0, Encoding.UTF8.GetByteCount(_sqlazureFirewallRules));
            stream.Close();
            
            // The file was written without a byte order mark, and XmlDocument reads it as UTF-8.
            xDoc.Load(fi.FullName);
            fi.Delete();
            ns = new XmlNamespaceManager(xDoc.NameTable);
            ns.AddNamespace("s", "http://schemas.microsoft.com/sqlazure/2010/12/");

            // Only FirewallRule elements under FirewallRules in this namespace are listed; any
            // other shape yields no rows.
            XmlNodeList firewallRules = xDoc.DocumentElement.SelectNodes("//s:FirewallRules/s:FirewallRule",ns);

            // The list is cleared before it is refilled, so a reload after an add or delete never
            // duplicates rows.
            lvFirewallRules.Items.Clear();
            // Each width starts at its header text width, so a column is never narrower than its
            // header, even with no rules.
            int nameSubItemMaxWidth = 0;
            int startIpSubItemMaxWidth = 0;
            int endIpSubItemMaxWidth = 0;

            if (firewallRules != null)
            {
                using (Graphics g = lvFirewallRules.CreateGraphics())
                {
                    nameSubItemMaxWidth = g.MeasureString(lvFirewallRules.Columns[0].Text, this.Font).ToSize().Width;
                    startIpSubItemMaxWidth = g.MeasureString(lvFirewallRules.Columns[1].Text, this.Font).ToSize().Width;
                    endIpSubItemMaxWidth = g.MeasureString(lvFirewallRules.Columns[2].Text, this.Font).ToSize().Width;

                    foreach (XmlNode firewallRule in firewallRules)
                    {
                        // Every rule must have Name, StartIpAddress and EndIpAddress children, or
                        // SelectSingleNode returns null and InnerText throws.
                        ListViewItem listItem = new ListViewItem(firewallRule.SelectSingleNode("s:Name", ns).InnerText);

                        listItem.SubItems.Add(firewallRule.SelectSingleNode("s:StartIpAddress", ns).InnerText);
                        listItem.SubItems.Add(firewallRule.SelectSingleNode("s:EndIpAddress", ns).InnerText);

                        int newNameSubItemMaxWidth = g.MeasureString(listItem.Text, this.Font).ToSize().Width;
                        int newStartIpSubItemMaxWidth = g.MeasureString(listItem.SubItems[1].Text, this.Font).ToSize().Width;
                        int newEndIpSubItemMaxWidth = g.MeasureString(listItem.SubItems[2].Text, this.Font).ToSize().Width;

                        // Each width keeps a running maximum over the header and all rows.
                        nameSubItemMaxWidth = ((newNameSubItemMaxWidth > nameSubItemMaxWidth) ? newNameSubItemMaxWidth : nameSubItemMaxWidth);
                        startIpSubItemMaxWidth = ((newStartIpSubItemMaxWidth > startIpSubItemMaxWidth) ? newStartIpSubItemMaxWidth : startIpSubItemMaxWidth);
                        endIpSubItemMaxWidth = ((newEndIpSubItemMaxWidth > endIpSubItemMaxWidth) ? newEndIpSubItemMaxWidth : endIpSubItemMaxWidth);
          
                        lvFirewallRules.Items.Add(listItem);
                    }

                    // Each column gets its widest text plus 10 pixels. For example, a header of 40
                    // and a longest name of 95 give a Name column 105 wide.
                    lvFirewallRules.Columns[0].Width = nameSubItemMaxWidth + 10;
                    lvFirewallRules.Columns[1].Width = startIpSubItemMaxWidth + 10;
                    lvFirewallRules.Columns[2].Width = endIpSubItemMaxWidth + 10;   
                }
            }
            // After a reload no row is selected, so Delete starts disabled until the user picks a
            // row.
            this.cmdDeleteRule.Enabled = false;

            ns = null;
            xDoc = null;
        }
        #endregion
    }
}
