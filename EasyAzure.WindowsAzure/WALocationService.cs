using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using EasyAzure.Core;

namespace EasyAzure.WindowsAzure
{
    /// <summary>
    /// Implementation of Azure service with ability to query all available location/regions in Windows Azure.
    /// </summary>
    public class WALocationService : IWALocationManagement, IWAServiceBase
    {
        /// <summary>
        /// Locations are requested under the subscription path, so this must be set before
        /// GetLocations.
        /// </summary>
        private string _subscriptionID = null;
        /// <summary>
        /// The certificate authenticates the single GET this class makes.
        /// </summary>
        private X509Certificate2 _managementCert = null;

        /// <summary>
        /// List all available location/regions in Windows Azure.
        /// </summary>
        /// <param name="RequestID">RequestID of the Azure management operation, for query latest status of the operation.</param>
        /// <returns>List of locations, in XML format.</returns>
        public string GetLocations(out string RequestID)
        {
            // The subscription ID is the only variable part of this URI.
            string uri = string.Format("https://management.core.windows.net/{0}/locations", _subscriptionID);

            Network nw = new Network(_managementCert);
            byte[] responseBuffer = nw.PerformHttpGetRequest(uri, ServiceVersions.Ver20101028, out RequestID);

            // The body is decoded as UTF-8 and trimmed before it is returned.
            return Encoding.UTF8.GetString(responseBuffer).Trim();
        }

        /// <summary>
        /// Set the subscription ID.
        /// </summary>
        /// <param name="SubscriptionID">Subscription ID.</param>
        public void SetSubscriptionID(string SubscriptionID)
        {
            // Stored without checks.
            _subscriptionID = SubscriptionID;
        }

        /// <summary>
        /// Set the subscription management certificate.
        /// </summary>
        /// <param name="ManagementCert">Subscription management certificate.</param>
        public void SetManagmentCert(X509Certificate2 ManagementCert)
        {
            // Stored without checks.
            _managementCert = ManagementCert;
        }
    }
}
