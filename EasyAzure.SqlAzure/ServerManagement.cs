/*
 * Sends REST requests to the SQL Azure management endpoints to list, create and delete servers,
 * reset the administrator password and manage firewall rules. SetSubscriptionID and
 * SetManagmentCert fill the two fields every request reads: the subscription ID goes into each URL
 * path and the certificate into each new Network helper, so both setters must run before any
 * request. Request bodies are XML templates in the 2010/12 namespace, filled through XPath and
 * sent as UTF-8. Each call returns the service's request ID through an out parameter, and Create
 * and the IP auto-detection also parse an XML reply.
 */
using System;
using System.Text;
using EasyAzure.Core;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Xml;
using System.Net;

namespace EasyAzure.SqlAzure
{
    public class ServerManagement : ISQLAzureServerManagement, IWAServiceBase
    {
        /// <summary>
        /// Stays null until SetSubscriptionID is called; every endpoint URL embeds it as the first
        /// path segment.
        /// </summary>
        private string _subscriptionID = null;
        /// <summary>
        /// Stays null until SetManagmentCert; each request hands it to a new Network instance.
        /// </summary>
        private X509Certificate2 _managementCert = null;

        #region ISQLAzureServerManagement Members

        /// <summary>
        /// Returns the raw reply body as text with CRLF pairs removed and outer whitespace trimmed,
        /// so callers get the XML on one line.
        /// </summary>
        public string ListServers(out string RequestID)
        {
            string endpointUrl = string.Format("https://management.database.windows.net:8443/{0}/servers", _subscriptionID);
            Network net = new Network(_managementCert);
            return System.Text.Encoding.UTF8.GetString(net.PerformHttpGetRequest(endpointUrl, ServiceVersions.SQLAzure1_0, out RequestID)).Replace("\r\n", "").Trim();
        }

        public string ListServersViaRP(out string RequestID)
        {
            // The listing through the resource provider of the core management endpoint answers in
            // the 2010/12 namespace, unlike ListServers.
            string endpointUrl = string.Format("https://management.core.windows.net/{0}/services/sqlservers/servers", _subscriptionID);
            // Same Network call and service version as ListServers; only the URL differs, and the
            // reply is cleaned the same way.
            Network net = new Network(_managementCert);
            return System.Text.Encoding.UTF8.GetString(net.PerformHttpGetRequest(endpointUrl, ServiceVersions.SQLAzure1_0, out RequestID)).Replace("\r\n", "").Trim();
        }

        /// <summary>
        /// Creates a server and returns the server name read from the reply; the caller supplies no
        /// name.
        /// </summary>
        public string Create(string ServerAdministratorName, string ServerAdministratorPassword, string Location, out string RequestID)
        {
            string endpointUrl = string.Format("https://management.database.windows.net:8443/{0}/servers", _subscriptionID);
            string result = null;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(@"<Server xmlns='http://schemas.microsoft.com/sqlazure/2010/12/'>
                          <AdministratorLogin></AdministratorLogin>
                          <AdministratorLoginPassword></AdministratorLoginPassword>
                          <Location></Location>
                        </Server>");
            // The template sets a default namespace, so XPath needs a prefix bound to it; an
            // unprefixed //Server would match nothing.
            XmlNamespaceManager ns = new XmlNamespaceManager(xmlDoc.NameTable);
            ns.AddNamespace("s", "http://schemas.microsoft.com/sqlazure/2010/12/");
            // Setting InnerText escapes characters such as & and <, so a password containing them
            // still yields well-formed XML.
            xmlDoc.DocumentElement.SelectSingleNode("//s:Server/s:AdministratorLogin", ns).InnerText = ServerAdministratorName;
            xmlDoc.DocumentElement.SelectSingleNode("//s:Server/s:AdministratorLoginPassword", ns).InnerText = ServerAdministratorPassword;
            xmlDoc.DocumentElement.SelectSingleNode("//s:Server/s:Location", ns).InnerText = Location;

            Network net = new Network(_managementCert);
            // The filled document is posted as UTF-8 text; the reply bytes hold the XML that names
            // the new server.
            byte[] bResult = net.PerformHttpPostRequest(endpointUrl, ServiceVersions.SQLAzure1_0, System.Text.Encoding.UTF8.GetBytes(xmlDoc.InnerXml), out RequestID);


            // The response is parsed from a temp file, deleted once loaded.
            FileInfo fi = new FileInfo(System.IO.Path.GetTempFileName());
            FileStream fs = fi.OpenWrite();
            fs.Write(bResult, 0, bResult.Length);
            fs.Close();

            // With no resolver, Load fetches no external DTDs or entities named in the reply.
            xmlDoc.XmlResolver = null;
            // Load replaces the request content of the same XmlDocument with the reply.
            xmlDoc.Load(fi.FullName);
            fi.Delete();
            ns = new XmlNamespaceManager(xmlDoc.NameTable);
            ns.AddNamespace("s", "http://schemas.microsoft.com/sqlazure/2010/12/");
            // If the reply lacks a ServerName element in the 2010/12 namespace, SelectSingleNode
            // returns null and reading InnerText throws NullReferenceException.
            result = xmlDoc.DocumentElement.SelectSingleNode("//s:ServerName", ns).InnerText;
            xmlDoc = null;

            return result;

        }

        /// <summary>
        /// Deletes the server by name; the reply body is ignored and only the request ID comes
        /// back.
        /// </summary>
        public void Delete(string ServerName, out string RequestID)
        {
            string endpointUrl = string.Format("https://management.database.windows.net:8443/{0}/servers/{1}", _subscriptionID, ServerName);
             Network net = new Network(_managementCert);
            net.PerformHttpDeleteRequest(endpointUrl, ServiceVersions.SQLAzure1_0, out RequestID);
        }

        /// <summary>
        /// Posts the new administrator password to the server URL with op=ResetPassword; the body
        /// is the single AdministratorLoginPassword element, with its text escaped by InnerText.
        /// </summary>
        public void ResetPassword(string ServerName, string NewPassword, out string RequestID)
        {
            string endpointUrl = string.Format("https://management.database.windows.net:8443/{0}/servers/{1}?op=ResetPassword",
                                _subscriptionID, ServerName);

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(@"<?xml version='1.0' encoding='utf-8'?>
                          <AdministratorLoginPassword xmlns='http://schemas.microsoft.com/sqlazure/2010/12/'></AdministratorLoginPassword>");
            XmlNamespaceManager ns = new XmlNamespaceManager(xmlDoc.NameTable);
            ns.AddNamespace("s", "http://schemas.microsoft.com/sqlazure/2010/12/");
            xmlDoc.DocumentElement.SelectSingleNode("//s:AdministratorLoginPassword", ns).InnerText = NewPassword;
            Network net = new Network(_managementCert);
            net.PerformHttpPostRequest(endpointUrl, ServiceVersions.SQLAzure1_0, 
                            System.Text.Encoding.UTF8.GetBytes(xmlDoc.InnerXml), out RequestID);
            xmlDoc = null;
        }

        /// <summary>
        /// Unlike ListServers, only trims the reply, so line breaks inside the XML stay.
        /// </summary>
        public string ListFirewallRules(string ServerName, out string RequestID)
        {
            string endpointUrl = string.Format("https://management.database.windows.net:8443/{0}/servers/{1}/firewallrules",
                            _subscriptionID, ServerName);
            Network net = new Network(_managementCert);
            return System.Text.Encoding.UTF8.GetString(net.PerformHttpGetRequest(endpointUrl, ServiceVersions.SQLAzure1_0, out RequestID)).Trim();
        }

        public void AuthorizeCloudApplicationToAccess(string ServerName, out string RequestID)
        {
            //based on material
            //http://msdn.microsoft.com/en-us/library/ee621782.aspx
            CreateFirewallRule(ServerName, "CloudAppOnlyRule", IPAddress.Parse("0.0.0.0"), IPAddress.Parse("0.0.0.0"), out RequestID);
        }

        /// <summary>
        /// The rule name is the last URL segment and the range goes in the body; IPAddress.ToString
        /// gives dotted form for IPv4, e.g. 10.0.0.1.
        /// </summary>
        public void CreateFirewallRule(string ServerName, string RuleName, IPAddress StartAddress, IPAddress EndAddress, out string RequestID)
        {
            string endpointUrl = string.Format("https://management.database.windows.net:8443/{0}/servers/{1}/firewallrules/{2}",
                            _subscriptionID, ServerName, RuleName);

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(@"<?xml version='1.0' encoding='utf-8'?>
                        <FirewallRule
                            xmlns='http://schemas.microsoft.com/sqlazure/2010/12/'
                            xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance'
                            xsi:schemaLocation='http://schemas.microsoft.com/sqlazure/2010/12/ FirewallRule.xsd'>
                            <StartIpAddress></StartIpAddress>
                            <EndIpAddress></EndIpAddress>
                        </FirewallRule>");
            XmlNamespaceManager ns = new XmlNamespaceManager(xmlDoc.NameTable);
            ns.AddNamespace("s", "http://schemas.microsoft.com/sqlazure/2010/12/");
            // A null StartAddress or EndAddress throws NullReferenceException here, before any
            // request is sent.
            xmlDoc.DocumentElement.SelectSingleNode("//s:FirewallRule/s:StartIpAddress", ns).InnerText = StartAddress.ToString();
            xmlDoc.DocumentElement.SelectSingleNode("//s:FirewallRule/s:EndIpAddress", ns).InnerText = EndAddress.ToString();
            Network net = new Network(_managementCert);
            // PUT goes to the rule's own URL, so the same request serves for a new rule or an
            // existing one.
            net.PerformHttpPutRequest(endpointUrl, ServiceVersions.SQLAzure1_0,
                                System.Text.Encoding.UTF8.GetBytes(xmlDoc.InnerXml), out RequestID);
            xmlDoc = null;
        }

        /// <summary>
        /// Sends exactly the request CreateFirewallRule sends; no separate update call exists.
        /// </summary>
        public void UpdateFirewallRule(string ServerName, string RuleName, IPAddress StartAddress, IPAddress EndAddress, out string RequestID)
        {
            CreateFirewallRule(ServerName, RuleName, StartAddress, EndAddress, out RequestID);
        }

        /// <summary>
        /// Deletes the named rule; the reply body is discarded.
        /// </summary>
        public void DeleteFirewallRule(string ServerName, string RuleName, out string RequestID)
        {
            string endpointUrl = string.Format("https://management.database.windows.net:8443/{0}/servers/{1}/firewallrules/{2}",
                                _subscriptionID, ServerName, RuleName);

            Network net = new Network(_managementCert);
            net.PerformHttpDeleteRequest(endpointUrl, ServiceVersions.SQLAzure1_0, out RequestID);
        }

        /// <summary>
        /// An empty POST with op=AutoDetectClientIP carries no address; the address comes back in
        /// the reply's IpAddress element and is parsed into DetectedIPAddress.
        /// </summary>
        public void CreateFirewallRuleWithIPAutoDetection(string ServerName, string RuleName, out IPAddress DetectedIPAddress, out string RequestID)
        {
            string endpointUrl = string.Format("https://management.database.windows.net:8443/{0}/servers/{1}/firewallrules/{2}?op=AutoDetectClientIP",
                    _subscriptionID, ServerName, RuleName);

            Network net = new Network(_managementCert);
            byte[] bResult = net.PerformHttpPostRequest(endpointUrl, ServiceVersions.SQLAzure1_0, new byte[] {}, out RequestID);


            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            XmlNamespaceManager ns = null;
            FileInfo fi = new FileInfo(System.IO.Path.GetTempFileName());
            FileStream fs = fi.OpenWrite();
            fs.Write(bResult, 0, bResult.Length);
            fs.Close();
            xmlDoc.Load(fi.FullName);
            fi.Delete();
            ns = new XmlNamespaceManager(xmlDoc.NameTable);
            ns.AddNamespace("s", "http://schemas.microsoft.com/sqlazure/2010/12/");
            // IPAddress.Parse throws FormatException if the element text is not an address; a
            // missing element throws NullReferenceException before that.
            DetectedIPAddress = IPAddress.Parse(xmlDoc.DocumentElement.SelectSingleNode("//s:IpAddress", ns).InnerText);
            xmlDoc = null;
            ns = null;
        }


        /// <summary>
        /// Must run before any request, since every URL embeds this value.
        /// </summary>
        public void SetSubscriptionID(string SubscriptionID)
        {
            _subscriptionID = SubscriptionID;
        }

        /// <summary>
        /// Stored as given; each later request passes it to a new Network.
        /// </summary>
        public void SetManagmentCert(X509Certificate2 ManagementCert)
        {
            _managementCert = ManagementCert;
        }

        #endregion

    }
}
