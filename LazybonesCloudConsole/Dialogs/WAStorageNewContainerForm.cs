/*
 * Collects a container name and asks the WAStorageUtility passed to the constructor to create a
 * BLOB container with that name. Pressing OK rejects an empty name by showing an ErrorProvider
 * icon. On success it sets DialogResult.OK and closes; on WAException it shows the error and stays
 * open so the user can retry. Cancel closes with DialogResult.Cancel through the button's own
 * DialogResult. Input is capped at 63 characters by the text box.
 */
using System;
using System.Windows.Forms;
using EasyAzure.Core;
using EasyAzure.WindowsAzure;

namespace LazybonesCloudConsole.Dialogs
{
    /// <summary>
    /// WAStorageNewContainerForm - Form for creating a BLOB container in the opened storage account
    /// </summary>
    public class WAStorageNewContainerForm : Form
    {
        #region Designer
        /// <summary>
        /// InitializeComponent assigns a Container here that owns the ErrorProvider, so Dispose
        /// releases the ErrorProvider through it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtContainerName;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        /// <summary>
        /// Shows the blinking error icon beside the name box when the name is empty.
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
            this.txtContainerName = new System.Windows.Forms.TextBox();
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
            this.label1.Size = new System.Drawing.Size(112, 14);
            this.label1.TabIndex = 0;
            this.label1.Text = "Container Name:";
            // 
            // txtContainerName
            // 
            this.txtContainerName.Location = new System.Drawing.Point(150, 24);
            this.txtContainerName.MaxLength = 63;
            this.txtContainerName.Name = "txtContainerName";
            this.txtContainerName.Size = new System.Drawing.Size(250, 22);
            this.txtContainerName.TabIndex = 1;
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(124, 70);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 29);
            this.cmdOK.TabIndex = 2;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(244, 70);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 29);
            this.cmdCancel.TabIndex = 3;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // errRequiredFieldValidator
            // 
            this.errRequiredFieldValidator.ContainerControl = this;
            // 
            // WAStorageNewContainerForm
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(442, 115);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.txtContainerName);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WAStorageNewContainerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "New BLOB Container";
            ((System.ComponentModel.ISupportInitialize)(this.errRequiredFieldValidator)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        #endregion

        #region Private fields
        /// <summary>
        /// Storage utility of the account opened on the Storage tab
        /// </summary>
        private WAStorageUtility _storageUtility = null;
        #endregion

        #region Public calls
        /// <summary>
        /// WAStorageNewContainerForm constructor
        /// </summary>
        public WAStorageNewContainerForm(WAStorageUtility StorageUtility)
        {
            InitializeComponent();
            // The utility is stored without a null check; the OK handler calls into it directly.
            _storageUtility = StorageUtility;
        }
        #endregion

        #region Events
        /// <summary>
        /// Event Handler for OK button
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Only null or empty text is rejected; a name made only of spaces is passed to the
            // service as it is.
            if (string.IsNullOrEmpty(txtContainerName.Text))
            {
                errRequiredFieldValidator.SetError(txtContainerName, "Container Name is required.");
                // Returning without setting DialogResult keeps the dialog open so the name can be
                // corrected.
                return;
            }

            try
            {
                // If this throws WAException, the next two lines are skipped and the dialog stays
                // open.
                _storageUtility.CreateBlobContainer(txtContainerName.Text);
                // cmdOK has no DialogResult of its own, so this assignment is what lets the caller
                // of ShowDialog see OK.
                this.DialogResult = DialogResult.OK;
                Close();
            }
            catch (WAException wae)
            {
                // After the message the dialog is still open with the typed name, so the user can
                // edit it and retry.
                MessageBox.Show("BLOB container cannot be created because: " + wae.Error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
    }
}
