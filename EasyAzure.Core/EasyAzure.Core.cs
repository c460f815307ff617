/*
 * Wraps client-certificate HTTP calls to the cloud management REST endpoints and declares the
 * provider interfaces that sit on top of them. Callers either use Network, which binds one
 * certificate and forwards GET, POST, PUT and DELETE to the static NetworkService with a
 * two-minute default timeout, or build a ServiceManagementContext, which pushes its certificate
 * and subscription ID into each provider instance loaded into it. Each NetworkService call returns
 * the raw response bytes and hands back the x-ms-request-id header through an out parameter. A
 * WebException becomes a WAException carrying the HTTP status and, where the reply holds one, the
 * service's error code and message. ServiceVersions supplies the version header, and certificates
 * are found by thumbprint in the current user's personal store.
 */
namespace EasyAzure.Core
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Net;
    using System.Security.Cryptography.X509Certificates;
    using System.IO;
    using System.Xml;

    #region Provider Layer

    // INTERNAL
    class NetworkService
    {
        #region Public Methods
        // HTTP GET
        public static byte[] PerformHttpGetRequest(string Url, HttpHeader Headers, X509Certificate2 ManagementCert, TimeSpan Timeout, out string RequestID)
        {
            // Builds the request with certificate, headers and timeout already applied, after any
            // URL prefix rewrite from configuration.
            HttpWebRequest HttpRequest = CreateHttpRequest("GET", Url, Headers, ManagementCert, Timeout);

            // Declared outside the try so the finally block can close it; it stays null when
            // GetResponse throws, and the error reply is then read from the WebException by
            // HandleHttpException.
            HttpWebResponse response = null;
            byte[] returnBytes = null;

            try
            {
                // Error statuses such as 404 or 500 never reach the next line: GetResponse throws
                // a WebException for them, which the catch below converts.
                response = HttpRequest.GetResponse() as HttpWebResponse;

                BinaryReader httpReader = new BinaryReader(response.GetResponseStream());
                var ms = new MemoryStream();

                int bytesRead = 0;
                // The body is copied in chunks of at most 32768 bytes until Read returns 0 at end
                // of stream; only bytesRead bytes are written per pass, so a body of 40000 bytes
                // arrives as 32768 and then 7232, followed by a final read of 0.
                int Length = 32768;

                byte[] buffer = null;
                // A do-while, so Read runs at least once; an empty body reads 0 at once and the
                // method returns an empty array rather than null.
                do
                {
                    buffer = new byte[Length];
                    bytesRead = httpReader.Read(buffer, 0, buffer.Length);
                    ms.Write(buffer, 0, bytesRead);
                } while (bytesRead > 0);

                // ToArray copies the whole stream whatever Position is, so this rewind does not
                // affect the returned bytes.
                ms.Flush();
                ms.Position = 0;

                // The WebHeaderCollection indexer returns null when the header is missing, so
                // RequestID can be null on success.
                RequestID = response.Headers["x-ms-request-id"];
                returnBytes = ms.ToArray();
            }
            catch (WebException httpWebEx)
            {
                // Only WebException is converted; any other exception type leaves the method
                // unchanged, and RequestID is never assigned on that path.
                throw HandleHttpException(httpWebEx);
            }
            finally
            {
                // Runs on success and failure alike so the response stream is released even when
                // the copy loop throws.
                if (response != null)
                    response.Close();
            }

            return returnBytes;
        }


        // HTTP POST
        public static byte[] PerformHttpPostRequest(string Url, HttpHeader Headers, X509Certificate2 ManagementCert, TimeSpan Timeout, byte[] HttpPostData, out string RequestID)
        {
            // Same flow as the GET method, with a request body written before the response is
            // requested.
            HttpWebRequest HttpRequest = CreateHttpRequest("POST", Url, Headers, ManagementCert, Timeout);

            HttpWebResponse response = null;
            byte[] returnBytes = null;

            // Fixed for every POST; the bytes in HttpPostData are sent as given, with no encoding
            // step here.
            HttpRequest.ContentType = "application/xml";

            // The body is written before the try. A WebException raised while opening the request
            // stream, such as a connection failure, is not turned into a WAException and
            // propagates as it is. A null HttpPostData sends an empty body.
            BinaryWriter writer = new BinaryWriter(HttpRequest.GetRequestStream());
            writer.Write(HttpPostData ?? new byte[0]);
            // The request stream has to be closed before GetResponse is called; BinaryWriter.Close
            // also closes the stream it wraps.
            writer.Close();

            try
            {
                response = HttpRequest.GetResponse() as HttpWebResponse;

                // The response is read with the same chunked copy as in the GET method.
                BinaryReader httpReader = new BinaryReader(response.GetResponseStream());
                var ms = new MemoryStream();

                int bytesRead = 0;
                int Length = 32768;

                byte[] buffer = null;
                do
                {
                    buffer = new byte[Length];
                    bytesRead = httpReader.Read(buffer, 0, buffer.Length);
                    ms.Write(buffer, 0, bytesRead);
                } while (bytesRead > 0);

                ms.Flush();
                ms.Position = 0;

                // Taken from the reply before the finally block closes it.
                RequestID = response.Headers["x-ms-request-id"];
                returnBytes = ms.ToArray();

            }
            catch (WebException httpWebEx)
            {
                // Error replies to a POST become WAException just as for GET.
                throw HandleHttpException(httpWebEx);
            }
            finally
            {
                if (response != null)
                    response.Close();
            }

            return returnBytes;
        }

        // HTTP PUT
        public static byte[] PerformHttpPutRequest(string Url, HttpHeader Headers, X509Certificate2 ManagementCert, TimeSpan Timeout, byte[] HttpPostData, out string RequestID)
        {
            // Same as the POST method apart from the verb passed to CreateHttpRequest.
            HttpWebRequest HttpRequest = CreateHttpRequest("PUT", Url, Headers, ManagementCert, Timeout);

            HttpWebResponse response = null;
            byte[] returnBytes = null;

            HttpRequest.ContentType = "application/xml";

            // The body is written before the try, so stream-opening failures here are not turned
            // into a WAException. A null HttpPostData sends an empty body.
            BinaryWriter writer = new BinaryWriter(HttpRequest.GetRequestStream());
            // BinaryWriter.Write(byte[]) writes the raw bytes with no length prefix, so the body
            // is exactly the array's contents.
            writer.Write(HttpPostData ?? new byte[0]);
            writer.Close();

            try
            {
                response = HttpRequest.GetResponse() as HttpWebResponse;

                BinaryReader httpReader = new BinaryReader(response.GetResponseStream());
                var ms = new MemoryStream();

                int bytesRead = 0;
                int Length = 32768;

                byte[] buffer = null;
                do
                {
                    buffer = new byte[Length];
                    bytesRead = httpReader.Read(buffer, 0, buffer.Length);
                    ms.Write(buffer, 0, bytesRead);
                } while (bytesRead > 0);

                ms.Flush();
                ms.Position = 0;
                 
                // As with the other verbs, RequestID is null if the reply lacks the header.
                RequestID = response.Headers["x-ms-request-id"];
                returnBytes = ms.ToArray();
            }
            catch (WebException httpWebEx)
            {
                // A WAException from here reaches the caller in place of the WebException.
                throw HandleHttpException(httpWebEx);
            }
            finally
            {
                if (response != null)
                    response.Close();
            }

            return returnBytes;
        }

        // HTTP DELETE
        public static byte[] PerformHttpDeleteRequest(string Url, HttpHeader Headers, X509Certificate2 ManagementCert, TimeSpan Timeout, out string RequestID)
        {
            // DELETE sends no body, so unlike POST and PUT no content type is set and no request
            // stream is opened before GetResponse.
            HttpWebRequest HttpRequest = CreateHttpRequest("DELETE", Url, Headers, ManagementCert, Timeout);

            HttpWebResponse response = null;
            byte[] returnBytes = null;

            try
            {
                response = HttpRequest.GetResponse() as HttpWebResponse;

                BinaryReader httpReader = new BinaryReader(response.GetResponseStream());
                var ms = new MemoryStream();

                int bytesRead = 0;
                int Length = 32768;

                byte[] buffer = null;
                do
                {
                    buffer = new byte[Length];
                    bytesRead = httpReader.Read(buffer, 0, buffer.Length);
                    ms.Write(buffer, 0, bytesRead);
                } while (bytesRead > 0);

                ms.Flush();
                ms.Position = 0;

                // A successful DELETE may return an empty body, and then the returned array is
                // empty while RequestID still comes from the header.
                RequestID = response.Headers["x-ms-request-id"];
                returnBytes = ms.ToArray();
            }
            catch (WebException httpWebEx)
            {
                // Converted the same way as for the other verbs.
                throw HandleHttpException(httpWebEx);
            }
            finally
            {
                if (response != null)
                    response.Close();
            }

            return returnBytes;
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Shared by all four verb methods: it sets verb, certificate, headers and both timeouts,
        /// and leaves content type and body to the caller.
        /// </summary>
        private static HttpWebRequest CreateHttpRequest(string Method, string Url, HttpHeader Headers, X509Certificate2 ManagementCert, TimeSpan Timeout)
        {
            // A set ManagementURLPrefix takes the place of the scheme, host and port of both
            // management endpoints, e.g. "http://127.0.0.1:8091".
            string prefix = ConfigurationManager.AppSettings["ManagementURLPrefix"];
            if (!string.IsNullOrEmpty(prefix))
                Url = Url.Replace("https://management.core.windows.net", prefix.TrimEnd('/')).Replace("https://management.database.windows.net:8443", prefix.TrimEnd('/'));

            // The cast assumes an http or https URL, since only those give an HttpWebRequest.
            HttpWebRequest HttpRequest = HttpWebRequest.Create(Url) as HttpWebRequest;
            HttpRequest.Method = Method;
            // Each call uses its own connection rather than a pooled one.
            HttpRequest.KeepAlive = false;
            HttpRequest.ProtocolVersion = HttpVersion.Version11;
            // The client certificate is the only credential this method attaches; no authorization
            // header is added.
            HttpRequest.ClientCertificates.Add(ManagementCert);

            // A null or empty HttpHeader adds nothing. Otherwise every entry, such as the
            // x-ms-version pair from ServiceVersions, is added as is; restricted names such as
            // Content-Type make Headers.Add throw and must be set through properties instead.
            if (Headers != null)
            {
                if (Headers.Count > 0)
                {
                    foreach (var HeaderAndValue in Headers)
                    {
                        HttpRequest.Headers.Add(HeaderAndValue.Key, HeaderAndValue.Value);
                    }
                }
            }

            // One limit covers both waiting for the response and each stream read or write; the
            // two-minute default becomes 120000 ms.
            HttpRequest.Timeout = (int)Timeout.TotalMilliseconds;
            HttpRequest.ReadWriteTimeout = (int)Timeout.TotalMilliseconds;

            return HttpRequest;
        }


        /// <summary>
        /// Returns the exception for the caller to throw, except for an empty error body, where it
        /// throws; either way the caller of the verb method receives a WAException.
        /// </summary>
        private static WAException HandleHttpException(WebException e)
        {
            // GetResponse raises a WebException for error statuses such as 4xx and 5xx, and for
            // those Response holds the service's reply body. A timeout or an unreachable host
            // leaves no Response: that error keeps its WebException status and message, with
            // HttpStatusCode 0.
            HttpWebResponse response = e.Response as HttpWebResponse;
            // With no response, Code holds the WebExceptionStatus name, for example "Timeout" or
            // "NameResolutionFailure", and Message holds the exception text.
            if (response == null)
                return new WAException(0, e.Status.ToString(), e.Message);

            // The whole error body is read as text; StreamReader defaults to UTF-8 and honours a
            // byte order mark.
            StreamReader readErrorStream = new StreamReader(response.GetResponseStream());
            string stringResponse = readErrorStream.ReadToEnd();
            readErrorStream.Close();

            // A status with no body still keeps its numeric HTTP status, only the code and message
            // are generic.
            if (string.IsNullOrEmpty(stringResponse))
                throw new WAException((int)response.StatusCode, "ERROR_UNKNOWN_HTTP_EXCEPTION", "Unknown Http Exception");

            XmlDocument xmlDoc = new XmlDocument();
            // A null XmlResolver keeps the parser from fetching any external DTD or entity that
            // the reply names.
            xmlDoc.XmlResolver = null;
            // A body that is not XML, or lacks Error/Code or Error/Message, keeps the HTTP status
            // with the body text as the message.
            try
            {
                xmlDoc.LoadXml(stringResponse);
            }
            catch (XmlException)
            {
                return new WAException((int)response.StatusCode, "ERROR_UNKNOWN_HTTP_EXCEPTION", stringResponse);
            }

            XmlNamespaceManager nsmanager = new XmlNamespaceManager(xmlDoc.NameTable);
            // Binds prefix s to whatever namespace the root element uses, so the XPath below finds
            // Error elements in that namespace; the leading // searches the whole document, so
            // Error may be the root or nested.
            nsmanager.AddNamespace("s", xmlDoc.DocumentElement.NamespaceURI);

            // Example: status 409 with a reply whose Error holds Code X and Message Y yields
            // WAException(409, X, Y); a reply with Error but no Message keeps X and falls back to
            // the full body text as the message.
            WAException waEx = new WAException((int)response.StatusCode,
                                   xmlDoc.DocumentElement.SelectSingleNode("//s:Error/s:Code", nsmanager)?.InnerText ?? "ERROR_UNKNOWN_HTTP_EXCEPTION",
                                   xmlDoc.DocumentElement.SelectSingleNode("//s:Error/s:Message", nsmanager)?.InnerText ?? stringResponse);

            xmlDoc = null;
            response.Close();

            return waEx;
        }
        #endregion
    }

    /// <summary>
    /// Carries the HTTP status, a code string and a message. Status 0 marks errors raised without a
    /// response, such as a certificate not found, a timeout or an unreachable host. Error is also
    /// passed to the base class, so Exception.Message returns the same text.
    /// </summary>
    public class WAException : Exception
    {
        public int HttpStatusCode { get; private set; }
        public string Code { get; private set; }
        public string Error { get; private set; }

        public WAException(int HttpStatusCode, string Code, string Error)
            : base(Error)
        {
            this.HttpStatusCode = HttpStatusCode;
            this.Code = Code;
            this.Error = Error;
        }
    }

    /// <summary>
    /// HttpStatusCode values of the errors that the providers raise locally, before any request is
    /// sent. As WAException says, those carry 0.
    /// </summary>
    public class ERROR_CODE
    {
        /// <summary>
        /// All share the value 0, so these constants cannot tell errors apart; the string Code on
        /// WAException is what distinguishes them.
        /// </summary>
        public const int ERROR_AFFINITY_GROUP_IS_REQUIRED_WHEN_LOCATION_IS_EMPTY = 0;
        public const int ERROR_CONFIGURATION_FILE_NAME_IS_REQUIRED = 0;
        public const int ERROR_DEPLOYMENT_CONFIGURATION_FILE_NAME_IS_REQUIRED = 0;
        public const int ERROR_DEPLOYMENT_LABEL_IS_REQUIRED = 0;
        public const int ERROR_DEPLOYMENT_NAME_IS_REQUIRED = 0;
        public const int ERROR_DEPLOYMENT_SLOT_NAME_IS_REQUIRED = 0;
        public const int ERROR_DESCRIPTION_LENGTH_IS_OVER_1024_CHARACTERS = 0;
        public const int ERROR_LABEL_IS_REQUIRED = 0;
        public const int ERROR_LABEL_LENGTH_IS_OVER_100_CHARACTERS = 0;
        public const int ERROR_LOCATION_IS_REQUIRED_WHEN_AFFINITY_GROUP_IS_EMPTY = 0;
        public const int ERROR_PACKAGE_URL_IS_REQUIRED = 0;
        public const int ERROR_PRODUCTION_DEPLOYMENT_NAME_IS_REQUIRED = 0;
        public const int ERROR_ROLE_INSTANCE_NAME_REQUIRED = 0;
        public const int ERROR_SOURCE_DEPLOYMENT_NAME_IS_REQUIRED = 0;
        public const int ERROR_STATUS_IS_REQUIRED = 0;
        public const int ERROR_UPGRADE_DOMAIN_ID_REQUIRED = 0;
    }

    /// <summary>
    /// Turns a listing returned as text into an XmlDocument. The text is read back as UTF-8 bytes,
    /// as the temp-file load does, so a byte order mark kept in the text does not break it.
    /// </summary>
    public class Helper
    {
        /// <summary>
        /// Xml must not be null, because Encoding.GetBytes throws ArgumentNullException for it;
        /// text that is not well-formed makes Load throw XmlException.
        /// </summary>
        public static XmlDocument ConvertXmlToDoucmentObject(string Xml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // Stops the loader from fetching any external DTD or entity named in the text.
            xmlDoc.XmlResolver = null;
            using (MemoryStream ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(Xml)))
                xmlDoc.Load(ms);
            return xmlDoc;
        }
    }

    /// <summary>
    /// Holds one certificate and one subscription ID and pushes both into every provider loaded
    /// into it, so providers do not keep their own copies in step. Each provider property returns
    /// null until the matching Load method has been called.
    /// </summary>
    public class ServiceManagementContext
    {
        #region Public API
        /// <summary>
        /// Changed only by the constructors and ChangeSubscription; the latter also refreshes
        /// loaded providers.
        /// </summary>
        public string SubscriptionID { get; private set; }

        public IWAHostingManagement HostingService
        {
            get { return _hostingManagement; }
        }
        public IWALocationManagement LocationService
        {
            get { return _locationManagement; }
        }
        public IWAAffinityGroupManagement AffinityGroupService
        {
            get { return _affinityGroupManagement; }
        }
        public IWACertificateManagement CertificateService
        {
            get { return _certificateManagement; }
        }
        public IWAOSInformation OSInformationService
        {
            get { return _osManagement; }
        }
        public IWAStorageManagement StorageService
        {
            get { return _storageManagement; }
        }
        public IWATrackingStatus TrackingStateService
        {
            get { return _trackingStatus; }
        }

        public ISQLAzureServerManagement SQLAzureService
        {
            get { return _sqlazureManagement; }
        }
        #endregion

        #region Private Fields and Methods

        /// <summary>
        /// One certificate is shared by all providers; only the thumbprint overload of
        /// ChangeSubscription replaces it after construction.
        /// </summary>
        private X509Certificate2 _managementCert = null;

        private IWAHostingManagement _hostingManagement = null;
        private IWALocationManagement _locationManagement = null;
        private IWAAffinityGroupManagement _affinityGroupManagement = null;
        private IWACertificateManagement _certificateManagement = null;
        private IWAOSInformation _osManagement = null;
        private IWAStorageManagement _storageManagement = null;
        private IWATrackingStatus _trackingStatus = null;
        private ISQLAzureServerManagement _sqlazureManagement = null;

        /// <summary>
        /// A thumbprint missing from the current user's personal store throws WAException with code
        /// ERROR_MANAGEMENT_CERT_NOT_FOUND and status 0.
        /// </summary>
        public ServiceManagementContext(string ManagementCertificateThumbprint, string SubscriptionID)
        {
            this.SubscriptionID = SubscriptionID;
            _managementCert = ManagementCert.GetManagementCertByThumbprint(ManagementCertificateThumbprint);
        }

        /// <summary>
        /// The certificate is stored as given, with no check here.
        /// </summary>
        public ServiceManagementContext(X509Certificate2 ManagementCert, string SubscriptionID)
        {
            this.SubscriptionID = SubscriptionID;
            _managementCert = ManagementCert;
        }

        /// <summary>
        /// Keeps the current certificate and sends the new ID, along with that same certificate, to
        /// each loaded provider.
        /// </summary>
        public void ChangeSubscription(string SubscriptionID)
        {
            this.SubscriptionID = SubscriptionID;
            RefreshManagementProviders();
        }

        /// <summary>
        /// SubscriptionID is assigned before the lookup, so a thumbprint that is not found leaves
        /// the new ID paired with the old certificate and the providers unrefreshed.
        /// </summary>
        public void ChangeSubscription(string ManagementCertificateThumbprint, string SubscriptionID)
        {
            this.SubscriptionID = SubscriptionID;
            _managementCert = ManagementCert.GetManagementCertByThumbprint(ManagementCertificateThumbprint);
            RefreshManagementProviders();
        }

        /// <summary>
        /// Reloads each loaded provider instance so it picks up the current certificate and
        /// subscription; providers never loaded stay null. Order does not matter, since each load
        /// touches only its own provider.
        /// </summary>
        private void RefreshManagementProviders()
        {
            if (_affinityGroupManagement != null) LoadAffinityGroupManagmentProvider(_affinityGroupManagement);
            if (_certificateManagement != null) LoadCertificateManagementProvider(_certificateManagement);
            if (_hostingManagement != null) LoadHostingManagmentProvider(_hostingManagement);
            if (_locationManagement != null) LoadLocationManagmentProvider(_locationManagement);
            if (_osManagement != null) LoadOSManagmentProvider(_osManagement);
            if (_storageManagement != null) LoadStorageManagmentProvider(_storageManagement);
            if (_trackingStatus != null) LoadTrackingManagmentProvider(_trackingStatus);
            if (_sqlazureManagement != null) LoadSQLAzureManagementProvider(_sqlazureManagement);
        }

        /// <summary>
        /// Every Load method works the same way: store the instance, then hand it certificate and
        /// subscription through IWAServiceBase. The instance must also implement that interface, or
        /// the as-cast yields null and the next call throws NullReferenceException after the field
        /// has already been replaced. Loading again replaces the earlier instance.
        /// </summary>
        public void LoadHostingManagmentProvider(IWAHostingManagement HostingManagement)
        {
            _hostingManagement = HostingManagement;
            (_hostingManagement as IWAServiceBase).SetManagmentCert(_managementCert);
            (_hostingManagement as IWAServiceBase).SetSubscriptionID(SubscriptionID);
        }

        /// <summary>
        /// Same pattern as the hosting load; the provider must also implement IWAServiceBase.
        /// </summary>
        public void LoadLocationManagmentProvider(IWALocationManagement LocationManagement)
        {
            _locationManagement = LocationManagement;
            (_locationManagement as IWAServiceBase).SetManagmentCert(_managementCert);
            (_locationManagement as IWAServiceBase).SetSubscriptionID(SubscriptionID);
        }

        public void LoadAffinityGroupManagmentProvider(IWAAffinityGroupManagement AffinityGroupManagement)
        {
            _affinityGroupManagement = AffinityGroupManagement;
            (_affinityGroupManagement as IWAServiceBase).SetManagmentCert(_managementCert);
            (_affinityGroupManagement as IWAServiceBase).SetSubscriptionID(SubscriptionID);
        }

        /// <summary>
        /// Takes the current certificate and subscription at load time; later changes reach it only
        /// through ChangeSubscription.
        /// </summary>
        public void LoadCertificateManagementProvider(IWACertificateManagement CertificateManagement)
        {
            _certificateManagement = CertificateManagement;
            (_certificateManagement as IWAServiceBase).SetManagmentCert(_managementCert);
            (_certificateManagement as IWAServiceBase).SetSubscriptionID(SubscriptionID);
        }

        public void LoadOSManagmentProvider(IWAOSInformation OSManagment)
        {
            _osManagement = OSManagment;
            (_osManagement as IWAServiceBase).SetManagmentCert(_managementCert);
            (_osManagement as IWAServiceBase).SetSubscriptionID(SubscriptionID);
        }

        public void LoadStorageManagmentProvider(IWAStorageManagement StorageManagment)
        {
            _storageManagement = StorageManagment;
            (_storageManagement as IWAServiceBase).SetManagmentCert(_managementCert);
            (_storageManagement as IWAServiceBase).SetSubscriptionID(SubscriptionID);
        }

        public void LoadTrackingManagmentProvider(IWATrackingStatus TrackingManagment)
        {
            _trackingStatus = TrackingManagment;
            (_trackingStatus as IWAServiceBase).SetManagmentCert(_managementCert);
            (_trackingStatus as IWAServiceBase).SetSubscriptionID(SubscriptionID);
        }

        /// <summary>
        /// The database server provider is loaded and refreshed the same way as the others.
        /// </summary>
        public void LoadSQLAzureManagementProvider(ISQLAzureServerManagement SQLAzureManagement)
        {
            _sqlazureManagement = SQLAzureManagement;
            (_sqlazureManagement as IWAServiceBase).SetManagmentCert(_managementCert);
            (_sqlazureManagement as IWAServiceBase).SetSubscriptionID(SubscriptionID);
        }
        #endregion

    }

    public class PredefinedConstants
    {
        /// <summary>
        /// Two minutes, used by every Network overload that takes no TimeSpan.
        /// </summary>
        public static readonly TimeSpan Timeout = new TimeSpan(0, 2, 0);
    }

    #endregion

    #region ManagementCert

    public class ManagementCert
    {
        /// <summary>
        /// Searches only the current user's personal store. validOnly is false, so expired or
        /// untrusted certificates still match, and with several matches the first is returned.
        /// </summary>
        public static X509Certificate2 GetManagementCertByThumbprint(string Thumbprint)
        {
            X509Store MyCertStore = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            MyCertStore.Open(OpenFlags.ReadOnly);

            X509Certificate2Collection ManagementCert = MyCertStore.Certificates.Find(
                                                                                      X509FindType.FindByThumbprint,
                                                                                      Thumbprint,
                                                                                      false);
            // The store is closed on both the not-found and found paths before leaving.
            if (ManagementCert.Count == 0)
            {
                MyCertStore.Close();
                throw new WAException(0, "ERROR_MANAGEMENT_CERT_NOT_FOUND", "Specified Management Certifcate cannnot be found.");
            }
            MyCertStore.Close();
            return ManagementCert[0];
        }
    }

    #endregion

    #region Network

    /// <summary>
    /// Instance wrapper that binds one certificate to NetworkService's static calls; each verb has
    /// an overload that takes a TimeSpan and one that uses the two-minute default.
    /// </summary>
    public class Network
    {
        /// <summary>
        /// Set only by the thumbprint constructor; stays null when a certificate object is passed
        /// in.
        /// </summary>
        public string Thumbprint { get; private set; }

        private X509Certificate2 _managementCert = null;

        public Network(string Thumbprint)
        {
            this.Thumbprint = Thumbprint;
            // Throws WAException at construction when the thumbprint is not found, so a Network
            // never exists without a certificate from the store.
            _managementCert = ManagementCert.GetManagementCertByThumbprint(Thumbprint);
        }

        public Network(X509Certificate2 ManagementCert)
        {
            _managementCert = ManagementCert;
        }

        public byte[] PerformHttpGetRequest(string Url, HttpHeader Headers, out string RequestID)
        {
            return PerformHttpGetRequest(Url, Headers, PredefinedConstants.Timeout, out RequestID);
        }

        public byte[] PerformHttpGetRequest(string Url, HttpHeader Headers, TimeSpan Timeout, out string RequestID)
        {
            return NetworkService.PerformHttpGetRequest(Url, Headers, _managementCert, Timeout, out RequestID);
        }

        public byte[] PerformHttpPostRequest(string Url, HttpHeader Headers, byte[] HttpPostData, out string RequestID)
        {
            return PerformHttpPostRequest(Url, Headers, PredefinedConstants.Timeout, HttpPostData, out RequestID);
        }

        public byte[] PerformHttpPostRequest(string Url, HttpHeader Headers, TimeSpan Timeout, byte[] HttpPostData, out string RequestID)
        {
            return NetworkService.PerformHttpPostRequest(Url, Headers, _managementCert, Timeout, HttpPostData, out RequestID);
        }

        public byte[] PerformHttpPutRequest(string Url, HttpHeader Headers, byte[] HttpPostData, out string RequestID)
        {
            return PerformHttpPutRequest(Url, Headers, PredefinedConstants.Timeout, HttpPostData, out RequestID);
        }

        public byte[] PerformHttpPutRequest(string Url, HttpHeader Headers, TimeSpan Timeout, byte[] HttpPostData, out string RequestID)
        {
            return NetworkService.PerformHttpPutRequest(Url, Headers, _managementCert, Timeout, HttpPostData, out RequestID);
        }

        public byte[] PerformHttpDeleteRequest(string Url, HttpHeader Headers, out string RequestID)
        {
            return PerformHttpDeleteRequest(Url, Headers, PredefinedConstants.Timeout, out RequestID);
        }

        public byte[] PerformHttpDeleteRequest(string Url, HttpHeader Headers, TimeSpan Timeout, out string RequestID)
        {
            return NetworkService.PerformHttpDeleteRequest(Url, Headers, _managementCert, Timeout, out RequestID);
        }
    }

    public class ServiceVersions
    {
        /// <summary>
        /// Each getter builds a new HttpHeader holding one x-ms-version entry, so a caller can add
        /// more headers to it without changing what the next caller gets.
        /// </summary>
        public static HttpHeader Ver20091001
        {
            get
            {
                HttpHeader tempHeader = new HttpHeader();
                tempHeader.Add("x-ms-version", "2009-10-01");
                return tempHeader;
            }
        }
        public static HttpHeader Ver20100401
        {
            get
            {
                HttpHeader tempHeader = new HttpHeader();
                tempHeader.Add("x-ms-version", "2010-04-01");
                return tempHeader;
            }
        }

        public static HttpHeader Ver20101028
        {
            get
            {
                HttpHeader tempHeader = new HttpHeader();
                tempHeader.Add("x-ms-version", "2010-10-28");
                return tempHeader;
            }
        }

        public static HttpHeader Ver20110601
        {
            get
            {
                HttpHeader tempHeader = new HttpHeader();
                tempHeader.Add("x-ms-version", "2011-06-01");
                return tempHeader;
            }
        }

        public static HttpHeader SQLAzure1_0
        {
            get
            {
                HttpHeader tempHeader = new HttpHeader();
                tempHeader.Add("x-ms-version", "1.0");
                return tempHeader;
            }
        }
    }

    /// <summary>
    /// A plain string dictionary, so each header name appears once per instance; the default
    /// comparer is case-sensitive, and adding the same key twice throws ArgumentException.
    /// </summary>
    public class HttpHeader : Dictionary<string, string>
    {
    }

    #endregion

    #region SQLAzure Interface

    /// <summary>
    /// Contract for the provider loaded through LoadSQLAzureManagementProvider; every member hands
    /// back a RequestID through an out parameter, and list calls return text.
    /// </summary>
    public interface ISQLAzureServerManagement
    {

        string ListServers(out string RequestID);


        string ListServersViaRP(out string RequestID);


        string Create(string ServerAdministratorName, string ServerAdministratorPassword, string Location, out string RequestID);


        void Delete(string ServerName, out string RequestID);


        void ResetPassword(string ServerName, string NewPassword, out string RequestID);


        string ListFirewallRules(string ServerName, out string RequestID);

        void AuthorizeCloudApplicationToAccess(string ServerName, out string RequestID);


        void CreateFirewallRule(string ServerName, string RuleName, IPAddress StartAddress, IPAddress EndAddress, out string RequestID);


        /// <summary>
        /// Unlike CreateFirewallRule it takes no address range and returns the detected address
        /// through a second out parameter.
        /// </summary>
        void CreateFirewallRuleWithIPAutoDetection(string ServerName, string RuleName, out IPAddress DetectedIPAddress, out string RequestID);


        void UpdateFirewallRule(string ServerName, string RuleName, IPAddress StartAddress, IPAddress EndAddress, out string RequestID);


        void DeleteFirewallRule(string ServerName, string RuleName, out string RequestID);
    }

    #endregion

    #region Affinity Group Management

    /// <summary>
    /// Both members return text and a RequestID; the second addresses one group by name.
    /// </summary>
    public interface IWAAffinityGroupManagement
    {
        //http://msdn.microsoft.com/library//gg715317.aspx
        string ListAffinityGroups(out string RequestID);

        //http://msdn.microsoft.com/library/gg715316.aspx
        string GetAffinityGroupProperties(string AffinityGroupName, out string RequestID);
    }

    #endregion

    #region Certificate Management

    /// <summary>
    /// AddCertificate takes the PFX file bytes and its password, while the get and delete members
    /// name a certificate by algorithm and thumbprint.
    /// </summary>
    public interface IWACertificateManagement
    {
        //http://msdn.microsoft.com/library/gg618681.aspx
        string ListCertificates(string HostName, out string RequestID);

        //http://msdn.microsoft.com/library/gg618681.aspx
        string GetCertificate(string HostName, string CertificateAlgorithm, string CertificateThumbprint, out string RequestID);

        //http://msdn.microsoft.com/en-us/library/gg981101.aspx
        void AddCertificate(string HostName, byte[] CertificatePfxFileData, string Password, out string RequestID);

        //http://msdn.microsoft.com/en-us/library/ee460812.aspx
        void DeleteCertificate(string HostName, string CertificateAlgorithm, string CertificateThumbprint, out string RequestID);
    }

    #endregion

    #region Hosting Management

    /// <summary>
    /// Most deployment members come in pairs that address a deployment either by name or by slot.
    /// List and get calls return text, the rest return only the out RequestID. CreateDeployment
    /// takes its configuration as bytes, whereas the change and upgrade members take it as a
    /// string.
    /// </summary>
    public interface IWAHostingManagement
    {


        string ListHosts(out string RequestID);


        void DeleteHost(string HostName, out string RequestID);


        void UpdateHost(string HostName, string Label, string Descripiton, out string RequestID);


        void CreateHost(string HostName, string Label, string Description, string Location, string AffinityGroup, out string RequestID);


        string GetHostProperties(string HostName, bool DisplayEmbeddedDetails, out string RequestID);


        void CreateDeployment(string HostName, string DeploymentSlotName, string DeploymentName, string PackageUrl, byte[] Configuration, string Label, bool IsStartDeployment, bool IsTreatWarningAsError, out string RequestID);


        string GetDeploymentByName(string HostName, string DeploymentName, out string RequestID);


        string GetDeploymentBySlot(string HostName, string DeploymentSlotName, out string RequestID);


        void SwapDeployment(string HostName, string ProductionDeploymentName, string StagingDeploymentName, out string RequestID);


        void DeleteDeploymentByName(string HostName, string DeploymentName, out string RequestID);


        void DeleteDeploymentBySlot(string HostName, string DeploymentSlotName, out string RequestID);


        void ChangeDeploymentConfigurationByName(string HostName, string DeploymentName, string Configuration, out string RequestID);


        void ChangeDeploymentConfigurationBySlot(string HostName, string DeploymentSlotName, string Configuration, out string RequestID);


        void UpdateDeploymentStatusByName(string HostName, string DeploymentName, string Status, out string RequestID);


        void UpdateDeploymentStatusBySlot(string HostName, string DeploymentSlotName, string Status, out string RequestID);


        void UpgradeDeploymentByName(string HostName, string DeploymentName, bool IsAutomatic, string UpgradeDeploymentPackageUrl, string Configuration, string Label, string RoleToUpgrade, out string RequestID);


        void UpgradeDeploymentBySlot(string HostName, string DeploymentSlotName, bool IsAutomatic, string UpgradeDeploymentPackageUrl, string Configuration, string Label, string RoleToUpgrade, out string RequestID);


        void WalkUpgradeDomainByDeploymentName(string HostName, string DeploymentName, string UpdateDomainID, out string RequestID);


        void WalkUpgradeDomainByDeploymentSlot(string HostName, string DeploymentSlotName, string UpdateDomainID, out string RequestID);


        void RebootDeploymentRoleInstanceByDeploymentName(string HostName, string DeploymentName, string RoleInstanceName, out string RequestID);


        void RebootDeploymentRoleInstanceByDeploymentSolt(string HostName, string DeploymentSlotName, string RoleInstanceName, out string RequestID);


        void ReimageRoleInstanceByDeploymentName(string HostName, string DeploymentName, string RoleInstanceName, out string RequestID);


        void ReimageRoleInstanceByDeploymentSolt(string HostName, string DeploymentSlotName, string RoleInstanceName, out string RequestID);
    }

    #endregion

    #region Location Management

    /// <summary>
    /// A single call returning the location list as text.
    /// </summary>
    public interface IWALocationManagement
    {
        string GetLocations(out string RequestID);
    }

    #endregion

    #region OS Management
    /// <summary>
    /// Both members return text along with a RequestID.
    /// </summary>
    public interface IWAOSInformation
    {
        string ListOSes(out string RequestID);


        string ListOSFamilies(out string RequestID);
    }

    #endregion

    #region Service Base

    /// <summary>
    /// Every provider passed to a ServiceManagementContext Load method must also implement this,
    /// since the context casts to it to hand over certificate and subscription.
    /// </summary>
    public interface IWAServiceBase
    {
        void SetSubscriptionID(string SubscriptionID);
        void SetManagmentCert(X509Certificate2 ManagementCert);
    }

    #endregion

    #region Storage Management
    /// <summary>
    /// The two regenerate members return text like the get calls, while create, update and delete
    /// return only the out RequestID.
    /// </summary>
    public interface IWAStorageManagement
    {
        //http://msdn.microsoft.com/library/gg712682.aspx
        string ListStorageAccounts(out string RequestID);

        //http://msdn.microsoft.com/library/ee460787.aspx
        string GetStorageAccountProperties(string StorageServiceName, out string RequestID);

        //http://msdn.microsoft.com/library/ee460785.aspx
        string GetStorageAccountKeys(string StorageServiceName, out string RequestID);

        //http://msdn.microsoft.com/library/gg715513.aspx
        string RegenerateStorageAccountPrimaryKey(string StorageServiceName, out string RequestID);

        //http://msdn.microsoft.com/library/gg715513.aspx
        string RegenerateStorageAccountSecondaryKey(string StorageServiceName, out string RequestID);

        //http://msdn.microsoft.com/library/gg715509.aspx
        void CreateAccount(string StorageServiceName, string Label, string Description, string Location, string AffinityGroup, out string RequestID);

        //http://msdn.microsoft.com/library/gg715509.aspx
        void UpdateAccount(string StorageServiceName, string Label, string Description, out string RequestID);

        //http://msdn.microsoft.com/library/gg715514.aspx
        void DeleteAccount(string StorageServiceName, out string RequestID);
    }

    #endregion

    #region Tracking Management
    /// <summary>
    /// Takes a request ID as input and also hands back a new one through its out parameter.
    /// </summary>
    public interface IWATrackingStatus
    {
        string GetOperationStatus(string QueryRequestID, out string RequestID);
    }

    #endregion
}
