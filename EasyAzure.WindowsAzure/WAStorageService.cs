using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using EasyAzure.Core;

namespace EasyAzure.WindowsAzure
{
    /// <summary>
    /// Implementation of Azure service with ability to manage Storage Account
    /// </summary>
    public class WAStorageService : IWAStorageManagement, IWAServiceBase
    {
        /// <summary>
        /// Every URI in this class begins with this subscription ID. It is null until
        /// SetSubscriptionID runs.
        /// </summary>
        private string _subscriptionID = null;
        /// <summary>
        /// Used to build a new Network for each request rather than one shared connection object.
        /// </summary>
        private X509Certificate2 _managementCert = null;

        /// <summary>
        /// List the Storage Accounts available under the current subscription.
        /// </summary>
        /// <param name="RequestID">RequestID of the Azure management operation, for query latest status of the operation.</param>
        /// <returns>Information about the storage accounts, in XML format.</returns>
        public string ListStorageAccounts(out string RequestID)
        {
            // Lists all storage accounts in the subscription with the older Ver20101028 header,
            // like the other read-only calls here.
            string uri = string.Format("https://management.core.windows.net/{0}/services/storageservices",
                       _subscriptionID);

            Network nw = new Network(_managementCert);
            byte[] responseBuffer = nw.PerformHttpGetRequest(uri, ServiceVersions.Ver20101028, out RequestID);

            return Encoding.UTF8.GetString(responseBuffer).Trim();
        }

        /// <summary>
        /// Returns system properties for the specified storage account. These properties include: the storage account's globally unique identifier, 
        /// location, state, description and label.
        /// </summary>
        /// <param name="StorageServiceName">Name of the storage service account. This is the GEO name and will prefix the .core.windows.net domain</param>
        /// <param name="RequestID">RequestID of the Azure management operation, for query latest status of the operation.</param>
        /// <returns>Storage properties information, in XML format.</returns>
        public string GetStorageAccountProperties(string StorageServiceName, out string RequestID)
        {
            // StorageServiceName goes into the path unescaped, so it must already be a valid path
            // segment.
            string uri = string.Format("https://management.core.windows.net/{0}/services/storageservices/{1}",
                       _subscriptionID,StorageServiceName);

            Network nw = new Network(_managementCert);
            byte[] responseBuffer = nw.PerformHttpGetRequest(uri, ServiceVersions.Ver20101028, out RequestID);

            return Encoding.UTF8.GetString(responseBuffer).Trim();
        }

        /// <summary>
        /// Returns the access keys for the specified storage account.
        /// </summary>
        /// <param name="StorageServiceName">Name of the storage service account. This is the GEO name and will prefix the .core.windows.net domain</param>
        /// <param name="RequestID">RequestID of the Azure management operation, for query latest status of the operation.</param>
        /// <returns>Storage account key in XML format</returns>
        public string GetStorageAccountKeys(string StorageServiceName, out string RequestID)
        {
            // Returns the keys document for the named account; the trimmed text is returned as is.
            string uri = string.Format("https://management.core.windows.net/{0}/services/storageservices/{1}/keys",
                       _subscriptionID, StorageServiceName);

            Network nw = new Network(_managementCert);
            byte[] responseBuffer = nw.PerformHttpGetRequest(uri, ServiceVersions.Ver20101028, out RequestID);

            return Encoding.UTF8.GetString(responseBuffer).Trim();
        }

        /// <summary>
        /// Regenerates the primary or secondary access keys for the specified storage account.
        /// </summary>
        /// <param name="StorageServiceName">Name of the storage service account. This is the GEO name and will prefix the .core.windows.net domain</param>
        /// <param name="RequestID">RequestID of the Azure management operation, for query latest status of the operation.</param>
        /// <returns>Storage account key, in XML format</returns>
        public string RegenerateStorageAccountPrimaryKey(string StorageServiceName, out string RequestID)
        {
            // true selects the "Primary" key type in RegenerateStorageAccountKey.
            return RegenerateStorageAccountKey(StorageServiceName, true, out RequestID);
        }

        /// <summary>
        /// Regenerates the primary or secondary access keys for the specified storage account.
        /// </summary>
        /// <param name="StorageServiceName">Name of the storage service account. This is the GEO name and will prefix the .core.windows.net domain</param>
        /// <param name="RequestID">RequestID of the Azure management operation, for query latest status of the operation.</param>
        /// <returns>Storage account key, in XML format</returns>
        public string RegenerateStorageAccountSecondaryKey(string StorageServiceName, out string RequestID)
        {
            // false selects the "Secondary" key type in RegenerateStorageAccountKey.
            return RegenerateStorageAccountKey(StorageServiceName, false, out RequestID);
        }

        /// <summary>
        /// IsPrimaryKey true means Primary and false means Secondary; there is no third choice.
        /// </summary>
        private string RegenerateStorageAccountKey(string StorageServiceName, bool IsPrimaryKey, out string RequestID)
        {
            // The action=regenerate query turns this keys URI into a POST operation instead of the
            // GET used by GetStorageAccountKeys.
            string uri = string.Format("https://management.core.windows.net/{0}/services/storageservices/{1}/keys?action=regenerate",
                      _subscriptionID, StorageServiceName);

            // This template is parsed and then filled in, so it must stay well-formed XML with the
            // namespace below.
            string requestBody = @"<?xml version='1.0' encoding='utf-8'?>
                        <RegenerateKeys xmlns='http://schemas.microsoft.com/windowsazure'>
                          <KeyType></KeyType>
                        </RegenerateKeys>";

            XmlDocument xd = new XmlDocument();
            xd.LoadXml(requestBody);
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(xd.NameTable);
            // The prefix "s" is bound to the template's default namespace. Without it the XPath
            // would not match the namespaced elements and SelectSingleNode would return null.
            nsmgr.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");

            // Setting InnerText escapes the value. Only the two literals "Primary" or "Secondary"
            // are written here.
            xd.DocumentElement.SelectSingleNode("//s:RegenerateKeys/s:KeyType", nsmgr).InnerText= IsPrimaryKey?"Primary":"Secondary";


            Network nw = new Network(_managementCert);
            // InnerXml serialises the filled document, including the XML declaration, and it is
            // sent as UTF-8 bytes.
            byte[] responseBuffer = nw.PerformHttpPostRequest(uri, ServiceVersions.Ver20101028, Encoding.UTF8.GetBytes(xd.InnerXml), out RequestID);

            // This result is not trimmed, unlike the GET methods, so surrounding whitespace from
            // the response is kept.
            return Encoding.UTF8.GetString(responseBuffer);
        }

        /// <summary>
        /// Creates a new storage account in Windows Azure.
        /// </summary>
        /// <param name="StorageServiceName">Name of the storage service account. This is the GEO name and will prefix the .core.windows.net domain.</param>
        /// <param name="Label">A name for the storage account. The name may be up to 100 characters in length, but must be unique within the subscription.</param>
        /// <param name="Description">A description for the storage account. The description may be up to 1024 characters in length.</param>
        /// <param name="Location">(Optional). The location where the storage account is created. If Location is not specified, AffinityGroup is required. 
        ///    The location must be one of the locations returned from List Locations. The combination of both subscription owner and storage service name 
        ///    uniquely identifies the storage service and is used for billing. This name is the DNS prefix name and can be used to access blobs, queues, 
        ///    and tables in the storage service.</param>
        /// <param name="AffinityGroup">(Optional). Specify for the storage account to belong to an affinity group. If AffinityGroup is not specified, 
        ///    Location is required. Affinity groups allow you to group Windows Azure services to optimize performance. All services and VMs within an 
        ///    affinity group will be located in the same region. By specifying an AffinityGroup at creation, the storage account is created in the same 
        ///    region as the affinity group, and bound to that group for the lifetime of the storage account.
        ///    To create an affinity group, use the Create Affinity Group operation.</param>
        /// <param name="RequestID">RequestID of the Azure management operation, for query latest status of the operation.</param>
        public void CreateAccount(string StorageServiceName,
                                            string Label,
                                            string Description,
                                            string Location,
                                            string AffinityGroup,
                                            out string RequestID)
        {
            // At least one of Location and AffinityGroup must be non-empty; when both are null or
            // empty the request is rejected before any network call.
            if (string.IsNullOrEmpty(Location) && string.IsNullOrEmpty(AffinityGroup))
            {
                throw new WAException(ERROR_CODE.ERROR_AFFINITY_GROUP_IS_REQUIRED_WHEN_LOCATION_IS_EMPTY,
                    "ERROR_AFFINITY_GROUP_IS_REQUIRED_WHEN_LOCATION_IS_EMPTY",
                    "Affinity Group is required when location is empty.");
            }

            // This has the same condition as the check above, so that earlier check always throws
            // first.
            if (string.IsNullOrEmpty(AffinityGroup) && string.IsNullOrEmpty(Location))
            {
                throw new WAException(ERROR_CODE.ERROR_LOCATION_IS_REQUIRED_WHEN_AFFINITY_GROUP_IS_EMPTY,
                    "ERROR_LOCATION_IS_REQUIRED_WHEN_AFFINITY_GROUP_IS_EMPTY",
                    "Location is required when Affinity Group is empty.");
            }

            // Label must not be null because its Length is read directly. 100 characters is
            // allowed; 101 throws. The limit counts the raw text, not the longer base-64 form sent
            // later.
            if (Label.Length > 100)
            {
                throw new WAException(ERROR_CODE.ERROR_LABEL_LENGTH_IS_OVER_100_CHARACTERS,
                    "ERROR_LABEL_LENGTH_IS_OVER_100_CHARACTERS",
                    "Label length cannot over 100 characters.");
            }

            // Description must not be null. 1024 characters is allowed; 1025 throws.
            if (Description.Length > 1024)
            {
                throw new WAException(ERROR_CODE.ERROR_DESCRIPTION_LENGTH_IS_OVER_1024_CHARACTERS,
                    "ERROR_DESCRIPTION_LENGTH_IS_OVER_1024_CHARACTERS",
                    "Description length cannot over 1024 characters.");
            }
            
            // Creation posts to the collection URI; the new account's name travels in the body,
            // not the path.
            string uri = string.Format("https://management.core.windows.net/{0}/services/storageservices",
                       _subscriptionID);

            // The element order in this template is the order sent. Empty Location or
            // AffinityGroup elements are removed below rather than sent blank.
            string requestBody = @"<?xml version='1.0' encoding='utf-8'?>
                    <CreateStorageServiceInput xmlns='http://schemas.microsoft.com/windowsazure'>
                       <ServiceName></ServiceName>
                       <Description></Description>
                       <Label></Label>
                       <Location></Location>
                       <AffinityGroup></AffinityGroup>
                    </CreateStorageServiceInput>
                    ";
            

            XmlDocument xd = new XmlDocument();
            xd.LoadXml(requestBody);
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(xd.NameTable);
            // Binds "s" to the Azure schema namespace so the XPath lookups below match the
            // namespaced template elements.
            nsmgr.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");


            xd.SelectSingleNode("//s:CreateStorageServiceInput/s:ServiceName", nsmgr).InnerText = StorageServiceName;
            // The label is sent as base-64 of its UTF-8 bytes. For example, "ab" becomes "YWI=".
            xd.SelectSingleNode("//s:CreateStorageServiceInput/s:Label", nsmgr).InnerText 
                        = Convert.ToBase64String(Encoding.UTF8.GetBytes(Label));
            // The description is sent as plain text, escaped by InnerText.
            xd.SelectSingleNode("//s:CreateStorageServiceInput/s:Description", nsmgr).InnerText = Description;
            // If both values are given, both elements are sent.
            if (!string.IsNullOrEmpty(Location))
            {
                xd.SelectSingleNode("//s:CreateStorageServiceInput/s:Location", nsmgr).InnerText = Location;
            }
            else
            {
                // The element is removed rather than left empty, so an absent Location is omitted
                // from the request.
                xd.DocumentElement.RemoveChild(xd.SelectSingleNode("//s:CreateStorageServiceInput/s:Location", nsmgr));
            }

            if (!string.IsNullOrEmpty(AffinityGroup))
            {
                xd.SelectSingleNode("//s:CreateStorageServiceInput/s:AffinityGroup", nsmgr).InnerText = AffinityGroup;
            }
            else
            {
                // The same applies to AffinityGroup: an absent value drops the element entirely.
                xd.DocumentElement.RemoveChild(xd.SelectSingleNode("//s:CreateStorageServiceInput/s:AffinityGroup", nsmgr));
            }
            
            Network nw = new Network(_managementCert);
            // Creation uses Ver20110601 and ignores the response body; only RequestID is returned
            // for tracking.
            nw.PerformHttpPostRequest(uri, ServiceVersions.Ver20110601, Encoding.UTF8.GetBytes(xd.InnerXml), out RequestID);
        }

        /// <summary>
        /// Updates the label or description for a specified storage account. The new label and the description must be unique across all of the storage 
        /// accounts created for the specified subscription.
        /// </summary>
        /// <param name="StorageServiceName">Name of the storage service account. This is the GEO name and will prefix the .core.windows.net domain.</param>
        /// <param name="Label">A name for the storage account. The name may be up to 100 characters in length, but must be unique within the subscription.</param>
        /// <param name="Description">A description for the storage account. The description may be up to 1024 characters in length.</param>
        /// <param name="RequestID">RequestID of the Azure management operation, for query latest status of the operation.</param>
        public void UpdateAccount(string StorageServiceName,
                                               string Label,
                                               string Description,
                                               out string RequestID)
        {
            // This repeats the CreateAccount limits. Both Label and Description must be non-null.
            if (Label.Length > 100)
            {
                throw new WAException(ERROR_CODE.ERROR_LABEL_LENGTH_IS_OVER_100_CHARACTERS,
                    "ERROR_LABEL_LENGTH_IS_OVER_100_CHARACTERS",
                    "Label length cannot over 100 characters.");
            }

            if (Description.Length > 1024)
            {
                throw new WAException(ERROR_CODE.ERROR_DESCRIPTION_LENGTH_IS_OVER_1024_CHARACTERS,
                    "ERROR_DESCRIPTION_LENGTH_IS_OVER_1024_CHARACTERS",
                    "Description length cannot over 1024 characters.");
            }

            string uri = string.Format("https://management.core.windows.net/{0}/services/storageservices/{1}",
                        _subscriptionID, StorageServiceName);

            // Need application to include a x-ms-version request header with a value of 2011-06-01 or higher.

            string requestBody = @"<?xml version='1.0' encoding='utf-8'?>
                        <UpdateStorageServiceInput xmlns='http://schemas.microsoft.com/windowsazure'>
                            <Label></Label>
                            <Description></Description>
                        </UpdateStorageServiceInput>
                        ";

            XmlDocument xd = new XmlDocument();
            xd.LoadXml(requestBody);
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(xd.NameTable);
            nsmgr.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");


            // The label is base-64 encoded as in CreateAccount; the description stays plain text.
            xd.DocumentElement.SelectSingleNode("//s:UpdateStorageServiceInput/s:Label", nsmgr).InnerText 
                = Convert.ToBase64String(Encoding.UTF8.GetBytes(Label));
            xd.DocumentElement.SelectSingleNode("//s:UpdateStorageServiceInput/s:Description", nsmgr).InnerText = Description;

            Network nw = new Network(_managementCert);
            // The update is a PUT to the account's own URI with Ver20110601, and the response body
            // is ignored.
            nw.PerformHttpPutRequest(uri, ServiceVersions.Ver20110601, Encoding.UTF8.GetBytes(xd.InnerXml), out RequestID);
        }

        /// <summary>
        /// Deletes the specified storage account from Windows Azure.
        /// </summary>
        /// <param name="StorageServiceName">Name of the storage service account. This is the GEO name and will prefix the .core.windows.net domain.</param>
        /// <param name="RequestID">RequestID of the Azure management operation, for query latest status of the operation.</param>
        public void DeleteAccount(string StorageServiceName, out string RequestID)
        {
            // The account name in the path selects which account is deleted.
            string uri = string.Format("https://management.core.windows.net/{0}/services/storageservices/{1}",
                    _subscriptionID, StorageServiceName);

            Network nw = new Network(_managementCert);
            // The delete is sent with Ver20110601, and only RequestID comes back.
            nw.PerformHttpDeleteRequest(uri, ServiceVersions.Ver20110601, out RequestID);
        }

        /// <summary>
        /// Set the subscription ID.
        /// </summary>
        /// <param name="SubscriptionID">Subscription ID.</param>
        public void SetSubscriptionID(string SubscriptionID)
        {
            _subscriptionID = SubscriptionID;
        }

        /// <summary>
        /// Set the subscription management certificate.
        /// </summary>
        /// <param name="ManagementCert">Subscription management certificate.</param>
        public void SetManagmentCert(X509Certificate2 ManagementCert)
        {
            _managementCert = ManagementCert;
        }
    }
}
