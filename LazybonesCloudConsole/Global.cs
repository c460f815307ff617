using System.Collections.Generic;
using System.Configuration;
using System.Security.Cryptography.X509Certificates;
using EasyAzure.Core;

namespace LazybonesCloudConsole
{
    /// <summary>
    /// State shared by the main window and its dialogs for the whole run.
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// Set by GO on the main window, with every provider loaded.
        /// </summary>
        public static ServiceManagementContext ServiceContext { get; set; }

        /// <summary>
        /// Set by the connect dialog before the main window opens.
        /// </summary>
        public static X509Certificate2 WAManagementCert { get; set; }

        /// <summary>
        /// The ManagementURLPrefix application setting; empty means the real Azure endpoints.
        /// </summary>
        public static string ManagementURLPrefix
        {
            get { return ConfigurationManager.AppSettings["ManagementURLPrefix"]; }
        }

        /// <summary>
        /// Administrator password of each SQL Azure server by server name, asked once per run.
        /// </summary>
        public static Dictionary<string, string> SqlAzureServerPasswords = new Dictionary<string, string>();
    }
}
