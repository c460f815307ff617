using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using EasyAzure.Core;

namespace EasyAzure.WindowsAzure
{
    /// <summary>
    /// Implementation of Azure service with ability to manage Affinity Groups.
    /// </summary>
    public class WAAffinityGroupService : IWAAffinityGroupManagement, IWAServiceBase
    {
        /// <summary>
        /// Null until SetSubscriptionID; every affinity group URI starts with it.
        /// </summary>
        private string _subscriptionID = null;
        /// <summary>
        /// Each request creates a new Network from this certificate.
        /// </summary>
        private X509Certificate2 _managementCert = null;

        /// <summary>
        /// Lists the affinity groups that are available in the subscription.
        /// </summary>
        /// <param name="RequestID">RequestID of the Azure management operation, for query latest status of the operation.</param>
        /// <returns>List of affinity groups, in XML format.</returns>
        public string ListAffinityGroups(out string RequestID)
        {
            // Lists every affinity group in the subscription, and the XML text is trimmed before
            // return.
            string uri = string.Format("https://management.core.windows.net/{0}/affinitygroups",
                       _subscriptionID);

            Network nw = new Network(_managementCert);
            byte[] responseBuffer = nw.PerformHttpGetRequest(uri, ServiceVersions.Ver20101028, out RequestID);

            return Encoding.UTF8.GetString(responseBuffer).Trim();
        }

        /// <summary>
        /// Get affinity group properties.
        /// </summary>
        /// <param name="AffinityGroupName">Affinity group's name.</param>
        /// <param name="RequestID">RequestID of the Azure management operation, for query latest status of the operation.</param>
        /// <returns>Affinity groups properties, in XML format.</returns>
        public string GetAffinityGroupProperties(string AffinityGroupName, out string RequestID)
        {
            // AffinityGroupName is inserted into the path unescaped, so it must already be valid
            // as a URI segment.
            string uri = string.Format("https://management.core.windows.net/{0}/affinitygroups/{1}",
                        _subscriptionID, AffinityGroupName);

            Network nw = new Network(_managementCert);
            // Read-only calls in this class use Ver20101028.
            byte[] responseBuffer = nw.PerformHttpGetRequest(uri, ServiceVersions.Ver20101028, out RequestID);

            return Encoding.UTF8.GetString(responseBuffer).Trim();
        }

        /// <summary>
        /// Set the subscription ID.
        /// </summary>
        /// <param name="SubscriptionID">Subscription ID.</param>
        public void SetSubscriptionID(string SubscriptionID)
        {
            // Takes effect on the next request because URIs are built per call.
            _subscriptionID = SubscriptionID;
        }

        /// <summary>
        /// Set the subscription management certificate.
        /// </summary>
        /// <param name="ManagementCert">Subscription management certificate.</param>
        public void SetManagmentCert(X509Certificate2 ManagementCert)
        {
            // Takes effect on the next request because a new Network is built per call.
            _managementCert = ManagementCert;
        }
    }
}
