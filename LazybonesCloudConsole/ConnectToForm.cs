/*
 * Shows the saved management certificates and lets the user add a .pfx file by path, add a
 * certificate of the current user's store by thumbprint, or remove one, and connects with the
 * selected entry. Each add or remove goes through _certUtil, then Save, then LoadCertList, so the
 * list always shows what was just written. _certUtil is created in the Load handler, and every
 * button handler uses it, so they depend on Load having run. Connect loads the certificate, stores
 * it in Global.WAManagementCert and closes the dialog with OK. On failure it shows an error and
 * keeps the dialog open.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using EasyAzure.Core;

namespace LazybonesCloudConsole
{
    /// <summary>
    /// ConnectToForm - Form for choosing the management certificate the console connects with
    /// </summary>
    public class ConnectToForm : Form
    {
        #region Designer
        /// <summary>
        /// Owns the ErrorProvider, which is created with this container, so Dispose releases it
        /// through components.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView lvCerts;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colType;
        private System.Windows.Forms.ColumnHeader colPath;
        private System.Windows.Forms.Button cmdRemove;
        private System.Windows.Forms.GroupBox gbAddCert;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtCertName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtCertFile;
        private System.Windows.Forms.Button cmdBrowse;
        private System.Windows.Forms.Button cmdAddFile;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtThumbprint;
        private System.Windows.Forms.Button cmdAddStore;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.OpenFileDialog ofdCertFile;
        /// <summary>
        /// Marks the box that caused a problem. Each handler clears it first, so only the marks
        /// from the current attempt remain.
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
            this.lvCerts = new System.Windows.Forms.ListView();
            this.colName = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colType = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colPath = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.cmdRemove = new System.Windows.Forms.Button();
            this.gbAddCert = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtCertName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtCertFile = new System.Windows.Forms.TextBox();
            this.cmdBrowse = new System.Windows.Forms.Button();
            this.cmdAddFile = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.txtThumbprint = new System.Windows.Forms.TextBox();
            this.cmdAddStore = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.ofdCertFile = new System.Windows.Forms.OpenFileDialog();
            this.errRequiredFieldValidator = new System.Windows.Forms.ErrorProvider(this.components);
            this.gbAddCert.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errRequiredFieldValidator)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(208, 14);
            this.label1.TabIndex = 0;
            this.label1.Text = "Saved management certificates:";
            // 
            // lvCerts
            // 
            this.lvCerts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colType,
            this.colPath});
            this.lvCerts.FullRowSelect = true;
            this.lvCerts.HideSelection = false;
            this.lvCerts.Location = new System.Drawing.Point(15, 32);
            this.lvCerts.MultiSelect = false;
            this.lvCerts.Name = "lvCerts";
            this.lvCerts.Size = new System.Drawing.Size(530, 150);
            this.lvCerts.TabIndex = 1;
            this.lvCerts.UseCompatibleStateImageBehavior = false;
            this.lvCerts.View = System.Windows.Forms.View.Details;
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 120;
            // 
            // colType
            // 
            this.colType.Text = "Type";
            this.colType.Width = 55;
            // 
            // colPath
            // 
            this.colPath.Text = "File Path / Thumbprint";
            this.colPath.Width = 350;
            // 
            // cmdRemove
            // 
            this.cmdRemove.Location = new System.Drawing.Point(470, 188);
            this.cmdRemove.Name = "cmdRemove";
            this.cmdRemove.Size = new System.Drawing.Size(75, 29);
            this.cmdRemove.TabIndex = 2;
            this.cmdRemove.Text = "Remove";
            this.cmdRemove.UseVisualStyleBackColor = true;
            this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
            // 
            // gbAddCert
            // 
            this.gbAddCert.Controls.Add(this.cmdAddStore);
            this.gbAddCert.Controls.Add(this.txtThumbprint);
            this.gbAddCert.Controls.Add(this.label4);
            this.gbAddCert.Controls.Add(this.cmdAddFile);
            this.gbAddCert.Controls.Add(this.cmdBrowse);
            this.gbAddCert.Controls.Add(this.txtCertFile);
            this.gbAddCert.Controls.Add(this.label3);
            this.gbAddCert.Controls.Add(this.txtCertName);
            this.gbAddCert.Controls.Add(this.label2);
            this.gbAddCert.Location = new System.Drawing.Point(15, 225);
            this.gbAddCert.Name = "gbAddCert";
            this.gbAddCert.Size = new System.Drawing.Size(530, 125);
            this.gbAddCert.TabIndex = 3;
            this.gbAddCert.TabStop = false;
            this.gbAddCert.Text = "Add Certificate";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 27);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(46, 14);
            this.label2.TabIndex = 0;
            this.label2.Text = "Name:";
            // 
            // txtCertName
            // 
            this.txtCertName.Location = new System.Drawing.Point(120, 24);
            this.txtCertName.Name = "txtCertName";
            this.txtCertName.Size = new System.Drawing.Size(250, 22);
            this.txtCertName.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(15, 59);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 14);
            this.label3.TabIndex = 2;
            this.label3.Text = "PFX File:";
            // 
            // txtCertFile
            // 
            this.txtCertFile.Location = new System.Drawing.Point(120, 56);
            this.txtCertFile.Name = "txtCertFile";
            this.txtCertFile.Size = new System.Drawing.Size(250, 22);
            this.txtCertFile.TabIndex = 3;
            // 
            // cmdBrowse
            // 
            this.cmdBrowse.Location = new System.Drawing.Point(375, 54);
            this.cmdBrowse.Name = "cmdBrowse";
            this.cmdBrowse.Size = new System.Drawing.Size(30, 26);
            this.cmdBrowse.TabIndex = 4;
            this.cmdBrowse.Text = "...";
            this.cmdBrowse.UseVisualStyleBackColor = true;
            this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
            // 
            // cmdAddFile
            // 
            this.cmdAddFile.Location = new System.Drawing.Point(420, 53);
            this.cmdAddFile.Name = "cmdAddFile";
            this.cmdAddFile.Size = new System.Drawing.Size(95, 29);
            this.cmdAddFile.TabIndex = 5;
            this.cmdAddFile.Text = "Add File";
            this.cmdAddFile.UseVisualStyleBackColor = true;
            this.cmdAddFile.Click += new System.EventHandler(this.cmdAddFile_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 91);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(82, 14);
            this.label4.TabIndex = 6;
            this.label4.Text = "Thumbprint:";
            // 
            // txtThumbprint
            // 
            this.txtThumbprint.Location = new System.Drawing.Point(120, 88);
            this.txtThumbprint.Name = "txtThumbprint";
            this.txtThumbprint.Size = new System.Drawing.Size(285, 22);
            this.txtThumbprint.TabIndex = 7;
            // 
            // cmdAddStore
            // 
            this.cmdAddStore.Location = new System.Drawing.Point(420, 85);
            this.cmdAddStore.Name = "cmdAddStore";
            this.cmdAddStore.Size = new System.Drawing.Size(95, 29);
            this.cmdAddStore.TabIndex = 8;
            this.cmdAddStore.Text = "Add Store";
            this.cmdAddStore.UseVisualStyleBackColor = true;
            this.cmdAddStore.Click += new System.EventHandler(this.cmdAddStore_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(15, 365);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 14);
            this.label5.TabIndex = 4;
            this.label5.Text = "PFX Password:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(135, 362);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(250, 22);
            this.txtPassword.TabIndex = 5;
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(175, 400);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 29);
            this.cmdOK.TabIndex = 6;
            this.cmdOK.Text = "Connect";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(310, 400);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 29);
            this.cmdCancel.TabIndex = 7;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // ofdCertFile
            // 
            this.ofdCertFile.Filter = "Personal Information Exchange (*.pfx)|*.pfx|All files (*.*)|*.*";
            this.ofdCertFile.Title = "Select Management Certificate";
            // 
            // errRequiredFieldValidator
            // 
            this.errRequiredFieldValidator.ContainerControl = this;
            // 
            // ConnectToForm
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(560, 445);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.gbAddCert);
            this.Controls.Add(this.cmdRemove);
            this.Controls.Add(this.lvCerts);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConnectToForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Connect to Windows Azure";
            this.Load += new System.EventHandler(this.ConnectToForm_Load);
            this.gbAddCert.ResumeLayout(false);
            this.gbAddCert.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errRequiredFieldValidator)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        #endregion

        #region Private fields
        /// <summary>
        /// Saved certificates (ManagementCerts.xml in the working directory); null when that file can't be read
        /// </summary>
        private ManagementCertUtil _certUtil = null;

        /// <summary>
        /// Type values kept in ManagementCerts.xml and in each list item's Tag
        /// </summary>
        private const string CERT_TYPE_FILE = "file";
        private const string CERT_TYPE_STORE = "store";
        #endregion

        #region Public calls
        /// <summary>
        /// ConnectToForm constructor
        /// </summary>
        public ConnectToForm()
        {
            // Only builds the controls here; the certificate list is filled when the form loads.
            InitializeComponent();
        }
        #endregion

        #region Events
        /// <summary>
        /// Event Handler for Load
        /// </summary>
        private void ConnectToForm_Load(object sender, EventArgs e)
        {
            // Handlers below use _certUtil with no null check, so none of them may run before this
            // line.
            _certUtil = new ManagementCertUtil();
            // Passing null selects the first item in the list.
            LoadCertList(null);
        }

        /// <summary>
        /// Fills the list with the saved certificates and selects SelectName (or the first one)
        /// </summary>
        private void LoadCertList(string SelectName)
        {
            // Clearing first lets this run after every change without adding duplicate rows.
            lvCerts.Items.Clear();
            // File certificates are added before store ones, so with a null name the first file
            // certificate is selected when there is one.
            foreach (string name in _certUtil.GetFileCerts())
                AddCertListItem(name, CERT_TYPE_FILE);
            foreach (string name in _certUtil.GetStoreCerts())
                AddCertListItem(name, CERT_TYPE_STORE);

            foreach (ListViewItem item in lvCerts.Items)
            {
                // A null name matches the first item. Otherwise the first item with exactly that
                // name wins; if none matches, nothing is selected. For example, after adding
                // "Prod", the loop stops at the first row whose text is "Prod".
                if (SelectName == null || item.Text == SelectName)
                {
                    // Selecting an item makes SelectedItems non-empty, which Remove and Connect
                    // check before acting.
                    item.Selected = true;
                    item.Focused = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Adds one saved certificate to the list; Tag holds its type
        /// </summary>
        private void AddCertListItem(string Name, string Type)
        {
            ListViewItem item = new ListViewItem(Name);
            // Any type other than "file" is shown as "Store".
            item.SubItems.Add(Type == CERT_TYPE_FILE ? "File" : "Store");
            // Shows the file path or the thumbprint, whichever GetCertData returns for this name.
            item.SubItems.Add(_certUtil.GetCertData(Name));
            // LoadSelectedCert reads this Tag to decide whether to open a file or search the
            // store.
            item.Tag = Type;
            lvCerts.Items.Add(item);
        }

        /// <summary>
        /// Checks the name of a certificate being added
        /// </summary>
        private bool ValidateCertName()
        {
            // Trimming first means a name made only of spaces counts as missing.
            if (string.IsNullOrEmpty(txtCertName.Text.Trim()))
            {
                errRequiredFieldValidator.SetError(txtCertName, "Name is required.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Event Handler for browse button
        /// </summary>
        private void cmdBrowse_Click(object sender, EventArgs e)
        {
            // If the dialog is cancelled, the box keeps its previous text.
            if (ofdCertFile.ShowDialog(this) == DialogResult.OK)
                txtCertFile.Text = ofdCertFile.FileName;
        }

        /// <summary>
        /// Event Handler for Add File button: saves a .pfx file certificate
        /// </summary>
        private void cmdAddFile_Click(object sender, EventArgs e)
        {
            // Removes marks left by earlier attempts before this one is checked.
            errRequiredFieldValidator.Clear();
            if (!ValidateCertName())
                return;

            string fileName = txtCertFile.Text.Trim();
            if (string.IsNullOrEmpty(fileName))
            {
                errRequiredFieldValidator.SetError(txtCertFile, "Certificate file is required.");
                return;
            }
            // The file is checked before anything is saved, so a missing path is never stored.
            if (!_certUtil.CheckFileCertExists(fileName))
            {
                errRequiredFieldValidator.SetError(txtCertFile, "Certificate file cannot be found.");
                return;
            }

            string name = txtCertName.Text.Trim();
            // The full path is resolved against the current directory now. For example,
            // "certs\a.pfx" with current directory C:\work is stored as C:\work\certs\a.pfx.
            _certUtil.AddCertFromFile(name, Path.GetFullPath(fileName));
            _certUtil.Save();
            // Reloads the list and selects the new entry by name.
            LoadCertList(name);
            // The boxes are cleared only on success; a failed attempt keeps what the user typed.
            txtCertName.Text = txtCertFile.Text = string.Empty;
        }

        /// <summary>
        /// Event Handler for Add Store button: saves a certificate of the current user's store by thumbprint
        /// </summary>
        private void cmdAddStore_Click(object sender, EventArgs e)
        {
            errRequiredFieldValidator.Clear();
            if (!ValidateCertName())
                return;

            string thumbprint = txtThumbprint.Text.Trim();
            if (string.IsNullOrEmpty(thumbprint))
            {
                errRequiredFieldValidator.SetError(txtThumbprint, "Thumbprint is required.");
                return;
            }
            // The thumbprint must match a certificate in the user's store before it is stored.
            if (!_certUtil.CheckStoreCertExists(thumbprint))
            {
                errRequiredFieldValidator.SetError(txtThumbprint, "No certificate with this thumbprint is in the current user's store.");
                return;
            }

            string name = txtCertName.Text.Trim();
            _certUtil.AddCertFromUserStore(name, thumbprint);
            _certUtil.Save();
            LoadCertList(name);
            txtCertName.Text = txtThumbprint.Text = string.Empty;
        }

        /// <summary>
        /// Event Handler for Remove button: removes the selected certificate from the saved list
        /// </summary>
        private void cmdRemove_Click(object sender, EventArgs e)
        {
            errRequiredFieldValidator.Clear();
            if (lvCerts.SelectedItems.Count == 0)
            {
                errRequiredFieldValidator.SetError(lvCerts, "Please select the certificate to remove.");
                return;
            }

            // Removes by the row's name. The reload that follows selects the first remaining item.
            _certUtil.RemoveCert(lvCerts.SelectedItems[0].Text);
            _certUtil.Save();
            LoadCertList(null);
        }

        /// <summary>
        /// Loads the selected certificate: a .pfx file with the password given, or a certificate of the user store
        /// </summary>
        private X509Certificate2 LoadSelectedCert()
        {
            // Assumes one row is selected; cmdOK_Click checks this before calling.
            ListViewItem item = lvCerts.SelectedItems[0];
            string certData = _certUtil.GetCertData(item.Text);

            // Only a Tag equal to "store" is loaded from the store; every other value is treated
            // as a file.
            if ((string)item.Tag == CERT_TYPE_STORE)
                return ManagementCert.GetManagementCertByThumbprint(certData);

            // Checked again because the file may be gone since it was saved. The
            // FileNotFoundException carries the path, which cmdOK_Click shows.
            if (!_certUtil.CheckFileCertExists(certData))
                throw new FileNotFoundException("Certificate file cannot be found.", certData);
            // The key stays in memory only (no PersistKeySet), so Mono writes nothing to its key store.
            return new X509Certificate2(certData, txtPassword.Text, X509KeyStorageFlags.Exportable);
        }

        /// <summary>
        /// Event Handler for Connect button
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Clears marks from a previous Connect attempt.
            errRequiredFieldValidator.Clear();
            if (lvCerts.SelectedItems.Count == 0)
            {
                errRequiredFieldValidator.SetError(lvCerts, "Please select the management certificate to connect with.");
                return;
            }

            X509Certificate2 cert = null;
            try
            {
                // Each failure type below gets its own message and leaves the dialog open for
                // another try.
                cert = LoadSelectedCert();
            }
            catch (FileNotFoundException fnfe)
            {
                MessageBox.Show("The certificate file cannot be found: " + fnfe.FileName, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (CryptographicException ce)
            {
                // A CryptographicException from opening the file is treated as a wrong password,
                // so the password box is marked.
                errRequiredFieldValidator.SetError(txtPassword, "Please check the password.");
                MessageBox.Show("The certificate file cannot be opened because: " + ce.Message + "\nPlease check the password.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (WAException wae)
            {
                MessageBox.Show("The certificate cannot be found in the current user's store because: " + wae.Error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Set only after the certificate has loaded. A failed attempt leaves the previous
            // value in place.
            Global.WAManagementCert = cert;
            this.DialogResult = DialogResult.OK;
            Close();
        }
        #endregion
    }
}
