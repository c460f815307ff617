/*
 * Asks for confirmation, then removes one hosted service deployment in two remote steps: it
 * suspends the deployment and then deletes it. The work runs on a BackgroundWorker so the dialog
 * keeps repainting. The constructor fixes the target, and an empty deployment name makes both
 * steps address the slot instead of the name. cmdOK_Click starts the worker. DoWork reports 0 and
 * 50 to switch the progress label, polls each operation until its status leaves InProgress, and
 * throws on Failed. RunWorkerCompleted closes with OK on success, or shows the error and
 * re-enables the buttons.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using LazybonesCloudConsole.Dialogs;
using EasyAzure.Core;
using EasyAzure.WindowsAzure;

namespace LazybonesCloudConsole.Dialogs
{
    /// <summary>
    /// WAHostingDeleteDeploymentForm - Form for suspending and deleting a hosted service deployment
    /// </summary>
    public class WAHostingDeleteDeploymentForm : Form
    {
        #region Designer
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panelProgress;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        private System.ComponentModel.BackgroundWorker bwDeploymentDeletion;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label labelProgress;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components only holds container-owned parts, so it can be null when nothing was
            // added.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WAHostingDeleteDeploymentForm));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panelProgress = new System.Windows.Forms.Panel();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.bwDeploymentDeletion = new System.ComponentModel.BackgroundWorker();
            this.labelProgress = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panelProgress.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(31, 23);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(48, 48);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(87, 32);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(408, 32);
            this.label1.TabIndex = 1;
            this.label1.Text = "Are you sure to delete selected application deployment? if yes, please click " +
                "\"YES\" and wait for deletion completed.";
            // 
            // panelProgress
            // 
            this.panelProgress.Controls.Add(this.progressBar1);
            this.panelProgress.Controls.Add(this.labelProgress);
            this.panelProgress.Location = new System.Drawing.Point(31, 87);
            this.panelProgress.Name = "panelProgress";
            this.panelProgress.Size = new System.Drawing.Size(464, 84);
            this.panelProgress.TabIndex = 2;
            this.panelProgress.Visible = false;
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(149, 189);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 29);
            this.cmdOK.TabIndex = 3;
            this.cmdOK.Text = "Yes";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(301, 189);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 29);
            this.cmdCancel.TabIndex = 4;
            this.cmdCancel.Text = "No";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // bwDeploymentDeletion
            // 
            this.bwDeploymentDeletion.WorkerReportsProgress = true;
            this.bwDeploymentDeletion.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwDeploymentDeletion_DoWork);
            this.bwDeploymentDeletion.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bwDeploymentDeletion_ProgressChanged);
            this.bwDeploymentDeletion.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwDeploymentDeletion_RunWorkerCompleted);
            // 
            // labelProgress
            // 
            this.labelProgress.Location = new System.Drawing.Point(15, 14);
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.Size = new System.Drawing.Size(434, 17);
            this.labelProgress.TabIndex = 0;
            this.labelProgress.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(93, 46);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(282, 23);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 1;
            // 
            // WAHostingDeleteDeploymentForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(526, 230);
            this.ControlBox = false;
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.panelProgress);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.Name = "WAHostingDeleteDeploymentForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Delete Deployment";
            this.Load += new System.EventHandler(this.WAHostingDeleteDeploymentForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panelProgress.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
#endregion
        #region Private fields
        /// <summary>
        /// RequestID for task
        /// </summary>
        private string _requestID = null;

        /// <summary>
        ///  Hosted service name
        /// </summary>
        private string _hostname = null;
        
        /// <summary>
        /// Deployment slot (production, staging)
        /// </summary>
        private string _deploymentSlot = null;

        /// <summary>
        /// Deployment name
        /// </summary>
        private string _deploymentName = null;
        #endregion

        #region Public calls
        /// <summary>
        /// WAHostingDeleteDeploymentForm constructor
        /// </summary>
        public WAHostingDeleteDeploymentForm(string HostedServiceName,string DeploymentSlot,string DeploymentName)
        {
            // The three identifiers are only stored here and are read later by DoWork on the
            // worker thread.
            InitializeComponent();
            // A null or empty DeploymentName is allowed and switches both operations to slot
            // addressing.
            _deploymentName = DeploymentName;
            _deploymentSlot = DeploymentSlot;
            _hostname = HostedServiceName;
        }

        /// <summary>
        /// Event Handler for Load
        /// </summary>
        private void WAHostingDeleteDeploymentForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Event Handler for Cancel button
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // cmdCancel also carries DialogResult.Cancel, so the caller sees Cancel.
            Close();
        }

        /// <summary>
        /// Event Handler for OK button
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Disabling both buttons stops a second RunWorkerAsync while the worker is busy, which
            // BackgroundWorker rejects with InvalidOperationException. With ControlBox off, the
            // dialog also cannot be closed mid-operation.
            cmdOK.Enabled = cmdCancel.Enabled = false;
            panelProgress.Visible = true;
            bwDeploymentDeletion.RunWorkerAsync();
        }

        /// <summary>
        /// Event Handler for progress chanaged
        /// </summary>
        private void bwDeploymentDeletion_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Only 0 and 50 are handled, matching the two ReportProgress calls in DoWork. Update
            // forces the label to repaint at once.
            if (e.ProgressPercentage == 0)
            {
                labelProgress.Text = "Suspending deployment before deletion...";
                labelProgress.Update();
            }
            else if (e.ProgressPercentage == 50)
            {
                labelProgress.Text = "Deleting deployment...";
                labelProgress.Update();
            }
        }

        /// <summary>
        /// Event Handler for Job DoWork
        /// </summary>
        private void bwDeploymentDeletion_DoWork(object sender, DoWorkEventArgs e)
        {
            // Set progress to 0%
            bwDeploymentDeletion.ReportProgress(0);

            // Example: name "" with slot "Staging" makes both the suspend and the delete go
            // through the BySlot calls for "Staging".
            Boolean slotDeletion = false;
            if(String.IsNullOrEmpty(_deploymentName))
                slotDeletion = true;

            // First suspend deployment
            if(slotDeletion)
                Global.ServiceContext.HostingService.UpdateDeploymentStatusBySlot(_hostname, _deploymentSlot, "Suspended", out _requestID);
            else
                Global.ServiceContext.HostingService.UpdateDeploymentStatusByName(_hostname, _deploymentName, "Suspended", out _requestID);

            // Monitor the tsak until complee
            XmlDocument xDoc = new XmlDocument();
            // A null resolver keeps LoadXml from fetching any external DTD or entity named in the
            // response.
            xDoc.XmlResolver = null;
            XmlNamespaceManager ns = null;

            while (true)
            {
                string requestID = null;
                string trackDoc = null;

                // The poll always uses _requestID from the latest service call; the request ID
                // returned by the status call itself is discarded.
                trackDoc = Global.ServiceContext.TrackingStateService.GetOperationStatus(_requestID, out requestID);
                xDoc.LoadXml(trackDoc);
                ns = new XmlNamespaceManager(xDoc.NameTable);
                ns.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");

                // Any status other than InProgress ends the wait. A missing Status node makes
                // InnerText throw, and BackgroundWorker then hands that exception to
                // RunWorkerCompleted as e.Error.
                if (xDoc.DocumentElement.SelectSingleNode("//s:Operation/s:Status", ns).InnerText != "InProgress")
                    break;
                else
                    System.Threading.Thread.Sleep(2500);
            }

            // Only Failed is treated as an error; every other final status lets the delete step go
            // ahead.
            if (xDoc.DocumentElement.SelectSingleNode("//s:Operation/s:Status", ns).InnerText == "Failed")
            {
                // Throwing here ends DoWork before the delete is sent. The exception reaches
                // RunWorkerCompleted as e.Error, whose Message is shown to the user.
                throw new WAException(0,
                    xDoc.DocumentElement.SelectSingleNode("//s:Operation/s:Error/s:Code", ns).InnerText,
                    xDoc.DocumentElement.SelectSingleNode("//s:Operation/s:Error/s:Message", ns).InnerText);
            }

            // Set progress to 50% 
            bwDeploymentDeletion.ReportProgress(50);

            // The same slot-or-name choice as the suspend step is used, so both calls address the
            // same deployment.
            if(slotDeletion)
                Global.ServiceContext.HostingService.DeleteDeploymentBySlot(_hostname, _deploymentSlot, out _requestID);
            else
                Global.ServiceContext.HostingService.DeleteDeploymentByName(_hostname, _deploymentName, out _requestID);

            // This loop polls the delete request with the same rules as the suspend loop above.
            while (true)
            {
                string requestID = null;
                string trackDoc = null;

                trackDoc = Global.ServiceContext.TrackingStateService.GetOperationStatus(_requestID, out requestID);
                xDoc.LoadXml(trackDoc);
                ns = new XmlNamespaceManager(xDoc.NameTable);
                ns.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");

                if (xDoc.DocumentElement.SelectSingleNode("//s:Operation/s:Status", ns).InnerText != "InProgress")
                    break;
                else
                    System.Threading.Thread.Sleep(2500);
            }

            if (xDoc.DocumentElement.SelectSingleNode("//s:Operation/s:Status", ns).InnerText == "Failed")
            {
                throw new WAException(0,
                    xDoc.DocumentElement.SelectSingleNode("//s:Operation/s:Error/s:Code", ns).InnerText,
                    xDoc.DocumentElement.SelectSingleNode("//s:Operation/s:Error/s:Message", ns).InnerText);
            }

            // Reached only when neither operation reported Failed; RunWorkerCompleted reads this
            // flag.
            e.Result = true;
        }

        /// <summary>
        /// Event Handler for Job completed
        /// </summary>
        private void bwDeploymentDeletion_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // e.Error holds any exception thrown in DoWork, including the WAException for a Failed
            // status.
            if (e.Error == null)
            {
                if (Convert.ToBoolean(e.Result))
                {
                    MessageBox.Show("Deployment deletion is completed successfully.", "Completed", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.DialogResult = DialogResult.OK;
                    // Closing here returns DialogResult.OK to the caller.
                    Close();
                }
                else
                {
                    MessageBox.Show("Deployment deletion can't completed.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    cmdOK.Enabled = cmdCancel.Enabled = true;
                }
            }
            else
            {
                MessageBox.Show(String.Format("Deployment can't completed because: {0}", e.Error.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Re-enabling and hiding the panel lets the user retry with Yes, or leave with No.
                cmdOK.Enabled = cmdCancel.Enabled = true;
                panelProgress.Visible = false;
            }
        }
        #endregion
    }
}
