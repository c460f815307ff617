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

        public string FirewallRules
        {
            get { return _firewallRules; }
            set { _firewallRules = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }


        #endregion
    }
}
