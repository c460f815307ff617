using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace LazybonesCloudConsole {
    /// <summary>
    /// Util class to manage windows azure management certificates
    /// </summary>
    public class ManagementCertUtil {
        // XmlDocumet in memory
        private XmlDocument _managementCertXmlDoc = null;

        /// <summary>
        /// Construct Function
        /// </summary>
        public ManagementCertUtil() {
            // init xml document
            this._managementCertXmlDoc = new XmlDocument();
            // load xml file
            if (File.Exists(System.Environment.CurrentDirectory + "\\ManagementCerts.xml")) {
                // The file is looked up in the process working directory, not beside the
                // executable, so starting the program from elsewhere finds a different list or
                // none.
                this._managementCertXmlDoc.Load(System.Environment.CurrentDirectory + "\\ManagementCerts.xml");
            } else {
                // An empty root lets AddCert append to DocumentElement and lets the XPath queries
                // return no matches instead of failing.
                this._managementCertXmlDoc.LoadXml("<certs></certs>");
            }
        }

        /// <summary>
        /// The file path is stored as given, and its existence is not checked here.
        /// CheckFileCertExists is separate.
        /// </summary>
        public void AddCertFromFile(string Name, string FileName) {
            this.AddCert("file", Name, FileName);
        }

        public void AddCertFromUserStore(string Name, string CertName) {
            this.AddCert("store", Name, CertName);
        }

        /// <summary>
        ///  Destructor
        /// </summary>
        ~ManagementCertUtil() {
            _managementCertXmlDoc = null;
        }

        /// <summary>
        /// Add Cert to ManagementCerts
        /// </summary>
        /// <param name="Type">cert type [file/store]</param>
        /// <param name="Name">cert name</param>
        /// <param name="CertName">cert path or cert thumbprint</param>
        private void AddCert(string Type, string Name, string CertName) {
            // create cert node
            XmlNode certNode = this._managementCertXmlDoc.CreateNode(XmlNodeType.Element, "cert", null);
            // create attributes
            XmlNode typeAttr = this._managementCertXmlDoc.CreateNode(XmlNodeType.Attribute, "type", null);
            // Names are not checked for duplicates, so adding a name twice creates two nodes.
            // Lookups and removal by name then act only on the first one in document order.
            XmlNode nameAttr = this._managementCertXmlDoc.CreateNode(XmlNodeType.Attribute, "name", null);
            XmlNode pathAttr = this._managementCertXmlDoc.CreateNode(XmlNodeType.Attribute, "path", null);

            // filling attributes
            typeAttr.Value = Type;
            nameAttr.Value = Name;
            pathAttr.Value = CertName;

            // fill attribute to certificate node
            certNode.Attributes.SetNamedItem(typeAttr);
            certNode.Attributes.SetNamedItem(nameAttr);
            certNode.Attributes.SetNamedItem(pathAttr);

            // lastly add certificate node to document element
            this._managementCertXmlDoc.DocumentElement.AppendChild(certNode);
        }

        /// <summary>
        /// Check If the certificate file exists
        /// </summary>
        /// <param name="FileName">Cert Path</param>
        /// <returns>Exists -> true</returns>
        public bool CheckFileCertExists(string FileName) {
            return File.Exists(FileName);
        }

        /// <summary>
        /// Check if the certificate exists in user store
        /// </summary>
        /// <param name="CertName">cert thumbprint</param>
        /// <returns>Exists -> true</returns>
        public bool CheckStoreCertExists(string CertName) {
            // This opens the default My store for the current user. Certificates held only in the
            // machine store are not found.
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            try {
                // The thumbprint must match in full, as a hex string. With validOnly false,
                // expired or untrusted certificates still count as present.
                X509Certificate2Collection certs = store.Certificates.Find(X509FindType.FindByThumbprint, CertName, false);
                return certs.Count > 0;
            } finally {
                store.Close();
            }
        }

        /// <summary>
        /// Get Cert Data from Memory md_document
        /// </summary>
        /// <param name="Name">Cert name</param>
        /// <returns>CertPath</returns>
        public string GetCertData(string Name) {
            XmlNode certNode = this._managementCertXmlDoc.SelectSingleNode(string.Format("//certs/cert[@name={0}]", ToXPathLiteral(Name)));
            if (certNode != null) {
                // A node loaded from disk without a path attribute makes GetNamedItem return null,
                // and reading Value then throws.
                return certNode.Attributes.GetNamedItem("path").Value;
            } else {
                return null;
            }
        }

        /// <summary>
        /// Remove Cert From Memory md_document
        /// </summary>
        /// <param name="Name">Cert Name</param>
        public void RemoveCert(string Name) {
            XmlNode certNode = this._managementCertXmlDoc.SelectSingleNode(string.Format("//certs/cert[@name={0}]", ToXPathLiteral(Name)));
            if (certNode != null) {
                // Nothing is written until Save is called, so a removal made without saving is
                // lost on the next load.
                this._managementCertXmlDoc.DocumentElement.RemoveChild(certNode);
            }
        }

        /// <summary>
        /// Returns All File Type Certs Name 
        /// </summary>
        /// <returns>all file type cerificate names</returns>
        public string[] GetFileCerts() {
            List<string> certNames = new List<string>();
            // A type other than 'file' or 'store', possible in a hand-edited file, is listed by
            // neither this method nor GetStoreCerts.
            XmlNodeList certNodeList = this._managementCertXmlDoc.SelectNodes("//certs/cert[@type='file']");
            if (certNodeList != null) {
                foreach (XmlNode certNode in certNodeList) {
                    certNames.Add(certNode.Attributes.GetNamedItem("name").Value);
                }
            }
            return certNames.ToArray();
        }

        /// <summary>
        /// Returns All Store Types Certs Name
        /// </summary>
        /// <returns>all store type certificate names</returns>
        public string[] GetStoreCerts() {
            List<string> certNames = new List<string>();
            XmlNodeList certNodeList = this._managementCertXmlDoc.SelectNodes("//certs/cert[@type='store']");
            if (certNodeList != null) {
                foreach (XmlNode certNode in certNodeList) {
                    certNames.Add(certNode.Attributes.GetNamedItem("name").Value);
                }
            }
            return certNames.ToArray();
        }

        /// <summary>
        /// Save To File
        /// </summary>
        public void Save() {
            // This overwrites the whole file with the in-memory document, so edits made to the
            // file since it was loaded are lost.
            this._managementCertXmlDoc.Save(System.Environment.CurrentDirectory + "\\ManagementCerts.xml");
        }

        /// <summary>
        /// Quote a value as an XPath string literal
        /// </summary>
        private static string ToXPathLiteral(string value) {
            if (value == null) {
                return "''";
            }
            // XPath 1.0 has no escape character, so the quote style is chosen to match the value.
            // For example, abc becomes 'abc' and it's becomes "it's".
            if (value.IndexOf('\'') < 0) {
                return "'" + value + "'";
            }
            if (value.IndexOf('"') < 0) {
                return "\"" + value + "\"";
            }
            // When the value holds both kinds of quote, it is split at each apostrophe and put
            // back together with concat. For example, a'b"c becomes concat('a', "'", 'b"c').
            return "concat('" + value.Replace("'", "', \"'\", '") + "')";
        }
    }
}
