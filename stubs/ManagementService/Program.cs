// Plain stand-in for the Windows Azure Service Management API and the SQL Azure management
// service (not the real services): an HttpListener on 127.0.0.1 that answers the paths the
// EasyAzure libraries call, from in-memory state seeded at start from seed.xml and
// storage-accounts.txt, and keeps what is created, changed and deleted until it stops.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace ManagementService
{
    /// <summary>
    /// An error answer: the HTTP status and the Code and Message of the Error document.
    /// </summary>
    class Fault : Exception
    {
        public readonly int Status;
        public readonly string Code;

        public Fault(int Status, string Code, string Message)
            : base(Message)
        {
            this.Status = Status;
            this.Code = Code;
        }
    }

    class Program
    {
        static readonly XNamespace WA = "http://schemas.microsoft.com/windowsazure";
        static readonly XNamespace SQL = "http://schemas.microsoft.com/sqlazure/2010/12/";
        static readonly XNamespace SQL2011 = "http://schemas.microsoft.com/sqlazure/2011/05/";
        const string ManagementHost = "https://management.core.windows.net";

        static readonly Dictionary<string, XElement> _subscriptions = new Dictionary<string, XElement>(StringComparer.OrdinalIgnoreCase);
        // Outcome of every answered call, by subscription and request ID.
        static readonly Dictionary<string, XElement> _operations = new Dictionary<string, XElement>(StringComparer.OrdinalIgnoreCase);
        static readonly Random _random = new Random();

        // The call being answered. Calls are answered one at a time, so no locking is needed.
        static HttpListenerRequest _request;
        static XElement _sub;
        static string _subID;
        static string _body;
        static string[] _path;
        static List<string> _args;
        static int _status;

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8091;
            LoadSeed(AppDomain.CurrentDomain.BaseDirectory);

            HttpListener listener = new HttpListener();
            // This stub listens on plain HTTP on the loopback address, while the real Service
            // Management API is served only over HTTPS with client-certificate authentication.
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            Console.WriteLine("Management stand-in listening on http://127.0.0.1:{0}/", port);
            while (true)
                Answer(listener.GetContext());
        }

        #region Requests and answers

        static void Answer(HttpListenerContext Context)
        {
            string requestID = Guid.NewGuid().ToString("N");
            XElement result = null;
            _request = Context.Request;
            using (StreamReader reader = new StreamReader(_request.InputStream, Encoding.UTF8))
                _body = reader.ReadToEnd();
            _status = 200;
            _sub = null;
            try
            {
                string[] segments = _request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
                // Any caller naming a known subscription ID is served here because no client
                // certificate is checked, whereas the real service returns this 403 ForbiddenError
                // when the certificate is not a management certificate of the subscription.
                if (segments.Length == 0 || !_subscriptions.TryGetValue(segments[0], out _sub))
                    throw new Fault(403, "ForbiddenError", "The server failed to authenticate the request. Verify that the certificate is valid and is associated with this subscription.");
                _subID = segments[0];
                // Any non-empty x-ms-version is accepted by this stub; the real service also
                // answers 400 for a version value it does not support.
                if (string.IsNullOrEmpty(_request.Headers["x-ms-version"]))
                    throw new Fault(400, "MissingOrIncorrectVersionHeader", "The versioning header is not specified or was specified incorrectly.");
                _path = segments.Skip(1).ToArray();
                result = Dispatch();
                // Every call that reaches this line is recorded as Succeeded at once, so polling
                // operations/{id} never shows InProgress. On the real service, long-running calls
                // answer 202 Accepted and their operation reports InProgress until it finishes.
                Record(requestID, "Succeeded", null);
            }
            catch (Exception e)
            {
                Fault f = e as Fault ?? new Fault(500, "InternalError", e.Message);
                if (!(e is Fault))
                    Console.WriteLine(e);
                _status = f.Status;
                result = new XElement(WA + "Error", new XElement(WA + "Code", f.Code), new XElement(WA + "Message", f.Message));
                if (_sub != null)
                    Record(requestID, "Failed", result);
            }
            Console.WriteLine("{0} {1} -> {2}", _request.HttpMethod, _request.Url.PathAndQuery, _status);

            byte[] body = result == null ? new byte[0] : Encoding.UTF8.GetBytes(result.ToString(SaveOptions.DisableFormatting));
            HttpListenerResponse response = Context.Response;
            response.StatusCode = _status;
            response.Headers.Add("x-ms-request-id", requestID);
            response.ContentType = "application/xml; charset=utf-8";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        static void Record(string RequestID, string Status, XElement Error)
        {
            _operations[_subID + "/" + RequestID] = E("Operation", E("ID", RequestID), E("Status", Status), E("HttpStatusCode", _status),
                                                     Error == null ? null : E("Error", Error.Elements()));
        }

        /// <summary>
        /// True when the call has this method and path (segments after the subscription; "*"
        /// matches one segment and is captured in _args) and this comp, op or action value (null:
        /// none).
        /// </summary>
        static bool On(string Method, string Pattern, string Query = null)
        {
            string[] pattern = Pattern.Split('/');
            string query = _request.QueryString["comp"] ?? _request.QueryString["op"] ?? _request.QueryString["action"];
            if (_request.HttpMethod != Method || pattern.Length != _path.Length || !string.Equals(query, Query, StringComparison.OrdinalIgnoreCase))
                return false;
            List<string> args = new List<string>();
            for (int i = 0; i < pattern.Length; i++)
            {
                if (pattern[i] == "*")
                    args.Add(_path[i]);
                else if (!Same(pattern[i], _path[i]))
                    return false;
            }
            _args = args;
            return true;
        }

        /// <summary>
        /// A call on one deployment, addressed by name (deployments/NAME) or by slot
        /// (deploymentslots/SLOT); Tail adds segments after it.
        /// </summary>
        static bool OnDeployment(string Method, string Tail, string Query)
        {
            return On(Method, "services/hostedservices/*/*/*" + Tail, Query) && (Same(_args[1], "deployments") || Same(_args[1], "deploymentslots"));
        }

        static XElement Dispatch()
        {
            // Hosted services and their deployments
            if (On("GET", "services/hostedservices"))
                return E("HostedServices", Items("HostedServices").Select(h => HostView(h, false)));
            if (On("POST", "services/hostedservices"))
                return CreateHost();
            if (On("GET", "services/hostedservices/*"))
                return HostView(Host(), Same(_request.QueryString["embed-detail"], "true"));
            if (On("PUT", "services/hostedservices/*"))
                return UpdateHost();
            if (On("DELETE", "services/hostedservices/*"))
                return DeleteHost();
            if (On("POST", "services/hostedservices/*"))
                return Swap();
            if (On("POST", "services/hostedservices/*/deploymentslots/*"))
                return CreateDeployment();
            if (OnDeployment("GET", "", null))
                return new XElement(Deployment());
            if (OnDeployment("DELETE", "", null))
                return Removed(Deployment());
            if (OnDeployment("POST", "", "status"))
                return UpdateStatus();
            if (OnDeployment("POST", "", "config"))
                return Configure(Deployment(), Body(WA + "ChangeConfiguration"));
            if (OnDeployment("POST", "", "upgrade"))
                return Upgrade();
            if (OnDeployment("POST", "", "walkupgradedomain"))
                return WalkUpgradeDomain();
            if (OnDeployment("POST", "/roleinstances/*", "reboot") || OnDeployment("POST", "/roleinstances/*", "reimage"))
                return RoleInstanceAction();

            // Service certificates
            if (On("GET", "services/hostedservices/*/certificates"))
                return E("Certificates", Host().Element(WA + "Certificates").Elements());
            if (On("POST", "services/hostedservices/*/certificates"))
                return AddCertificate();
            if (On("GET", "services/hostedservices/*/certificates/*"))
                return new XElement(Certificate());
            if (On("DELETE", "services/hostedservices/*/certificates/*"))
                return Removed(Certificate());

            // Service information
            if (On("GET", "locations"))
                return new XElement(_sub.Element(WA + "Locations"));
            if (On("GET", "affinitygroups"))
                return new XElement(_sub.Element(WA + "AffinityGroups"));
            if (On("GET", "affinitygroups/*"))
                return AffinityGroup();
            if (On("GET", "operatingsystems"))
                return E("OperatingSystems", Items("OperatingSystemFamilies").SelectMany(f => f.Element(WA + "OperatingSystems").Elements()
                            .Select(os => new XElement(os.Name, os.Elements(), E("Family", f.Element(WA + "Name").Value), E("FamilyLabel", f.Element(WA + "Label").Value)))));
            if (On("GET", "operatingsystemfamilies"))
                return new XElement(_sub.Element(WA + "OperatingSystemFamilies"));
            if (On("GET", "operations/*"))
                return Operation();

            // Storage accounts
            if (On("GET", "services/storageservices"))
                return E("StorageServices", Items("StorageServices").Select(s => E("StorageService", s.Element(WA + "Url"), s.Element(WA + "ServiceName"))));
            if (On("POST", "services/storageservices"))
                return CreateStorage();
            if (On("GET", "services/storageservices/*"))
                return StorageView(Storage(), "StorageServiceProperties");
            if (On("PUT", "services/storageservices/*"))
                return UpdateStorage();
            if (On("DELETE", "services/storageservices/*"))
                return Removed(Storage());
            if (On("GET", "services/storageservices/*/keys"))
                return StorageView(Storage(), "StorageServiceKeys");
            if (On("POST", "services/storageservices/*/keys", "regenerate"))
                return RegenerateKey();

            // SQL Azure servers and firewall rules
            if (On("GET", "servers"))
                return new XElement(SQL2011 + "Servers", Servers().Select(s => ServerView(s, SQL2011)));
            if (On("GET", "services/sqlservers/servers"))
                return new XElement(SQL + "Servers", Servers().Select(s => ServerView(s, SQL)));
            if (On("POST", "servers"))
                return CreateServer();
            if (On("DELETE", "servers/*"))
                return Removed(Server());
            if (On("POST", "servers/*", "ResetPassword"))
                return ResetPassword();
            if (On("GET", "servers/*/firewallrules"))
                return new XElement(Server().Element(SQL + "FirewallRules"));
            if (On("PUT", "servers/*/firewallrules/*"))
                return PutFirewallRule();
            if (On("DELETE", "servers/*/firewallrules/*"))
                return Removed(Find(Server().Element(SQL + "FirewallRules"), SQL + "Name", _args[1], "firewall rule"));
            if (On("POST", "servers/*/firewallrules/*", "AutoDetectClientIP"))
                return AutoDetectClientIP();

            throw new Fault(404, "ResourceNotFound", "The requested resource does not exist.");
        }

        #endregion

        #region Hosted services, deployments and certificates

        static XElement Host()
        {
            return Find(_sub.Element(WA + "HostedServices"), WA + "ServiceName", _args[0], "hosted service");
        }

        static XElement HostView(XElement Host, bool Embed)
        {
            return E("HostedService", Host.Element(WA + "Url"), Host.Element(WA + "ServiceName"), Host.Element(WA + "HostedServiceProperties"),
                     Embed ? Host.Element(WA + "Deployments") : null);
        }

        static XElement NewHost(string Name, XElement Properties)
        {
            return E("HostedService", E("Url", ManagementHost + "/" + _subID + "/services/hostedservices/" + Name), E("ServiceName", Name),
                     Properties, E("Deployments"), E("Certificates"));
        }

        static XElement CreateHost()
        {
            XElement body = Body(WA + "CreateHostedService");
            string name = Value(body, "ServiceName");
            if (!Regex.IsMatch(name, "^[a-zA-Z0-9][a-zA-Z0-9-]{0,62}$"))
                throw new Fault(400, "BadRequest", "The hosted service name is not a valid DNS name.");
            if (_subscriptions.Values.SelectMany(s => s.Element(WA + "HostedServices").Elements()).Any(h => Same(Value(h, "ServiceName"), name)))
                throw new Fault(409, "ConflictError", "The specified DNS name is already taken.");
            _sub.Element(WA + "HostedServices").Add(NewHost(name, Properties(body, "HostedServiceProperties")));
            _status = 201;
            return null;
        }

        static XElement UpdateHost()
        {
            XElement host = Host();
            Update(host.Element(WA + "HostedServiceProperties"), Body(WA + "UpdateHostedService"));
            return null;
        }

        static XElement DeleteHost()
        {
            XElement host = Host();
            if (host.Element(WA + "Deployments").HasElements)
                throw new Fault(409, "ConflictError", "The hosted service has deployments. Delete them before the hosted service.");
            return Removed(host);
        }

        /// <summary>
        /// A deployment by name or by slot, as the path addresses it.
        /// </summary>
        static XElement Deployment()
        {
            bool byName = Same(_args[1], "deployments");
            return Find(Host().Element(WA + "Deployments"), WA + (byName ? "Name" : "DeploymentSlot"), _args[2], byName ? "deployment" : "deployment slot");
        }

        static string SlotName(string Slot)
        {
            string slot = new[] { "Production", "Staging" }.FirstOrDefault(s => Same(s, Slot));
            if (slot == null)
                throw new Fault(400, "BadRequest", "The deployment slot must be Production or Staging.");
            return slot;
        }

        static void SetSlot(XElement Deployment, string Slot)
        {
            Deployment.SetElementValue(WA + "DeploymentSlot", Slot);
            Deployment.SetElementValue(WA + "Url", string.Format("http://{0}.cloudapp.net/",
                Slot == "Production" ? Value(Deployment.Parent.Parent, "ServiceName") : Value(Deployment, "PrivateID")));
        }

        static XElement CreateDeployment()
        {
            XElement host = Host();
            string slot = SlotName(_args[1]);
            XElement body = Body(WA + "CreateDeployment");
            string name = Value(body, "Name");
            if (name == "" || Value(body, "PackageUrl") == "")
                throw new Fault(400, "BadRequest", "The deployment name and package URL are required.");
            XElement deployments = host.Element(WA + "Deployments");
            if (deployments.Elements().Any(d => Value(d, "DeploymentSlot") == slot))
                throw new Fault(409, "ConflictError", "There is already a deployment in the " + slot + " slot.");
            if (deployments.Elements().Any(d => Same(Value(d, "Name"), name)))
                throw new Fault(409, "ConflictError", "A deployment named " + name + " already exists in this hosted service.");
            XElement deployment = E("Deployment", E("Name", name), E("DeploymentSlot"), E("PrivateID", Guid.NewGuid().ToString("N")),
                                    E("Status", Same(Value(body, "StartDeployment"), "true") ? "Running" : "Suspended"), E("Label", Label(Value(body, "Label"))));
            Configure(deployment, body);
            deployments.Add(deployment);
            SetSlot(deployment, slot);
            return null;
        }

        /// <summary>
        /// Stores a configuration (base64 of a ServiceConfiguration document) on a deployment and
        /// builds its roles and instances from it: Role@name, Role/Instances@count. The document has
        /// its own namespace, so names are matched by local name.
        /// </summary>
        static XElement Configure(XElement Deployment, XElement Body)
        {
            XElement configuration = null;
            // Role name and instance count
            List<KeyValuePair<string, int>> roles = new List<KeyValuePair<string, int>>();
            try
            {
                configuration = XDocument.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(Value(Body, "Configuration"))).TrimStart('\uFEFF')).Root;
                if (configuration.Name.LocalName == "ServiceConfiguration")
                    roles = configuration.Elements().Where(r => r.Name.LocalName == "Role").Select(r => new KeyValuePair<string, int>((string)r.Attribute("name") ?? "",
                        r.Elements().Where(i => i.Name.LocalName == "Instances").Select(i => (int?)i.Attribute("count") ?? 0).FirstOrDefault())).ToList();
            }
            catch (Exception e) when (e is FormatException || e is XmlException)
            {
            }
            if (roles.Count == 0 || roles.Any(r => r.Key == "" || r.Value < 1))
                throw new Fault(400, "BadRequest", "The configuration must be a ServiceConfiguration document whose roles each name at least one instance.");

            string osVersion = (string)configuration.Attribute("osVersion");
            if (string.IsNullOrEmpty(osVersion) || osVersion == "*")
                osVersion = Items("OperatingSystemFamilies").Where(f => Value(f, "Name") == ((string)configuration.Attribute("osFamily") ?? "1"))
                                .SelectMany(f => f.Element(WA + "OperatingSystems").Elements()).Where(os => Value(os, "IsDefault") == "true")
                                .Select(os => Value(os, "Version")).FirstOrDefault() ?? "";
            string instanceStatus = Value(Deployment, "Status") == "Running" ? "Ready" : "Stopped";

            Deployment.Elements().Where(e => new[] { "Configuration", "RoleInstanceList", "UpgradeDomainCount", "RoleList" }.Contains(e.Name.LocalName)).Remove();
            Deployment.Add(E("Configuration", Value(Body, "Configuration")),
                           E("RoleInstanceList", roles.SelectMany(r => Enumerable.Range(0, r.Value).Select(i =>
                               E("RoleInstance", E("RoleName", r.Key), E("InstanceName", r.Key + "_IN_" + i), E("InstanceStatus", instanceStatus))))),
                           E("UpgradeDomainCount", Math.Min(5, roles.Max(r => r.Value))),
                           E("RoleList", roles.Select(r => E("Role", E("RoleName", r.Key), E("OsVersion", osVersion)))));
            return null;
        }

        static XElement UpdateStatus()
        {
            XElement deployment = Deployment();
            string requested = Value(Body(WA + "UpdateDeploymentStatus"), "Status");
            string status = new[] { "Running", "Suspended" }.FirstOrDefault(s => Same(s, requested));
            if (status == null)
                throw new Fault(400, "BadRequest", "The status must be Running or Suspended.");
            // Deployment and instance states switch at once here. The real service passes through
            // transitional states such as RunningTransitioning, and its instances go through
            // states like Busy before Ready.
            deployment.SetElementValue(WA + "Status", status);
            foreach (XElement instance in deployment.Element(WA + "RoleInstanceList").Elements())
                instance.SetElementValue(WA + "InstanceStatus", status == "Running" ? "Ready" : "Stopped");
            return null;
        }

        static XElement Upgrade()
        {
            XElement deployment = Deployment();
            XElement body = Body(WA + "UpgradeDeployment");
            string mode = Value(body, "Mode").ToLowerInvariant();
            if ((mode != "auto" && mode != "manual") || Value(body, "PackageUrl") == "")
                throw new Fault(400, "BadRequest", "The upgrade needs a Mode of auto or manual and a package URL.");
            if (deployment.Element(WA + "UpgradeStatus") != null)
                throw new Fault(409, "ConflictError", "An upgrade of this deployment is already in progress.");
            XElement upgraded = new XElement(deployment);
            upgraded.SetElementValue(WA + "Label", Label(Value(body, "Label")));
            Configure(upgraded, body);
            string role = Value(body, "RoleToUpgrade");
            if (role != "" && !upgraded.Element(WA + "RoleList").Elements().Any(r => Same(Value(r, "RoleName"), role)))
                throw new Fault(400, "BadRequest", "The role " + role + " is not in the configuration.");
            if (mode == "manual")
                upgraded.Add(E("UpgradeStatus", E("UpgradeType", "Manual"), E("CurrentUpgradeDomainState", "Before"), E("CurrentUpgradeDomain", 0)));
            deployment.ReplaceWith(upgraded);
            return null;
        }

        static XElement WalkUpgradeDomain()
        {
            XElement deployment = Deployment();
            XElement upgrade = deployment.Element(WA + "UpgradeStatus");
            string domain = Value(Body(WA + "WalkUpgradeDomain"), "UpgradeDomain");
            if (upgrade == null)
                throw new Fault(409, "ConflictError", "No manual upgrade of this deployment is in progress.");
            int current = (int)upgrade.Element(WA + "CurrentUpgradeDomain");
            if (domain != current.ToString())
                throw new Fault(400, "BadRequest", "The next upgrade domain to walk is " + current + ".");
            if (current + 1 >= (int)deployment.Element(WA + "UpgradeDomainCount"))
                upgrade.Remove();
            else
                upgrade.SetElementValue(WA + "CurrentUpgradeDomain", current + 1);
            return null;
        }

        static XElement RoleInstanceAction()
        {
            XElement deployment = Deployment();
            Find(deployment.Element(WA + "RoleInstanceList"), WA + "InstanceName", _args[3], "role instance");
            // Reboot and reimage only validate their target in this stub and change nothing, not
            // even the instance status, while the real service restarts or reimages the named
            // instance.
            if (Value(deployment, "Status") != "Running")
                throw new Fault(409, "ConflictError", "The deployment is not running.");
            return null;
        }

        static XElement Swap()
        {
            XElement host = Host();
            XElement body = Body(WA + "Swap");
            XElement source = Find(host.Element(WA + "Deployments"), WA + "Name", Value(body, "SourceDeployment"), "deployment");
            XElement production = host.Element(WA + "Deployments").Elements().FirstOrDefault(d => Value(d, "DeploymentSlot") == "Production");
            if (Value(source, "DeploymentSlot") != "Staging" || production == null || !Same(Value(production, "Name"), Value(body, "Production")))
                throw new Fault(400, "BadRequest", "Production must name the deployment in the Production slot and SourceDeployment the one in the Staging slot.");
            SetSlot(source, "Production");
            SetSlot(production, "Staging");
            return null;
        }

        static XElement Certificate()
        {
            string[] parts = _args[1].Split(new[] { '-' }, 2);
            XElement certificate = Host().Element(WA + "Certificates").Elements().FirstOrDefault(c =>
                parts.Length == 2 && Same(Value(c, "ThumbprintAlgorithm"), parts[0]) && Same(Value(c, "Thumbprint"), parts[1]));
            if (certificate == null)
                throw new Fault(404, "ResourceNotFound", "The certificate " + _args[1] + " does not exist.");
            return certificate;
        }

        static XElement AddCertificate()
        {
            XElement host = Host();
            XElement body = Body(WA + "CertificateFile");
            X509Certificate2 certificate = null;
            try
            {
                if (Same(Value(body, "CertificateFormat"), "pfx"))
                    certificate = new X509Certificate2(Convert.FromBase64String(Value(body, "Data")), Value(body, "Password"));
            }
            catch (Exception e) when (e is FormatException || e is CryptographicException)
            {
            }
            if (certificate == null)
                throw new Fault(400, "BadRequest", "The certificate must be pfx data that opens with the given password.");
            XElement certificates = host.Element(WA + "Certificates");
            if (certificates.Elements().Any(c => Same(Value(c, "Thumbprint"), certificate.Thumbprint)))
                throw new Fault(409, "ConflictError", "The certificate " + certificate.Thumbprint + " is already added.");
            certificates.Add(E("Certificate", E("CertificateUrl", Value(host, "Url") + "/certificates/sha1-" + certificate.Thumbprint),
                               E("Thumbprint", certificate.Thumbprint), E("ThumbprintAlgorithm", "sha1"), E("Data", Convert.ToBase64String(certificate.RawData))));
            return null;
        }

        #endregion

        #region Affinity groups, operations and storage accounts

        static XElement AffinityGroup()
        {
            XElement group = Find(_sub.Element(WA + "AffinityGroups"), WA + "Name", _args[0], "affinity group");
            Func<string, string, XElement> members = (list, properties) => E(list, Items(list)
                .Where(s => Same((string)s.Element(WA + properties).Element(WA + "AffinityGroup"), _args[0]))
                .Select(s => E(list.TrimEnd('s'), s.Element(WA + "Url"), s.Element(WA + "ServiceName"))));
            return new XElement(group.Name, group.Elements(), members("HostedServices", "HostedServiceProperties"), members("StorageServices", "StorageServiceProperties"));
        }

        static XElement Operation()
        {
            XElement operation;
            if (!_operations.TryGetValue(_subID + "/" + _args[0], out operation))
                throw new Fault(404, "ResourceNotFound", "The operation " + _args[0] + " does not exist.");
            return new XElement(operation);
        }

        static XElement Storage()
        {
            return Find(_sub.Element(WA + "StorageServices"), WA + "ServiceName", _args[0], "storage account");
        }

        static XElement StorageView(XElement Storage, string Part)
        {
            return E("StorageService", Storage.Element(WA + "Url"), Part == "StorageServiceKeys" ? null : Storage.Element(WA + "ServiceName"), Storage.Element(WA + Part));
        }

        static XElement NewStorage(string Name, XElement Properties, string PrimaryKey)
        {
            Properties.Add(E("Status", "Created"), E("Endpoints", new[] { "blob", "queue", "table" }.Select(s => E("Endpoint", string.Format("http://{0}.{1}.core.windows.net/", Name, s)))));
            return E("StorageService", E("Url", ManagementHost + "/" + _subID + "/services/storageservices/" + Name), E("ServiceName", Name),
                     Properties, E("StorageServiceKeys", E("Primary", PrimaryKey ?? NewKey()), E("Secondary", NewKey())));
        }

        static string NewKey()
        {
            byte[] key = new byte[64];
            _random.NextBytes(key);
            return Convert.ToBase64String(key);
        }

        static XElement CreateStorage()
        {
            XElement body = Body(WA + "CreateStorageServiceInput");
            string name = Value(body, "ServiceName");
            if (!Regex.IsMatch(name, "^[a-z0-9]{3,24}$"))
                throw new Fault(400, "BadRequest", "The storage account name must be 3 to 24 lowercase letters and digits.");
            if (_subscriptions.Values.SelectMany(s => s.Element(WA + "StorageServices").Elements()).Any(s => Value(s, "ServiceName") == name))
                throw new Fault(409, "ConflictError", "The storage account named " + name + " is already taken.");
            _sub.Element(WA + "StorageServices").Add(NewStorage(name, Properties(body, "StorageServiceProperties"), null));
            _status = 201;
            return null;
        }

        static XElement UpdateStorage()
        {
            XElement storage = Storage();
            Update(storage.Element(WA + "StorageServiceProperties"), Body(WA + "UpdateStorageServiceInput"));
            return null;
        }

        static XElement RegenerateKey()
        {
            XElement storage = Storage();
            string requested = Value(Body(WA + "RegenerateKeys"), "KeyType");
            string type = new[] { "Primary", "Secondary" }.FirstOrDefault(k => Same(k, requested));
            if (type == null)
                throw new Fault(400, "BadRequest", "The key type must be Primary or Secondary.");
            storage.Element(WA + "StorageServiceKeys").SetElementValue(WA + type, NewKey());
            return StorageView(storage, "StorageServiceKeys");
        }

        /// <summary>
        /// The properties of a new hosted service or storage account from its create body: Label
        /// (base64), Description, and exactly one of a known Location or AffinityGroup.
        /// </summary>
        static XElement Properties(XElement Body, string Name)
        {
            string location = Value(Body, "Location"), group = Value(Body, "AffinityGroup");
            if ((location == "") == (group == ""))
                throw new Fault(400, "BadRequest", "Exactly one of Location and AffinityGroup must be given.");
            if (location != "")
                Find(_sub.Element(WA + "Locations"), WA + "Name", location, "location", 400);
            else
                Find(_sub.Element(WA + "AffinityGroups"), WA + "Name", group, "affinity group", 400);
            return E(Name, E("Description", Description(Value(Body, "Description"))), location != "" ? E("Location", location) : E("AffinityGroup", group),
                     E("Label", Label(Value(Body, "Label"))));
        }

        /// <summary>
        /// Applies an update body's Label and Description; an empty one is left as it was.
        /// </summary>
        static void Update(XElement Properties, XElement Body)
        {
            if (Value(Body, "Label") == "" && Value(Body, "Description") == "")
                throw new Fault(400, "BadRequest", "Either Label or Description must be given.");
            if (Value(Body, "Label") != "")
                Properties.SetElementValue(WA + "Label", Label(Value(Body, "Label")));
            if (Value(Body, "Description") != "")
                Properties.SetElementValue(WA + "Description", Description(Value(Body, "Description")));
        }

        static string Label(string Base64)
        {
            string text = null;
            try
            {
                text = Encoding.UTF8.GetString(Convert.FromBase64String(Base64));
            }
            catch (FormatException)
            {
            }
            if (string.IsNullOrEmpty(text) || text.Length > 100)
                throw new Fault(400, "BadRequest", "The label must be base64 of 1 to 100 characters of text.");
            return Base64;
        }

        static string Description(string Text)
        {
            if (Text.Length > 1024)
                throw new Fault(400, "BadRequest", "The description cannot be longer than 1024 characters.");
            return Text;
        }

        #endregion

        #region SQL Azure

        static IEnumerable<XElement> Servers()
        {
            return _sub.Element(SQL + "Servers").Elements();
        }

        static XElement Server()
        {
            return Find(_sub.Element(SQL + "Servers"), SQL + "Name", _args[0], "server");
        }

        static XElement ServerView(XElement Server, XNamespace Namespace)
        {
            return new XElement(Namespace + "Server", new[] { "Name", "AdministratorLogin", "Location" }.Select(n => new XElement(Namespace + n, Value(Server, n))));
        }

        static XElement CreateServer()
        {
            XElement body = Body(SQL + "Server");
            string login = Value(body, "AdministratorLogin");
            if (!Regex.IsMatch(login, "^[a-zA-Z][a-zA-Z0-9_]{0,127}$") || new[] { "admin", "administrator", "sa", "root", "guest", "public", "dbo", "dbmanager", "loginmanager" }.Contains(login.ToLowerInvariant()))
                throw new Fault(400, "BadRequest", "The administrator login " + login + " is not allowed.");
            Find(_sub.Element(WA + "Locations"), WA + "Name", Value(body, "Location"), "location", 400);
            string name;
            do
                name = new string(Enumerable.Range(0, 10).Select(i => "abcdefghijklmnopqrstuvwxyz0123456789"[_random.Next(i == 0 ? 26 : 36)]).ToArray());
            while (_subscriptions.Values.SelectMany(s => s.Element(SQL + "Servers").Elements()).Any(s => Value(s, "Name") == name));
            _sub.Element(SQL + "Servers").Add(new XElement(SQL + "Server", new XElement(SQL + "Name", name), new XElement(SQL + "AdministratorLogin", login),
                new XElement(SQL + "AdministratorLoginPassword", Password(Value(body, "AdministratorLoginPassword"))),
                new XElement(SQL + "Location", Value(body, "Location")), new XElement(SQL + "FirewallRules")));
            _status = 201;
            return new XElement(SQL + "ServerName", name);
        }

        static XElement ResetPassword()
        {
            XElement server = Server();
            server.SetElementValue(SQL + "AdministratorLoginPassword", Password(Body(SQL + "AdministratorLoginPassword").Value));
            return null;
        }

        /// <summary>
        /// At least 8 characters, of at least three kinds: upper case, lower case, digits, others.
        /// </summary>
        static string Password(string Text)
        {
            int kinds = new Func<char, bool>[] { char.IsUpper, char.IsLower, char.IsDigit, c => !char.IsLetterOrDigit(c) }.Count(kind => Text.Any(kind));
            if (Text.Length < 8 || kinds < 3)
                throw new Fault(400, "40632", "Password validation failed. The password does not meet policy requirements because it is not complex enough.");
            return Text;
        }

        static XElement PutFirewallRule()
        {
            XElement body = Body(SQL + "FirewallRule");
            SetFirewallRule(Address(Value(body, "StartIpAddress")), Address(Value(body, "EndIpAddress")));
            return null;
        }

        static XElement AutoDetectClientIP()
        {
            IPAddress address = _request.RemoteEndPoint.Address;
            if (address.IsIPv4MappedToIPv6)
                address = address.MapToIPv4();
            SetFirewallRule(address, address);
            return new XElement(SQL + "IpAddress", address.ToString());
        }

        static IPAddress Address(string Text)
        {
            IPAddress address;
            if (!IPAddress.TryParse(Text, out address) || address.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
                throw new Fault(400, "BadRequest", "'" + Text + "' is not an IPv4 address.");
            return address;
        }

        /// <summary>
        /// Creates the rule named in the path, or replaces its range if it exists.
        /// </summary>
        static void SetFirewallRule(IPAddress Start, IPAddress End)
        {
            XElement rules = Server().Element(SQL + "FirewallRules");
            Func<IPAddress, uint> number = a => BitConverter.ToUInt32(a.GetAddressBytes().Reverse().ToArray(), 0);
            if (number(Start) > number(End))
                throw new Fault(400, "BadRequest", "The start address cannot be above the end address.");
            XElement rule = rules.Elements().FirstOrDefault(r => Same(Value(r, "Name"), _args[1]));
            if (rule == null)
                rules.Add(rule = new XElement(SQL + "FirewallRule", new XElement(SQL + "Name", _args[1])));
            rule.SetElementValue(SQL + "StartIpAddress", Start.ToString());
            rule.SetElementValue(SQL + "EndIpAddress", End.ToString());
        }

        #endregion

        #region Seed and helpers

        /// <summary>
        /// Loads seed.xml (labels in it are plain text and are stored as base64; a seeded
        /// deployment holds its ServiceConfiguration document) and the storage accounts' keys from
        /// storage-accounts.txt ("name:base64key;..."; lines starting with '#' are skipped).
        /// Accounts only in the text file join the first subscription.
        /// </summary>
        static void LoadSeed(string Folder)
        {
            XElement seed = XElement.Load(Path.Combine(Folder, "seed.xml"));
            foreach (XElement label in seed.Descendants().Where(e => e.Name == WA + "Label" || e.Name == WA + "FamilyLabel"))
                label.Value = Convert.ToBase64String(Encoding.UTF8.GetBytes(label.Value));

            Dictionary<string, string> keys = File.ReadAllLines(Path.Combine(Folder, "storage-accounts.txt")).Where(l => !l.StartsWith("#"))
                .SelectMany(l => l.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)).Select(a => a.Trim().Split(new[] { ':' }, 2))
                .Where(a => a.Length == 2).ToDictionary(a => a[0], a => a[1]);

            foreach (XElement subscription in seed.Elements(WA + "Subscription"))
            {
                _subID = (string)subscription.Attribute("ID");
                _sub = new XElement(WA + "Subscription", subscription.Element(WA + "Locations"), subscription.Element(WA + "AffinityGroups"),
                                    subscription.Element(WA + "OperatingSystemFamilies"), E("HostedServices"), E("StorageServices"),
                                    subscription.Element(SQL + "Servers") ?? new XElement(SQL + "Servers"));
                _subscriptions[_subID] = _sub;

                foreach (XElement host in subscription.Element(WA + "HostedServices").Elements())
                {
                    XElement added = NewHost(Value(host, "ServiceName"), host.Element(WA + "HostedServiceProperties"));
                    _sub.Element(WA + "HostedServices").Add(added);
                    foreach (XElement deployment in host.Descendants(WA + "Deployment"))
                    {
                        XElement seeded = E("Deployment", deployment.Element(WA + "Name"), E("DeploymentSlot"), E("PrivateID", Guid.NewGuid().ToString("N")),
                                            deployment.Element(WA + "Status"), deployment.Element(WA + "Label"));
                        added.Element(WA + "Deployments").Add(seeded);
                        SetSlot(seeded, Value(deployment, "DeploymentSlot"));
                        string configuration = deployment.Element(WA + "Configuration").Elements().First().ToString(SaveOptions.DisableFormatting);
                        Configure(seeded, E("ChangeConfiguration", E("Configuration", Convert.ToBase64String(Encoding.UTF8.GetBytes(configuration)))));
                    }
                }
                foreach (XElement storage in subscription.Element(WA + "StorageServices").Elements())
                {
                    string name = Value(storage, "ServiceName"), key;
                    keys.TryGetValue(name, out key);
                    keys.Remove(name);
                    _sub.Element(WA + "StorageServices").Add(NewStorage(name, new XElement(storage.Element(WA + "StorageServiceProperties")), key));
                }
            }

            _subID = (string)seed.Element(WA + "Subscription").Attribute("ID");
            _sub = _subscriptions[_subID];
            foreach (KeyValuePair<string, string> account in keys)
                _sub.Element(WA + "StorageServices").Add(NewStorage(account.Key, E("StorageServiceProperties", E("Description", ""),
                    E("Location", _sub.Element(WA + "Locations").Elements().First().Element(WA + "Name").Value),
                    E("Label", Convert.ToBase64String(Encoding.UTF8.GetBytes(account.Key)))), account.Value));
        }

        static XElement E(string Name, params object[] Content)
        {
            return new XElement(WA + Name, Content);
        }

        static IEnumerable<XElement> Items(string List)
        {
            return _sub.Element(WA + List).Elements();
        }

        /// <summary>
        /// The text of a child element in the parent's namespace, "" when absent.
        /// </summary>
        static string Value(XElement Parent, string Name)
        {
            return ((string)Parent.Element(Parent.Name.Namespace + Name) ?? "").Trim();
        }

        static bool Same(string A, string B)
        {
            return string.Equals(A, B, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The child of List whose Key element is Name; else an error with Status (404 for a name
        /// in the path, 400 for one in the body).
        /// </summary>
        static XElement Find(XElement List, XName Key, string Name, string What, int Status = 404)
        {
            XElement item = List.Elements().FirstOrDefault(e => Same((string)e.Element(Key), Name));
            if (item == null)
                throw new Fault(Status, Status == 404 ? "ResourceNotFound" : "BadRequest", string.Format("The {0} '{1}' does not exist.", What, Name));
            return item;
        }

        static XElement Removed(XElement Item)
        {
            Item.Remove();
            return null;
        }

        /// <summary>
        /// The request body, which must be an XML document with this root element.
        /// </summary>
        static XElement Body(XName Root)
        {
            XElement body = null;
            try
            {
                body = XDocument.Parse(_body).Root;
            }
            catch (XmlException)
            {
            }
            if (body == null || body.Name != Root)
                throw new Fault(400, "BadRequest", "The request body must be a " + Root.LocalName + " document in namespace " + Root.NamespaceName + ".");
            return body;
        }

        #endregion
    }
}
