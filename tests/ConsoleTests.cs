/*
 * Runs the console's own windows end to end against the management service and local storage. Each
 * test starts from a loaded ConsoleMainForm, presses a command by its control name and works any
 * dialog it opens in the second lambda. It then checks the entity in the chosen tree node's Tag,
 * and often also the service's own answer through Global.ServiceContext. Services keep their state
 * between tests, so anything created gets a fresh name from NewName. The tests rely on the
 * fixtures lazyweb, lazyworker, lazystore, lzsqlsrv01 and lazy-group existing beforehand.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using EasyAzure.SqlAzure;
using EasyAzure.WindowsAzure;
using Microsoft.WindowsAzure.StorageClient;
using LazybonesCloudConsole;
using LazybonesCloudConsole.Entity;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The console's jobs through its own forms and handlers, as the program joins them, against
    /// the management stand-in and Azurite. Dialogs are answered through Ui.Run.
    /// </summary>
    public class ConsoleTests
    {
        /// <summary>
        /// A single worker role with two instances, so a deployment built from it is expected to
        /// list WorkerRole1_IN_0 and WorkerRole1_IN_1, as the deployment test checks.
        /// </summary>
        const string Config = "<ServiceConfiguration serviceName=\"c\" xmlns=\"http://schemas.microsoft.com/ServiceHosting/2008/10/ServiceConfiguration\"><Role name=\"WorkerRole1\"><Instances count=\"2\" /></Role></ServiceConfiguration>";
        /// <summary>
        /// Receives the out argument of every direct service call here; no test reads its value.
        /// </summary>
        string _rid;

        static string NewName(string Prefix)
        {
            // Format "N" gives 32 hex digits without dashes and the first ten are kept, so
            // NewName("hosting") yields a 17-character name of lowercase letters and digits.
            return Prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        bool HostExists(string Name)
        {
            // Matches the raw listing text with both tags included, so "lazyweb" is not found
            // inside a longer name such as "lazyweb2".
            return Global.ServiceContext.HostingService.ListHosts(out _rid).Contains("<ServiceName>" + Name + "</ServiceName>");
        }

        /// <summary>
        /// A new hosted service with a Production deployment labelled "{name} deployment", listed
        /// by a new GO.
        /// </summary>
        string NewDeployedService(ConsoleMainForm Main, string Prefix)
        {
            string name = NewName(Prefix);
            // Created by the service directly, so the console's tree knows nothing of it until the
            // reload below.
            Global.ServiceContext.HostingService.CreateHost(name, name, "", "Anywhere US", null, out _rid);
            // The label name + " deployment" is the text of the slot node that the callers select
            // afterwards.
            Global.ServiceContext.HostingService.CreateDeployment(name, "Production", name + "-d", "http://127.0.0.1/p.cspkg", Encoding.UTF8.GetBytes(Config), name + " deployment", true, false, out _rid);
            // Pressing GO again rebuilds the tree, so the new service and its slot can be selected
            // by the caller.
            Ui.Run(() => Ui.Click(Main, "cmdLoadSubscription"));
            return name;
        }

        static WAStorageUtility Storage()
        {
            // Each call builds a new utility for the lazystore account, with the key that
            // StorageTests.AccountKey returns for it.
            return new WAStorageUtility("lazystore", StorageTests.AccountKey("lazystore"));
        }

        [Fact]
        public void Go_ListsHostedServicesDeploymentsStorageAccountsAndSqlServers()
        {
            ConsoleMainForm main = Ui.Loaded();

            // The path runs from service to deployment label, then through the Roles and Instances
            // nodes down to one instance, whose Tag carries the DeploymentInstance.
            TreeNode instance = Ui.Select(main, "tvHosting", "Hosting Services", "lazyweb", "Lazybones web v1", "Roles", "Instances", "WebRole1_IN_0");
            Assert.Equal("WebRole1", (instance.Tag as DeploymentInstance).RoleName);
            Assert.NotNull(Ui.Select(main, "tvHosting", "Hosting Services", "lazyworker"));
            Assert.Equal("WebRole1", (Ui.Select(main, "tvHosting", "Hosting Services", "lazyweb", "Lazybones web v1", "Roles", "WebRole1").Tag as DeploymentRole).RoleName);
            StorageService account = Ui.Select(main, "tvHosting", "Storage Services", "lazystore").Tag as StorageService;
            // A non-empty primary key shows that GO fetched each storage account's keys as well as
            // its name.
            Assert.False(string.IsNullOrEmpty(account.PrimaryAccessKey));
            Assert.Equal("lazyadmin", (Ui.Select(main, "tvSqlAzure", "SQL Azure", "lzsqlsrv01").Tag as SqlAzureServer).AdminLoginName);
        }

        [Fact]
        public void Go_WithNoSubscriptionAsksForOne()
        {
            Ui.MainWindow();
            // Removing the saved subscriptions before the form is constructed makes it start with
            // none; File.Delete does not throw when the file is already absent.
            File.Delete("Subscriptions.xml");

            // A separate form is used, so the form shared by the other tests keeps its
            // subscriptions; the using block disposes it.
            using (ConsoleMainForm empty = new ConsoleMainForm())
            {
                empty.Show();
                // Exactly one message is expected, and it is the prompt, not an error from a
                // request.
                Assert.Equal(new[] { "Subscription: Please select the subscription you want to use." }, Ui.Run(() => Ui.Click(empty, "cmdLoadSubscription")));
            }
        }
    
        [Fact]
        public void PropertyGrids_ShowTheSelectedEntityAndOfferLocations()
        {
            ConsoleMainForm main = Ui.Loaded();

            Ui.Select(main, "tvHosting", "Hosting Services", "lazyweb");
            // The property grid follows the tree selection, so its SelectedObject is the
            // HostedService in the selected node's Tag.
            HostedService service = Ui.Field<PropertyGrid>(main, "pgObjectProperty").SelectedObject as HostedService;
            Assert.Equal("Anywhere US", service.Location);
            // The Location property's converter supplies standard values, which is how the grid
            // offers a drop-down of regions and not only the current one.
            Assert.Contains("North Europe", TypeDescriptor.GetProperties(service)["Location"].Converter.GetStandardValues().Cast<string>());
            Ui.Select(main, "tvSqlAzure", "SQL Azure", "lzsqlsrv01");
            Assert.IsType<SqlAzureServer>(Ui.Field<PropertyGrid>(main, "pgSqlAzureProperties").SelectedObject);
        }

        [Fact]
        public void NewHosting_CreatesTheServiceAndListsIt()
        {
            ConsoleMainForm main = Ui.Loaded();
            string name = NewName("hosting");

            List<string> shown = Ui.Run(() => Ui.Click(main, "cmdCreateHosting"), f =>
            {
                Ui.Text(f, "txtServiceName", name);
                Ui.Text(f, "txtLabel", "Hosting label");
                // Only the radio button is set; no particular location is chosen in the dialog.
                Ui.Field<RadioButton>(f, "optLocation").Checked = true;
                Ui.Click(f, "cmdOK");
            });

            // The shown messages become the failure text, so a failed create reports the console's
            // own error.
            Assert.True(HostExists(name), string.Join("\n", shown));
            Assert.Equal("Hosting label", (Ui.Select(main, "tvHosting", "Hosting Services", name).Tag as HostedService).Label);
        }

        [Fact]
        public void NewHosting_WithNeitherLocationNorAffinityGroupShowsTheError()
        {
            ConsoleMainForm main = Ui.Loaded();
            string name = NewName("hosting");

            List<string> shown = Ui.Run(() => Ui.Click(main, "cmdCreateHosting"), f =>
            {
                Ui.Text(f, "txtServiceName", name);
                Ui.Click(f, "cmdOK");
                // Setting DialogResult on a modal form closes it, which ends the dialog after the
                // rejected OK.
                f.DialogResult = DialogResult.Cancel;
            });

            // Exactly one error message, with the service's reason for rejecting a host that has
            // neither a location nor an affinity group.
            Assert.Equal(new[] { "Error: Hosted Service cannot be created because: Affinity Group is required when location is empty." }, shown);
            Assert.False(HostExists(name));
        }

        [Fact]
        public void DeleteHosting_DeletesTheSelectedService()
        {
            ConsoleMainForm main = Ui.Loaded();
            string name = NewName("hosting");
            // Created with the affinity group and no location, by the service directly, then
            // listed by the GO below.
            Global.ServiceContext.HostingService.CreateHost(name, name, "", null, "lazy-group", out _rid);
            Ui.Run(() => Ui.Click(main, "cmdLoadSubscription"));

            // A slot picked after its service offers no Delete Hosting.
            Ui.Select(main, "tvHosting", "Hosting Services", "lazyweb");
            Ui.Select(main, "tvHosting", "Hosting Services", "lazyweb", "Lazybones web v1");
            Ui.Run(() => Ui.Click(main, "cmdDeleteHosting"));
            // lazyweb must survive the press made while its slot was the selection.
            Assert.True(HostExists("lazyweb"));
            Ui.Select(main, "tvHosting", "Hosting Services", name);
            Ui.Run(() => Ui.Click(main, "cmdDeleteHosting"));

            Assert.False(HostExists(name));
            // After deletion the node is gone from the reloaded tree, so selecting it finds
            // nothing.
            Assert.Null(Ui.Select(main, "tvHosting", "Hosting Services", name));
        }

        [Fact]
        public void CreateDeployment_UploadsLocalFilesAndDeploysThem()
        {
            ConsoleMainForm main = Ui.Loaded();
            string name = NewName("deploy");
            Global.ServiceContext.HostingService.CreateHost(name, name, "", "Anywhere US", null, out _rid);
            Ui.Run(() => Ui.Click(main, "cmdLoadSubscription"));
            // Both files are written to the working directory so the dialog can be given full
            // paths.
            string package = Path.Combine(Environment.CurrentDirectory, "app.cspkg");
            string config = Path.Combine(Environment.CurrentDirectory, "app.cscfg");
            File.WriteAllText(package, "package");
            // The configuration has WorkerRole1 with two instances, which is where the
            // WorkerRole1_IN_1 node checked below comes from.
            File.WriteAllText(config, Config);

            Ui.Select(main, "tvHosting", "Hosting Services", name);
            Ui.Run(() => Ui.Click(main, "cmdCreateDeployment"), f =>
            {
                ComboBox accounts = Ui.Field<ComboBox>(f, "cboStorageAccounts");
                // lazystore is the account the package is uploaded to; the check at the end looks
                // for the blob there.
                accounts.SelectedItem = accounts.Items.Cast<ListItem>().Single(i => i.Name == "lazystore");
                Ui.Text(f, "txtDeploymentName", name + "-d");
                Ui.Text(f, "txtDeploymentLabel", "c7 deployment");
                // Staging is chosen so the slot's Slot value can be checked as "Staging".
                Ui.Field<RadioButton>(f, "optDeployToStaging").Checked = true;
                Ui.Text(f, "txtPackageFilePath", package);
                Ui.Text(f, "txtConfigurationFilePath", config);
                Ui.Click(f, "cmdOK");
            });

            // The slot node is named by its label, c7 deployment, not by the deployment name.
            DeploymentSlot slot = Ui.Select(main, "tvHosting", "Hosting Services", name, "c7 deployment").Tag as DeploymentSlot;
            Assert.Equal("Staging", slot.Slot);
            Assert.NotNull(Ui.Select(main, "tvHosting", "Hosting Services", name, "c7 deployment", "Roles", "Instances", "WorkerRole1_IN_1"));
            // The package ends up as a blob whose path ends in /app.cspkg in lazystore's
            // temporarydeploy container.
            Assert.Contains(Storage().StorageAccount.CreateCloudBlobClient().GetContainerReference("temporarydeploy").ListBlobs(), b => b.Uri.AbsolutePath.EndsWith("/app.cspkg"));
            // Neither local file is left open.
            File.Open(package, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
            // Opening with FileShare.None throws IOException while any other handle to the file
            // exists, so either line fails the test if the upload or the configuration read kept
            // its file open.
            File.Open(config, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        }

        [Fact]
        public void DeleteDeployment_DeletesTheSelectedSlot()
        {
            ConsoleMainForm main = Ui.Loaded();
            string name = NewDeployedService(main, "c8");

            Ui.Select(main, "tvHosting", "Hosting Services", name, name + " deployment");
            // The lambda confirms the prompt that the delete command shows.
            Ui.Run(() => Ui.Click(main, "cmdDeleteDeployment"), f => Ui.Click(f, "cmdOK"));

            // The service node stays but has no children once its only slot is deleted.
            Assert.Empty(Ui.Select(main, "tvHosting", "Hosting Services", name).Nodes);
        }

        [Fact]
        public void StopAndStartInstance_ChangeTheDeploymentStatus()
        {
            ConsoleMainForm main = Ui.Loaded();
            string name = NewDeployedService(main, "c9");

            Ui.Select(main, "tvHosting", "Hosting Services", name, name + " deployment");
            // Stop asks for confirmation; the slot is then expected to report Suspended.
            Ui.Run(() => Ui.Click(main, "cmdStopInstance"), f => Ui.Click(f, "cmdOK"));
            // The node is looked up again after the command, and the Tag it then carries is read.
            Assert.Equal("Suspended", (Ui.Select(main, "tvHosting", "Hosting Services", name, name + " deployment").Tag as DeploymentSlot).Status);
            Ui.Run(() => Ui.Click(main, "cmdStartInstance"), f => Ui.Click(f, "cmdOK"));
            // Start brings the same slot back to Running.
            Assert.Equal("Running", (Ui.Select(main, "tvHosting", "Hosting Services", name, name + " deployment").Tag as DeploymentSlot).Status);
        }

        /// <summary>
        /// GO on the Storage tab for lazystore and the given type.
        /// </summary>
        static List<string> LoadStorage(ConsoleMainForm Main, string Type)
        {
            ComboBox accounts = Ui.Field<ComboBox>(Main, "cboStorageAccounts");
            // Accounts are matched by ListItem.Name, as in the deployment dialog.
            accounts.SelectedItem = accounts.Items.Cast<ListItem>().Single(i => i.Name == "lazystore");
            ComboBox types = Ui.Field<ComboBox>(Main, "cboStorageType");
            // Types are matched by ListItem.Value, which the tests pass as "blob", "table" or
            // "queue".
            types.SelectedItem = types.Items.Cast<ListItem>().Single(i => i.Value == Type);
            // Returns the messages the storage GO shows, so callers can assert on them.
            return Ui.Run(() => Ui.Click(Main, "cmdLoadStorage"));
        }

        [Fact]
        public void StorageGo_ListsContainersDirectoriesAndBlobs()
        {
            ConsoleMainForm main = Ui.Loaded();
            string container = NewName("blobs");
            Storage().CreateBlobContainer(container);
            // The blob name has a slash and a space; the tree is expected to split at the slash
            // into a logs directory node holding "day one.txt".
            Storage().StorageAccount.CreateCloudBlobClient().GetContainerReference(container).GetBlockBlobReference("logs/day one.txt").UploadByteArray(new byte[] { 1 });

            LoadStorage(main, "blob");

            Assert.IsType<CloudBlob>(Ui.Select(main, "tvStorageContainers", container, "logs", "day one.txt").Tag);
            // Each storage type enables its own group of commands once it is listed.
            Assert.True(Ui.Field<GroupBox>(main, "gbBLOB").Enabled);
            LoadStorage(main, "table");
            Assert.True(Ui.Field<GroupBox>(main, "gbTable").Enabled);
            LoadStorage(main, "queue");
            Assert.True(Ui.Field<GroupBox>(main, "gbQueue").Enabled);
        }

        [Fact]
        public void BlobCommands_CreateAndDeleteContainersAndFiles()
        {
            ConsoleMainForm main = Ui.Loaded();
            string container = NewName("blobs");
            string file = Path.Combine(Environment.CurrentDirectory, "upload.txt");
            File.WriteAllText(file, "uploaded");
            LoadStorage(main, "blob");

            // The root container is expected under the name $root, and it is checked for after the
            // next listing.
            Assert.Equal(new[] { "Information: ROOT BLOB container is created successfully." }, Ui.Run(() => Ui.Click(main, "cmdBLOB_CreateRootContainer")));
            Ui.Run(() => Ui.Click(main, "cmdBLOB_CreateContainer"), f =>
            {
                Ui.Text(f, "txtContainerName", container);
                Ui.Click(f, "cmdOK");
            });
            // The container must be selected first, because the add-file command works on the
            // selected container.
            Ui.Select(main, "tvStorageContainers", container);
            Ui.Run(() => Ui.Click(main, "cmdBLOB_AddFile"), f => Ui.OpenFile(f, file));
            // A fresh listing is needed for the uploaded file and $root to show in the tree.
            LoadStorage(main, "blob");
            Assert.NotNull(Ui.Select(main, "tvStorageContainers", "$root"));
            Ui.Select(main, "tvStorageContainers", container, "upload.txt");
            // Deletes the blob selected just before, upload.txt.
            Ui.Run(() => Ui.Click(main, "cmdBLOB_DeleteFile"));
            LoadStorage(main, "blob");
            // A reload confirms the container node is left with no children.
            Assert.Empty(Ui.Select(main, "tvStorageContainers", container).Nodes);
            Ui.Run(() => Ui.Click(main, "cmdBLOB_DeleteContainer"));

            // The container's absence is checked against the storage service itself, not against
            // the tree.
            Assert.DoesNotContain(Storage().StorageAccount.CreateCloudBlobClient().ListContainers(), c => c.Name == container);
        }

        [Fact]
        public void Connect_AddsACertificateFileAndConnectsWithIt()
        {
            Ui.MainWindow();
            // Clearing the certificate first means a matching thumbprint afterwards can only come
            // from the dialog.
            Global.WAManagementCert = null;
            string pfx = Path.Combine(Ui.Data, "management.pfx");
            DialogResult result = DialogResult.None;

            List<string> shown = Ui.Run(() =>
            {
                using (ConnectToForm connect = new ConnectToForm())
                    result = connect.ShowDialog();
            }, f =>
            {
                Ui.Text(f, "txtCertName", "test certificate");
                Ui.Text(f, "txtCertFile", pfx);
                Ui.Click(f, "cmdAddFile");
                // A wrong password first: the OK press must fail with a single error and leave the
                // dialog open for the second attempt.
                Ui.Text(f, "txtPassword", "wrong");
                Ui.Click(f, "cmdOK");
                Ui.Text(f, "txtPassword", "test");
                Ui.Click(f, "cmdOK");
            });

            // The dialog ends with OK only after the second, correct password.
            Assert.Equal(DialogResult.OK, result);
            Assert.StartsWith("Error: The certificate file cannot be opened", Assert.Single(shown));
            // The certificate the dialog sets globally is the one in the file, as read with the
            // right password.
            Assert.Equal(new X509Certificate2(pfx, "test").Thumbprint, Global.WAManagementCert.Thumbprint);
            // The certificate is saved under its given name and maps back to the file path.
            Assert.Equal(pfx, new ManagementCertUtil().GetCertData("test certificate"));
        }

        [Fact]
        public void ManageSubscriptions_AddsASubscriptionToTheList()
        {
            ConsoleMainForm main = Ui.MainWindow();

            Ui.Run(() => Ui.Click(main, "manageSubscriptionsMToolStripMenuItem"), f =>
            {
                Ui.Text(f, "txtSubscriptionName", "Second");
                Ui.Text(f, "txtSubscriptionID", "00000000-0000-0000-0000-000000000002");
                Ui.Click(f, "cmdOK");
            });

            ComboBox subscriptions = Ui.Field<ComboBox>(main, "cboSubscriptions");
            // "Local" is the subscription present before the test; the new one is added after it
            // in order.
            Assert.Equal(new[] { "Local", "Second" }, subscriptions.Items.Cast<ListItem>().Select(i => i.Name));
            // A ListItem's Value holds the subscription ID, while Name holds the display name.
            Assert.Equal("00000000-0000-0000-0000-000000000002", (subscriptions.Items[1] as ListItem).Value);
        }

        [Fact]
        public void NewServer_CreatesASqlAzureServerAndListsIt()
        {
            ConsoleMainForm main = Ui.Loaded();
            // The existing server is selected before the create command is pressed.
            Ui.Select(main, "tvSqlAzure", "SQL Azure", "lzsqlsrv01");

            List<string> shown = Ui.Run(() => Ui.Click(main, "cmdCreateServer"), f =>
            {
                // The callback may be handed forms other than the new-server dialog; any such form
                // is cancelled and left otherwise untouched.
                if (!(f is LazybonesCloudConsole.Dialogs.SqlAzureNewServerForm))
                {
                    f.DialogResult = DialogResult.Cancel;
                    return;
                }
                Ui.Text(f, "txtAdminLogin", "newadmin");
                Ui.Text(f, "txtPassword", "Admin#Strong1");
                Ui.Text(f, "txtConfirmPassword", "Admin#Strong1");
                Ui.Click(f, "cmdOK");
            });

            // The new server's name is read from the first double-quoted span of the first
            // message; for a message of the form Server "ab12" created, Split('"')[1] gives ab12.
            string server = shown[0].Split('"')[1];
            Assert.Equal("newadmin", (Ui.Select(main, "tvSqlAzure", "SQL Azure", server).Tag as SqlAzureServer).AdminLoginName);
        }

        /// <summary>
        /// The first column of the list a Service Information window shows.
        /// </summary>
        static string[] Listed(ConsoleMainForm Main, string MenuItem, string List)
        {
            // Stays null if the callback never runs, which would make the callers' Contains
            // assertions fail.
            string[] items = null;
            Ui.Run(() => Ui.Click(Main, MenuItem), f =>
            {
                // ListViewItem.Text is the first column only, such as a location's name.
                items = Ui.Field<ListView>(f, List).Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                // OK closes the information window once its items have been copied.
                f.DialogResult = DialogResult.OK;
            });
            return items;
        }

        [Fact]
        public void ServiceInformation_ListsLocationsOperatingSystemsAndAffinityGroups()
        {
            ConsoleMainForm main = Ui.Loaded();

            Assert.Contains("North Europe", Listed(main, "availableDatacenterLocationsToolStripMenuItem", "lvLocations"));
            // The OS list is expected to include this exact version string.
            Assert.Contains("WA-GUEST-OS-2.6_201110-01", Listed(main, "clientOSesOToolStripMenuItem", "lvOSes"));
            Assert.Contains("lazy-group", Listed(main, "affinityGroupsAToolStripMenuItem", "lvAffinityGroups"));
        }

        [Fact]
        public void About_ShowsTheProgramAndItsVersion()
        {
            ConsoleMainForm main = Ui.MainWindow();
            string shown = null;

            Ui.Run(() => Ui.Click(main, "aboutAToolStripMenuItem"), f =>
            {
                // Joins the Text of the window's top-level controls, so both the title and the
                // version line can be searched in one string.
                shown = string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text));
                f.DialogResult = DialogResult.OK;
            });

            Assert.Contains("Lazybones Windows Azure Management Console", shown);
            // The version shown must equal the console assembly's version, not a fixed string.
            Assert.Contains("Version " + typeof(ConsoleMainForm).Assembly.GetName().Version, shown);
        }

        /// <summary>
        /// Edits a property of an entity through the editor its attributes name, as the property
        /// grid does.
        /// </summary>
        static List<string> Edit(object Entity, string Property, Action<Form> Answer)
        {
            // The editor comes from the property's Editor attribute, which is how the property
            // grid finds it.
            PropertyDescriptor property = TypeDescriptor.GetProperties(Entity)[Property];
            UITypeEditor editor = (UITypeEditor)property.GetEditor(typeof(UITypeEditor));
            // Modal style means the editor opens its own form, the only kind this helper can
            // drive.
            Assert.Equal(UITypeEditorEditStyle.Modal, editor.GetEditStyle(null));
            // Both the context and the provider are null here, so this only works if the editor
            // opens its form without the grid's services.
            return Ui.Run(() => editor.EditValue(null, null, property.GetValue(Entity)), Answer);
        }

        static string[] Rules(Form FirewallEditor)
        {
            return Ui.Field<ListView>(FirewallEditor, "lvFirewallRules").Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text + "-" + i.SubItems[2].Text).ToArray();
        }

        [Fact]
        public void FirewallRules_AreListedAddedAndDeletedFromThePropertyGrid()
        {
            ConsoleMainForm main = Ui.Loaded();
            SqlAzureServer server = Ui.Select(main, "tvSqlAzure", "SQL Azure", "lzsqlsrv01").Tag as SqlAzureServer;
            string rule = NewName("rule");
            string[] listed = null, added = null, deleted = null;

            // The same callback sees two forms: the rule editor and, nested in it, the add-rule
            // form opened by cmdAddRule.
            Edit(server, "FirewallRules", f =>
            {
                // The add-rule form is filled and confirmed, then the method returns so the code
                // below runs only for the editor.
                if (f is LazybonesCloudConsole.Dialogs.SqlAzureAddFirewallRuleForm)
                {
                    Ui.Text(f, "txtRuleName", rule);
                    Ui.Text(f, "txtStartIP", "10.9.0.1");
                    Ui.Text(f, "txtEndIP", "10.9.0.9");
                    Ui.Click(f, "cmdOK");
                    return;
                }
                listed = Rules(f);
                Ui.Click(f, "cmdAddRule");
                added = Rules(f);
                // Single fails if the new rule appears more than once, so the delete acts on
                // exactly that rule.
                Ui.Field<ListView>(f, "lvFirewallRules").Items.Cast<ListViewItem>().Single(i => i.Text == rule).Selected = true;
                Ui.Click(f, "cmdDeleteRule");
                deleted = Rules(f);
                Ui.Click(f, "cmdOK");
            });

            Assert.Contains("Office 10.1.0.1-10.1.0.254", listed);
            Assert.Contains(rule + " 10.9.0.1-10.9.0.9", added);
            // After the delete the list must be back to what it was before the add, and in the
            // same order.
            Assert.Equal(listed, deleted);
            // DoesNotContain on the raw XML string checks that the rule name is no longer in the
            // service's listing.
            Assert.DoesNotContain(rule, Global.ServiceContext.SQLAzureService.ListFirewallRules("lzsqlsrv01", out _rid));
        }

        [Fact]
        public void AdminPassword_IsResetFromThePropertyGrid()
        {
            ConsoleMainForm main = Ui.Loaded();
            string requestID = null;
            // The server is made directly with a known password, then listed by the GO below.
            string server = Global.ServiceContext.SQLAzureService.Create("newadmin", "Admin#Strong1", "North Europe", out requestID);
            Ui.Run(() => Ui.Click(main, "cmdLoadSubscription"));
            SqlAzureServer entity = Ui.Select(main, "tvSqlAzure", "SQL Azure", server).Tag as SqlAzureServer;
            // PasswordPropertyText.Yes is what makes the property grid mask the value.
            Assert.True(TypeDescriptor.GetProperties(entity)["Password"].Attributes.Contains(PasswordPropertyTextAttribute.Yes));

            // "weak" is expected to be rejected by the service with a single error message.
            List<string> weak = Edit(entity, "Password", f =>
            {
                Ui.Text(f, "txtPassword", "weak");
                Ui.Click(f, "cmdOK");
            });
            List<string> reset = Edit(entity, "Password", f =>
            {
                Ui.Text(f, "txtPassword", "Admin#Renewed2");
                Ui.Click(f, "cmdOK");
            });

            Assert.StartsWith("Error: Administrator password cannot be reset because:", Assert.Single(weak));
            Assert.Equal(new[] { "Completed: Administrator password is reset successfully." }, reset);
            // The console keeps the new password under the server's name once the reset has
            // succeeded.
            Assert.Equal("Admin#Renewed2", Global.SqlAzureServerPasswords[server]);
        }

        [Fact]
        public void StorageAccounts_AreCreatedAndEditedFromTheHostingTab()
        {
            ConsoleMainForm main = Ui.Loaded();
            string name = NewName("store");

            Ui.Run(() => Ui.Click(main, "cmdCreateStorage"), f =>
            {
                Ui.Text(f, "txtServiceName", name);
                Ui.Text(f, "txtLabel", "Storage label");
                // Choosing the affinity-group option is expected to give the account lazy-group,
                // as asserted below.
                Ui.Field<RadioButton>(f, "optAffinityGroup").Checked = true;
                Ui.Click(f, "cmdOK");
            });
            StorageService created = Ui.Select(main, "tvHosting", "Storage Services", name).Tag as StorageService;
            // The edit command becomes available once a storage account node is selected.
            Assert.True(Ui.Field<Button>(main, "cmdEditStorage").Enabled);
            string shownLabel = null;
            Ui.Run(() => Ui.Click(main, "cmdEditStorage"), f =>
            {
                // Read before it is changed, to show the edit dialog opens with the current label.
                shownLabel = Ui.Field<TextBox>(f, "txtLabel").Text;
                Ui.Text(f, "txtLabel", "Storage edited");
                Ui.Text(f, "txtDescription", "edited from the console");
                Ui.Click(f, "cmdOK");
            });

            Assert.Equal("lazy-group", created.AffinityGroup);
            Assert.Equal("Storage label", shownLabel);
            // The node is selected again so its Tag holds the account as it was after the edit.
            StorageService edited = Ui.Select(main, "tvHosting", "Storage Services", name).Tag as StorageService;
            Assert.Equal("Storage edited", edited.Label);
            Assert.Equal("edited from the console", edited.Description);
        }
    }
}
