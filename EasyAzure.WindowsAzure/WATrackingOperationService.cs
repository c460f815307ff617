using System;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using EasyAzure.Core;

namespace EasyAzure.WindowsAzure
{
    /// <summary>
    /// Implementation of Azure service with ability to track an Azure operation.
    /// </summary>
    public class WATrackingOperationService : IWATrackingStatus, IWAServiceBase
    {

        /// <summary>
        /// Operation status is looked up under this subscription, so it must be the same
        /// subscription the tracked request was made in.
        /// </summary>
        private string _subscriptionID = null;
        /// <summary>
        /// The certificate authenticates the status query itself.
        /// </summary>
        private X509Certificate2 _managementCert = null;

        /// <summary>
        /// Get an Azure management operation
        /// </summary>
        /// <param name="QueryRequestID">Request ID of the Azure management operation, to query for its properties.</param>
        /// <param name="RequestID">RequestID of the Azure management operation, for query latest status of the operation.</param>
        /// <returns>Properties of the Azure management operation.</returns>
        public string GetOperationStatus(string QueryRequestID, out string RequestID)
        {
            // QueryRequestID is the RequestID returned by an earlier call. RequestID (out) is the
            // ID of this status query, not the tracked operation.
            string uri = string.Format("https://management.core.windows.net/{0}/operations/{1}", _subscriptionID, QueryRequestID);

            Network nw = new Network(_managementCert);
            byte[] responseBuffer = nw.PerformHttpGetRequest(uri, ServiceVersions.Ver20101028, out RequestID);

            // The returned XML is trimmed.
            return Encoding.UTF8.GetString(responseBuffer).Trim();
        }

        /// <summary>
        /// Set the subscription ID.
        /// </summary>
        /// <param name="SubscriptionID">Subscription ID.</param>
        public void SetSubscriptionID(string SubscriptionID)
        {
            // Stored as is and read when the URI is built.
            _subscriptionID = SubscriptionID;
        }

        /// <summary>
        /// Set the subscription management certificate.
        /// </summary>
        /// <param name="ManagementCert">Subscription management certificate.</param>
        public void SetManagmentCert(X509Certificate2 ManagementCert)
        {
            // Stored as is and used for the next request.
            _managementCert = ManagementCert;
        }
    }
}
