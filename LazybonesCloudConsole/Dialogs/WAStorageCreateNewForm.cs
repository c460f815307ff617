/*
 * Collects a name, label, description and either a location or an affinity group through the
 * inherited create-service form, then asks StorageService to create a storage account from them.
 * OKHandler sends the request and waits on a tracking dialog for the returned request ID, then
 * closes with OK. A WAException leaves the dialog open with the reason shown.
 */
using System;
using System.Windows.Forms;
using EasyAzure.Core;
using EasyAzure.WindowsAzure;
using EasyAzure.SqlAzure;
using Microsoft.WindowsAzure.StorageClient;

namespace LazybonesCloudConsole.Dialogs
{
    /// <summary>
    /// WAStorageCreateNewForm - Windows Azure Storage Creation Form
    /// </summary>
    public class WAStorageCreateNewForm : WACreateNewServiceForm
    {
        #region Prviate members
        /// <summary>
        /// Private field for request ID
        /// </summary>
        private string _requestID = null;
        #endregion

        #region Public calls
        /// <summary>
        /// WAStorageCreateNewForm constructor
        /// </summary>
        public WAStorageCreateNewForm()
        {
            this.Text = "Create New Storage Account";
        }

        /// <summary>
        /// Handler for OK button
        /// </summary>
        public override void OKHandler()
        {
            try
            {
                // Only the checked option's value is sent and the other is null. The checked combo
                // must have a selection, because the as-cast yields null there and reading Value
                // from null throws.
                Global.ServiceContext.StorageService.CreateAccount(this.txtServiceName.Text, this.txtLabel.Text, this.txtDescription.Text, this.optLocation.Checked ? ((cboLocation.SelectedItem as ListItem).Value) : null, this.optAffinityGroup.Checked ? ((cboAffinityGroup.SelectedItem as ListItem).Value) : null, out _requestID);

                // ShowAndWait blocks on the operation named by _requestID before the result is
                // reported.
                using(WATrackingStateForm wfrm = new WATrackingStateForm(_requestID))
                {
                    wfrm.ShowAndWait();
                }
                MessageBox.Show("Storage account already created successfully.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.DialogResult = DialogResult.OK;
                Close();
            }
            catch (WAException exp)
            {
                // The dialog is not closed, so the user can correct the input and press OK again.
                MessageBox.Show(String.Format("Storage account cannot be created because: {0}", exp.Error), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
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
