/*
 * Edits the label and description of an existing storage account by reusing the create-service
 * form, with the name and placement controls locked. Initialize fetches the account's properties
 * XML through a LoadingState worker and fills the label, the description and the location or
 * affinity group selection from it. OKHandler sends only the service name, label and description
 * to UpdateAccount. A WAException on update leaves the dialog open with the reason shown.
 */
using System;
using System.Data;
using System.Xml;
using System.Text;
using System.Windows.Forms;
using EasyAzure.Core;
using EasyAzure.WindowsAzure;
using EasyAzure.SqlAzure;
using Microsoft.WindowsAzure.StorageClient;

namespace LazybonesCloudConsole.Dialogs
{
    /// <summary>
    /// WAStorageUpdateForm - Windows Azure Storage Update Form
    /// </summary>
    public class WAStorageUpdateForm : WACreateNewServiceForm
    {
        #region Prviate members
        /// <summary>
        /// Private field for request ID
        /// </summary>
        private string _requestID = null;

        /// <summary>
        /// Private field for serivce name
        /// </summary>
        private string _serviceName = null;
        #endregion

        #region Public calls
        /// <summary>
        /// WAStorageUpdateForm constructor
        /// </summary>
        public WAStorageUpdateForm(string ServiceName)
        {
            _serviceName = ServiceName;

            this.Text = "Edit Storage Account";
            // The name is shown but locked, because UpdateAccount always uses _serviceName rather
            // than the text box.
            this.txtServiceName.Text = _serviceName;
            this.txtServiceName.Enabled = false;

            // Placement is only displayed, since the update call has no location or affinity group
            // parameter.
            this.optLocation.Enabled = this.optAffinityGroup.Enabled = this.cboLocation.Enabled = this.cboAffinityGroup.Enabled = false;
        }

        /// <summary>
        /// Handler for OK button
        /// </summary>
        public override void OKHandler()
        {
            try
            {
                // No tracking dialog is shown here; the dialog closes as soon as UpdateAccount
                // returns without throwing.
                Global.ServiceContext.StorageService.UpdateAccount(_serviceName, this.txtLabel.Text, this.txtDescription.Text, out _requestID);
                MessageBox.Show("Storage account already updated successfully.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.DialogResult = DialogResult.OK;
                Close();

            }
            catch (WAException exp)
            {
                MessageBox.Show(String.Format("Storage account cannot be updated because: {0}", exp.Error), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Initialize form
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            string storageProperty = null;
            LoadingState ldState =new LoadingState();
            // The handler writes storageProperty and _requestID, both of which are read after
            // StartWorker.
            ldState.WorkerHandler+=new EventHandler(delegate(object s, EventArgs a)
            {
                storageProperty = Global.ServiceContext.StorageService.GetStorageAccountProperties(_serviceName, out _requestID);
            });
            // The parsing below uses storageProperty straight away, so it depends on StartWorker
            // returning only after the handler has run.
            ldState.StartWorker();

            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            XmlNamespaceManager ns = null;

            xDoc.LoadXml(storageProperty);
            ns = new XmlNamespaceManager(xDoc.NameTable);
            ns.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");

            // The label arrives as Base64 of its UTF-8 bytes; for example "YWJj" decodes to "abc".
            // A missing Label node or a non-Base64 text makes this line throw.
            this.txtLabel.Text = Encoding.UTF8.GetString(Convert.FromBase64String(xDoc.DocumentElement.SelectSingleNode("//s:StorageService/s:StorageServiceProperties/s:Label", ns).InnerText));
            this.txtDescription.Text = xDoc.DocumentElement.SelectSingleNode("//s:StorageService/s:StorageServiceProperties/s:Description", ns).InnerText;

            // Location is checked first, so it wins if both nodes are present. If neither is
            // present, the option buttons keep their prior state.
            if (xDoc.DocumentElement.SelectSingleNode("//s:StorageService/s:StorageServiceProperties/s:Location", ns) != null)
            {
                // If no item's Value matches the location, the combo keeps its current selection,
                // but optLocation is still checked.
                foreach (ListItem item in this.cboLocation.Items)
                {
                    if (item.Value == xDoc.DocumentElement.SelectSingleNode("//s:StorageService/s:StorageServiceProperties/s:Location", ns).InnerText)
                    {
                        this.cboLocation.SelectedItem = item;
                        break;
                    }
                }
                this.optLocation.Checked = true;
                this.optAffinityGroup.Checked = false;
            }
            else if (xDoc.DocumentElement.SelectSingleNode("//s:StorageService/s:StorageServiceProperties/s:AffinityGroup", ns) != null)
            {
                // The affinity group is matched by item Value in the same way, with the same
                // no-match behaviour.
                foreach (ListItem item in this.cboAffinityGroup.Items)
                {
                    if (item.Value == xDoc.DocumentElement.SelectSingleNode("//s:StorageService/s:StorageServiceProperties/s:AffinityGroup", ns).InnerText)
                    {
                        this.cboAffinityGroup.SelectedItem = item;
                        break;
                    }
                }
                this.optAffinityGroup.Checked = true;
                this.optLocation.Checked = false;
            }

            ns = null;
            xDoc = null;
        }
        #endregion
    }
}
