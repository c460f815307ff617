namespace LazybonesCloudConsole
{
    partial class ConsoleMainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConsoleMainForm));
            this.tabCtlMain = new System.Windows.Forms.TabControl();
            this.tpHosting = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tvHosting = new System.Windows.Forms.TreeView();
            this.splitContainer6 = new System.Windows.Forms.SplitContainer();
            this.panel3 = new System.Windows.Forms.Panel();
            this.gbHostedService = new System.Windows.Forms.GroupBox();
            this.cmdDeleteHosting = new System.Windows.Forms.Button();
            this.cmdCreateHosting = new System.Windows.Forms.Button();
            this.cmdCreateStorage = new System.Windows.Forms.Button();
            this.cmdEditStorage = new System.Windows.Forms.Button();
            this.gbDeployment = new System.Windows.Forms.GroupBox();
            this.cmdStopInstance = new System.Windows.Forms.Button();
            this.cmdStartInstance = new System.Windows.Forms.Button();
            this.cmdDeleteDeployment = new System.Windows.Forms.Button();
            this.cmdChangeConfiguration = new System.Windows.Forms.Button();
            this.cmdUpgradeDeployment = new System.Windows.Forms.Button();
            this.cmdCreateDeployment = new System.Windows.Forms.Button();
            this.pgObjectProperty = new System.Windows.Forms.PropertyGrid();
            this.tpStorage = new System.Windows.Forms.TabPage();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.splitContainer5 = new System.Windows.Forms.SplitContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cmdLoadStorage = new System.Windows.Forms.Button();
            this.cboStorageType = new System.Windows.Forms.ComboBox();
            this.cboStorageAccounts = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tvStorageContainers = new System.Windows.Forms.TreeView();
            this.panel2 = new System.Windows.Forms.Panel();
            this.gbQueue = new System.Windows.Forms.GroupBox();
            this.cmdQueue_DeleteQueue = new System.Windows.Forms.Button();
            this.cmdQueue_CreateQueue = new System.Windows.Forms.Button();
            this.gbTable = new System.Windows.Forms.GroupBox();
            this.cmdTable_Export = new System.Windows.Forms.Button();
            this.cmdTable_DeleteTable = new System.Windows.Forms.Button();
            this.cmdTable_CreateTable = new System.Windows.Forms.Button();
            this.gbBLOB = new System.Windows.Forms.GroupBox();
            this.cmdBLOB_GetSAS = new System.Windows.Forms.Button();
            this.cmdBLOB_DeleteFile = new System.Windows.Forms.Button();
            this.cmdBLOB_AddFile = new System.Windows.Forms.Button();
            this.cmdBLOB_DeleteContainer = new System.Windows.Forms.Button();
            this.cmdBLOB_ConfigPermissions = new System.Windows.Forms.Button();
            this.cmdBLOB_CreateContainer = new System.Windows.Forms.Button();
            this.cmdBLOB_CreateRootContainer = new System.Windows.Forms.Button();
            this.tpDatabase = new System.Windows.Forms.TabPage();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.tvSqlAzure = new System.Windows.Forms.TreeView();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.panelSQLAzureCommands = new System.Windows.Forms.Panel();
            this.cmdCreateLogin = new System.Windows.Forms.Button();
            this.cmdRunSQL = new System.Windows.Forms.Button();
            this.cmdCreateDB = new System.Windows.Forms.Button();
            this.cmdCreateServer = new System.Windows.Forms.Button();
            this.pgSqlAzureProperties = new System.Windows.Forms.PropertyGrid();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.manageSubscriptionsMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitXToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.serviceInformationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.availableDatacenterLocationsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clientOSesOToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.affinityGroupsAToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpHToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutAToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panelMain = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.cboSubscriptions = new System.Windows.Forms.ComboBox();
            this.cmdLoadSubscription = new System.Windows.Forms.Button();
            this.tabCtlMain.SuspendLayout();
            this.tpHosting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer6)).BeginInit();
            this.splitContainer6.Panel1.SuspendLayout();
            this.splitContainer6.Panel2.SuspendLayout();
            this.splitContainer6.SuspendLayout();
            this.panel3.SuspendLayout();
            this.gbHostedService.SuspendLayout();
            this.gbDeployment.SuspendLayout();
            this.tpStorage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).BeginInit();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer5)).BeginInit();
            this.splitContainer5.Panel1.SuspendLayout();
            this.splitContainer5.Panel2.SuspendLayout();
            this.splitContainer5.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.gbQueue.SuspendLayout();
            this.gbTable.SuspendLayout();
            this.gbBLOB.SuspendLayout();
            this.tpDatabase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.panelSQLAzureCommands.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabCtlMain
            // 
            this.tabCtlMain.Controls.Add(this.tpHosting);
            this.tabCtlMain.Controls.Add(this.tpStorage);
            this.tabCtlMain.Controls.Add(this.tpDatabase);
            this.tabCtlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabCtlMain.Location = new System.Drawing.Point(0, 0);
            this.tabCtlMain.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabCtlMain.Name = "tabCtlMain";
            this.tabCtlMain.SelectedIndex = 0;
            this.tabCtlMain.Size = new System.Drawing.Size(945, 427);
            this.tabCtlMain.TabIndex = 0;
            // 
            // tpHosting
            // 
            this.tpHosting.Controls.Add(this.splitContainer1);
            this.tpHosting.Location = new System.Drawing.Point(4, 23);
            this.tpHosting.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tpHosting.Name = "tpHosting";
            this.tpHosting.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tpHosting.Size = new System.Drawing.Size(937, 400);
            this.tpHosting.TabIndex = 0;
            this.tpHosting.Text = "Hosting";
            this.tpHosting.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(4, 3);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tvHosting);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer6);
            this.splitContainer1.Size = new System.Drawing.Size(929, 394);
            this.splitContainer1.SplitterDistance = 609;
            this.splitContainer1.TabIndex = 0;
            // 
            // tvHosting
            // 
            this.tvHosting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvHosting.Location = new System.Drawing.Point(0, 0);
            this.tvHosting.Name = "tvHosting";
            this.tvHosting.Size = new System.Drawing.Size(609, 394);
            this.tvHosting.TabIndex = 0;
            this.tvHosting.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvHostingStorage_NodeMouseClick);
            // 
            // splitContainer6
            // 
            this.splitContainer6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer6.Location = new System.Drawing.Point(0, 0);
            this.splitContainer6.Name = "splitContainer6";
            this.splitContainer6.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer6.Panel1
            // 
            this.splitContainer6.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer6.Panel1.Controls.Add(this.panel3);
            // 
            // splitContainer6.Panel2
            // 
            this.splitContainer6.Panel2.Controls.Add(this.pgObjectProperty);
            this.splitContainer6.Size = new System.Drawing.Size(316, 394);
            this.splitContainer6.SplitterDistance = 258;
            this.splitContainer6.TabIndex = 0;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.gbHostedService);
            this.panel3.Controls.Add(this.gbDeployment);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(316, 258);
            this.panel3.TabIndex = 0;
            // 
            // gbHostedService
            // 
            this.gbHostedService.Controls.Add(this.cmdEditStorage);
            this.gbHostedService.Controls.Add(this.cmdCreateStorage);
            this.gbHostedService.Controls.Add(this.cmdDeleteHosting);
            this.gbHostedService.Controls.Add(this.cmdCreateHosting);
            this.gbHostedService.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbHostedService.Location = new System.Drawing.Point(6, 3);
            this.gbHostedService.Name = "gbHostedService";
            this.gbHostedService.Size = new System.Drawing.Size(310, 82);
            this.gbHostedService.TabIndex = 1;
            this.gbHostedService.TabStop = false;
            this.gbHostedService.Text = "Hosted Service";
            // 
            // cmdDeleteHosting
            // 
            this.cmdDeleteHosting.Enabled = false;
            this.cmdDeleteHosting.Location = new System.Drawing.Point(161, 20);
            this.cmdDeleteHosting.Name = "cmdDeleteHosting";
            this.cmdDeleteHosting.Size = new System.Drawing.Size(125, 23);
            this.cmdDeleteHosting.TabIndex = 1;
            this.cmdDeleteHosting.Text = "Delete Hosting";
            this.cmdDeleteHosting.UseVisualStyleBackColor = true;
            this.cmdDeleteHosting.Click += new System.EventHandler(this.cmdDeleteHosting_Click);
            // 
            // cmdCreateHosting
            // 
            this.cmdCreateHosting.Location = new System.Drawing.Point(30, 20);
            this.cmdCreateHosting.Name = "cmdCreateHosting";
            this.cmdCreateHosting.Size = new System.Drawing.Size(125, 23);
            this.cmdCreateHosting.TabIndex = 0;
            this.cmdCreateHosting.Text = "New Hosting";
            this.cmdCreateHosting.UseVisualStyleBackColor = true;
            this.cmdCreateHosting.Click += new System.EventHandler(this.cmdCreateHosting_Click);
            // 
            // cmdCreateStorage
            // 
            this.cmdCreateStorage.Location = new System.Drawing.Point(30, 49);
            this.cmdCreateStorage.Name = "cmdCreateStorage";
            this.cmdCreateStorage.Size = new System.Drawing.Size(125, 23);
            this.cmdCreateStorage.TabIndex = 2;
            this.cmdCreateStorage.Text = "New Storage";
            this.cmdCreateStorage.UseVisualStyleBackColor = true;
            this.cmdCreateStorage.Click += new System.EventHandler(this.cmdCreateStorage_Click);
            // 
            // cmdEditStorage
            // 
            this.cmdEditStorage.Enabled = false;
            this.cmdEditStorage.Location = new System.Drawing.Point(161, 49);
            this.cmdEditStorage.Name = "cmdEditStorage";
            this.cmdEditStorage.Size = new System.Drawing.Size(125, 23);
            this.cmdEditStorage.TabIndex = 3;
            this.cmdEditStorage.Text = "Edit Storage";
            this.cmdEditStorage.UseVisualStyleBackColor = true;
            this.cmdEditStorage.Click += new System.EventHandler(this.cmdEditStorage_Click);
            // 
            // gbDeployment
            // 
            this.gbDeployment.Controls.Add(this.cmdStopInstance);
            this.gbDeployment.Controls.Add(this.cmdStartInstance);
            this.gbDeployment.Controls.Add(this.cmdDeleteDeployment);
            this.gbDeployment.Controls.Add(this.cmdChangeConfiguration);
            this.gbDeployment.Controls.Add(this.cmdUpgradeDeployment);
            this.gbDeployment.Controls.Add(this.cmdCreateDeployment);
            this.gbDeployment.Enabled = false;
            this.gbDeployment.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbDeployment.Location = new System.Drawing.Point(6, 102);
            this.gbDeployment.Name = "gbDeployment";
            this.gbDeployment.Size = new System.Drawing.Size(310, 153);
            this.gbDeployment.TabIndex = 0;
            this.gbDeployment.TabStop = false;
            this.gbDeployment.Text = "Deployment";
            // 
            // cmdStopInstance
            // 
            this.cmdStopInstance.Location = new System.Drawing.Point(161, 53);
            this.cmdStopInstance.Name = "cmdStopInstance";
            this.cmdStopInstance.Size = new System.Drawing.Size(140, 23);
            this.cmdStopInstance.TabIndex = 5;
            this.cmdStopInstance.Text = "Stop Instance";
            this.cmdStopInstance.UseVisualStyleBackColor = true;
            this.cmdStopInstance.Click += new System.EventHandler(this.cmdStopInstance_Click);
            // 
            // cmdStartInstance
            // 
            this.cmdStartInstance.Location = new System.Drawing.Point(161, 20);
            this.cmdStartInstance.Name = "cmdStartInstance";
            this.cmdStartInstance.Size = new System.Drawing.Size(140, 23);
            this.cmdStartInstance.TabIndex = 4;
            this.cmdStartInstance.Text = "Start Instance";
            this.cmdStartInstance.UseVisualStyleBackColor = true;
            this.cmdStartInstance.Click += new System.EventHandler(this.cmdStartInstance_Click);
            // 
            // cmdDeleteDeployment
            // 
            this.cmdDeleteDeployment.Location = new System.Drawing.Point(15, 119);
            this.cmdDeleteDeployment.Name = "cmdDeleteDeployment";
            this.cmdDeleteDeployment.Size = new System.Drawing.Size(140, 23);
            this.cmdDeleteDeployment.TabIndex = 3;
            this.cmdDeleteDeployment.Text = "Delete Deployment";
            this.cmdDeleteDeployment.UseVisualStyleBackColor = true;
            this.cmdDeleteDeployment.Click += new System.EventHandler(this.cmdDeleteDeployment_Click);
            // 
            // cmdChangeConfiguration
            // 
            this.cmdChangeConfiguration.Location = new System.Drawing.Point(15, 86);
            this.cmdChangeConfiguration.Name = "cmdChangeConfiguration";
            this.cmdChangeConfiguration.Size = new System.Drawing.Size(140, 23);
            this.cmdChangeConfiguration.TabIndex = 2;
            this.cmdChangeConfiguration.Text = "Change Configuration";
            this.cmdChangeConfiguration.UseVisualStyleBackColor = true;
            // 
            // cmdUpgradeDeployment
            // 
            this.cmdUpgradeDeployment.Location = new System.Drawing.Point(15, 53);
            this.cmdUpgradeDeployment.Name = "cmdUpgradeDeployment";
            this.cmdUpgradeDeployment.Size = new System.Drawing.Size(140, 23);
            this.cmdUpgradeDeployment.TabIndex = 1;
            this.cmdUpgradeDeployment.Text = "Upgrade Deployment";
            this.cmdUpgradeDeployment.UseVisualStyleBackColor = true;
            // 
            // cmdCreateDeployment
            // 
            this.cmdCreateDeployment.Location = new System.Drawing.Point(15, 20);
            this.cmdCreateDeployment.Name = "cmdCreateDeployment";
            this.cmdCreateDeployment.Size = new System.Drawing.Size(140, 23);
            this.cmdCreateDeployment.TabIndex = 0;
            this.cmdCreateDeployment.Text = "Create Deployment";
            this.cmdCreateDeployment.UseVisualStyleBackColor = true;
            this.cmdCreateDeployment.Click += new System.EventHandler(this.cmdCreateDeployment_Click);
            // 
            // pgObjectProperty
            // 
            this.pgObjectProperty.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pgObjectProperty.Location = new System.Drawing.Point(0, 0);
            this.pgObjectProperty.Name = "pgObjectProperty";
            this.pgObjectProperty.Size = new System.Drawing.Size(316, 161);
            this.pgObjectProperty.TabIndex = 0;
            // 
            // tpStorage
            // 
            this.tpStorage.Controls.Add(this.splitContainer4);
            this.tpStorage.Location = new System.Drawing.Point(4, 23);
            this.tpStorage.Name = "tpStorage";
            this.tpStorage.Size = new System.Drawing.Size(937, 400);
            this.tpStorage.TabIndex = 3;
            this.tpStorage.Text = "Storage";
            this.tpStorage.UseVisualStyleBackColor = true;
            // 
            // splitContainer4
            // 
            this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer4.Location = new System.Drawing.Point(0, 0);
            this.splitContainer4.Name = "splitContainer4";
            // 
            // splitContainer4.Panel1
            // 
            this.splitContainer4.Panel1.Controls.Add(this.splitContainer5);
            // 
            // splitContainer4.Panel2
            // 
            this.splitContainer4.Panel2.Controls.Add(this.panel2);
            this.splitContainer4.Size = new System.Drawing.Size(937, 400);
            this.splitContainer4.SplitterDistance = 606;
            this.splitContainer4.TabIndex = 0;
            // 
            // splitContainer5
            // 
            this.splitContainer5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer5.Location = new System.Drawing.Point(0, 0);
            this.splitContainer5.Name = "splitContainer5";
            this.splitContainer5.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer5.Panel1
            // 
            this.splitContainer5.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer5.Panel1.Controls.Add(this.panel1);
            // 
            // splitContainer5.Panel2
            // 
            this.splitContainer5.Panel2.Controls.Add(this.tvStorageContainers);
            this.splitContainer5.Size = new System.Drawing.Size(606, 400);
            this.splitContainer5.SplitterDistance = 37;
            this.splitContainer5.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cmdLoadStorage);
            this.panel1.Controls.Add(this.cboStorageType);
            this.panel1.Controls.Add(this.cboStorageAccounts);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(606, 37);
            this.panel1.TabIndex = 0;
            // 
            // cmdLoadStorage
            // 
            this.cmdLoadStorage.Location = new System.Drawing.Point(504, 9);
            this.cmdLoadStorage.Name = "cmdLoadStorage";
            this.cmdLoadStorage.Size = new System.Drawing.Size(43, 23);
            this.cmdLoadStorage.TabIndex = 1;
            this.cmdLoadStorage.Text = "GO";
            this.cmdLoadStorage.UseVisualStyleBackColor = true;
            this.cmdLoadStorage.Click += new System.EventHandler(this.cmdLoadStorage_Click);
            // 
            // cboStorageType
            // 
            this.cboStorageType.DisplayMember = "Name";
            this.cboStorageType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboStorageType.FormattingEnabled = true;
            this.cboStorageType.Location = new System.Drawing.Point(377, 9);
            this.cboStorageType.Name = "cboStorageType";
            this.cboStorageType.Size = new System.Drawing.Size(121, 22);
            this.cboStorageType.TabIndex = 3;
            this.cboStorageType.ValueMember = "Value";
            // 
            // cboStorageAccounts
            // 
            this.cboStorageAccounts.DisplayMember = "Name";
            this.cboStorageAccounts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboStorageAccounts.FormattingEnabled = true;
            this.cboStorageAccounts.Location = new System.Drawing.Point(141, 9);
            this.cboStorageAccounts.Name = "cboStorageAccounts";
            this.cboStorageAccounts.Size = new System.Drawing.Size(182, 22);
            this.cboStorageAccounts.TabIndex = 2;
            this.cboStorageAccounts.ValueMember = "Value";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(329, 12);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(42, 14);
            this.label3.TabIndex = 1;
            this.label3.Text = "Type:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 12);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(115, 14);
            this.label2.TabIndex = 0;
            this.label2.Text = "Storage Account:";
            // 
            // tvStorageContainers
            // 
            this.tvStorageContainers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvStorageContainers.Location = new System.Drawing.Point(0, 0);
            this.tvStorageContainers.Name = "tvStorageContainers";
            this.tvStorageContainers.Size = new System.Drawing.Size(606, 359);
            this.tvStorageContainers.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.Control;
            this.panel2.Controls.Add(this.gbQueue);
            this.panel2.Controls.Add(this.gbTable);
            this.panel2.Controls.Add(this.gbBLOB);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(327, 400);
            this.panel2.TabIndex = 0;
            // 
            // gbQueue
            // 
            this.gbQueue.Controls.Add(this.cmdQueue_DeleteQueue);
            this.gbQueue.Controls.Add(this.cmdQueue_CreateQueue);
            this.gbQueue.Enabled = false;
            this.gbQueue.Location = new System.Drawing.Point(3, 304);
            this.gbQueue.Name = "gbQueue";
            this.gbQueue.Size = new System.Drawing.Size(321, 75);
            this.gbQueue.TabIndex = 2;
            this.gbQueue.TabStop = false;
            this.gbQueue.Text = "Queue";
            // 
            // cmdQueue_DeleteQueue
            // 
            this.cmdQueue_DeleteQueue.Location = new System.Drawing.Point(164, 29);
            this.cmdQueue_DeleteQueue.Name = "cmdQueue_DeleteQueue";
            this.cmdQueue_DeleteQueue.Size = new System.Drawing.Size(112, 23);
            this.cmdQueue_DeleteQueue.TabIndex = 1;
            this.cmdQueue_DeleteQueue.Text = "Delete Queue";
            this.cmdQueue_DeleteQueue.UseVisualStyleBackColor = true;
            // 
            // cmdQueue_CreateQueue
            // 
            this.cmdQueue_CreateQueue.Location = new System.Drawing.Point(32, 29);
            this.cmdQueue_CreateQueue.Name = "cmdQueue_CreateQueue";
            this.cmdQueue_CreateQueue.Size = new System.Drawing.Size(112, 23);
            this.cmdQueue_CreateQueue.TabIndex = 0;
            this.cmdQueue_CreateQueue.Text = "New Queue";
            this.cmdQueue_CreateQueue.UseVisualStyleBackColor = true;
            // 
            // gbTable
            // 
            this.gbTable.Controls.Add(this.cmdTable_Export);
            this.gbTable.Controls.Add(this.cmdTable_DeleteTable);
            this.gbTable.Controls.Add(this.cmdTable_CreateTable);
            this.gbTable.Enabled = false;
            this.gbTable.Location = new System.Drawing.Point(3, 197);
            this.gbTable.Name = "gbTable";
            this.gbTable.Size = new System.Drawing.Size(321, 100);
            this.gbTable.TabIndex = 1;
            this.gbTable.TabStop = false;
            this.gbTable.Text = "Table";
            // 
            // cmdTable_Export
            // 
            this.cmdTable_Export.Location = new System.Drawing.Point(32, 59);
            this.cmdTable_Export.Name = "cmdTable_Export";
            this.cmdTable_Export.Size = new System.Drawing.Size(112, 23);
            this.cmdTable_Export.TabIndex = 2;
            this.cmdTable_Export.Text = "Export";
            this.cmdTable_Export.UseVisualStyleBackColor = true;
            // 
            // cmdTable_DeleteTable
            // 
            this.cmdTable_DeleteTable.Location = new System.Drawing.Point(164, 20);
            this.cmdTable_DeleteTable.Name = "cmdTable_DeleteTable";
            this.cmdTable_DeleteTable.Size = new System.Drawing.Size(112, 23);
            this.cmdTable_DeleteTable.TabIndex = 1;
            this.cmdTable_DeleteTable.Text = "Delete Table";
            this.cmdTable_DeleteTable.UseVisualStyleBackColor = true;
            // 
            // cmdTable_CreateTable
            // 
            this.cmdTable_CreateTable.Location = new System.Drawing.Point(32, 20);
            this.cmdTable_CreateTable.Name = "cmdTable_CreateTable";
            this.cmdTable_CreateTable.Size = new System.Drawing.Size(112, 23);
            this.cmdTable_CreateTable.TabIndex = 0;
            this.cmdTable_CreateTable.Text = "Create Table";
            this.cmdTable_CreateTable.UseVisualStyleBackColor = true;
            // 
            // gbBLOB
            // 
            this.gbBLOB.Controls.Add(this.cmdBLOB_GetSAS);
            this.gbBLOB.Controls.Add(this.cmdBLOB_DeleteFile);
            this.gbBLOB.Controls.Add(this.cmdBLOB_AddFile);
            this.gbBLOB.Controls.Add(this.cmdBLOB_DeleteContainer);
            this.gbBLOB.Controls.Add(this.cmdBLOB_ConfigPermissions);
            this.gbBLOB.Controls.Add(this.cmdBLOB_CreateContainer);
            this.gbBLOB.Controls.Add(this.cmdBLOB_CreateRootContainer);
            this.gbBLOB.Enabled = false;
            this.gbBLOB.Location = new System.Drawing.Point(3, 3);
            this.gbBLOB.Name = "gbBLOB";
            this.gbBLOB.Size = new System.Drawing.Size(321, 188);
            this.gbBLOB.TabIndex = 0;
            this.gbBLOB.TabStop = false;
            this.gbBLOB.Text = "BLOB";
            // 
            // cmdBLOB_GetSAS
            // 
            this.cmdBLOB_GetSAS.Location = new System.Drawing.Point(32, 133);
            this.cmdBLOB_GetSAS.Name = "cmdBLOB_GetSAS";
            this.cmdBLOB_GetSAS.Size = new System.Drawing.Size(112, 23);
            this.cmdBLOB_GetSAS.TabIndex = 6;
            this.cmdBLOB_GetSAS.Text = "Get SAS";
            this.cmdBLOB_GetSAS.UseVisualStyleBackColor = true;
            // 
            // cmdBLOB_DeleteFile
            // 
            this.cmdBLOB_DeleteFile.Location = new System.Drawing.Point(164, 104);
            this.cmdBLOB_DeleteFile.Name = "cmdBLOB_DeleteFile";
            this.cmdBLOB_DeleteFile.Size = new System.Drawing.Size(112, 23);
            this.cmdBLOB_DeleteFile.TabIndex = 5;
            this.cmdBLOB_DeleteFile.Text = "Delete File";
            this.cmdBLOB_DeleteFile.UseVisualStyleBackColor = true;
            this.cmdBLOB_DeleteFile.Click += new System.EventHandler(this.cmdBLOB_DeleteFile_Click);
            // 
            // cmdBLOB_AddFile
            // 
            this.cmdBLOB_AddFile.Location = new System.Drawing.Point(32, 104);
            this.cmdBLOB_AddFile.Name = "cmdBLOB_AddFile";
            this.cmdBLOB_AddFile.Size = new System.Drawing.Size(112, 23);
            this.cmdBLOB_AddFile.TabIndex = 4;
            this.cmdBLOB_AddFile.Text = "Add File";
            this.cmdBLOB_AddFile.UseVisualStyleBackColor = true;
            this.cmdBLOB_AddFile.Click += new System.EventHandler(this.cmdBLOB_AddFile_Click);
            // 
            // cmdBLOB_DeleteContainer
            // 
            this.cmdBLOB_DeleteContainer.Location = new System.Drawing.Point(164, 58);
            this.cmdBLOB_DeleteContainer.Name = "cmdBLOB_DeleteContainer";
            this.cmdBLOB_DeleteContainer.Size = new System.Drawing.Size(112, 23);
            this.cmdBLOB_DeleteContainer.TabIndex = 3;
            this.cmdBLOB_DeleteContainer.Text = "Delete Container";
            this.cmdBLOB_DeleteContainer.UseVisualStyleBackColor = true;
            this.cmdBLOB_DeleteContainer.Click += new System.EventHandler(this.cmdBLOB_DeleteContainer_Click);
            // 
            // cmdBLOB_ConfigPermissions
            // 
            this.cmdBLOB_ConfigPermissions.Location = new System.Drawing.Point(32, 58);
            this.cmdBLOB_ConfigPermissions.Name = "cmdBLOB_ConfigPermissions";
            this.cmdBLOB_ConfigPermissions.Size = new System.Drawing.Size(112, 23);
            this.cmdBLOB_ConfigPermissions.TabIndex = 2;
            this.cmdBLOB_ConfigPermissions.Text = "Config Perms";
            this.cmdBLOB_ConfigPermissions.UseVisualStyleBackColor = true;
            // 
            // cmdBLOB_CreateContainer
            // 
            this.cmdBLOB_CreateContainer.Location = new System.Drawing.Point(164, 29);
            this.cmdBLOB_CreateContainer.Name = "cmdBLOB_CreateContainer";
            this.cmdBLOB_CreateContainer.Size = new System.Drawing.Size(112, 23);
            this.cmdBLOB_CreateContainer.TabIndex = 1;
            this.cmdBLOB_CreateContainer.Text = "New Container";
            this.cmdBLOB_CreateContainer.UseVisualStyleBackColor = true;
            this.cmdBLOB_CreateContainer.Click += new System.EventHandler(this.cmdBLOB_CreateContainer_Click);
            // 
            // cmdBLOB_CreateRootContainer
            // 
            this.cmdBLOB_CreateRootContainer.Location = new System.Drawing.Point(32, 29);
            this.cmdBLOB_CreateRootContainer.Name = "cmdBLOB_CreateRootContainer";
            this.cmdBLOB_CreateRootContainer.Size = new System.Drawing.Size(112, 23);
            this.cmdBLOB_CreateRootContainer.TabIndex = 0;
            this.cmdBLOB_CreateRootContainer.Text = "New Root";
            this.cmdBLOB_CreateRootContainer.UseVisualStyleBackColor = true;
            this.cmdBLOB_CreateRootContainer.Click += new System.EventHandler(this.cmdBLOB_CreateRootContainer_Click);
            // 
            // tpDatabase
            // 
            this.tpDatabase.Controls.Add(this.splitContainer2);
            this.tpDatabase.Location = new System.Drawing.Point(4, 23);
            this.tpDatabase.Name = "tpDatabase";
            this.tpDatabase.Size = new System.Drawing.Size(937, 400);
            this.tpDatabase.TabIndex = 2;
            this.tpDatabase.Text = "Database";
            this.tpDatabase.UseVisualStyleBackColor = true;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.tvSqlAzure);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.splitContainer3);
            this.splitContainer2.Size = new System.Drawing.Size(937, 399);
            this.splitContainer2.SplitterDistance = 637;
            this.splitContainer2.TabIndex = 0;
            // 
            // tvSqlAzure
            // 
            this.tvSqlAzure.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvSqlAzure.Location = new System.Drawing.Point(0, 0);
            this.tvSqlAzure.Name = "tvSqlAzure";
            this.tvSqlAzure.Size = new System.Drawing.Size(637, 399);
            this.tvSqlAzure.TabIndex = 0;
            this.tvSqlAzure.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvSqlAzure_NodeMouseClick);
            // 
            // splitContainer3
            // 
            this.splitContainer3.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer3.Panel1.Controls.Add(this.panelSQLAzureCommands);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.pgSqlAzureProperties);
            this.splitContainer3.Size = new System.Drawing.Size(296, 399);
            this.splitContainer3.SplitterDistance = 98;
            this.splitContainer3.TabIndex = 0;
            // 
            // panelSQLAzureCommands
            // 
            this.panelSQLAzureCommands.Controls.Add(this.cmdCreateLogin);
            this.panelSQLAzureCommands.Controls.Add(this.cmdRunSQL);
            this.panelSQLAzureCommands.Controls.Add(this.cmdCreateDB);
            this.panelSQLAzureCommands.Controls.Add(this.cmdCreateServer);
            this.panelSQLAzureCommands.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSQLAzureCommands.Location = new System.Drawing.Point(0, 0);
            this.panelSQLAzureCommands.Name = "panelSQLAzureCommands";
            this.panelSQLAzureCommands.Size = new System.Drawing.Size(296, 98);
            this.panelSQLAzureCommands.TabIndex = 0;
            // 
            // cmdCreateLogin
            // 
            this.cmdCreateLogin.Enabled = false;
            this.cmdCreateLogin.Location = new System.Drawing.Point(147, 49);
            this.cmdCreateLogin.Name = "cmdCreateLogin";
            this.cmdCreateLogin.Size = new System.Drawing.Size(126, 30);
            this.cmdCreateLogin.TabIndex = 3;
            this.cmdCreateLogin.Text = "New Login...";
            this.cmdCreateLogin.UseVisualStyleBackColor = true;
            this.cmdCreateLogin.Click += new System.EventHandler(this.cmdCreateLogin_Click);
            // 
            // cmdRunSQL
            // 
            this.cmdRunSQL.Enabled = false;
            this.cmdRunSQL.Location = new System.Drawing.Point(15, 49);
            this.cmdRunSQL.Name = "cmdRunSQL";
            this.cmdRunSQL.Size = new System.Drawing.Size(126, 30);
            this.cmdRunSQL.TabIndex = 2;
            this.cmdRunSQL.Text = "Run SQL...";
            this.cmdRunSQL.UseVisualStyleBackColor = true;
            this.cmdRunSQL.Click += new System.EventHandler(this.cmdRunSQL_Click);
            // 
            // cmdCreateDB
            // 
            this.cmdCreateDB.Enabled = false;
            this.cmdCreateDB.Location = new System.Drawing.Point(147, 13);
            this.cmdCreateDB.Name = "cmdCreateDB";
            this.cmdCreateDB.Size = new System.Drawing.Size(126, 30);
            this.cmdCreateDB.TabIndex = 1;
            this.cmdCreateDB.Text = "New Database...";
            this.cmdCreateDB.UseVisualStyleBackColor = true;
            this.cmdCreateDB.Click += new System.EventHandler(this.cmdCreateDB_Click);
            // 
            // cmdCreateServer
            // 
            this.cmdCreateServer.Enabled = false;
            this.cmdCreateServer.Location = new System.Drawing.Point(15, 13);
            this.cmdCreateServer.Name = "cmdCreateServer";
            this.cmdCreateServer.Size = new System.Drawing.Size(126, 30);
            this.cmdCreateServer.TabIndex = 0;
            this.cmdCreateServer.Text = "New Server...";
            this.cmdCreateServer.UseVisualStyleBackColor = true;
            this.cmdCreateServer.Click += new System.EventHandler(this.cmdCreateServer_Click);
            // 
            // pgSqlAzureProperties
            // 
            this.pgSqlAzureProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pgSqlAzureProperties.Location = new System.Drawing.Point(0, 0);
            this.pgSqlAzureProperties.Name = "pgSqlAzureProperties";
            this.pgSqlAzureProperties.Size = new System.Drawing.Size(296, 297);
            this.pgSqlAzureProperties.TabIndex = 0;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileFToolStripMenuItem,
            this.serviceInformationToolStripMenuItem,
            this.helpHToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new System.Windows.Forms.Padding(8, 2, 0, 2);
            this.menuStrip1.Size = new System.Drawing.Size(945, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileFToolStripMenuItem
            // 
            this.fileFToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.manageSubscriptionsMToolStripMenuItem,
            this.toolStripMenuItem1,
            this.exitXToolStripMenuItem});
            this.fileFToolStripMenuItem.Name = "fileFToolStripMenuItem";
            this.fileFToolStripMenuItem.Size = new System.Drawing.Size(56, 20);
            this.fileFToolStripMenuItem.Text = "File (&F)";
            // 
            // manageSubscriptionsMToolStripMenuItem
            // 
            this.manageSubscriptionsMToolStripMenuItem.Name = "manageSubscriptionsMToolStripMenuItem";
            this.manageSubscriptionsMToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
            this.manageSubscriptionsMToolStripMenuItem.Text = "Manage Subscriptions (&M)";
            this.manageSubscriptionsMToolStripMenuItem.Click += new System.EventHandler(this.manageSubscriptionsMToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(222, 6);
            // 
            // exitXToolStripMenuItem
            // 
            this.exitXToolStripMenuItem.Name = "exitXToolStripMenuItem";
            this.exitXToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
            this.exitXToolStripMenuItem.Text = "Exit (&X)";
            this.exitXToolStripMenuItem.Click += new System.EventHandler(this.exitXToolStripMenuItem_Click);
            // 
            // serviceInformationToolStripMenuItem
            // 
            this.serviceInformationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.availableDatacenterLocationsToolStripMenuItem,
            this.clientOSesOToolStripMenuItem,
            this.affinityGroupsAToolStripMenuItem});
            this.serviceInformationToolStripMenuItem.Name = "serviceInformationToolStripMenuItem";
            this.serviceInformationToolStripMenuItem.Size = new System.Drawing.Size(147, 20);
            this.serviceInformationToolStripMenuItem.Text = "Service Information (&S)";
            // 
            // availableDatacenterLocationsToolStripMenuItem
            // 
            this.availableDatacenterLocationsToolStripMenuItem.Name = "availableDatacenterLocationsToolStripMenuItem";
            this.availableDatacenterLocationsToolStripMenuItem.Size = new System.Drawing.Size(267, 22);
            this.availableDatacenterLocationsToolStripMenuItem.Text = "Available Datacenter Locations (&L)";
            this.availableDatacenterLocationsToolStripMenuItem.Click += new System.EventHandler(this.availableDatacenterLocationsToolStripMenuItem_Click);
            // 
            // clientOSesOToolStripMenuItem
            // 
            this.clientOSesOToolStripMenuItem.Name = "clientOSesOToolStripMenuItem";
            this.clientOSesOToolStripMenuItem.Size = new System.Drawing.Size(267, 22);
            this.clientOSesOToolStripMenuItem.Text = "Client OSes (&O)";
            this.clientOSesOToolStripMenuItem.Click += new System.EventHandler(this.clientOSesOToolStripMenuItem_Click);
            // 
            // affinityGroupsAToolStripMenuItem
            // 
            this.affinityGroupsAToolStripMenuItem.Name = "affinityGroupsAToolStripMenuItem";
            this.affinityGroupsAToolStripMenuItem.Size = new System.Drawing.Size(267, 22);
            this.affinityGroupsAToolStripMenuItem.Text = "Affinity Groups (&A)";
            this.affinityGroupsAToolStripMenuItem.Click += new System.EventHandler(this.affinityGroupsAToolStripMenuItem_Click);
            // 
            // helpHToolStripMenuItem
            // 
            this.helpHToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutAToolStripMenuItem});
            this.helpHToolStripMenuItem.Name = "helpHToolStripMenuItem";
            this.helpHToolStripMenuItem.Size = new System.Drawing.Size(67, 20);
            this.helpHToolStripMenuItem.Text = "Help (&H)";
            // 
            // aboutAToolStripMenuItem
            // 
            this.aboutAToolStripMenuItem.Name = "aboutAToolStripMenuItem";
            this.aboutAToolStripMenuItem.Size = new System.Drawing.Size(130, 22);
            this.aboutAToolStripMenuItem.Text = "About (&A)";
            this.aboutAToolStripMenuItem.Click += new System.EventHandler(this.aboutAToolStripMenuItem_Click);
            // 
            // panelMain
            // 
            this.panelMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelMain.Controls.Add(this.tabCtlMain);
            this.panelMain.Location = new System.Drawing.Point(0, 53);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(945, 427);
            this.panelMain.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 14);
            this.label1.TabIndex = 3;
            this.label1.Text = "Subscription:";
            // 
            // cboSubscriptions
            // 
            this.cboSubscriptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSubscriptions.FormattingEnabled = true;
            this.cboSubscriptions.Location = new System.Drawing.Point(109, 25);
            this.cboSubscriptions.Name = "cboSubscriptions";
            this.cboSubscriptions.Size = new System.Drawing.Size(221, 22);
            this.cboSubscriptions.TabIndex = 4;
            // 
            // cmdLoadSubscription
            // 
            this.cmdLoadSubscription.Location = new System.Drawing.Point(336, 24);
            this.cmdLoadSubscription.Name = "cmdLoadSubscription";
            this.cmdLoadSubscription.Size = new System.Drawing.Size(39, 23);
            this.cmdLoadSubscription.TabIndex = 5;
            this.cmdLoadSubscription.Text = "GO";
            this.cmdLoadSubscription.UseVisualStyleBackColor = true;
            this.cmdLoadSubscription.Click += new System.EventHandler(this.cmdLoadSubscription_Click);
            // 
            // ConsoleMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(945, 480);
            this.Controls.Add(this.cmdLoadSubscription);
            this.Controls.Add(this.cboSubscriptions);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.menuStrip1);
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.Name = "ConsoleMainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Lazybones Windows Azure Management Console";
            this.Load += new System.EventHandler(this.ConsoleMainForm_Load);
            this.tabCtlMain.ResumeLayout(false);
            this.tpHosting.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer6.Panel1.ResumeLayout(false);
            this.splitContainer6.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer6)).EndInit();
            this.splitContainer6.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.gbHostedService.ResumeLayout(false);
            this.gbDeployment.ResumeLayout(false);
            this.tpStorage.ResumeLayout(false);
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).EndInit();
            this.splitContainer4.ResumeLayout(false);
            this.splitContainer5.Panel1.ResumeLayout(false);
            this.splitContainer5.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer5)).EndInit();
            this.splitContainer5.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.gbQueue.ResumeLayout(false);
            this.gbTable.ResumeLayout(false);
            this.gbBLOB.ResumeLayout(false);
            this.tpDatabase.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            this.panelSQLAzureCommands.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TabControl tabCtlMain;
        private System.Windows.Forms.TabPage tpHosting;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileFToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem manageSubscriptionsMToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem exitXToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpHToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutAToolStripMenuItem;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TreeView tvHosting;
        private System.Windows.Forms.PropertyGrid pgObjectProperty;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cboSubscriptions;
        private System.Windows.Forms.Button cmdLoadSubscription;
        private System.Windows.Forms.TabPage tpDatabase;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.TreeView tvSqlAzure;
        private System.Windows.Forms.PropertyGrid pgSqlAzureProperties;
        private System.Windows.Forms.ToolStripMenuItem serviceInformationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem availableDatacenterLocationsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clientOSesOToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem affinityGroupsAToolStripMenuItem;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.Panel panelSQLAzureCommands;
        private System.Windows.Forms.Button cmdCreateLogin;
        private System.Windows.Forms.Button cmdRunSQL;
        private System.Windows.Forms.Button cmdCreateDB;
        private System.Windows.Forms.Button cmdCreateServer;
        private System.Windows.Forms.TabPage tpStorage;
        private System.Windows.Forms.SplitContainer splitContainer4;
        private System.Windows.Forms.TreeView tvStorageContainers;
        private System.Windows.Forms.SplitContainer splitContainer5;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button cmdLoadStorage;
        private System.Windows.Forms.ComboBox cboStorageType;
        private System.Windows.Forms.ComboBox cboStorageAccounts;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.SplitContainer splitContainer6;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.GroupBox gbQueue;
        private System.Windows.Forms.Button cmdQueue_DeleteQueue;
        private System.Windows.Forms.Button cmdQueue_CreateQueue;
        private System.Windows.Forms.GroupBox gbTable;
        private System.Windows.Forms.Button cmdTable_Export;
        private System.Windows.Forms.Button cmdTable_DeleteTable;
        private System.Windows.Forms.Button cmdTable_CreateTable;
        private System.Windows.Forms.GroupBox gbBLOB;
        private System.Windows.Forms.Button cmdBLOB_GetSAS;
        private System.Windows.Forms.Button cmdBLOB_DeleteFile;
        private System.Windows.Forms.Button cmdBLOB_AddFile;
        private System.Windows.Forms.Button cmdBLOB_DeleteContainer;
        private System.Windows.Forms.Button cmdBLOB_ConfigPermissions;
        private System.Windows.Forms.Button cmdBLOB_CreateContainer;
        private System.Windows.Forms.Button cmdBLOB_CreateRootContainer;
        private System.Windows.Forms.GroupBox gbHostedService;
        private System.Windows.Forms.Button cmdDeleteHosting;
        private System.Windows.Forms.Button cmdCreateHosting;
        private System.Windows.Forms.Button cmdCreateStorage;
        private System.Windows.Forms.Button cmdEditStorage;
        private System.Windows.Forms.GroupBox gbDeployment;
        private System.Windows.Forms.Button cmdStopInstance;
        private System.Windows.Forms.Button cmdStartInstance;
        private System.Windows.Forms.Button cmdDeleteDeployment;
        private System.Windows.Forms.Button cmdChangeConfiguration;
        private System.Windows.Forms.Button cmdUpgradeDeployment;
        private System.Windows.Forms.Button cmdCreateDeployment;
    }
}
