using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using EasyAzure.Core;

namespace EasyAzure.WindowsAzure
{
    /// <summary>
    /// Implementation of Azure service with ability to query OS Informations
    /// </summary>
    public class WAOSInformationService : IWAOSInformation, IWAServiceBase
    {
        /// <summary>
        /// Stays null until SetSubscriptionID is called, and each request URI embeds this value as
        /// it stands.
        /// </summary>
        private string _subscriptionID = null;
        /// <summary>
        /// The certificate that authenticates every request. Each call builds a new Network from
        /// it, so a later SetManagmentCert applies to the next request.
        /// </summary>
        private X509Certificate2 _managementCert = null;

        /// <summary>
        /// Retrieves the list of operating systems available for the given subscription.
        /// </summary>
        /// <param name="RequestID">RequestID of the Azure management operation, for query latest status of the operation.</param>
        /// <returns>The list of operating systems available for the given subscription in XML format.</returns>
        public string ListOSes(out string RequestID)
        {
            // The subscription ID is the first path segment. A request made before
            // SetSubscriptionID formats null as an empty segment.
            string uri = string.Format("https://management.core.windows.net/{0}/operatingsystems", _subscriptionID);

            Network nw = new Network(_managementCert);
            // The API version is passed per call. Every request in this class uses Ver20101028.
            byte[] responseBuffer = nw.PerformHttpGetRequest(uri, ServiceVersions.Ver20101028, out RequestID);

            // The body is decoded as UTF-8 and trimmed, so leading or trailing whitespace around
            // the XML is removed before it is returned.
            return Encoding.UTF8.GetString(responseBuffer).Trim();
        }

        /// <summary>
        /// Retrieves a list of the supported Operating System families available in Windows Azure.
        /// </summary>
        /// <param name="RequestID">RequestID of the Azure management operation, for query latest status of the operation.</param>
        /// <returns>List of operating systems families in XML fromat.</returns>
        public string ListOSFamilies(out string RequestID)
        {
            // Same pattern as ListOSes but on the operatingsystemfamilies path; RequestID comes
            // back through the out parameter.
            string uri = string.Format("https://management.core.windows.net/{0}/operatingsystemfamilies", _subscriptionID);

            Network nw = new Network(_managementCert);
            byte[] responseBuffer = nw.PerformHttpGetRequest(uri, ServiceVersions.Ver20101028, out RequestID);

            return Encoding.UTF8.GetString(responseBuffer).Trim();
        }

        /// <summary>
        /// Set the subscription ID.
        /// </summary>
        /// <param name="SubscriptionID">Subscription ID.</param>
        public void SetSubscriptionID(string SubscriptionID)
        {
            // Stored without validation; the value is read only when a request URI is built.
            _subscriptionID = SubscriptionID;
        }

        /// <summary>
        /// Set the subscription management certificate.
        /// </summary>
        /// <param name="ManagementCert">Subscription management certificate.</param>
        public void SetManagmentCert(X509Certificate2 ManagementCert)
        {
            // Stored as is; no request is made here.
            _managementCert = ManagementCert;
        }
    }
}
