using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using EasyAzure.Core;

namespace EasyAzure.WindowsAzure
{
    /// <summary>
    /// Implementation of Azure service with ability to mainpulate service certificate in Windows Azure.
    /// </summary>
    public class WACertificateService : IWACertificateManagement, IWAServiceBase
    {
        /// <summary>
        /// Every certificate URI here is scoped to this subscription and then a hosted service
        /// name.
        /// </summary>
        private string _subscriptionID = null;
        /// <summary>
        /// This is the management certificate used for authentication, separate from the service
        /// certificates the methods list, add and delete.
        /// </summary>
        private X509Certificate2 _managementCert = null;

        /// <summary>
        /// List service certificates added to a hosted service in Windows Azure.
        /// </summary>
        /// <param name="HostName">DNS prefix name of the service (&lt;name&gt;.cloudapp.net).</param>
        /// <param name="RequestID">RequestID of the Azure management operation, for query latest status of the operation.</param>
        /// <returns>A string containing konwn service certificates added to the hosted service.</returns>
        public string ListCertificates(string HostName, out string RequestID)
        {
            // HostName is the DNS prefix of the hosted service, not the full cloudapp.net name.
            string uri = string.Format("https://management.core.windows.net/{0}/services/hostedservices/{1}/certificates", _subscriptionID, HostName);

            Network nw = new Network(_managementCert);
            byte[] responseBuffer = nw.PerformHttpGetRequest(uri, ServiceVersions.Ver20101028, out RequestID);

            return Encoding.UTF8.GetString(responseBuffer).Trim();
        }

        /// <summary>
        /// Returns the properties of the specified certificate.
        /// </summary>
        /// <param name="HostName">DNS prefix name of the service (&lt;name&gt;.cloudapp.net).</param>
        /// <param name="CertificateAlgorithm">Algorithm for the certificate's thumbprint.</param>
        /// <param name="CertificateThumbprint">SHA1 thumbprint of the certificate.</param>
        /// <param name="RequestID">RequestID of the Azure management operation, for query latest status of the operation.</param>
        /// <returns>Properties of the specified certificate</returns>
        public string GetCertificate(string HostName, string CertificateAlgorithm, string CertificateThumbprint, out string RequestID)
        {
            // A certificate is addressed as algorithm-thumbprint joined by one hyphen. For
            // example, "sha1" and "ABCD" give the segment "sha1-ABCD".
            string uri = string.Format("https://management.core.windows.net/{0}/services/hostedservices/{1}/certificates/{2}-{3}", 
                    _subscriptionID, HostName, CertificateAlgorithm, CertificateThumbprint);

            Network nw = new Network(_managementCert);
            byte[] responseBuffer = nw.PerformHttpGetRequest(uri, ServiceVersions.Ver20101028, out RequestID);

            return Encoding.UTF8.GetString(responseBuffer).Trim();
        }

        /// <summary>
        /// Adds a cloud service certificate to Windows Azure.
        /// </summary>
        /// <param name="HostName">DNS prefix name of the service (&lt;name&gt;.cloudapp.net)</param>
        /// <param name="CertificatePfxFileData">The base-64 encoded form of the pfx file.</param>
        /// <param name="Password">The certificate password</param>
        /// <param name="RequestID">RequestID of the Azure management operation, for query latest status of the operation.</param>
        public void AddCertificate(string HostName, byte[] CertificatePfxFileData, string Password, out string RequestID)
        {
            // A certificate is added by a POST to the same collection URI that ListCertificates
            // reads.
            string uri = string.Format("https://management.core.windows.net/{0}/services/hostedservices/{1}/certificates", _subscriptionID, HostName);

            System.Xml.XmlDocument xd = new System.Xml.XmlDocument();
            // CertificateFormat is fixed to pfx, so CertificatePfxFileData must hold raw pfx
            // bytes. This method does the base-64 encoding itself.
            xd.LoadXml(@"<?xml version='1.0' encoding='utf-8'?>
                        <CertificateFile xmlns='http://schemas.microsoft.com/windowsazure'>
                            <Data></Data>
                            <CertificateFormat>pfx</CertificateFormat>
                            <Password></Password>
                        </CertificateFile>
                        ");
            System.Xml.XmlNamespaceManager nsmgr = new System.Xml.XmlNamespaceManager(xd.NameTable);
            nsmgr.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");

            // The raw bytes become base-64 text. For example, 3 bytes become 4 characters.
            xd.DocumentElement.SelectSingleNode("//s:CertificateFile/s:Data", nsmgr).InnerText = Convert.ToBase64String(CertificatePfxFileData);
            // The password is written as element text, escaped by InnerText.
            xd.DocumentElement.SelectSingleNode("//s:CertificateFile/s:Password", nsmgr).InnerText = Password;

            Network nw = new Network(_managementCert);
            // The response body is discarded; track completion through RequestID.
            nw.PerformHttpPostRequest(uri, ServiceVersions.Ver20101028, Encoding.UTF8.GetBytes(xd.InnerXml), out RequestID);
        }

        /// <summary>
        /// Deletes a certificate from the specified cloud Windows Azure.
        /// </summary>
        /// <param name="HostName">DNS prefix name of the service (&lt;name&gt;.cloudapp.net).</param>
        /// <param name="CertificateAlgorithm">Algorithm for the certificate's thumbprint.</param>
        /// <param name="CertificateThumbprint">SHA1 thumbprint of the certificate.</param>
        /// <param name="RequestID">RequestID of the Azure management operation, for query latest status of the operation.</param>
        public void DeleteCertificate(string HostName, string CertificateAlgorithm, string CertificateThumbprint, out string RequestID)
        {
            // The path form must match GetCertificate, with algorithm and thumbprint joined by a
            // hyphen.
            string uri = string.Format("https://management.core.windows.net/{0}/services/hostedservices/{1}/certificates/{2}-{3}",
                    _subscriptionID, HostName, CertificateAlgorithm, CertificateThumbprint);

            Network nw = new Network(_managementCert);
            // The delete returns no body to the caller, only RequestID.
            nw.PerformHttpDeleteRequest(uri, ServiceVersions.Ver20101028, out RequestID);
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
