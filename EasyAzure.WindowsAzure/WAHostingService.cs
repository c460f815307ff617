/*
 * Sends hosted-service and deployment calls to the Windows Azure management endpoint, one HTTP
 * request per public method. Each method first checks its arguments and throws WAException before
 * any network traffic. It then builds a URL from the stored subscription ID and the host,
 * deployment or slot names. For calls that send data, it fills an XML template whose values are
 * set through namespaced XPath. A new Network built from the stored management certificate
 * performs the GET, PUT, POST or DELETE, and the request identifier comes back through the
 * RequestID out parameter. The two setters at the end hold the only shared state, so they must run
 * before any operation.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Xml;
using System.IO;
using EasyAzure.Core;
using System.Security.Cryptography.X509Certificates;

namespace EasyAzure.WindowsAzure
{
    /// <summary>
    /// Keeps a subscription ID and a management certificate and nothing else between calls, so
    /// every method builds its own XML document and its own Network instance from those two fields.
    /// </summary>
    public class WAHostingService : IWAHostingManagement, IWAServiceBase
    {
        /// <summary>
        /// First path segment of every URL. It stays null until SetSubscriptionID runs, and
        /// String.Format renders a null argument as an empty string, so an earlier call targets a
        /// path like "core.windows.net//services/..." instead of failing here.
        /// </summary>
        private string _subscriptionID = null;
        /// <summary>
        /// Certificate handed to every new Network; null until SetManagmentCert runs.
        /// </summary>
        private X509Certificate2 _managementCert = null;

        #region IWAHostingManagement Members

        /// <summary>
        /// Returns the body of a GET on the subscription's hostedservices collection as text. No
        /// parsing is done here, so the caller receives the raw response markup.
        /// </summary>
        public string ListHosts(out string RequestID)
        {
            byte[] Result = null;
            string URL = null;
            string ResponseHosts = null;

            // Only the subscription ID varies in this URL; it matches the collection URL that
            // CreateHost posts to.
            URL = String.Format("https://management.core.windows.net/{0}/services/hostedservices", this._subscriptionID);

            // Every method in this class passes the same ServiceVersions constant, so changing the
            // version means editing each call.
            Result = new Network(_managementCert).PerformHttpGetRequest(URL, ServiceVersions.Ver20101028, out RequestID);

            // The response bytes are decoded as UTF-8 and Trim removes leading and trailing
            // whitespace before the string is returned.
            ResponseHosts = Encoding.UTF8.GetString(Result);

            return ResponseHosts.Trim();
        }

        /// <summary>
        /// Sends a DELETE on a single hosted service resource. HostName is not checked, so an empty
        /// name yields a URL ending in "hostedservices/", the collection path with a trailing
        /// slash.
        /// </summary>
        public void DeleteHost(string HostName, out string RequestID)
        {
            string URL = null;

            URL = String.Format("https://management.core.windows.net/{0}/services/hostedservices/{1}", this._subscriptionID, HostName);

            new Network(_managementCert).PerformHttpDeleteRequest(URL, ServiceVersions.Ver20101028, out RequestID);

        }

        /// <summary>
        /// Sends a PUT whose body is an UpdateHostedService document holding a new label and
        /// description for an existing hosted service. A null Label or Description reaches .Length
        /// in the checks and throws NullReferenceException before any request is made.
        /// </summary>
        public void UpdateHost(string HostName, string Label, string Description, out string RequestID)
        {
            string URLHost = null;
            XmlDocument XmlHost = null;
            XmlNamespaceManager NameSpaceMgr = null;

            if( Label.Length > 100 ) throw new WAException(ERROR_CODE.ERROR_LABEL_LENGTH_IS_OVER_100_CHARACTERS, "ERROR_LABEL_LENGTH_IS_OVER_100_CHARACTERS", "Label length cannot over 100 characters.");
            if( Description.Length > 1024 ) throw new WAException(ERROR_CODE.ERROR_DESCRIPTION_LENGTH_IS_OVER_1024_CHARACTERS, "ERROR_DESCRIPTION_LENGTH_IS_OVER_1024_CHARACTERS", "Description length cannot over 1024 characters.");

            URLHost = String.Format("https://management.core.windows.net/{0}/services/hostedservices/{1}", this._subscriptionID, HostName);

            XmlHost = new XmlDocument();

            XmlHost.LoadXml(
                       "<?xml version='1.0' encoding='utf-8'?>\r\n"
                    + "                        <UpdateHostedService xmlns='http://schemas.microsoft.com/windowsazure'>\r\n"
                    + "                            <Label></Label>\r\n"
                    + "                            <Description></Description>\r\n"
                    + "                        </UpdateHostedService>\r\n"
                    + "                        ");

            // The template uses a default namespace, so XPath needs a prefix bound to it.
            // Unprefixed names would match only elements without a namespace, SelectSingleNode
            // would return null, and the InnerText assignments would throw.
            NameSpaceMgr = new XmlNamespaceManager(XmlHost.NameTable);
            NameSpaceMgr.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");

            // Label is UTF-8 encoded and then Base64 encoded, for example "web" gives bytes 77 65
            // 62 and the text "d2Vi".
            XmlHost.DocumentElement.SelectSingleNode("//s:UpdateHostedService/s:Label", NameSpaceMgr).InnerText = Convert.ToBase64String(Encoding.UTF8.GetBytes(Label));
            // Description is stored as given. Setting InnerText escapes characters such as & and <
            // when the document is serialized.
            XmlHost.DocumentElement.SelectSingleNode("//s:UpdateHostedService/s:Description", NameSpaceMgr).InnerText = Description;

            // Uses the same resource URL as DeleteHost, with the UTF-8 bytes of the filled
            // document as the PUT body.
            new Network(_managementCert).PerformHttpPutRequest(URLHost, ServiceVersions.Ver20101028, Encoding.UTF8.GetBytes(XmlHost.InnerXml), out RequestID);
        }

        /// <summary>
        /// Posts a CreateHostedService document to the collection URL. At least one of Location and
        /// AffinityGroup must be non-empty. Whichever is empty has its element removed, so the body
        /// carries only the placement that was supplied; when both are given, both are sent.
        /// </summary>
        public void CreateHost(string HostName, string Label, string Description, string Location, string AffinityGroup, out string RequestID)
        {
            string URL = null;
            XmlDocument XmlCreate = null;
            XmlNamespaceManager NameSpaceMgr = null;

            // Throws when Location and AffinityGroup are both null or empty, before the label and
            // description limits are checked.
            if (string.IsNullOrEmpty(Location) && string.IsNullOrEmpty(AffinityGroup)) throw new WAException(ERROR_CODE.ERROR_AFFINITY_GROUP_IS_REQUIRED_WHEN_LOCATION_IS_EMPTY, "ERROR_AFFINITY_GROUP_IS_REQUIRED_WHEN_LOCATION_IS_EMPTY", "Affinity Group is required when location is empty.");
            if (string.IsNullOrEmpty(AffinityGroup) && string.IsNullOrEmpty(Location)) throw new WAException(ERROR_CODE.ERROR_LOCATION_IS_REQUIRED_WHEN_AFFINITY_GROUP_IS_EMPTY, "ERROR_LOCATION_IS_REQUIRED_WHEN_AFFINITY_GROUP_IS_EMPTY", "Location is required when Affinity Group is empty.");
            // Same limits as UpdateHost, counted on the plain strings. Because they come after the
            // placement check, a call that breaks both rules reports the placement error.
            if (Label.Length > 100) throw new WAException(ERROR_CODE.ERROR_LABEL_LENGTH_IS_OVER_100_CHARACTERS, "ERROR_LABEL_LENGTH_IS_OVER_100_CHARACTERS", "Label length cannot over 100 characters.");
            if (Description.Length > 1024) throw new WAException(ERROR_CODE.ERROR_DESCRIPTION_LENGTH_IS_OVER_1024_CHARACTERS, "ERROR_DESCRIPTION_LENGTH_IS_OVER_1024_CHARACTERS", "Description length cannot over 1024 characters.");

            URL = String.Format("https://management.core.windows.net/{0}/services/hostedservices", this._subscriptionID);

            XmlCreate = new XmlDocument();

            // Unlike the other templates, this one has no XML declaration, so the request body
            // starts directly with the CreateHostedService element.
            XmlCreate.LoadXml(
                       "<CreateHostedService xmlns='http://schemas.microsoft.com/windowsazure'>\r\n"
                     + "                      <ServiceName></ServiceName>\r\n"
                     + "                      <Label></Label>\r\n"
                     + "                      <Description></Description>\r\n"
                     + "                      <Location></Location>\r\n"
                     + "                      <AffinityGroup></AffinityGroup>\r\n"
                     + "                  </CreateHostedService>"
                    );

            NameSpaceMgr = new XmlNamespaceManager(XmlCreate.NameTable);
            NameSpaceMgr.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");

            // ServiceName and Description go in as plain text, while Label at the next line is
            // Base64 of its UTF-8 bytes.
            XmlCreate.SelectSingleNode("//s:CreateHostedService/s:ServiceName", NameSpaceMgr).InnerText = HostName;
            XmlCreate.SelectSingleNode("//s:CreateHostedService/s:Label", NameSpaceMgr).InnerText = Convert.ToBase64String(Encoding.UTF8.GetBytes(Label));
            XmlCreate.SelectSingleNode("//s:CreateHostedService/s:Description", NameSpaceMgr).InnerText = Description;

            //Location or AffinityGroup is required
            if (!string.IsNullOrEmpty(Location))
                XmlCreate.SelectSingleNode("//s:CreateHostedService/s:Location", NameSpaceMgr).InnerText = Location;
            else
                XmlCreate.DocumentElement.RemoveChild(XmlCreate.SelectSingleNode("//s:CreateHostedService/s:Location", NameSpaceMgr)); // Remove Node

            // Decided independently of the Location branch above, so when both values are supplied
            // both elements stay. When only a Location is given, this branch removes the
            // AffinityGroup element instead.
            if (!string.IsNullOrEmpty(AffinityGroup))
                XmlCreate.SelectSingleNode("//s:CreateHostedService/s:AffinityGroup", NameSpaceMgr).InnerText = AffinityGroup;
            else
                XmlCreate.DocumentElement.RemoveChild(XmlCreate.SelectSingleNode("//s:CreateHostedService/s:AffinityGroup", NameSpaceMgr)); // Remove Node

            // Unlike UpdateHost, creation uses POST against the collection URL.
            new Network(_managementCert).PerformHttpPostRequest(URL, ServiceVersions.Ver20101028, Encoding.UTF8.GetBytes(XmlCreate.InnerXml), out RequestID);
        }

        /// <summary>
        /// Fetches one hosted service. When DisplayEmbeddedDetails is true, "?embed-detail=true" is
        /// appended; otherwise the URL matches the one DeleteHost and UpdateHost use. The body is
        /// returned as trimmed UTF-8 text.
        /// </summary>
        public string GetHostProperties(string HostName, bool DisplayEmbeddedDetails, out string RequestID)
        {
            byte[] Result = null;
            string URL = null;
            string ResponseHosts = null;

            if (DisplayEmbeddedDetails)
                URL = String.Format("https://management.core.windows.net/{0}/services/hostedservices/{1}?embed-detail=true", this._subscriptionID, HostName);
            else 
                URL = String.Format("https://management.core.windows.net/{0}/services/hostedservices/{1}", this._subscriptionID, HostName);

            Result = new Network(_managementCert).PerformHttpGetRequest(URL, ServiceVersions.Ver20101028, out RequestID);
            ResponseHosts = Encoding.UTF8.GetString(Result);

            return ResponseHosts.Trim();
        }

        /// <summary>
        /// Posts a CreateDeployment document to the deploymentslots/{slot} URL of a hosted service.
        /// The checks run in order: name, package URL, configuration bytes, label presence, label
        /// length, so the first failing one is reported. DeploymentSlotName is not checked and goes
        /// into the URL as given.
        /// </summary>
        public void CreateDeployment(string HostName, string DeploymentSlotName, string DeploymentName, string PackageUrl, byte[] Configuration, string Label, bool IsStartDeployment, bool IsTreatWarningAsError, out string RequestID)
        {
            string URL = null;
            XmlDocument XmlCreateDeployment = null;
            XmlNamespaceManager NameSpaceMgr = null;

            if (string.IsNullOrEmpty(DeploymentName)) throw new WAException(ERROR_CODE.ERROR_DEPLOYMENT_NAME_IS_REQUIRED, "ERROR_DEPLOYMENT_NAME_IS_REQUIRED", "Deployment Name is required.");
            if (string.IsNullOrEmpty(PackageUrl)) throw new WAException(ERROR_CODE.ERROR_PACKAGE_URL_IS_REQUIRED, "ERROR_PACKAGE_URL_IS_REQUIRED", "Package URL for deployment is required.");
            // A null Configuration array throws NullReferenceException at .Length instead of
            // WAException, while an empty array raises the WAException.
            if (Configuration.Length <= 0) throw new WAException(ERROR_CODE.ERROR_DEPLOYMENT_CONFIGURATION_FILE_NAME_IS_REQUIRED, "ERROR_DEPLOYMENT_CONFIGURATION_FILE_NAME_IS_REQUIRED", "Deployment Configuration File Name is required.");
            if (string.IsNullOrEmpty(Label)) throw new WAException(ERROR_CODE.ERROR_DEPLOYMENT_LABEL_IS_REQUIRED, "ERROR_DEPLOYMENT_LABEL_IS_REQUIRED", "Deployment label is required.");
            if (Label.Length > 100) throw new WAException(ERROR_CODE.ERROR_LABEL_LENGTH_IS_OVER_100_CHARACTERS, "ERROR_LABEL_LENGTH_IS_OVER_100_CHARACTERS", "Label length cannot over 100 characters.");

            // String.Format inserts the names without any URL escaping, so each value must already
            // be valid inside a path segment.
            URL = String.Format("https://management.core.windows.net/{0}/services/hostedservices/{1}/deploymentslots/{2}", this._subscriptionID, HostName, DeploymentSlotName);

            XmlCreateDeployment = new XmlDocument();

            XmlCreateDeployment.LoadXml(
                      "<?xml version='1.0' encoding='utf-8'?>\r\n"
                    + "                    <CreateDeployment xmlns='http://schemas.microsoft.com/windowsazure'>\r\n"
                    + "                      <Name></Name>\r\n"
                    + "                      <PackageUrl></PackageUrl>\r\n"
                    + "                      <Label></Label>\r\n"
                    + "                      <Configuration></Configuration>\r\n"
                    + "                      <StartDeployment></StartDeployment>\r\n"
                    + "                      <TreatWarningsAsError></TreatWarningsAsError>\r\n"
                    + "                    </CreateDeployment>");

            NameSpaceMgr = new XmlNamespaceManager(XmlCreateDeployment.NameTable);
            NameSpaceMgr.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");

            XmlCreateDeployment.SelectSingleNode("//s:CreateDeployment/s:Name", NameSpaceMgr).InnerText = DeploymentName;
            XmlCreateDeployment.SelectSingleNode("//s:CreateDeployment/s:PackageUrl", NameSpaceMgr).InnerText = PackageUrl;
            XmlCreateDeployment.SelectSingleNode("//s:CreateDeployment/s:Label", NameSpaceMgr).InnerText = Convert.ToBase64String(Encoding.UTF8.GetBytes(Label));
            // The configuration bytes are Base64 encoded as they arrive, with no text-encoding
            // step. The change and upgrade methods instead take a string and UTF-8 encode it
            // first.
            XmlCreateDeployment.SelectSingleNode("//s:CreateDeployment/s:Configuration", NameSpaceMgr).InnerText = Convert.ToBase64String(Configuration);
            // Writes lowercase "true" and "false", the forms xsd:boolean accepts. bool.ToString
            // would produce "True" and "False".
            XmlCreateDeployment.SelectSingleNode("//s:CreateDeployment/s:StartDeployment", NameSpaceMgr).InnerText = IsStartDeployment ? "true" : "false";
            XmlCreateDeployment.SelectSingleNode("//s:CreateDeployment/s:TreatWarningsAsError", NameSpaceMgr).InnerText = IsTreatWarningAsError ? "true" : "false";

            new Network(_managementCert).PerformHttpPostRequest(URL, ServiceVersions.Ver20101028, Encoding.UTF8.GetBytes(XmlCreateDeployment.InnerXml), out RequestID);
        }

        /// <summary>
        /// GET on deployments/{name}. No argument is checked; the trimmed UTF-8 body is returned.
        /// </summary>
        public string GetDeploymentByName(string HostName, string DeploymentName, out string RequestID)
        {
            string URL = null;
            byte[] Result = null;
            string ResponseDeploymentDetails = null;

            // https://management.core.windows.net/<subscription-id>/services/hostedservices/<service-name>/deployments/<deployment-name>
            URL = string.Format("https://management.core.windows.net/{0}/services/hostedservices/{1}/deployments/{2}", this._subscriptionID, HostName, DeploymentName);

            Result = new Network(_managementCert).PerformHttpGetRequest(URL, ServiceVersions.Ver20101028, out RequestID);

            ResponseDeploymentDetails = Encoding.UTF8.GetString(Result);

            return ResponseDeploymentDetails.Trim();
        }

        /// <summary>
        /// Same as GetDeploymentByName except for the path segment: deploymentslots/{slot} instead
        /// of deployments/{name}.
        /// </summary>
        public string GetDeploymentBySlot(string HostName, string DeploymentSlotName, out string RequestID)
        {
            string URL = null;
            byte[] Result = null;
            string ResponseDeploymentDetails = null;

            // https://management.core.windows.net/<subscription-id>/services/hostedservices/<service-name>/deploymentslots/<deployment-slot>
            URL = String.Format("https://management.core.windows.net/{0}/services/hostedservices/{1}/deploymentslots/{2}", this._subscriptionID, HostName, DeploymentSlotName);

            Result = new Network(_managementCert).PerformHttpGetRequest(URL, ServiceVersions.Ver20101028, out RequestID);

            ResponseDeploymentDetails = Encoding.UTF8.GetString(Result);

            return ResponseDeploymentDetails.Trim();
        }

        /// <summary>
        /// Posts a Swap document to the hosted service URL itself, with no deployments segment. The
        /// document names the deployments placed in its Production and SourceDeployment elements.
        /// Both names are required; HostName is not checked.
        /// </summary>
        public void SwapDeployment(string HostName, string ProductionDeploymentName, string StagingDeploymentName, out string RequestID)
        {
            string URL = null;
            XmlDocument XmlSwap = null;
            XmlNamespaceManager NameSpaceMgr = null;

            if (string.IsNullOrEmpty(ProductionDeploymentName)) throw new WAException(ERROR_CODE.ERROR_PRODUCTION_DEPLOYMENT_NAME_IS_REQUIRED, "ERROR_PRODUCTION_DEPLOYMENT_NAME_IS_REQUIRED", "Production Deployment Name is required.");
            if (string.IsNullOrEmpty(StagingDeploymentName)) throw new WAException(ERROR_CODE.ERROR_SOURCE_DEPLOYMENT_NAME_IS_REQUIRED, "ERROR_SOURCE_DEPLOYMENT_NAME_IS_REQUIRED", "Source Deployment Name is required.");

            // https://management.core.windows.net/<subscription-id>/services/hostedservices/<service-name>
            URL = String.Format("https://management.core.windows.net/{0}/services/hostedservices/{1}", this._subscriptionID, HostName);

            XmlSwap = new XmlDocument();

            XmlSwap.LoadXml(
                          "<?xml version='1.0' encoding='utf-8'?>\r\n"
                        + "                    <Swap xmlns='http://schemas.microsoft.com/windowsazure'>\r\n"
                        + "                        <Production></Production>\r\n"
                        + "                        <SourceDeployment></SourceDeployment>\r\n"
                        + "                    </Swap>\r\n"
                        + "                    ");

            NameSpaceMgr = new XmlNamespaceManager(XmlSwap.NameTable);
            NameSpaceMgr.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");

            XmlSwap.SelectSingleNode("//s:Swap/s:Production", NameSpaceMgr).InnerText = ProductionDeploymentName;
            XmlSwap.SelectSingleNode("//s:Swap/s:SourceDeployment", NameSpaceMgr).InnerText = StagingDeploymentName;

            new Network(_managementCert).PerformHttpPostRequest(URL, ServiceVersions.Ver20101028, Encoding.UTF8.GetBytes(XmlSwap.InnerXml), out RequestID);
        }

        /// <summary>
        /// DELETE with no checks. An empty DeploymentName produces a URL ending in "deployments/".
        /// </summary>
        public void DeleteDeploymentByName(string HostName, string DeploymentName, out string RequestID)
        {
            string URL = null;

            // https://management.core.windows.net/<subscription-id>/services/hostedservices/<service-name>/deployments/<deployment-name>
            URL = string.Format("https://management.core.windows.net/{0}/services/hostedservices/{1}/deployments/{2}", this._subscriptionID, HostName, DeploymentName);

            new Network(_managementCert).PerformHttpDeleteRequest(URL, ServiceVersions.Ver20101028, out RequestID);
        }

        /// <summary>
        /// DELETE by slot with no checks; it mirrors DeleteDeploymentByName except for the
        /// deploymentslots path segment.
        /// </summary>
        public void DeleteDeploymentBySlot(string HostName, string DeploymentSlotName, out string RequestID)
        {
            string URL = null;

            // https://management.core.windows.net/<subscription-id>/services/hostedservices/<service-name>/deploymentslots/<deployment-slot>
            URL = String.Format("https://management.core.windows.net/{0}/services/hostedservices/{1}/deploymentslots/{2}", this._subscriptionID, HostName, DeploymentSlotName);

            new Network(_managementCert).PerformHttpDeleteRequest(URL, ServiceVersions.Ver20101028, out RequestID);
        }

        public void ChangeDeploymentConfigurationByName(string HostName, string DeploymentName, string Configuration, out string RequestID)
        {
            string URL = null;
            XmlDocument XmlChangeDeploymentConfigurations = null;
            XmlNamespaceManager NameSpaceMgr = null;

            if (string.IsNullOrEmpty(DeploymentName)) throw new WAException(ERROR_CODE.ERROR_DEPLOYMENT_NAME_IS_REQUIRED, "ERROR_DEPLOYMENT_NAME_IS_REQUIRED", "Deployment Name is required.");
            if (string.IsNullOrEmpty(Configuration)) throw new WAException(ERROR_CODE.ERROR_CONFIGURATION_FILE_NAME_IS_REQUIRED, "ERROR_CONFIGURATION_FILE_NAME_IS_REQUIRED", "Configuration File Name is required.");

            // https://management.core.windows.net/<subscription-id>/services/hostedservices/<service-name>/deployments/<deployment-name>/?comp=config
            URL = String.Format("https://management.core.windows.net/{0}/services/hostedservices/{1}/deployments/{2}/?comp=config", this._subscriptionID, HostName, DeploymentName);

            XmlChangeDeploymentConfigurations = new XmlDocument();
            XmlChangeDeploymentConfigurations.LoadXml(
                          "<?xml version='1.0' encoding='utf-8'?>\r\n"
                        + "                    <ChangeConfiguration xmlns='http://schemas.microsoft.com/windowsazure'>\r\n"
                        + "                      <Configuration></Configuration>\r\n"
                        + "                    </ChangeConfiguration>");

            NameSpaceMgr = new XmlNamespaceManager(XmlChangeDeploymentConfigurations.NameTable);
            NameSpaceMgr.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");

            // UTF-8 then Base64, for example "<a/>" becomes "PGEvPg==". Base64 uses only letters,
            // digits, +, / and =, so the configuration's own markup cannot disturb the request
            // document.
            XmlChangeDeploymentConfigurations.SelectSingleNode("//s:ChangeConfiguration/s:Configuration", NameSpaceMgr).InnerText = Convert.ToBase64String(Encoding.UTF8.GetBytes(Configuration));

            new Network(_managementCert).PerformHttpPostRequest(URL, ServiceVersions.Ver20101028, Encoding.UTF8.GetBytes(XmlChangeDeploymentConfigurations.InnerXml), out RequestID);
        }

        /// <summary>
        /// Same body as ChangeDeploymentConfigurationByName. It requires DeploymentSlotName instead
        /// of DeploymentName and posts to deploymentslots/{slot}/?comp=config.
        /// </summary>
        public void ChangeDeploymentConfigurationBySlot(string HostName, string DeploymentSlotName, string Configuration, out string RequestID)
        {
            string URL = null;
            XmlDocument XmlChangeDeploymentConfigurations = null;
            XmlNamespaceManager NameSpaceMgr = null;

            if (string.IsNullOrEmpty(DeploymentSlotName)) throw new WAException(ERROR_CODE.ERROR_DEPLOYMENT_SLOT_NAME_IS_REQUIRED, "ERROR_DEPLOYMENT_SLOT_NAME_IS_REQUIRED", "Deployment Slot Name is required.");
            if (string.IsNullOrEmpty(Configuration)) throw new WAException(ERROR_CODE.ERROR_CONFIGURATION_FILE_NAME_IS_REQUIRED, "ERROR_CONFIGURATION_FILE_NAME_IS_REQUIRED", "Configuration File Name is required.");

            // https://management.core.windows.net/<subscription-id>/services/hostedservices/<service-name>/deploymentslots/<deployment-slot>/?comp=config
            URL = String.Format("https://management.core.windows.net/{0}/services/hostedservices/{1}/deploymentslots/{2}/?comp=config", this._subscriptionID, HostName, DeploymentSlotName);

            XmlChangeDeploymentConfigurations = new XmlDocument();
            XmlChangeDeploymentConfigurations.LoadXml(
                          "<?xml version='1.0' encoding='utf-8'?>\r\n"
                        + "                    <ChangeConfiguration xmlns='http://schemas.microsoft.com/windowsazure'>\r\n"
                        + "                      <Configuration></Configuration>\r\n"
                        + "                    </ChangeConfiguration>");

            NameSpaceMgr = new XmlNamespaceManager(XmlChangeDeploymentConfigurations.NameTable);
            NameSpaceMgr.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");

            XmlChangeDeploymentConfigurations.SelectSingleNode("//s:ChangeConfiguration/s:Configuration", NameSpaceMgr).InnerText = Convert.ToBase64String(Encoding.UTF8.GetBytes(Configuration));

            new Network(_managementCert).PerformHttpPostRequest(URL, ServiceVersions.Ver20101028, Encoding.UTF8.GetBytes(XmlChangeDeploymentConfigurations.InnerXml), out RequestID);
        }

        /// <summary>
        /// Posts an UpdateDeploymentStatus document to deployments/{name}/?comp=status. The code
        /// only checks that Status is non-empty, so any other string is sent unchanged.
        /// </summary>
        public void UpdateDeploymentStatusByName(string HostName, string DeploymentName, string Status, out string RequestID)
        {
            string URL = null;
            XmlDocument XmlUpdateDeploymentStatus = null;
            XmlNamespaceManager NameSpaceMgr = null;

            if (string.IsNullOrEmpty(DeploymentName)) throw new WAException(ERROR_CODE.ERROR_DEPLOYMENT_NAME_IS_REQUIRED, "ERROR_DEPLOYMENT_NAME_IS_REQUIRED", "Deployment Name is required.");
            if (string.IsNullOrEmpty(Status)) throw new WAException(ERROR_CODE.ERROR_STATUS_IS_REQUIRED, "ERROR_STATUS_IS_REQUIRED", "Status is required.");

            // https://management.core.windows.net/<subscription-id>/services/hostedservices/<service-name>/deployments/<deployment-name>/?comp=status
            URL = String.Format("https://management.core.windows.net/{0}/services/hostedservices/{1}/deployments/{2}/?comp=status", this._subscriptionID, HostName, DeploymentName);

            XmlUpdateDeploymentStatus = new XmlDocument();
            XmlUpdateDeploymentStatus.LoadXml(
                          "<?xml version='1.0' encoding='utf-8'?>\r\n"
                        + "                <UpdateDeploymentStatus xmlns='http://schemas.microsoft.com/windowsazure'>\r\n"
                        + "                  <Status></Status>\r\n"
                        + "                </UpdateDeploymentStatus>");

            NameSpaceMgr = new XmlNamespaceManager(XmlUpdateDeploymentStatus.NameTable);
            NameSpaceMgr.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");

            // Status is stored as plain text, not Base64, unlike labels and configurations.
            XmlUpdateDeploymentStatus.SelectSingleNode("//s:UpdateDeploymentStatus/s:Status", NameSpaceMgr).InnerText = Status;

            new Network(_managementCert).PerformHttpPostRequest(URL, ServiceVersions.Ver20101028, Encoding.UTF8.GetBytes(XmlUpdateDeploymentStatus.InnerXml), out RequestID);
        }

        /// <summary>
        /// Slot form of UpdateDeploymentStatusByName; only the required name and the path segment
        /// differ.
        /// </summary>
        public void UpdateDeploymentStatusBySlot(string HostName, string DeploymentSlotName, string Status, out string RequestID)
        {
            string URL = null;
            XmlDocument XmlUpdateDeploymentStatus = null;
            XmlNamespaceManager NameSpaceMgr = null;

            if (string.IsNullOrEmpty(DeploymentSlotName)) throw new WAException(ERROR_CODE.ERROR_DEPLOYMENT_SLOT_NAME_IS_REQUIRED, "ERROR_DEPLOYMENT_SLOT_NAME_IS_REQUIRED", "Deployment Slot Name is required.");
            if (string.IsNullOrEmpty(Status)) throw new WAException(ERROR_CODE.ERROR_STATUS_IS_REQUIRED, "ERROR_STATUS_IS_REQUIRED", "Status is required.");

            // https://management.core.windows.net/<subscription-id>/services/hostedservices/<service-name>/deploymentslots/<deployment-slot>/?comp=status
            URL = String.Format("https://management.core.windows.net/{0}/services/hostedservices/{1}/deploymentslots/{2}/?comp=status", this._subscriptionID, HostName, DeploymentSlotName);

            XmlUpdateDeploymentStatus = new XmlDocument();
            XmlUpdateDeploymentStatus.LoadXml(
                          "<?xml version='1.0' encoding='utf-8'?>\r\n"
                        + "                <UpdateDeploymentStatus xmlns='http://schemas.microsoft.com/windowsazure'>\r\n"
                        + "                  <Status></Status>\r\n"
                        + "                </UpdateDeploymentStatus>");

            NameSpaceMgr = new XmlNamespaceManager(XmlUpdateDeploymentStatus.NameTable);
            NameSpaceMgr.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");

            XmlUpdateDeploymentStatus.SelectSingleNode("//s:UpdateDeploymentStatus/s:Status", NameSpaceMgr).InnerText = Status;

            new Network(_managementCert).PerformHttpPostRequest(URL, ServiceVersions.Ver20101028, Encoding.UTF8.GetBytes(XmlUpdateDeploymentStatus.InnerXml), out RequestID);
        }

        /// <summary>
        /// Posts an UpgradeDeployment document to deployments/{name}/?comp=upgrade. Five checks run
        /// in order: name, package URL, configuration, label presence, label length. RoleToUpgrade
        /// is optional.
        /// </summary>
        public void UpgradeDeploymentByName(string HostName, string DeploymentName, bool IsAutomatic, string UpgradeDeploymentPackageUrl, string Configuration, string Label, string RoleToUpgrade, out string RequestID)
        {
            string URL = null;
            XmlDocument XmlUpgradeDeployment = null;
            XmlNamespaceManager NameSpaceMgr = null;

            if (string.IsNullOrEmpty(DeploymentName)) throw new WAException(ERROR_CODE.ERROR_DEPLOYMENT_NAME_IS_REQUIRED, "ERROR_DEPLOYMENT_NAME_IS_REQUIRED", "Deployment Name is required.");
            if (string.IsNullOrEmpty(UpgradeDeploymentPackageUrl)) throw new WAException(ERROR_CODE.ERROR_PACKAGE_URL_IS_REQUIRED, "ERROR_PACKAGE_URL_IS_REQUIRED", "Package URL is required.");
            if (string.IsNullOrEmpty(Configuration)) throw new WAException(ERROR_CODE.ERROR_CONFIGURATION_FILE_NAME_IS_REQUIRED, "ERROR_CONFIGURATION_FILE_NAME_IS_REQUIRED", "Configuration File Name is required.");
            if (string.IsNullOrEmpty(Label)) throw new WAException(ERROR_CODE.ERROR_LABEL_IS_REQUIRED, "ERROR_LABEL_IS_REQUIRED", "Label is required.");
            if (Label.Length > 100) throw new WAException(ERROR_CODE.ERROR_LABEL_LENGTH_IS_OVER_100_CHARACTERS, "ERROR_LABEL_LENGTH_IS_OVER_100_CHARACTERS", "Label length cannot over 100 characters.");

            // https://management.core.windows.net/<subscription-id>/services/hostedservices/<service-name>/deployments/<deployment-name>/?comp=upgrade
            URL = String.Format("https://management.core.windows.net/{0}/services/hostedservices/{1}/deployments/{2}/?comp=upgrade", this._subscriptionID, HostName, DeploymentName);

            XmlUpgradeDeployment = new XmlDocument();

            XmlUpgradeDeployment.LoadXml(
                       "<?xml version='1.0' encoding='utf-8'?>\r\n"
                     + "                <UpgradeDeployment xmlns='http://schemas.microsoft.com/windowsazure'>\r\n"
                     + "                  <Mode></Mode>\r\n"
                     + "                  <PackageUrl></PackageUrl>\r\n"
                     + "                  <Configuration></Configuration>\r\n"
                     + "                  <Label></Label>\r\n"
                     + "                  <RoleToUpgrade></RoleToUpgrade>\r\n"
                     + "                </UpgradeDeployment>");

            NameSpaceMgr = new XmlNamespaceManager(XmlUpgradeDeployment.NameTable);
            NameSpaceMgr.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");

            // IsAutomatic true writes "auto", false writes "manual".
            XmlUpgradeDeployment.SelectSingleNode("//s:UpgradeDeployment/s:Mode", NameSpaceMgr).InnerText = IsAutomatic ? "auto" : "manual";
            XmlUpgradeDeployment.SelectSingleNode("//s:UpgradeDeployment/s:PackageUrl", NameSpaceMgr).InnerText = UpgradeDeploymentPackageUrl;
            // Configuration and Label are both UTF-8 encoded and then Base64 encoded, the same
            // scheme as ChangeDeploymentConfigurationByName and CreateHost.
            XmlUpgradeDeployment.SelectSingleNode("//s:UpgradeDeployment/s:Configuration", NameSpaceMgr).InnerText = Convert.ToBase64String(Encoding.UTF8.GetBytes(Configuration));
            XmlUpgradeDeployment.SelectSingleNode("//s:UpgradeDeployment/s:Label", NameSpaceMgr).InnerText = Convert.ToBase64String(Encoding.UTF8.GetBytes(Label));

            // A null or empty RoleToUpgrade removes the element, so the body has no RoleToUpgrade
            // at all instead of an empty one. The XPath begins with "//", so searching from
            // DocumentElement finds the same direct child that RemoveChild needs.
            if (!string.IsNullOrEmpty(RoleToUpgrade))
                XmlUpgradeDeployment.SelectSingleNode("//s:UpgradeDeployment/s:RoleToUpgrade", NameSpaceMgr).InnerText = RoleToUpgrade;
            else
                XmlUpgradeDeployment.DocumentElement.RemoveChild(XmlUpgradeDeployment.DocumentElement.SelectSingleNode("//s:UpgradeDeployment/s:RoleToUpgrade", NameSpaceMgr));

            new Network(_managementCert).PerformHttpPostRequest(URL, ServiceVersions.Ver20101028, Encoding.UTF8.GetBytes(XmlUpgradeDeployment.InnerXml), out RequestID);
        }

        /// <summary>
        /// Builds the same UpgradeDeployment body as UpgradeDeploymentByName but posts to
        /// deploymentslots/{slot}/?comp=upgrade.
        /// </summary>
        public void UpgradeDeploymentBySlot(string HostName, string DeploymentSlotName, bool IsAutomatic, string UpgradeDeploymentPackageUrl, string Configuration, string Label, string RoleToUpgrade, out string RequestID)
        {
            string URL = null;
            XmlDocument XmlUpgradeDeployment = null;
            XmlNamespaceManager NameSpaceMgr = null;

            if (string.IsNullOrEmpty(DeploymentSlotName)) throw new WAException(ERROR_CODE.ERROR_DEPLOYMENT_NAME_IS_REQUIRED, "ERROR_DEPLOYMENT_NAME_IS_REQUIRED", "Deployment Name is required.");
            if (string.IsNullOrEmpty(UpgradeDeploymentPackageUrl)) throw new WAException(ERROR_CODE.ERROR_PACKAGE_URL_IS_REQUIRED, "ERROR_PACKAGE_URL_IS_REQUIRED", "Package URL is required.");
            if (string.IsNullOrEmpty(Configuration)) throw new WAException(ERROR_CODE.ERROR_CONFIGURATION_FILE_NAME_IS_REQUIRED, "ERROR_CONFIGURATION_FILE_NAME_IS_REQUIRED", "Configuration File Name is required.");
            if (string.IsNullOrEmpty(Label)) throw new WAException(ERROR_CODE.ERROR_LABEL_IS_REQUIRED, "ERROR_LABEL_IS_REQUIRED", "Label is required.");
            if (Label.Length > 100) throw new WAException(ERROR_CODE.ERROR_LABEL_LENGTH_IS_OVER_100_CHARACTERS, "ERROR_LABEL_LENGTH_IS_OVER_100_CHARACTERS", "Label length cannot over 100 characters.");

            // https://management.core.windows.net/<subscription-id>/services/hostedservices/<service-name>/deploymentslots/<deployment-slot>/?comp=upgrade
            URL = String.Format("https://management.core.windows.net/{0}/services/hostedservices/{1}/deploymentslots/{2}/?comp=upgrade", this._subscriptionID, HostName, DeploymentSlotName);

            XmlUpgradeDeployment = new XmlDocument();

            XmlUpgradeDeployment.LoadXml(
                       "<?xml version='1.0' encoding='utf-8'?>\r\n"
                     + "                <UpgradeDeployment xmlns='http://schemas.microsoft.com/windowsazure'>\r\n"
                     + "                  <Mode></Mode>\r\n"
                     + "                  <PackageUrl></PackageUrl>\r\n"
                     + "                  <Configuration></Configuration>\r\n"
                     + "                  <Label></Label>\r\n"
                     + "                  <RoleToUpgrade></RoleToUpgrade>\r\n"
                     + "                </UpgradeDeployment>");

            NameSpaceMgr = new XmlNamespaceManager(XmlUpgradeDeployment.NameTable);
            NameSpaceMgr.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");

            XmlUpgradeDeployment.SelectSingleNode("//s:UpgradeDeployment/s:Mode", NameSpaceMgr).InnerText = IsAutomatic ? "auto" : "manual";
            XmlUpgradeDeployment.SelectSingleNode("//s:UpgradeDeployment/s:PackageUrl", NameSpaceMgr).InnerText = UpgradeDeploymentPackageUrl;
            XmlUpgradeDeployment.SelectSingleNode("//s:UpgradeDeployment/s:Configuration", NameSpaceMgr).InnerText = Convert.ToBase64String(Encoding.UTF8.GetBytes(Configuration));
            XmlUpgradeDeployment.SelectSingleNode("//s:UpgradeDeployment/s:Label", NameSpaceMgr).InnerText = Convert.ToBase64String(Encoding.UTF8.GetBytes(Label));

            if (!string.IsNullOrEmpty(RoleToUpgrade))
                XmlUpgradeDeployment.SelectSingleNode("//s:UpgradeDeployment/s:RoleToUpgrade", NameSpaceMgr).InnerText = RoleToUpgrade;
            else
                XmlUpgradeDeployment.DocumentElement.RemoveChild(XmlUpgradeDeployment.DocumentElement.SelectSingleNode("//s:UpgradeDeployment/s:RoleToUpgrade", NameSpaceMgr));

            new Network(_managementCert).PerformHttpPostRequest(URL, ServiceVersions.Ver20101028, Encoding.UTF8.GetBytes(XmlUpgradeDeployment.InnerXml), out RequestID);
        }

        /// <summary>
        /// Posts a WalkUpgradeDomain document to deployments/{name}/?comp=walkupgradedomain.
        /// UpdateDomainID is sent as a string and is only checked for being non-empty; no numeric
        /// parsing or range check happens here.
        /// </summary>
        public void WalkUpgradeDomainByDeploymentName(string HostName, string DeploymentName, string UpdateDomainID, out string RequestID)
        {
            string URL = null;
            XmlDocument XmlWalkUpgradeDomain = null;
            XmlNamespaceManager NameSpaceMgr = null;

            if (string.IsNullOrEmpty(DeploymentName)) throw new WAException(ERROR_CODE.ERROR_DEPLOYMENT_NAME_IS_REQUIRED, "ERROR_DEPLOYMENT_NAME_IS_REQUIRED", "Deployment Name is required.");
            if (string.IsNullOrEmpty(UpdateDomainID)) throw new WAException(ERROR_CODE.ERROR_UPGRADE_DOMAIN_ID_REQUIRED, "ERROR_UPGRADE_DOMAIN_ID_REQUIRED", "Upgrade Domain ID is required.");

            // https://management.core.windows.net/<subscription-id>/services/hostedservices/<service-name>/deployments/<deployment-name>/?comp=walkupgradedomain
            URL = String.Format("https://management.core.windows.net/{0}/services/hostedservices/{1}/deployments/{2}/?comp=walkupgradedomain", this._subscriptionID, HostName, DeploymentName);

            XmlWalkUpgradeDomain = new XmlDocument();

            XmlWalkUpgradeDomain.LoadXml(
                 "<?xml version='1.0' encoding='utf-8'?>\r\n"
               + "                <WalkUpgradeDomain xmlns='http://schemas.microsoft.com/windowsazure'>\r\n"
               + "                  <UpgradeDomain></UpgradeDomain>\r\n"
               + "                </WalkUpgradeDomain>");

            NameSpaceMgr = new XmlNamespaceManager(XmlWalkUpgradeDomain.NameTable);
            NameSpaceMgr.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");

            // The identifier goes into the UpgradeDomain element as plain text.
            XmlWalkUpgradeDomain.SelectSingleNode("//s:WalkUpgradeDomain/s:UpgradeDomain", NameSpaceMgr).InnerText = UpdateDomainID;

            new Network(_managementCert).PerformHttpPostRequest(URL, ServiceVersions.Ver20101028, Encoding.UTF8.GetBytes(XmlWalkUpgradeDomain.InnerXml), out RequestID);
        }

        /// <summary>
        /// Slot form of WalkUpgradeDomainByDeploymentName; it requires DeploymentSlotName and posts
        /// to the deploymentslots path.
        /// </summary>
        public void WalkUpgradeDomainByDeploymentSlot(string HostName, string DeploymentSlotName, string UpdateDomainID, out string RequestID)
        {
            string URL = null;
            XmlDocument XmlWalkUpgradeDomain = null;
            XmlNamespaceManager NameSpaceMgr = null;

            if (string.IsNullOrEmpty(DeploymentSlotName)) throw new WAException(ERROR_CODE.ERROR_DEPLOYMENT_SLOT_NAME_IS_REQUIRED, "ERROR_DEPLOYMENT_SLOT_NAME_IS_REQUIRED", "Deployment Slot Name is required.");
            if (string.IsNullOrEmpty(UpdateDomainID)) throw new WAException(ERROR_CODE.ERROR_UPGRADE_DOMAIN_ID_REQUIRED, "ERROR_UPGRADE_DOMAIN_ID_REQUIRED", "Upgrade Domain ID is required.");

            // https://management.core.windows.net/<subscription-id>/services/hostedservices/<service-name>/deploymentslots/<deployment-slot>/?comp=walkupgradedomain
            URL = String.Format("https://management.core.windows.net/{0}/services/hostedservices/{1}/deploymentslots/{2}/?comp=walkupgradedomain", this._subscriptionID, HostName, DeploymentSlotName);

            XmlWalkUpgradeDomain = new XmlDocument();

            XmlWalkUpgradeDomain.LoadXml(
                 "<?xml version='1.0' encoding='utf-8'?>\r\n"
               + "                <WalkUpgradeDomain xmlns='http://schemas.microsoft.com/windowsazure'>\r\n"
               + "                  <UpgradeDomain></UpgradeDomain>\r\n"
               + "                </WalkUpgradeDomain>");

            NameSpaceMgr = new XmlNamespaceManager(XmlWalkUpgradeDomain.NameTable);
            NameSpaceMgr.AddNamespace("s", "http://schemas.microsoft.com/windowsazure");

            XmlWalkUpgradeDomain.SelectSingleNode("//s:WalkUpgradeDomain/s:UpgradeDomain", NameSpaceMgr).InnerText = UpdateDomainID;

            new Network(_managementCert).PerformHttpPostRequest(URL, ServiceVersions.Ver20101028, Encoding.UTF8.GetBytes(XmlWalkUpgradeDomain.InnerXml), out RequestID);
        }

        /// <summary>
        /// Posts to deployments/{name}/roleinstances/{instance}?comp=reboot. Here the query follows
        /// the instance segment directly, without the "/?" form the config, status and upgrade URLs
        /// use. Both names are required; HostName is not checked.
        /// </summary>
        public void RebootDeploymentRoleInstanceByDeploymentName(string HostName, string DeploymentName, string RoleInstanceName, out string RequestID)
        {
            string URL = null;

            if (string.IsNullOrEmpty(DeploymentName)) throw new WAException(ERROR_CODE.ERROR_DEPLOYMENT_NAME_IS_REQUIRED, "ERROR_DEPLOYMENT_NAME_IS_REQUIRED", "Deployment Name is required.");
            if (string.IsNullOrEmpty(RoleInstanceName)) throw new WAException(ERROR_CODE.ERROR_ROLE_INSTANCE_NAME_REQUIRED, "ERROR_ROLE_INSTANCE_NAME_REQUIRED", "Role Instance Name is required.");

            // https://management.core.windows.net/<subscription-id>/services/hostedservices/<service-name>/deployments/<deployment-name>/roleinstances/<role-instance-name>?comp=reboot
            URL = String.Format("https://management.core.windows.net/{0}/services/hostedservices/{1}/deployments/{2}/roleinstances/{3}?comp=reboot", this._subscriptionID, HostName, DeploymentName, RoleInstanceName);

            // Passes null as the body because reboot sends no XML document; only the URL selects
            // the operation.
            new Network(_managementCert).PerformHttpPostRequest(URL, ServiceVersions.Ver20101028, null, out RequestID);
        }

        /// <summary>
        /// Slot form of the reboot call, posting to
        /// deploymentslots/{slot}/roleinstances/{instance}?comp=reboot with no body.
        /// </summary>
        public void RebootDeploymentRoleInstanceByDeploymentSolt(string HostName, string DeploymentSlotName, string RoleInstanceName, out string RequestID)
        {
            string URL = null;

            if (string.IsNullOrEmpty(DeploymentSlotName)) throw new WAException(ERROR_CODE.ERROR_DEPLOYMENT_SLOT_NAME_IS_REQUIRED, "ERROR_DEPLOYMENT_SLOT_NAME_IS_REQUIRED", "Deployment Slot Name is required.");
            if (string.IsNullOrEmpty(RoleInstanceName)) throw new WAException(ERROR_CODE.ERROR_ROLE_INSTANCE_NAME_REQUIRED, "ERROR_ROLE_INSTANCE_NAME_REQUIRED", "Role Instance Name is required.");

            // https://management.core.windows.net/<subscription-id>/services/hostedservices/<service-name>/deploymentslots/<deployment-slot>/roleinstances/<role-instance-name>?comp=reboot
            URL = String.Format("https://management.core.windows.net/{0}/services/hostedservices/{1}/deploymentslots/{2}/roleinstances/{3}?comp=reboot", this._subscriptionID, HostName, DeploymentSlotName, RoleInstanceName);

            new Network(_managementCert).PerformHttpPostRequest(URL, ServiceVersions.Ver20101028, null, out RequestID);
        }

        /// <summary>
        /// Same shape as the reboot call by name, but the query value is comp=reimage.
        /// </summary>
        public void ReimageRoleInstanceByDeploymentName(string HostName, string DeploymentName, string RoleInstanceName, out string RequestID)
        {
            string URL = null;

            if (string.IsNullOrEmpty(DeploymentName)) throw new WAException(ERROR_CODE.ERROR_DEPLOYMENT_NAME_IS_REQUIRED, "ERROR_DEPLOYMENT_NAME_IS_REQUIRED", "Deployment Name is required.");
            if (string.IsNullOrEmpty(RoleInstanceName)) throw new WAException(ERROR_CODE.ERROR_ROLE_INSTANCE_NAME_REQUIRED, "ERROR_ROLE_INSTANCE_NAME_REQUIRED", "Role Instance Name is required.");

            // https://management.core.windows.net/<subscription-id>/services/hostedservices/<service-name>/deployments/<deployment-name>/roleinstances/<role-instance-name>?comp=reimage
            URL = String.Format("https://management.core.windows.net/{0}/services/hostedservices/{1}/deployments/{2}/roleinstances/{3}?comp=reimage", this._subscriptionID, HostName, DeploymentName, RoleInstanceName);

            new Network(_managementCert).PerformHttpPostRequest(URL, ServiceVersions.Ver20101028, null, out RequestID);
        }

        /// <summary>
        /// Slot form of the reimage call; it differs from the slot reboot call only in the comp
        /// value.
        /// </summary>
        public void ReimageRoleInstanceByDeploymentSolt(string HostName, string DeploymentSlotName, string RoleInstanceName, out string RequestID)
        {
            string URL = null;

            if (string.IsNullOrEmpty(DeploymentSlotName)) throw new WAException(ERROR_CODE.ERROR_DEPLOYMENT_SLOT_NAME_IS_REQUIRED, "ERROR_DEPLOYMENT_SLOT_NAME_IS_REQUIRED", "Deployment Slot Name is required.");
            if (string.IsNullOrEmpty(RoleInstanceName)) throw new WAException(ERROR_CODE.ERROR_ROLE_INSTANCE_NAME_REQUIRED, "ERROR_ROLE_INSTANCE_NAME_REQUIRED", "Role Instance Name is required.");

            // https://management.core.windows.net/<subscription-id>/services/hostedservices/<service-name>/deploymentslots/<deployment-slot>/roleinstances/<role-instance-name>?comp=reimage
            URL = String.Format("https://management.core.windows.net/{0}/services/hostedservices/{1}/deploymentslots/{2}/roleinstances/{3}?comp=reimage", this._subscriptionID, HostName, DeploymentSlotName, RoleInstanceName);

            new Network(_managementCert).PerformHttpPostRequest(URL, ServiceVersions.Ver20101028, null, out RequestID);
        }

        #endregion

        #region IWAServiceBase Members

        /// <summary>
        /// Stores the value without validation. Each method reads the field when it runs, so
        /// changing it redirects only later calls.
        /// </summary>
        public void SetSubscriptionID(string SubscriptionID)
        {
            _subscriptionID = SubscriptionID;
        }

        /// <summary>
        /// Each method builds its Network from whatever certificate is stored at call time, so
        /// replacing it affects later calls only.
        /// </summary>
        public void SetManagmentCert(X509Certificate2 ManagementCert)
        {
            _managementCert = ManagementCert;
        }

        #endregion
    }
}
