/*
 * Lets the user enter a subscription name and ID and appends them to Subscriptions.xml in the
 * current directory. OK trims and checks both fields, then AddSubscription loads or creates the
 * XML document, adds one subscription element and saves the whole file. File, access and XML
 * errors are reported and keep the form open; success closes it with DialogResult.OK.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace LazybonesCloudConsole.Dialogs
{
    /// <summary>
    /// WAAddNewSubscriptionForm - Form for adding a subscription name and ID to Subscriptions.xml
    /// </summary>
    public class WAAddNewSubscriptionForm : Form
    {
        #region Designer
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtSubscriptionName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtSubscriptionID;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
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
            this.txtSubscriptionName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtSubscriptionID = new System.Windows.Forms.TextBox();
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
            this.label1.Size = new System.Drawing.Size(130, 14);
            this.label1.TabIndex = 0;
            this.label1.Text = "Subscription Name:";
            // 
            // txtSubscriptionName
            // 
            this.txtSubscriptionName.Location = new System.Drawing.Point(165, 24);
            this.txtSubscriptionName.Name = "txtSubscriptionName";
            this.txtSubscriptionName.Size = new System.Drawing.Size(300, 22);
            this.txtSubscriptionName.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(28, 59);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(108, 14);
            this.label2.TabIndex = 2;
            this.label2.Text = "Subscription ID:";
            // 
            // txtSubscriptionID
            // 
            this.txtSubscriptionID.Location = new System.Drawing.Point(165, 56);
            this.txtSubscriptionID.Name = "txtSubscriptionID";
            this.txtSubscriptionID.Size = new System.Drawing.Size(300, 22);
            this.txtSubscriptionID.TabIndex = 3;
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(150, 102);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 29);
            this.cmdOK.TabIndex = 4;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(280, 102);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 29);
            this.cmdCancel.TabIndex = 5;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // errRequiredFieldValidator
            // 
            this.errRequiredFieldValidator.ContainerControl = this;
            // 
            // WAAddNewSubscriptionForm
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(505, 147);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.txtSubscriptionID);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtSubscriptionName);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WAAddNewSubscriptionForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Add New Subscription";
            ((System.ComponentModel.ISupportInitialize)(this.errRequiredFieldValidator)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        #endregion

        #region Public calls
        /// <summary>
        /// WAAddNewSubscriptionForm constructor
        /// </summary>
        public WAAddNewSubscriptionForm()
        {
            InitializeComponent();
        }
        #endregion

        #region Events
        /// <summary>
        /// Event Handler for OK button
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Removes every mark left by an earlier click.
            errRequiredFieldValidator.Clear();

            // Trimmed values are what get stored, and text of only spaces is treated as missing.
            string name = txtSubscriptionName.Text.Trim();
            string id = txtSubscriptionID.Text.Trim();
            // Stops at the first missing field, so at most one field is marked per click.
            if (string.IsNullOrEmpty(name))
            {
                errRequiredFieldValidator.SetError(txtSubscriptionName, "Subscription Name is required.");
                return;
            }
            if (string.IsNullOrEmpty(id))
            {
                errRequiredFieldValidator.SetError(txtSubscriptionID, "Subscription ID is required.");
                return;
            }

            try
            {
                AddSubscription(name, id);
                this.DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // Only file, access and XML parse errors are reported; any other exception is
                // rethrown with its original stack trace.
                if (!(ex is IOException || ex is UnauthorizedAccessException || ex is XmlException))
                    throw;
                MessageBox.Show("Subscription cannot be added because: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Appends a subscription element to Subscriptions.xml, creating the file when it is absent
        /// </summary>
        private void AddSubscription(string Name, string ID)
        {
            // Same path as ConsoleMainForm.LoadSubscriptions reads.
            string fileName = Environment.CurrentDirectory + "\\Subscriptions.xml";

            // External resources are not resolved when the existing file is loaded.
            XmlDocument xmlsubscriptions = new XmlDocument();
            xmlsubscriptions.XmlResolver = null;
            // A missing file starts from an empty root, so the first save creates the file with
            // one entry.
            if (File.Exists(fileName))
                xmlsubscriptions.Load(fileName);
            else
                xmlsubscriptions.LoadXml("<subscriptions></subscriptions>");

            // No duplicate check is made: adding the same name and ID twice yields two elements.
            XmlElement subscription = xmlsubscriptions.CreateElement("subscription");
            subscription.SetAttribute("name", Name);
            subscription.SetAttribute("id", ID);
            // Appends to whatever the root element is, after any existing entries.
            xmlsubscriptions.DocumentElement.AppendChild(subscription);
            // Rewrites the whole file; a failure here surfaces as an IOException or
            // UnauthorizedAccessException in cmdOK_Click.
            xmlsubscriptions.Save(fileName);
        }
        #endregion
    }
}
