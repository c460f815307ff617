using System;
using System.Windows.Forms;
using EasyAzure.Core;
using EasyAzure.WindowsAzure;
using EasyAzure.SqlAzure;
using Microsoft.WindowsAzure.StorageClient;

namespace LazybonesCloudConsole.Dialogs
{
    /// <summary>
    /// WAHostingCreateNewForm - Windows Azure Hosted Service Creation Form
    /// </summary>
    public class WAHostingCreateNewForm : WACreateNewServiceForm
    {
        #region Prviate members
        /// <summary>
        /// Private field for request ID
        /// </summary>
        private string _requestID = null;
        #endregion

        #region Public calls
        /// <summary>
        /// WAHostingCreateNewForm constructor
        /// </summary>
        public WAHostingCreateNewForm()
        {
            this.Text = "Create New Hosting (Compute) Service";
        }

        /// <summary>
        /// Handler for OK button
        /// </summary>
        public override void OKHandler()
        {
            try
            {
                // txtServiceName supplies the hosted service name here. Exactly one of location
                // and affinity group is sent, and the checked option's combo box must have a
                // selection.
                Global.ServiceContext.HostingService.CreateHost(this.txtServiceName.Text, this.txtLabel.Text, this.txtDescription.Text, this.optLocation.Checked ? ((cboLocation.SelectedItem as ListItem).Value) : null, this.optAffinityGroup.Checked ? ((cboAffinityGroup.SelectedItem as ListItem).Value) : null, out _requestID);

                // The tracking form needs the request ID that CreateHost wrote, so it must come
                // after that call.
                using (WATrackingStateForm wfrm = new WATrackingStateForm(_requestID))
                {
                    wfrm.ShowAndWait();
                }
                MessageBox.Show("Hosted Service is already created successfully.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // OK tells the caller the service exists. On a WAException the form stays open so
                // the input can be corrected.
                this.DialogResult = DialogResult.OK;
                Close();
            }
            catch (WAException exp)
            {
                MessageBox.Show(String.Format("Hosted Service cannot be created because: {0}", exp.Error), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Initialize form
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }
        #endregion
    }
}
