using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Web;

using Microsoft.WindowsAzure.StorageClient;

using EasyAzure.Core;
using EasyAzure.WindowsAzure;
using EasyAzure.SqlAzure;

using LazybonesCloudConsole.Entity;
using LazybonesCloudConsole.Dialogs;

namespace LazybonesCloudConsole
{
    public partial class ConsoleMainForm : Form
    {
        /// <summary>
        /// Every management call writes its request id into this one field, so only the most recent
        /// id is kept.
        /// </summary>
        private string _requestID = null;
        /// <summary>
        /// This stays null until GO on the Storage tab succeeds. The BLOB commands that use it sit
        /// in gbBLOB, which is enabled only after a blob load.
        /// </summary>
        private WAStorageUtility _storageUtility = null;

        public ConsoleMainForm()
        {
            InitializeComponent();
        }

        #region ** EVENT HANDLERS

        private void exitXToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void aboutAToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (AboutForm dlg = new AboutForm())
                dlg.ShowDialog();
        }

        private void ConsoleMainForm_Load(object sender, EventArgs e)
        {
            // Load subscriptions
            LoadSubscriptions();


            // Initialize the combo box for storage accounts and lookup
            cboStorageType.Items.Add(new ListItem { Name = "BLOB", Value = "blob" });
            cboStorageType.Items.Add(new ListItem { Name = "TABLE", Value = "table" });
            cboStorageType.Items.Add(new ListItem { Name = "QUEUE", Value = "queue" });
        }

        /// <summary>
        /// LoadSubscriptions loads subscription names and IDs from Subscriptions.xml.
        /// Subscription.xml is stored at the same path with this application.
        /// </summary>
        private void LoadSubscriptions()
        {
            cboSubscriptions.Items.Clear();
            cboSubscriptions.DisplayMember = "Name";
            cboSubscriptions.ValueMember = "Value";

            // When the file is absent the combo stays empty, with its display and value members
            // already set.
            if (!File.Exists(Environment.CurrentDirectory + "\\Subscriptions.xml"))
                return;

            XmlDocument xmlsubscriptions = new XmlDocument();
            // With no resolver, DTDs and external entities named in Subscriptions.xml are not
            // fetched while loading.
            xmlsubscriptions.XmlResolver = null;
            xmlsubscriptions.Load(Environment.CurrentDirectory + "\\Subscriptions.xml");
            XmlNodeList subscriptions = xmlsubscriptions.DocumentElement.SelectNodes("//subscriptions/subscription");
            foreach (XmlNode node in subscriptions)
                if (node.Attributes.Count > 0)
                    cboSubscriptions.Items.Add(new ListItem { Name = node.Attributes.GetNamedItem("name").Value, Value = node.Attributes.GetNamedItem("id").Value });

            // Select the first item in the combobox
            if (cboSubscriptions.Items.Count > 0)
                cboSubscriptions.SelectedIndex = 0;
        }

        private void cmdLoadSubscription_Click(object sender, EventArgs e)
        {
            // Is any subscription selected?
            if (cboSubscriptions.SelectedIndex == -1)
            { MessageBox.Show("Please select the subscription you want to use.", "Subscription", MessageBoxButtons.OK, MessageBoxIcon.Information); return; }


            // Clear treeview
            tvHosting.Nodes.Clear();
            tvSqlAzure.Nodes.Clear();
            tvStorageContainers.Nodes.Clear();


            // Create a new instance of the service management context
            Global.ServiceContext = new ServiceManagementContext(Global.WAManagementCert, (cboSubscriptions.SelectedItem as ListItem).Value);


            // Create new instances of service providers
            Global.ServiceContext.LoadOSManagmentProvider(new WAOSInformationService());
            Global.ServiceContext.LoadLocationManagmentProvider(new WALocationService());
            Global.ServiceContext.LoadCertificateManagementProvider(new WACertificateService());
            Global.ServiceContext.LoadAffinityGroupManagmentProvider(new WAAffinityGroupService());
            Global.ServiceContext.LoadHostingManagmentProvider(new WAHostingService());
            Global.ServiceContext.LoadStorageManagmentProvider(new WAStorageService());
            Global.ServiceContext.LoadSQLAzureManagementProvider(new ServerManagement());
            Global.ServiceContext.LoadTrackingManagmentProvider(new WATrackingOperationService());


            // Load hosted services
            LoadWAHostedServices();


            // Load storage services
            LoadWAStorageServices();


            // Load SQL Azure services
            LoadSQLAzureServices();
        }

        private void LoadWAHostedServices()
        {
            // Create a treenode as a root for hosted services
            TreeNode rootNode = new TreeNode("Hosting Services");


            // Load services and slots
            XmlDocument xmldoc = new XmlDocument();
            XmlNamespaceManager nsmgr = null;


            // Load hosted services
            xmldoc.LoadXml(Global.ServiceContext.HostingService.ListHosts(out _requestID));
            // Every element in the management response lives in this namespace. Without the "s"
            // prefix in the XPath, nothing would match.
            nsmgr = new XmlNamespaceManager(xmldoc.NameTable);
            nsmgr.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");
            XmlNodeList hostedServices = xmldoc.DocumentElement.SelectNodes("//s:HostedServices/s:HostedService", nsmgr);


            // Check there's any hosted service available
            if (hostedServices == null) return;

            // Parse each hosted service
            foreach (XmlNode hostedService in hostedServices)
            {
                // Create a node for hosted services
                TreeNode hostingServicesNode = new TreeNode(hostedService.SelectSingleNode("s:ServiceName", nsmgr).InnerText);


                // Create a new instance of hosted service entity
                HostedService entService = new HostedService();


                // Get further information (Retreive properties of this service)
                xmldoc.LoadXml(Global.ServiceContext.HostingService.GetHostProperties(hostedService.SelectSingleNode("s:ServiceName", nsmgr).InnerText, true, out _requestID));
                // xmldoc has just been reloaded with the properties document, so the prefix is
                // bound again before querying it.
                nsmgr = new XmlNamespaceManager(xmldoc.NameTable);
                nsmgr.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");


                // Update affinitygroup
                if (xmldoc.SelectSingleNode("//s:HostedService/s:HostedServiceProperties/s:AffinityGroup", nsmgr) != null)
                    entService.AffinityGroup = xmldoc.SelectSingleNode("//s:HostedService/s:HostedServiceProperties/s:AffinityGroup", nsmgr).InnerText;


                // Update location
                if (xmldoc.SelectSingleNode("//s:HostedService/s:HostedServiceProperties/s:Location", nsmgr) != null)
                    entService.Location = xmldoc.SelectSingleNode("//s:HostedService/s:HostedServiceProperties/s:Location", nsmgr).InnerText;


                // Update service name
                entService.ServiceName = xmldoc.SelectSingleNode("//s:HostedService/s:ServiceName", nsmgr).InnerText;


                // Update url property
                entService.Url = xmldoc.SelectSingleNode("//s:HostedService/s:Url", nsmgr).InnerText;


                // Update label propety
                entService.Label = Encoding.UTF8.GetString(Convert.FromBase64String(xmldoc.SelectSingleNode("//s:HostedService/s:HostedServiceProperties/s:Label", nsmgr).InnerText));


                // Set tag
                hostingServicesNode.Tag = entService;


                // Get slot information
                XmlNodeList deploymentSlots = xmldoc.SelectNodes("//s:HostedService/s:Deployments/s:Deployment", nsmgr);
                // A hosted service is added to the root only inside this block, together with its
                // slot nodes.
                if (deploymentSlots != null)
                {
                    foreach (XmlNode slot in deploymentSlots)
                    {
                        // Create a new entity for deployment slot
                        DeploymentSlot slotEntity = new DeploymentSlot
                        {
                            Name = slot.SelectSingleNode("s:Name", nsmgr).InnerText,
                            Label = Encoding.UTF8.GetString(Convert.FromBase64String(slot.SelectSingleNode("s:Label", nsmgr).InnerText)),
                            PrivateID = slot.SelectSingleNode("s:PrivateID", nsmgr).InnerText,
                            Slot = slot.SelectSingleNode("s:DeploymentSlot", nsmgr).InnerText,
                            Configuration = slot.SelectSingleNode("s:Configuration", nsmgr).InnerText,
                            Status = slot.SelectSingleNode("s:Status", nsmgr).InnerText,
                            UpgradeDomainCount = Convert.ToInt32(slot.SelectSingleNode("s:UpgradeDomainCount", nsmgr).InnerText),
                            Url = slot.SelectSingleNode("s:Url", nsmgr).InnerText
                        };


                        // Create a node for deployment slot
                        TreeNode slotNode = new TreeNode(slotEntity.Label);
                        slotNode.Tag = slotEntity;


                        // Get roles
                        XmlNode role = slot.SelectSingleNode("s:RoleList/s:Role", nsmgr);


                        // Get role instances
                        XmlNodeList instances = slot.SelectNodes("s:RoleInstanceList/s:RoleInstance", nsmgr);


                        // Create this tree structure:
                        // Node 'Roles'
                        //       |- Node 'RoleName'
                        // Node 'Instances'
                        //       |- Node 'InstanceName'

                        // Create nodes for Roles
                        TreeNode parentRoleNode = new TreeNode("Roles");


                        // Create nodes for Instanecs
                        TreeNode parentInstanceNode = new TreeNode("Instances");


                        // Build role nodes
                        if (role != null)
                        {
                            DeploymentRole roleEntity = new DeploymentRole
                            {
                                RoleName = role.SelectSingleNode("s:RoleName", nsmgr).InnerText,
                                OSVer = role.SelectSingleNode("s:OsVersion", nsmgr).InnerText
                            };

                            TreeNode roleNode = new TreeNode(roleEntity.RoleName);
                            roleNode.Tag = roleEntity;
                            parentRoleNode.Nodes.Add(roleNode);
                        }


                        // Build instance nodes
                        if (instances != null)
                        {
                            foreach (XmlNode instance in instances)
                            {
                                DeploymentInstance instanceEntity = new DeploymentInstance
                                {
                                    InstanceName = instance.SelectSingleNode("s:InstanceName", nsmgr).InnerText,
                                    RoleName = instance.SelectSingleNode("s:RoleName", nsmgr).InnerText,
                                    Status = instance.SelectSingleNode("s:InstanceStatus", nsmgr).InnerText
                                };
                                TreeNode instanceNode = new TreeNode(instanceEntity.InstanceName);
                                instanceNode.Tag = instanceEntity;
                                parentInstanceNode.Nodes.Add(instanceNode);
                            }
                        }

                        // Instances is added under the Roles node, so each slot holds Roles, and
                        // Roles holds both the role node and Instances.
                        parentRoleNode.Nodes.Add(parentInstanceNode);
                        slotNode.Nodes.Add(parentRoleNode);
                        hostingServicesNode.Nodes.Add(slotNode);
                    }

                    // Append sub nodes to the root node
                    rootNode.Nodes.Add(hostingServicesNode);
                }
            }


            // Append sub nodes to the main treeview
            tvHosting.Nodes.Add(rootNode);
        }

        /// <summary>
        /// LoadWAStorageServices reads storage account list and creates tree nodes for them.
        /// Each WA account can have two subscription keys. Load both from the system and fill into entity.
        /// </summary>
        private void LoadWAStorageServices()
        {
            // Create a treenode as a root for storage services
            TreeNode rootNode = new TreeNode("Storage Services");
            cboStorageAccounts.Items.Clear();


            // Load storage accounts and populate them to the treeview
            XmlDocument xmldoc = new XmlDocument();
            XmlNamespaceManager nsmgr = null;
            xmldoc.LoadXml(Global.ServiceContext.StorageService.ListStorageAccounts(out _requestID));
            nsmgr = new XmlNamespaceManager(xmldoc.NameTable);
            nsmgr.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");
            XmlNodeList services = xmldoc.DocumentElement.SelectNodes("//s:StorageServices/s:StorageService", nsmgr);
            foreach (XmlNode service in services)
            {
                // Create a node for storage account
                TreeNode storageServicesNode = new TreeNode(service.SelectSingleNode("s:ServiceName", nsmgr).InnerText);


                // Load service details
                XmlDocument xmldetaildoc = new XmlDocument();
                xmldetaildoc.LoadXml(Global.ServiceContext.StorageService.GetStorageAccountProperties(storageServicesNode.Text, out _requestID));
                XmlNamespaceManager detailnsmgr = new XmlNamespaceManager(xmldetaildoc.NameTable);
                detailnsmgr.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");


                // Create a new entity for storage service
                StorageService storageService = new StorageService
                {
                    ServiceName = service.SelectSingleNode("s:ServiceName", nsmgr).InnerText,
                    Url = service.SelectSingleNode("s:Url", nsmgr).InnerText,
                    Label = Encoding.UTF8.GetString(Convert.FromBase64String(xmldetaildoc.DocumentElement.SelectSingleNode("//s:StorageService/s:StorageServiceProperties/s:Label", detailnsmgr).InnerText)),
                    Description = xmldetaildoc.DocumentElement.SelectSingleNode("//s:StorageService/s:StorageServiceProperties/s:Description", nsmgr).InnerText,
                    AffinityGroup = xmldetaildoc.DocumentElement.SelectSingleNode("//s:StorageService/s:StorageServiceProperties/s:AffinityGroup", detailnsmgr) != null ? xmldetaildoc.DocumentElement.SelectSingleNode("//s:StorageService/s:StorageServiceProperties/s:AffinityGroup", detailnsmgr).InnerText : "Not available",
                    Location = xmldetaildoc.DocumentElement.SelectSingleNode("//s:StorageService/s:StorageServiceProperties/s:Location", detailnsmgr) != null ? xmldetaildoc.DocumentElement.SelectSingleNode("//s:StorageService/s:StorageServiceProperties/s:Location", detailnsmgr).InnerText : "Not available"
                };


                // Load account key
                xmldetaildoc.LoadXml(Global.ServiceContext.StorageService.GetStorageAccountKeys(storageServicesNode.Text, out _requestID));
                detailnsmgr = new XmlNamespaceManager(xmldetaildoc.NameTable);
                detailnsmgr.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");
                // Both keys are read from a second call into the same document variable, so the
                // namespace manager is rebuilt for the new content.
                storageService.PrimaryAccessKey = xmldetaildoc.DocumentElement.SelectSingleNode("//s:StorageService/s:StorageServiceKeys/s:Primary", detailnsmgr).InnerText;
                storageService.SecondaryAccessKey = xmldetaildoc.DocumentElement.SelectSingleNode("//s:StorageService/s:StorageServiceKeys/s:Secondary", detailnsmgr).InnerText;
                xmldetaildoc = null;
                detailnsmgr = null;


                // Add this storage account to the list
                cboStorageAccounts.Items.Add(new ListItem { Name = storageService.ServiceName, Value = storageService.PrimaryAccessKey });


                // Set tag
                storageServicesNode.Tag = storageService;


                // No sub node needed here
                rootNode.Nodes.Add(storageServicesNode);
            }


            // Add the root node to the treeview
            tvHosting.Nodes.Add(rootNode);
        }


        private void LoadSQLAzureServices()
        {
            // Clear nodes
            tvSqlAzure.Nodes.Clear();


            // Create a root node
            TreeNode rootNode = new TreeNode("SQL Azure");


            // List servers
            XmlDocument xmldoc = new XmlDocument();
            XmlNamespaceManager nsmgr = null;
            
            // A non-empty ManagementURLPrefix switches the server listing to the ListServersViaRP
            // call. The namespace bound below must match whichever branch runs here, or the
            // server XPath finds no servers.
            if (!string.IsNullOrEmpty(Global.ManagementURLPrefix))
                xmldoc = EasyAzure.Core.Helper.ConvertXmlToDoucmentObject(Global.ServiceContext.SQLAzureService.ListServersViaRP(out _requestID));
            else
            {
                string strContent = Global.ServiceContext.SQLAzureService.ListServers(out _requestID);

                // For unknown reason, I can't get the result XmlDcoument directly from the API. It's badly formed.
                FileInfo fi = new FileInfo(Path.GetTempFileName());
                // The existing comment explains why this is needed. The listing text is written
                // out as UTF-8 bytes to a temporary file, and the XmlDocument is then loaded from
                // that file rather than from the string.
                FileStream fo = fi.OpenWrite();
                fo.Write(Encoding.UTF8.GetBytes(strContent), 0, Encoding.UTF8.GetByteCount(strContent));
                fo.Close();
                xmldoc.Load(fi.FullName);
                fi.Delete();
            }

            nsmgr = new XmlNamespaceManager(xmldoc.NameTable);

            // The two listing calls answer in different XML namespaces. Keep this condition
            // identical to the one above.
            if (!string.IsNullOrEmpty(Global.ManagementURLPrefix))
                nsmgr.AddNamespace("s", "http://schemas.microsoft.com/sqlazure/2010/12/");
            else
                nsmgr.AddNamespace("s", "http://schemas.microsoft.com/sqlazure/2011/05/");


            // Select each server
            XmlNodeList servers = xmldoc.DocumentElement.SelectNodes("//s:Servers/s:Server", nsmgr);
            foreach (XmlNode server in servers)
            {
                // Create a new node for this server
                TreeNode serverNode = new TreeNode(server.SelectSingleNode("s:Name", nsmgr).InnerText);


                // Create a server entity
                SqlAzureServer serverEnt = new SqlAzureServer
                {
                    ServerName = server.SelectSingleNode("s:Name", nsmgr).InnerText,
                    FirewallRules = server.SelectSingleNode("s:Name", nsmgr).InnerText,
                    AdminLoginName = server.SelectSingleNode("s:AdministratorLogin", nsmgr).InnerText,
                    Password = server.SelectSingleNode("s:Name", nsmgr).InnerText,
                    Location = server.SelectSingleNode("s:Location", nsmgr).InnerText
                };

                
                // Let's retrieve admin password
                if (!Global.SqlAzureServerPasswords.ContainsKey(serverEnt.ServerName))
                    Global.SqlAzureServerPasswords.Add(serverEnt.ServerName, null);

                // The admin password is asked for only once per server per run. If the dialog is
                // cancelled the entry stays null, so enumeration is skipped and the server shows
                // empty Databases and Logins nodes.
                if (string.IsNullOrEmpty(Global.SqlAzureServerPasswords[serverEnt.ServerName]))
                    using (SqlAzureAdminPassword dlg = new SqlAzureAdminPassword(serverEnt.ServerName, serverEnt.AdminLoginName))
                        if (dlg.ShowDialog() == DialogResult.OK)
                            Global.SqlAzureServerPasswords[serverEnt.ServerName] = dlg.SqlAzureAdminPwd; 


                // Create a new node for databases
                TreeNode databasesNode = new TreeNode("Databases");


                // Create a new node for logins
                TreeNode loginsNode = new TreeNode("Logins");


                // Create a server utility instance
                if (!string.IsNullOrEmpty(Global.SqlAzureServerPasswords[serverEnt.ServerName]))
                {
                    // Databases and logins are listed only when a password is known for this
                    // server, because the utility connects with the admin login and that password.
                    ServerUtility serverUtil = new ServerUtility(serverEnt.ServerName, serverEnt.AdminLoginName, Global.SqlAzureServerPasswords[serverEnt.ServerName]);


                    // Enumerate databases of this server
                    SqlAzureDatabase[] databases = serverUtil.GetDatabases();
                    foreach (SqlAzureDatabase database in databases)
                    {
                        // Create a new node for this database
                        TreeNode databaseNode = new TreeNode(database.DatabaseName);


                        // Create a database entity for this node
                        SqlAzureDatabase ent = new SqlAzureDatabase
                        {
                            DatabaseName = database.DatabaseName,
                            CollationName = database.CollationName,
                            CompatibilityLevel = database.CompatibilityLevel,
                            CreateDate = database.CreateDate
                        };
                        databaseNode.Tag = ent;

                        // Add this node into the database node
                        databasesNode.Nodes.Add(databaseNode);
                    }


                    // Enumerate logins of this server
                    SqlAzureLogin[] logins = serverUtil.GetLogins();
                    foreach (SqlAzureLogin login in logins)
                    {
                        // Create a new node for this login
                        TreeNode loginNode = new TreeNode(login.LoginName);


                        // Create a login entity for this node
                        SqlAzureLogin ent = new SqlAzureLogin
                        {
                            LoginName = login.LoginName,
                            Language = login.Language,
                            CreateDate = login.CreateDate,
                            ModifyDate = login.ModifyDate,
                            Password = string.Format("{0};{1};{2};{3}", serverEnt.ServerName, serverEnt.AdminLoginName, Global.SqlAzureServerPasswords[serverEnt.ServerName], login.LoginName)
                        };
                        loginNode.Tag = ent;


                        // Add this node into the logins node
                        loginsNode.Nodes.Add(loginNode);
                    }
                }


                // Connect all subnodes to server node
                serverNode.Nodes.Add(databasesNode);
                serverNode.Nodes.Add(loginsNode);
                serverNode.Tag = serverEnt;
                rootNode.Nodes.Add(serverNode);
            }


            // Add the root node to the treeview
            tvSqlAzure.Nodes.Add(rootNode);
        }


        private void tvHostingStorage_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // The Deployment group is disabled on every click and re-enabled only for the node
            // types handled below.
            gbDeployment.Enabled = false;
            cmdEditStorage.Enabled = e.Node.Tag is StorageService;
            cmdDeleteHosting.Enabled = e.Node.Tag is HostedService;


            // Sanity checking
            if (e.Node.Tag == null)
            {
                pgObjectProperty.SelectedObject = null;
                return;
            }


            // Handle shortcuts            
            if (e.Node.Tag is HostedService)
            {
                // On a hosted service only Create Deployment stays usable. The slot and instance
                // commands need a deployment node.
                gbDeployment.Enabled = true;
                cmdUpgradeDeployment.Enabled = cmdChangeConfiguration.Enabled = cmdDeleteDeployment.Enabled = false;
                cmdStopInstance.Enabled = cmdStartInstance.Enabled = false;
            }
            else if (e.Node.Tag is DeploymentSlot || e.Node.Tag is DeploymentRole)
            {
                // A slot or role node enables every deployment command, including Start and Stop.
                gbHostedService.Enabled = true;
                gbDeployment.Enabled = true;
                cmdUpgradeDeployment.Enabled = cmdChangeConfiguration.Enabled = cmdDeleteDeployment.Enabled = true;
                cmdStopInstance.Enabled = cmdStartInstance.Enabled = true;
            }


            // Link property grid with selected thing
            pgObjectProperty.SelectedObject = e.Node.Tag;
        }


        private void tvSqlAzure_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {

            // Sanity checking
            cmdCreateDB.Enabled = cmdCreateLogin.Enabled = cmdRunSQL.Enabled = false;
            // All per-node commands are reset first. A node with no Tag, such as "Databases" or
            // "Logins", leaves them off and clears the grid.
            if (e.Node.Tag == null)
            {
                pgSqlAzureProperties.SelectedObject = null;
                return;
            }


            // Handle shortcuts
            if (e.Node.Tag is SqlAzureDatabase)
                cmdRunSQL.Enabled = true;
            else if (e.Node.Tag is SqlAzureServer)
                cmdCreateServer.Enabled = cmdCreateDB.Enabled = cmdCreateLogin.Enabled = true;


            // Set selected object for property grid
            pgSqlAzureProperties.SelectedObject = e.Node.Tag;
        }


        private void clientOSesOToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (WAOSVersionForm wndOSVer = new WAOSVersionForm())
                wndOSVer.ShowDialog();
        }

        private void availableDatacenterLocationsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (WALocationsForm wndLoc = new WALocationsForm())
                wndLoc.ShowDialog();
        }

        private void affinityGroupsAToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (WAAffinityGroupForm wndAffinityGrp = new WAAffinityGroupForm())
                wndAffinityGrp.ShowDialog();
        }

        private void manageSubscriptionsMToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (WAAddNewSubscriptionForm wndNewSubscript = new WAAddNewSubscriptionForm())
            {
                if (wndNewSubscript.ShowDialog() == DialogResult.OK)
                {
                    LoadSubscriptions();
                }
            }
        }

        /// <summary>
        /// LoadStorage loads all containers from the specified storage account.
        /// Once command is completed, it enables the child controls of 'BLOB Operations'
        /// </summary>

        private void cmdLoadStorage_Click(object sender, EventArgs e)
        {
            // Is any account selected?
            if (cboStorageAccounts.SelectedIndex == -1)
            { MessageBox.Show("Please select the storage account you want to use.", "BLOB storage", MessageBoxButtons.OK, MessageBoxIcon.Information); return; }


            // Is any option selected?
            if (cboStorageType.SelectedIndex == -1)
            { MessageBox.Show("Please select the storage type you want to use.", "BLOB storage", MessageBoxButtons.OK, MessageBoxIcon.Information); return; }


            // Disable all the component and enable when a case is entered.
            gbBLOB.Enabled = gbTable.Enabled = gbQueue.Enabled = false;


            // Create a new entry for storage utility and connect 
            _storageUtility = new WAStorageUtility((cboStorageAccounts.SelectedItem as ListItem).Name, (cboStorageAccounts.SelectedItem as ListItem).Value);
            // These cases must match the lowercase values added to cboStorageType in
            // ConsoleMainForm_Load.
            switch ((cboStorageType.SelectedItem as ListItem).Value)
            {
                case "blob": LoadBlobStorages(); break;
                case "table": LoadTableStorages(); break;
                case "queue": LoadQueueStorages(); break;
            }
        }


        private void LoadBlobStorages()
        {
            // Clear nodes
            tvStorageContainers.Nodes.Clear();


            // Create instances
            CloudBlobClient blobClient = _storageUtility.StorageAccount.CreateCloudBlobClient();


            // Retreive BLOB containers
            IEnumerable<CloudBlobContainer> containers = blobClient.ListContainers();
            bool rootFlag = false;


            // Is there any container?
            if (containers.Count() == 0)
            {
                MessageBox.Show("This account has no any BLOB containers.", "BLOB storage", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                TreeNode node;

                // Parse each BLOB container 
                foreach (CloudBlobContainer container in containers)
                {
                    // Create a node for this container
                    node = new TreeNode(HttpUtility.UrlDecode(container.Name));
                    // The container object is kept in Tag. Delete Container and Add File cast the
                    // selected node's Tag back to CloudBlobContainer.
                    node.Tag = container;

                    // The "$root" container is detected case-insensitively so that New Root is
                    // disabled once it exists.
                    if (container.Name.ToLower() == "$root") rootFlag = true;

                    // Retreive BLOB items 
                    IEnumerable<IListBlobItem> blobitems = container.ListBlobs();
                    foreach (IListBlobItem blobitem in blobitems)
                        // Check what kind of the subitem
                        if (blobitem is CloudBlobDirectory)
                            // Directory
                            EnumerateBlobDirectoryContainers(node, blobitem as CloudBlobDirectory);
                        else
                            // BLOB container
                            if (blobitem is CloudBlob)
                            {
                                CloudBlob blob = blobitem as CloudBlob;

                                // Only the last URI segment, URL-decoded, is shown. The full Uri
                                // stays on the tagged blob for Delete File.
                                TreeNode subnode = new TreeNode(HttpUtility.UrlDecode(Path.GetFileName(blob.Uri.AbsolutePath)));
                                subnode.Tag = blob;
                                node.Nodes.Add(subnode);
                            }


                    // Update BLOB tree view
                    tvStorageContainers.Nodes.Add(node);
                }
            }

            blobClient = null;

            // Update the display status of this section
            gbBLOB.Enabled = true;
            // The BLOB group is enabled even when the account has no containers, so that the first
            // container can still be created.
            cmdBLOB_CreateRootContainer.Enabled = !rootFlag;
        }


        private void EnumerateBlobDirectoryContainers(TreeNode TreeNodeParentContainer, CloudBlobDirectory BlobDirectory)
        {
            // Update the path in the treenode
            string[] splitted = Path.GetDirectoryName(BlobDirectory.Uri.AbsolutePath).Split(new string[] { "\\", "/" }, StringSplitOptions.RemoveEmptyEntries);


            // Create node for directory
            TreeNode node = new TreeNode(HttpUtility.UrlDecode(splitted[splitted.Length - 1]));
            node.Tag = BlobDirectory;


            // Check whether there's any directory
            IEnumerable<IListBlobItem> blobitems = BlobDirectory.ListBlobs();
            // Directories are walked recursively, so the tree depth follows the blob name
            // prefixes.
            foreach (IListBlobItem blobitem in blobitems)
                // Directory?
                if (blobitem is CloudBlobDirectory)
                    // Directory
                    EnumerateBlobDirectoryContainers(node, blobitem as CloudBlobDirectory);
                else
                    // BLOB container
                    if (blobitem is CloudBlob)
                    {
                        CloudBlob blob = blobitem as CloudBlob;

                        TreeNode subnode = new TreeNode(HttpUtility.UrlDecode(Path.GetFileName(blob.Uri.AbsolutePath)));
                        subnode.Tag = blob;
                        node.Nodes.Add(subnode);
                    }


            // Update BLOB tree view
            TreeNodeParentContainer.Nodes.Add(node);
        }

        private void LoadTableStorages()
        {
            // Clear nodes
            tvStorageContainers.Nodes.Clear();


            // Create instances
            CloudTableClient tableClient = _storageUtility.StorageAccount.CreateCloudTableClient();


            // Retreive tables
            IEnumerable<string> tables = tableClient.ListTables();


            // Is there any table?
            if (tables.Count() == 0)
            {
                MessageBox.Show("This account has no any table registrations.", "Table storage", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // Parse each table
                TreeNode node;
                foreach (string table in tables)
                {
                    // Create a node for this table
                    node = new TreeNode(table);
                    node.Tag = table;


                    // Update tree view
                    tvStorageContainers.Nodes.Add(node);
                }
            }


            tableClient = null;

            // Update the display status of this section
            gbTable.Enabled = true;
        }


        private void LoadQueueStorages()
        {
            // Clear nodes
            tvStorageContainers.Nodes.Clear();


            // Create instances
            CloudQueueClient queueClient = _storageUtility.StorageAccount.CreateCloudQueueClient();


            // Retreive queues
            IEnumerable<CloudQueue> queues = queueClient.ListQueues();


            // Is there any queue?
            if (queues.Count() == 0)
            {
                MessageBox.Show("This account has no any queue registrations.", "Queue storage", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // Parse each queue
                TreeNode node;
                foreach (CloudQueue queue in queues)
                {
                    // Create a node for this queue
                    node = new TreeNode(queue.Name);
                    node.Tag = queue;


                    // Update tree view
                    tvStorageContainers.Nodes.Add(node);
                }
            }


            queueClient = null;

            // Update the display status of this section
            gbQueue.Enabled = true;
        }


        private void cmdCreateServer_Click(object sender, EventArgs e)
        {
            using (SqlAzureNewServerForm frmNewServer = new SqlAzureNewServerForm())
                if (frmNewServer.ShowDialog() == DialogResult.OK)
                {
                    LoadSQLAzureServices();
                }
        }

        private void cmdCreateDB_Click(object sender, EventArgs e)
        {
            // Find where the server is
            TreeNode node = tvSqlAzure.SelectedNode;
            // The walk goes up from the selected node until it reaches the server that owns it. If
            // it reaches the tree root without finding one, it reports an error and opens no
            // dialog.
            while (true)
            {
                if (node.Tag is SqlAzureServer)
                    break;
                else
                {
                    if (node.Parent == null)
                    {
                        MessageBox.Show("Can't get server information", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    else
                        node = node.Parent;
                }
            }
            SqlAzureServer server = node.Tag as SqlAzureServer;

            // The admin password comes from the cache filled during loading and may still be null
            // if its prompt was cancelled.
            using (SqlAzureNewDatabaseForm frmNewDatabase = new SqlAzureNewDatabaseForm(server.ServerName, server.AdminLoginName, Global.SqlAzureServerPasswords[server.ServerName]))
                if (frmNewDatabase.ShowDialog() == DialogResult.OK)
                {
                    LoadSQLAzureServices();
                }
        }

        private void cmdCreateLogin_Click(object sender, EventArgs e)
        {
            // Find where the server is
            TreeNode node = tvSqlAzure.SelectedNode;
            while (true)
            {
                if (node.Tag is SqlAzureServer)
                    break;
                else
                {
                    if (node.Parent == null)
                    {
                        MessageBox.Show("Can't get server information", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    else
                        node = node.Parent;
                }
            }
            SqlAzureServer server = node.Tag as SqlAzureServer;

            using (SqlAzureNewLoginForm frmNewLogin = new SqlAzureNewLoginForm(server.ServerName, server.AdminLoginName, Global.SqlAzureServerPasswords[server.ServerName]))
                if (frmNewLogin.ShowDialog() == DialogResult.OK)
                {
                    LoadSQLAzureServices();
                }
        }

        private void cmdRunSQL_Click(object sender, EventArgs e)
        {
            // Find where the server is
            TreeNode node = tvSqlAzure.SelectedNode;
            // Run SQL is enabled only for database nodes, so Tag is expected to be a
            // SqlAzureDatabase here. The name is read before node moves up to the server.
            string strDBName = (node.Tag as SqlAzureDatabase).DatabaseName;
            while (true)
            {
                if (node.Tag is SqlAzureServer)
                    break;
                else
                {
                    if (node.Parent == null)
                    {
                        MessageBox.Show("Can't get server information", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    else
                        node = node.Parent;
                }
            }
            SqlAzureServer server = node.Tag as SqlAzureServer;

            using (SqlAzureRunSQLForm frmRunSQL = new SqlAzureRunSQLForm(server.ServerName, server.AdminLoginName,  Global.SqlAzureServerPasswords[server.ServerName], strDBName))
                frmRunSQL.ShowDialog();
        }

        private void cmdCreateHosting_Click(object sender, EventArgs e)
        {
            using (WAHostingCreateNewForm dlg = new WAHostingCreateNewForm())
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Clear treeview
                    tvHosting.Nodes.Clear();


                    // Load hosted services
                    LoadWAHostedServices();


                    // Load storage services
                    LoadWAStorageServices();
                }
        }

        private void cmdCreateStorage_Click(object sender, EventArgs e)
        {
            using (WAStorageCreateNewForm dlg = new WAStorageCreateNewForm())
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Clear treeview
                    tvHosting.Nodes.Clear();


                    // Load hosted services
                    LoadWAHostedServices();


                    // Load storage services
                    LoadWAStorageServices();
                }
        }

        private void cmdEditStorage_Click(object sender, EventArgs e)
        {
            using (WAStorageUpdateForm dlg = new WAStorageUpdateForm((tvHosting.SelectedNode.Tag as StorageService).ServiceName))
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Clear treeview
                    tvHosting.Nodes.Clear();


                    // Load hosted services
                    LoadWAHostedServices();


                    // Load storage services
                    LoadWAStorageServices();
                }
        }

        private void cmdDeleteHosting_Click(object sender, EventArgs e)
        {
            // Confirm first
            if (MessageBox.Show("Are you sure to delete selected compute instance?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

            try
            {
                HostedService srvEnt =(HostedService)tvHosting.SelectedNode.Tag;
                // Only the service name is passed to DeleteHost.
                Global.ServiceContext.HostingService.DeleteHost(srvEnt.ServiceName, out _requestID);
                MessageBox.Show("Specified Hosted Service is deleted successfully.", "Completed", MessageBoxButtons.OK, MessageBoxIcon.Information);


                // Reload list
                tvHosting.Nodes.Clear();
                // Both loaders run because storage accounts share tvHosting with hosted services.
                LoadWAHostedServices();
                LoadWAStorageServices();
            }
            catch (WAException wae)
            {
                MessageBox.Show("Hosted Service cannot be deleted because: " + wae.Error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void cmdBLOB_CreateRootContainer_Click(object sender, EventArgs e)
        {
            try
            {
                // Create a new BLOB container
                _storageUtility.CreateBlobContainer("$root");


                // Tell the user that it is finished
                MessageBox.Show("ROOT BLOB container is created successfully.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (WAException wae)
            {
                MessageBox.Show("ROOT BLOB container cannot be created because: " + wae.Error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void cmdBLOB_CreateContainer_Click(object sender, EventArgs e)
        {
            // Launch new BLOB container dialog
            using (WAStorageNewContainerForm frmNewBLOBCon = new WAStorageNewContainerForm(_storageUtility))
                if (frmNewBLOBCon.ShowDialog() == DialogResult.OK)
                    // Refresh the list
                    LoadBlobStorages();
        }

        private void cmdBLOB_DeleteContainer_Click(object sender, EventArgs e)
        {
            // Do you really want to conduct this operation.
            if (MessageBox.Show("Are you sure to delete selected BLOB container?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;


            try
            {
                // Delete the selected BLOB container
                _storageUtility.DeleteBlobContainer((tvStorageContainers.SelectedNode.Tag as CloudBlobContainer).Name);


                // BLOB container is gone now
                MessageBox.Show("Specified BLOB container is deleted successfully.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (WAException wae)
            {
                MessageBox.Show("Specified BLOB container cannot be deleted because: " + wae.Error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void cmdBLOB_AddFile_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlgOpen = new OpenFileDialog())
            {
                // Select a file for upload
                if (dlgOpen.ShowDialog() == DialogResult.OK)
                {
                    // Load file
                    BinaryReader br = new BinaryReader(dlgOpen.OpenFile());
                    // The whole file is read into memory, and the length is cast to int, so the
                    // size must fit in an int.
                    byte[] content = br.ReadBytes((int)br.BaseStream.Length);
                    br.Close();


                    // Do upload
                    try
                    {
                        CloudBlobContainer container = tvStorageContainers.SelectedNode.Tag as CloudBlobContainer;
                        // The blob is named by the local file name only, and the folders of the
                        // local path are dropped.
                        CloudBlockBlob blob = container.GetBlockBlobReference(Path.GetFileName(dlgOpen.FileName));
                        blob.UploadByteArray(content);
                        blob = null;


                        // Tell it
                        MessageBox.Show("File upload is completed successfully.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch (Microsoft.WindowsAzure.StorageClient.StorageException storex)
                    {
                        // Only StorageException is caught here. Other failures from reading or
                        // uploading propagate.
                        MessageBox.Show("File upload cannot complete because: " + storex.ExtendedErrorInformation.ErrorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
            }
        }

        private void cmdBLOB_DeleteFile_Click(object sender, EventArgs e)
        {
            // Confirm before deleting
            if (MessageBox.Show("Are you sure to delete selected file?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

            try
            {
                // Where am I?
                _storageUtility.DeleteBlobFile((tvStorageContainers.SelectedNode.Tag as CloudBlob).Uri.AbsoluteUri);


                // Tell it
                MessageBox.Show("Specified file is deleted successfully.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (WAException wae)
            {
                MessageBox.Show("Specified file cannot be deleted because: " + wae.Error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion


        private void cmdCreateDeployment_Click(object sender, EventArgs e)
        {
            Dictionary<string, string> storageAccInfo = new Dictionary<string, string>();
            string serviceName = (tvHosting.SelectedNode.Tag as HostedService).ServiceName;

            // Every loaded storage account is passed to the dialog as name and primary key, the
            // same pairs held in cboStorageAccounts.
            for(int i = 0; i < cboStorageAccounts.Items.Count; i++)
                storageAccInfo.Add((cboStorageAccounts.Items[i] as ListItem).Name, (cboStorageAccounts.Items[i] as ListItem).Value);

            using (WAHostingCreateDeploymentForm dlg = new WAHostingCreateDeploymentForm(serviceName, storageAccInfo))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Clear treeview
                    tvHosting.Nodes.Clear();


                    // Load hosted services
                    LoadWAHostedServices();


                    // Load storage services
                    LoadWAStorageServices();
                }
            }
        }

        private void cmdDeleteDeployment_Click(object sender, EventArgs e)
        {
            // Where's hosted service?
            TreeNode node = tvHosting.SelectedNode;
            // The walk goes up to the owning hosted service. It stops at a null node if no
            // ancestor carries a HostedService.
            while (node != null)
            {
                if (node.Tag is HostedService) break;
                node = node.Parent;
            }

            // A slot node passes its Slot, and a role node passes its RoleName. The argument that
            // does not apply is null.
            using (WAHostingDeleteDeploymentForm dlg = new WAHostingDeleteDeploymentForm((node.Tag as HostedService).ServiceName, ((tvHosting.SelectedNode.Tag is DeploymentSlot) ? (tvHosting.SelectedNode.Tag as DeploymentSlot).Slot : null), ((tvHosting.SelectedNode.Tag is DeploymentRole) ? (tvHosting.SelectedNode.Tag as DeploymentRole).RoleName : null)))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Clear treeview
                    tvHosting.Nodes.Clear();


                    // Load hosted services
                    LoadWAHostedServices();


                    // Load storage services
                    LoadWAStorageServices();
                }
            }
        }

        private void cmdStartInstance_Click(object sender, EventArgs e)
        {
            // Where's hosted service?
            TreeNode node = tvHosting.SelectedNode;
            while (node != null)
            {
                if (node.Tag is HostedService) break;
                node = node.Parent;
            }

            // The final true asks the dialog to start the deployment. The Stop handler passes
            // false instead.
            using (WAHostingDeploymentStateChangeForm dlg = new WAHostingDeploymentStateChangeForm((node.Tag as HostedService).ServiceName, ((tvHosting.SelectedNode.Tag is DeploymentSlot) ? (tvHosting.SelectedNode.Tag as DeploymentSlot).Slot : null), ((tvHosting.SelectedNode.Tag is DeploymentRole) ? (tvHosting.SelectedNode.Tag as DeploymentRole).RoleName : null), true))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Clear treeview
                    tvHosting.Nodes.Clear();


                    // Load hosted services
                    LoadWAHostedServices();


                    // Load storage services
                    LoadWAStorageServices();
                }
            }
        }

        private void cmdStopInstance_Click(object sender, EventArgs e)
        {
            // Where's hosted service?
            TreeNode node = tvHosting.SelectedNode;
            while (node != null)
            {
                if (node.Tag is HostedService) break;
                node = node.Parent;
            }

            // The final false selects stop. Otherwise this handler is the same as
            // cmdStartInstance_Click.
            using (WAHostingDeploymentStateChangeForm dlg = new WAHostingDeploymentStateChangeForm((node.Tag as HostedService).ServiceName, ((tvHosting.SelectedNode.Tag is DeploymentSlot) ? (tvHosting.SelectedNode.Tag as DeploymentSlot).Slot : null), ((tvHosting.SelectedNode.Tag is DeploymentRole) ? (tvHosting.SelectedNode.Tag as DeploymentRole).RoleName : null), false))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Clear treeview
                    tvHosting.Nodes.Clear();


                    // Load hosted services
                    LoadWAHostedServices();


                    // Load storage services
                    LoadWAStorageServices();
                }
            }
        }
    }
}
