/*
 * Dialog that collects settings for a new deployment of a hosted service and runs the deployment
 * on a background worker. The constructor receives the service name and a map of storage account
 * names to Base64 keys. Load fills the storage combo from that map, and the load button lists
 * .cspkg and .cscfg blobs from every container of the chosen account. OK checks that either both
 * blobs or both local paths are given, copies the controls into a DeploymentParameter and starts
 * bwDeployProgress. DoWork uploads or fetches the files, calls CreateDeployment, stores the
 * request ID in _requestID and polls its status; RunWorkerCompleted reports the outcome and closes
 * or unlocks the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Microsoft.WindowsAzure.StorageClient;
using System.Security.Cryptography.X509Certificates;
using EasyAzure.Core;
using EasyAzure.WindowsAzure;
using System.IO;
using Microsoft.WindowsAzure;
using System.Xml;
using System.Web;

namespace LazybonesCloudConsole.Dialogs
{
    public partial class WAHostingCreateDeploymentForm : Form
    {
        /// <summary>
        /// Request ID returned by CreateDeployment in DoWork and then passed to every status poll;
        /// it is written on the worker thread.
        /// </summary>
        string _requestID = null;

        /// <summary>
        /// Hosted service name from the constructor, used as the target of CreateDeployment.
        /// </summary>
        string _hostname = null;
        /// <summary>
        /// Maps storage account names to keys. Each key is decoded with Convert.FromBase64String
        /// when a client is built, so a value that is not Base64 throws FormatException at that
        /// point.
        /// </summary>
        Dictionary<string, string> _storageAccounts = new Dictionary<string, string>();

        public WAHostingCreateDeploymentForm(string HostedServiceName,
            Dictionary<string, string> StorageAccounts)
        {
            InitializeComponent();
            // The caller's dictionary replaces the initial empty one; a null argument would make
            // Load throw when it reads Count.
            _storageAccounts = StorageAccounts;
            _hostname = HostedServiceName;
            // ListItem objects added in Load show their Name, and their Value is the selected
            // value.
            cboStorageAccounts.DisplayMember = "Name";
            cboStorageAccounts.ValueMember = "Value";
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void WAHostingCreateDeploymentForm_Load(object sender, EventArgs e)
        {
            // With no accounts, the storage combo, the package list and the load button are
            // disabled, leaving only the local file fields usable.
            if (_storageAccounts.Count > 0)
            {
                foreach (KeyValuePair<string, string> o in _storageAccounts)
                    cboStorageAccounts.Items.Add(new ListItem { Name = o.Key, Value = o.Value });
            }
            else
                cboStorageAccounts.Enabled = cboPackageList.Enabled = cmdLoadBlobs.Enabled = false;
        }

        private void cmdLoadBlobs_Click(object sender, EventArgs e)
        {
            if (cboStorageAccounts.SelectedIndex == -1)
            {
                MessageBox.Show("Please select a storage account you want to use.",
                    "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Both lists are cleared first so that repeated loads, or loads from another account,
            // don't mix blobs.
            cboPackageList.Items.Clear();
            cboConfigFileList.Items.Clear();

            // The true argument selects HTTPS endpoints, and the key text is Base64-decoded into
            // the raw account key.
            CloudStorageAccount storage_account = new CloudStorageAccount(new StorageCredentialsAccountAndKey((cboStorageAccounts.SelectedItem as ListItem).Name,
              Convert.FromBase64String((cboStorageAccounts.SelectedItem as ListItem).Value)), true);
            CloudBlobClient bc = storage_account.CreateCloudBlobClient();

            IEnumerable<CloudBlobContainer> containers = bc.ListContainers();
            foreach (CloudBlobContainer c in containers)
            {
                // A flat listing returns blobs inside nested virtual directories directly instead
                // of as directory entries, so the CloudBlob check below catches all of them.
                IEnumerable<IListBlobItem> blobs = c.ListBlobs(new BlobRequestOptions { UseFlatBlobListing = true });
                foreach (IListBlobItem b in blobs)
                {
                    if (b is CloudBlob)
                    {
                        BlobItem item = new BlobItem
                        {
                            Name = Path.GetFileName(b.Uri.AbsolutePath),
                            Item = b as CloudBlob
                        };

                        // The extension is lowercased and substring-matched, so "app.CSPKG" lands
                        // in the package list, and a blob matching neither extension is skipped.
                        // The display name is only the last path segment, so two containers
                        // holding "app.cspkg" show identical entries.
                        if (Path.GetExtension(b.Uri.AbsolutePath).ToLower().Contains("cspkg"))
                            cboPackageList.Items.Add(item);

                        if (Path.GetExtension(b.Uri.AbsolutePath).ToLower().Contains("cscfg"))
                            cboConfigFileList.Items.Add(item);
                    }
                }
            }
            bc = null;
        }

        private void cmdBrowsePackageFile_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = "Cloud Application Deployment Package (*.cspkg)|*.cspkg";
                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    txtPackageFilePath.Text = ofd.FileName;
                }
            }
        }

        private void cmdBrowseConfigurationFile_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = "Cloud Application Configuration (*.cscfg)|*.cscfg";

                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    txtConfigurationFilePath.Text = ofd.FileName;
                }
            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            if (cboStorageAccounts.SelectedIndex == -1)
            {
                errRequiredFieldValidator.SetError(cboStorageAccounts,
                    "Please select storage account you want to use.");
                return;
            }

            // upload becomes true only when both cloud lists have a selection, and it is passed on
            // as UsePackageOnCloud. True therefore means the existing blobs are deployed and
            // nothing is uploaded.
            bool upload = false;
            // Both cloud lists selected means the cloud blobs are used. Otherwise both local paths
            // are required, including when only one list has a selection.
            if (!(cboConfigFileList.SelectedIndex != -1 && cboPackageList.SelectedIndex != -1))
            {
                if (string.IsNullOrEmpty(txtPackageFilePath.Text) ||
                    string.IsNullOrEmpty(txtConfigurationFilePath.Text))
                {
                    if (string.IsNullOrEmpty(txtPackageFilePath.Text))
                        errRequiredFieldValidator.SetError(txtPackageFilePath,
                            "Package File is required.");

                    if (string.IsNullOrEmpty(txtConfigurationFilePath.Text))
                        errRequiredFieldValidator.SetError(txtConfigurationFilePath,
                            "Configuration File is required.");
                    // Returns after flagging each empty path; the error icons stay until a later
                    // valid local-path submission clears them.
                    return;
                }
                else
                    errRequiredFieldValidator.Clear();
            }
            else
                upload = true;

            // All control values are copied into a plain object because DoWork runs off the UI
            // thread and reads only this argument.
            DeploymentParameter parameter = new DeploymentParameter();
            parameter.StorageAccount = (cboStorageAccounts.SelectedItem as ListItem).Name;
            parameter.StorageKey = (cboStorageAccounts.SelectedItem as ListItem).Value;
            parameter.Name = txtDeploymentName.Text;
            parameter.Label = txtDeploymentLabel.Text;
            parameter.StartAfterDeployment = chkStartAfterDeployment.Checked;
            parameter.ThreatWarningAsError = chkThreatWarningAsError.Checked;
            parameter.UsePackageOnCloud = upload;
            parameter.PackageFilePath = txtPackageFilePath.Text;
            parameter.ConfigurationFilePath = txtConfigurationFilePath.Text;

            // A blob URI is recorded whenever its list has a selection, even when the local-path
            // branch was taken; DoWork uses the URIs only when UsePackageOnCloud is true.
            parameter.PackageFileUri = cboPackageList.SelectedIndex >= 0 ? (cboPackageList.SelectedItem as BlobItem).Item.Uri.AbsoluteUri : null;
            parameter.ConfigurationFileUri = cboConfigFileList.SelectedIndex >= 0 ? (cboConfigFileList.SelectedItem as BlobItem).Item.Uri.AbsoluteUri : null;

            // If neither radio button is checked, DeploymentSlotName stays null.
            if (optDeployToProduction.Checked)
                parameter.DeploymentSlotName = "Production";
            if (optDeployToStaging.Checked)
                parameter.DeploymentSlotName = "Staging";

            panelUnderProgress.Visible = true;
            labelDeploymentProgress.Text = "Deployment is in progress, please wait...";
            // Update forces an immediate repaint so the progress panel appears before the worker
            // starts.
            labelDeploymentProgress.Update(); panelUnderProgress.Update();
            // The inputs and both buttons stay locked while the worker runs; the completion
            // handler unlocks them.
            groupBox1.Enabled = groupBox2.Enabled = groupBox3.Enabled =
                cmdOK.Enabled = cmdCancel.Enabled = false;

            bwDeployProgress.RunWorkerAsync(parameter);
        }

        private void bwDeployProgress_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Exceptions thrown in DoWork, including the one for a failed operation status, arrive
            // here as e.Error instead of propagating.
            if (e.Error == null)
            {
                // DoWork sets Result to true on success, so Convert.ToBoolean yields true and the
                // dialog closes with OK.
                bool State = Convert.ToBoolean(e.Result);
                if (State)
                {

                    MessageBox.Show("Deployment process is completed successfully.", "Completed",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    MessageBox.Show("Deployment can't completed.", "Error", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    cmdOK.Enabled = cmdCancel.Enabled = true;
                    groupBox1.Enabled = groupBox2.Enabled = groupBox3.Enabled = false;
                }
            }
            else
            {
                MessageBox.Show(string.Format("Deployment can't completed because: {0}", e.Error.Message),
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                cmdOK.Enabled = cmdCancel.Enabled = true;
                // On an exception the form returns to its editable state and hides the progress
                // panel so the user can retry.
                groupBox1.Enabled = groupBox2.Enabled = groupBox3.Enabled = true;
                panelUnderProgress.Visible = false;

            }
        }

        private void bwDeployProgress_DoWork(object sender, DoWorkEventArgs e)
        {
            // Every value comes from the parameter object; no controls are read on this thread.
            DeploymentParameter p = e.Argument as DeploymentParameter;

            CloudStorageAccount storage_account = new CloudStorageAccount(new StorageCredentialsAccountAndKey(p.StorageAccount,
                Convert.FromBase64String(p.StorageKey)), true);
            CloudBlobClient bc = storage_account.CreateCloudBlobClient();

            string file_url = null;
            byte[] file_cfg = null;

            //1. upload the package and configuration file to new container and upload the files
            if (!p.UsePackageOnCloud)
            {
                // Progress 0 makes ProgressChanged switch the label to the upload message.
                bwDeployProgress.ReportProgress(0);
                //upload the package and configuration to storage.
                CloudBlobContainer cbc = bc.GetContainerReference("temporarydeploy");
                // The fixed container "temporarydeploy" is created on first use and reused
                // afterwards.
                cbc.CreateIfNotExist();

                // Both files are read fully into memory; a length above int.MaxValue would
                // overflow the int cast.
                BinaryReader br1 = new BinaryReader(new FileStream(p.PackageFilePath, FileMode.Open, FileAccess.Read));
                BinaryReader br2 = new BinaryReader(new FileStream(p.ConfigurationFilePath, FileMode.Open, FileAccess.Read));

                byte[] file_pkg = br1.ReadBytes((int)br1.BaseStream.Length);
                file_cfg = br2.ReadBytes((int)br2.BaseStream.Length);
                br1.Close();
                br2.Close();

                // Only the package goes to blob storage, named by its local file name. The
                // configuration is never uploaded and is sent inline with the request instead.
                CloudBlockBlob tempBlockBlob = cbc.GetBlockBlobReference(Path.GetFileName(p.PackageFilePath));
                tempBlockBlob.UploadByteArray(file_pkg);

                file_url = tempBlockBlob.Uri.AbsoluteUri;
            }
            else
            {
                file_url = p.PackageFileUri;

                // The config blob is fetched through the same client, so it must be readable with
                // the selected account's credentials.
                CloudBlob cbl = new CloudBlob(p.ConfigurationFileUri, bc);
                file_cfg = cbl.DownloadByteArray();
            }

            // The config bytes are written to a temp file, loaded as XML and the file deleted.
            // Malformed config therefore fails here, before any deployment request is sent.
            FileInfo fi2 = new FileInfo(Path.GetTempFileName());
            FileStream fs = fi2.OpenWrite();
            fs.Write(file_cfg, 0, file_cfg.Length);
            fs.Close();
            XmlDocument xd = new XmlDocument();
            // A null resolver means external resources referenced by the document are not fetched
            // during Load.
            xd.XmlResolver = null;
            xd.Load(fi2.FullName);
            fi2.Delete();

            // Progress 50 restores the in-progress message once the package is in place.
            bwDeployProgress.ReportProgress(50);
            
            // The configuration is re-serialized from the parsed document and sent as UTF-8 bytes.
            // The call fills _requestID, which the polling loop uses.
            Global.ServiceContext.HostingService.CreateDeployment(_hostname, p.DeploymentSlotName,
                p.Name, file_url, Encoding.UTF8.GetBytes(xd.InnerXml), p.Label, p.StartAfterDeployment,
                p.ThreatWarningAsError, out _requestID);

            xd = null;
            XmlDocument xd2 = new XmlDocument();
            xd2.XmlResolver = null;
            XmlNamespaceManager nm = null;
            // Polls every 2.5 seconds while Status is exactly "InProgress", and any other value
            // ends the loop. A response without the Status node makes SelectSingleNode return
            // null, so the next line throws and the worker ends with an error.
            while (true)
            {
                string requestid = null;
                string result = Global.ServiceContext.TrackingStateService.GetOperationStatus(_requestID, out requestid);
                xd2.LoadXml(result);
                nm = new XmlNamespaceManager(xd2.NameTable);
                // The prefix "s" is mapped to the management namespace so the XPath expressions
                // match the namespaced elements.
                nm.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");

                if (xd2.DocumentElement.SelectSingleNode("//s:Operation/s:Status", nm).InnerText == "InProgress")
                    System.Threading.Thread.Sleep(2500);
                else
                    break;
            }

            // A "Failed" status becomes an exception carrying the error code and message from the
            // response; any other final status counts as success.
            if (xd2.DocumentElement.SelectSingleNode("//s:Operation/s:Status", nm).InnerText == "Failed")
                throw new WAException(0,
                   xd2.DocumentElement.SelectSingleNode("//s:Operation/s:Error/s:Code", nm).InnerText,
                   xd2.DocumentElement.SelectSingleNode("//s:Operation/s:Error/s:Message", nm).InnerText);

            e.Result = true;
        }

        /// <summary>
        /// This handler runs on the UI thread, and only the two values DoWork reports, 0 and 50,
        /// change the label.
        /// </summary>
        private void bwDeployProgress_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == 0)
            {
                labelDeploymentProgress.Text = "Uploading package and configuration file, please wait...";
                labelDeploymentProgress.Update();
            }
            else if (e.ProgressPercentage == 50)
            {
                labelDeploymentProgress.Text = "Deployment is in progress, please wait...";
                labelDeploymentProgress.Update();
            }
        }

        /// <summary>
        /// Holds the dialog inputs and is passed to the worker as its argument. Either the two URIs
        /// or the two local paths are used, as chosen by UsePackageOnCloud.
        /// </summary>
        public class DeploymentParameter
        {
            public string StorageAccount { get; set; }
            public string StorageKey { get; set; }
            public string DeploymentSlotName { get; set; }

            public string Name { get; set; }
            public string Label { get; set; }
            public bool StartAfterDeployment { get; set; }
            public bool ThreatWarningAsError { get; set; }

            public bool UsePackageOnCloud { get; set; }
            public string PackageFileUri { get; set; }
            public string ConfigurationFileUri { get; set; }

            public string PackageFilePath { get; set; }
            public string ConfigurationFilePath { get; set; }
        }

        /// <summary>
        /// Entry for the two blob combos; the designer sets DisplayMember to Name and ValueMember
        /// to Item.
        /// </summary>
        public class BlobItem
        {
            public string Name { get; set; }
            public CloudBlob Item { get; set; }
        }
    }
}
