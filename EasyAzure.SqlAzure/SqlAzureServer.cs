namespace EasyAzure.SqlAzure
{
    /// <summary>
    /// Holds a server's details as text; FirewallRules is a single string rather than a list of
    /// rules.
    /// </summary>
    public class SqlAzureServer
    {
        private string _serverName;
        private string _adminLoginName;
        private string _location;
        private string _firewallRules;
        private string _password;

        #region Instance Properties


        public string ServerName
        {
            get { return _serverName; }
            set { _serverName = value; }
        }

        public string AdminLoginName
        {
            get { return _adminLoginName; }
            set { _adminLoginName = value; }
        }

        public string Location
        {
            get { return _location; }
            set { _location = value; }
        }

        /// <summary>
        /// The console sets the server name here; its editor (named by string, as this library
        /// can't reference the console) opens the server's firewall rules.
        /// </summary>
        [System.ComponentModel.Editor("LazybonesCloudConsole.TypeEditors.SqlAzureServerFirewallTypeEditor, LazybonesCloudConsole", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public string FirewallRules
        {
            get { return _firewallRules; }
            set { _firewallRules = value; }
        }

        /// <summary>
        /// The console sets the server name here; its editor resets the administrator password.
        /// </summary>
        [System.ComponentModel.PasswordPropertyText(true)]
        [System.ComponentModel.Editor("LazybonesCloudConsole.TypeEditors.SqlAzureServerPasswordTypeEditor, LazybonesCloudConsole", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }


        #endregion
    }
}
