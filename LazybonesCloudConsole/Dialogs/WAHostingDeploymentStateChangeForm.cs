/*
 * Asks the user to confirm starting or stopping the instances of one deployment of a hosted
 * service, then makes the change. The constructor stores the service name, slot, deployment name
 * and direction, and builds the title and prompt from them. On Yes, the status is sent by name or
 * by slot. The returned request ID goes to a tracking form that is waited on, and the form then
 * closes with an OK result. On No or Esc it closes with Cancel.
 */
using System;
using System.Windows.Forms;
using EasyAzure.Core;

namespace LazybonesCloudConsole.Dialogs
{
    /// <summary>
    /// WAHostingDeploymentStateChangeForm - Form for starting (Running) or stopping (Suspended) a deployment
    /// </summary>
    public class WAHostingDeploymentStateChangeForm : Form
    {
        #region Designer
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;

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
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(31, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(408, 48);
            this.label1.TabIndex = 0;
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(124, 84);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 29);
            this.cmdOK.TabIndex = 1;
            this.cmdOK.Text = "Yes";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(264, 84);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 29);
            this.cmdCancel.TabIndex = 2;
            this.cmdCancel.Text = "No";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // WAHostingDeploymentStateChangeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(468, 128);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WAHostingDeploymentStateChangeForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);

        }

        #endregion
        #endregion

        #region Private fields
        /// <summary>
        /// Filled by the status update call and passed to the tracking form, so the update must run
        /// before tracking starts.
        /// </summary>
        private string _requestID = null;
        private string _hostname = null;
        private string _deploymentSlot = null;
        private string _deploymentName = null;

        /// <summary>
        /// True starts the deployment (Running), false stops it (Suspended)
        /// </summary>
        private bool _start = false;
        #endregion

        #region Public calls
        /// <summary>
        /// WAHostingDeploymentStateChangeForm constructor. A null or empty DeploymentName means the
        /// deployment is addressed by slot.
        /// </summary>
        public WAHostingDeploymentStateChangeForm(string HostedServiceName, string DeploymentSlot, string DeploymentName, bool Start)
        {
            InitializeComponent();
            _hostname = HostedServiceName;
            _deploymentSlot = DeploymentSlot;
            _deploymentName = DeploymentName;
            _start = Start;

            // Title and prompt are set after InitializeComponent so they replace the designer's
            // empty label text.
            this.Text = _start ? "Start Instance" : "Stop Instance";
            this.label1.Text = String.Format("Are you sure to {0} the instances of the selected deployment of \"{1}\"? If yes, please click \"YES\" and wait for it to complete.", _start ? "start" : "stop", _hostname);
        }
        #endregion

        #region Events
        /// <summary>
        /// Event Handler for OK button
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Only two statuses are sent: true maps to "Running" and false to "Suspended", and the
            // same word appears in the completion message.
            string status = _start ? "Running" : "Suspended";
            try
            {
                // A null or empty deployment name selects the slot-based call with
                // _deploymentSlot; any other name selects the name-based call.
                if (String.IsNullOrEmpty(_deploymentName))
                    Global.ServiceContext.HostingService.UpdateDeploymentStatusBySlot(_hostname, _deploymentSlot, status, out _requestID);
                else
                    Global.ServiceContext.HostingService.UpdateDeploymentStatusByName(_hostname, _deploymentName, status, out _requestID);

                // The using block disposes the tracking form once ShowAndWait returns, and the
                // success message follows only after that wait.
                using (WATrackingStateForm wfrm = new WATrackingStateForm(_requestID))
                {
                    wfrm.ShowAndWait();
                }
                MessageBox.Show(String.Format("Deployment is {0} now.", status), "Completed", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // OK is set only on this success path, since cmdOK has no DialogResult of its own.
                this.DialogResult = DialogResult.OK;
                Close();
            }
            catch (WAException exp)
            {
                // The catch covers both the update and the tracking wait. The dialog stays open
                // after the error, so the user can press Yes again or No.
                MessageBox.Show(String.Format("Deployment state cannot be changed because: {0}", exp.Error), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
    }
}
