/*
 * Calls each provider of ServiceManagementContext directly against the management service and
 * checks the XML strings they return, parsed with LINQ to XML under the WA or SQL namespace. xUnit
 * builds a new class instance for each test, so _ctx is a fresh context per test with all eight
 * providers loaded by Context. Failures are asserted as WAException; an HttpStatusCode of zero
 * marks a call the library rejected before any request was made. Names come from Unique so that
 * runs do not collide, while lazyweb, lazy-group and lzsqlsrv01 are fixtures that exist
 * beforehand.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml.Linq;
using EasyAzure.Core;
using EasyAzure.SqlAzure;
using EasyAzure.WindowsAzure;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The libraries' public calls against the management stand-in (stubs/ManagementService),
    /// which test.sh starts on the port App.config names. The stand-in keeps its state across
    /// tests, so each test works on names of its own.
    /// </summary>
    public class LibraryTests
    {
        /// <summary>
        /// The subscription the service accepts; other IDs used here are expected to get 403.
        /// </summary>
        const string Subscription = "00000000-0000-0000-0000-000000000001";
        /// <summary>
        /// The namespace of the management listings; every element lookup must carry it, or it
        /// finds nothing.
        /// </summary>
        static readonly XNamespace WA = "http://schemas.microsoft.com/windowsazure";
        /// <summary>
        /// The namespace of the SQL server listing via RP and of the firewall rules; the plain
        /// server listing uses the 2011/05 namespace, written out in its test.
        /// </summary>
        static readonly XNamespace SQL = "http://schemas.microsoft.com/sqlazure/2010/12/";
        /// <summary>
        /// Built from the assembly's base directory, so it does not depend on the working
        /// directory.
        /// </summary>
        static readonly string CertPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "management.pfx");

        readonly ServiceManagementContext _ctx = Context(new ServiceManagementContext(new X509Certificate2(CertPath, "test"), Subscription));
        string _rid;

        /// <summary>
        /// Loads every provider, so any service property used by the tests is non-null; a provider
        /// that is not loaded stays null, as the context test shows.
        /// </summary>
        static ServiceManagementContext Context(ServiceManagementContext Ctx)
        {
            Ctx.LoadHostingManagmentProvider(new WAHostingService());
            Ctx.LoadLocationManagmentProvider(new WALocationService());
            Ctx.LoadAffinityGroupManagmentProvider(new WAAffinityGroupService());
            Ctx.LoadCertificateManagementProvider(new WACertificateService());
            Ctx.LoadOSManagmentProvider(new WAOSInformationService());
            Ctx.LoadStorageManagmentProvider(new WAStorageService());
            Ctx.LoadTrackingManagmentProvider(new WATrackingOperationService());
            Ctx.LoadSQLAzureManagementProvider(new ServerManagement());
            return Ctx;
        }

        static string Unique(string Prefix)
        {
            // Ten hex digits from a dash-less GUID, so Unique("host") gives a 14-character name.
            return Prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        static string Text(string Base64)
        {
            // Labels, and the configuration, come back as Base64 of UTF-8, so they are decoded
            // before being compared.
            return Encoding.UTF8.GetString(Convert.FromBase64String(Base64));
        }

        static string[] Names(string Xml, XName Item, XName Name)
        {
            // Descendants finds items at any depth, and an item without the name element yields
            // null in the array instead of being skipped.
            return XElement.Parse(Xml).Descendants(Item).Select(e => (string)e.Element(Name)).ToArray();
        }

        static string Config(params string[] Roles)
        {
            // Each "Role:count" argument becomes one Role element, so "Worker:2" gives <Role
            // name='Worker'><Instances count='2' /></Role>; an argument without a colon throws
            // IndexOutOfRangeException.
            return "<ServiceConfiguration serviceName='x' xmlns='http://schemas.microsoft.com/ServiceHosting/2008/10/ServiceConfiguration'>"
                 + string.Concat(Roles.Select(r => string.Format("<Role name='{0}'><Instances count='{1}' /></Role>", r.Split(':')[0], r.Split(':')[1])))
                 + "</ServiceConfiguration>";
        }

        string NewHost()
        {
            string name = Unique("host");
            // Placed by location with no affinity group, which is enough for deployments.
            _ctx.HostingService.CreateHost(name, "label", "", "Anywhere US", null, out _rid);
            return name;
        }

        void Deploy(string Host, string Slot, string Name, params string[] Roles)
        {
            // The label is Name + " label", and the configuration is built from the Roles
            // arguments.
            _ctx.HostingService.CreateDeployment(Host, Slot, Name, "http://127.0.0.1:10000/pkg/app.cspkg", Encoding.UTF8.GetBytes(Config(Roles)), Name + " label", true, false, out _rid);
        }

        XElement Deployment(string Host, string Slot)
        {
            return XElement.Parse(_ctx.HostingService.GetDeploymentBySlot(Host, Slot, out _rid));
        }

        static WAException Fails(Action Call)
        {
            // Assert.Throws requires exactly WAException, so a derived or a different exception
            // fails the test.
            return Assert.Throws<WAException>(() => Call());
        }

        [Fact]
        public void HostedServices_AreCreatedListedUpdatedAndDeleted()
        {
            string name = Unique("host");
            // Created with an affinity group and no location, which is why the group is asserted
            // below.
            _ctx.HostingService.CreateHost(name, "My label", "My description", null, "lazy-group", out _rid);
            Assert.Contains(name, Names(_ctx.HostingService.ListHosts(out _rid), WA + "HostedService", WA + "ServiceName"));

            _ctx.HostingService.UpdateHost(name, "New label", "New description", out _rid);
            XElement props = XElement.Parse(_ctx.HostingService.GetHostProperties(name, false, out _rid)).Element(WA + "HostedServiceProperties");
            // The label is Base64 in the properties; the description is plain text.
            Assert.Equal("New label", Text((string)props.Element(WA + "Label")));
            Assert.Equal("New description", (string)props.Element(WA + "Description"));
            Assert.Equal("lazy-group", (string)props.Element(WA + "AffinityGroup"));

            _ctx.HostingService.DeleteHost(name, out _rid);
            Assert.DoesNotContain(name, Names(_ctx.HostingService.ListHosts(out _rid), WA + "HostedService", WA + "ServiceName"));
        }

        [Fact]
        public void Deployments_AreCreatedFromTheirConfigurationSwappedAndDeleted()
        {
            string host = NewHost();
            // v1 goes to Production with two Web instances, and v2 to Staging with one Web and two
            // Worker instances.
            Deploy(host, "Production", "v1", "Web:2");
            Deploy(host, "Staging", "v2", "Web:1", "Worker:2");

            XElement staging = XElement.Parse(_ctx.HostingService.GetDeploymentByName(host, "v2", out _rid));
            Assert.Equal("Staging", (string)staging.Element(WA + "DeploymentSlot"));
            Assert.Equal(new[] { "Web", "Worker" }, Names(staging.ToString(), WA + "Role", WA + "RoleName"));
            // Instances are expected as Role_IN_index per role, so Web:1 and Worker:2 give
            // Web_IN_0, Worker_IN_0 and Worker_IN_1.
            Assert.Equal(new[] { "Web_IN_0", "Worker_IN_0", "Worker_IN_1" }, Names(staging.ToString(), WA + "RoleInstance", WA + "InstanceName"));
            // Passing true embeds the deployments, so both v1 and v2 appear in the properties.
            XElement embedded = XElement.Parse(_ctx.HostingService.GetHostProperties(host, true, out _rid));
            Assert.Equal(new[] { "v1", "v2" }, Names(embedded.ToString(), WA + "Deployment", WA + "Name"));

            // After the swap v2 is in Production and v1 in Staging.
            _ctx.HostingService.SwapDeployment(host, "v1", "v2", out _rid);
            Assert.Equal("v2", (string)Deployment(host, "Production").Element(WA + "Name"));
            Assert.Equal("v1", (string)Deployment(host, "Staging").Element(WA + "Name"));

            _ctx.HostingService.DeleteDeploymentByName(host, "v1", out _rid);
            // This deletes v2, because the swap moved v2 into Production; together with v1 gone
            // above, no deployments remain.
            _ctx.HostingService.DeleteDeploymentBySlot(host, "Production", out _rid);
            Assert.Empty(Names(_ctx.HostingService.GetHostProperties(host, true, out _rid), WA + "Deployment", WA + "Name"));
        }

        [Fact]
        public void Deployments_ChangeStatusAndConfiguration()
        {
            string host = NewHost();
            Deploy(host, "Production", "v1", "Web:1");

            _ctx.HostingService.UpdateDeploymentStatusBySlot(host, "Production", "Suspended", out _rid);
            XElement suspended = Deployment(host, "Production");
            // Suspending the deployment is expected to stop every instance, while resuming makes
            // each Ready.
            Assert.Equal("Suspended", (string)suspended.Element(WA + "Status"));
            Assert.Equal(new[] { "Stopped" }, suspended.Descendants(WA + "InstanceStatus").Select(s => s.Value));
            _ctx.HostingService.UpdateDeploymentStatusByName(host, "v1", "Running", out _rid);
            Assert.Equal(new[] { "Ready" }, Deployment(host, "Production").Descendants(WA + "InstanceStatus").Select(s => s.Value));

            // Raising Web to 3 is expected to add a third instance; lowering it to 2 removes one.
            _ctx.HostingService.ChangeDeploymentConfigurationByName(host, "v1", Config("Web:3"), out _rid);
            Assert.Equal(3, Deployment(host, "Production").Descendants(WA + "RoleInstance").Count());
            _ctx.HostingService.ChangeDeploymentConfigurationBySlot(host, "Production", Config("Web:2"), out _rid);
            XElement changed = Deployment(host, "Production");
            // The stored configuration must equal the text sent, byte for byte once decoded.
            Assert.Equal(Config("Web:2"), Text((string)changed.Element(WA + "Configuration")));
            Assert.Equal(2, changed.Descendants(WA + "RoleInstance").Count());
        }

        [Fact]
        public void Deployments_AreUpgradedAndWalkedThroughUpgradeDomains()
        {
            string host = NewHost();
            Deploy(host, "Staging", "v1", "Web:2");

            // The first upgrade is expected to leave the deployment at upgrade domain 0.
            _ctx.HostingService.UpgradeDeploymentBySlot(host, "Staging", false, "http://127.0.0.1:10000/pkg/v2.cspkg", Config("Web:2"), "v2 label", "Web", out _rid);
            Assert.Equal("0", (string)Deployment(host, "Staging").Descendants(WA + "CurrentUpgradeDomain").Single());
            // Walking domain 0 moves the upgrade on to domain 1.
            _ctx.HostingService.WalkUpgradeDomainByDeploymentName(host, "v1", "0", out _rid);
            Assert.Equal("1", (string)Deployment(host, "Staging").Descendants(WA + "CurrentUpgradeDomain").Single());
            _ctx.HostingService.WalkUpgradeDomainByDeploymentSlot(host, "Staging", "1", out _rid);
            // After domain 1 is walked the UpgradeStatus element is gone, which means the upgrade
            // has finished.
            Assert.Null(Deployment(host, "Staging").Element(WA + "UpgradeStatus"));

            // This upgrade is checked as finished right away, with its new label and four
            // instances, and no UpgradeStatus left.
            _ctx.HostingService.UpgradeDeploymentByName(host, "v1", true, "http://127.0.0.1:10000/pkg/v3.cspkg", Config("Web:4"), "v3 label", null, out _rid);
            XElement upgraded = Deployment(host, "Staging");
            Assert.Equal("v3 label", Text((string)upgraded.Element(WA + "Label")));
            Assert.Equal(4, upgraded.Descendants(WA + "RoleInstance").Count());
            Assert.Null(upgraded.Element(WA + "UpgradeStatus"));
        }

        [Fact]
        public void RoleInstances_AreRebootedAndReimaged()
        {
            string host = NewHost();
            Deploy(host, "Production", "v1", "Web:2");

            // Both reboot and reimage are called once by deployment name and once by slot, each on
            // an instance that exists.
            _ctx.HostingService.RebootDeploymentRoleInstanceByDeploymentName(host, "v1", "Web_IN_0", out _rid);
            _ctx.HostingService.RebootDeploymentRoleInstanceByDeploymentSolt(host, "Production", "Web_IN_1", out _rid);
            _ctx.HostingService.ReimageRoleInstanceByDeploymentName(host, "v1", "Web_IN_1", out _rid);
            _ctx.HostingService.ReimageRoleInstanceByDeploymentSolt(host, "Production", "Web_IN_0", out _rid);
            // Web_IN_9 does not exist in a Web:2 deployment, so both calls are expected to fail
            // with 404.
            Assert.Equal(404, Fails(() => _ctx.HostingService.RebootDeploymentRoleInstanceByDeploymentName(host, "v1", "Web_IN_9", out _rid)).HttpStatusCode);
            Assert.Equal(404, Fails(() => _ctx.HostingService.ReimageRoleInstanceByDeploymentSolt(host, "Production", "Web_IN_9", out _rid)).HttpStatusCode);
        }

        [Fact]
        public void Locations_AreListed()
        {
            XElement locations = XElement.Parse(_ctx.LocationService.GetLocations(out _rid));
            Assert.Contains("North Europe", locations.Elements(WA + "Location").Select(l => (string)l.Element(WA + "DisplayName")));
        }

        [Fact]
        public void AffinityGroups_AreListedWithTheirMembers()
        {
            Assert.Contains("lazy-group", Names(_ctx.AffinityGroupService.ListAffinityGroups(out _rid), WA + "AffinityGroup", WA + "Name"));

            string name = Unique("host");
            // A new member of the group, so the group's properties must list it among its
            // HostedServices.
            _ctx.HostingService.CreateHost(name, "label", "", null, "lazy-group", out _rid);
            XElement group = XElement.Parse(_ctx.AffinityGroupService.GetAffinityGroupProperties("lazy-group", out _rid));
            Assert.Equal("North Europe", (string)group.Element(WA + "Location"));
            Assert.Contains(name, Names(group.Element(WA + "HostedServices").ToString(), WA + "HostedService", WA + "ServiceName"));
        }

        [Fact]
        public void ServiceCertificates_AreAddedListedReadAndDeleted()
        {
            string host = NewHost();
            string thumbprint = new X509Certificate2(CertPath, "test").Thumbprint;

            // The PFX bytes are uploaded together with their password.
            _ctx.CertificateService.AddCertificate(host, File.ReadAllBytes(CertPath), "test", out _rid);
            Assert.Equal(new[] { thumbprint }, Names(_ctx.CertificateService.ListCertificates(host, out _rid), WA + "Certificate", WA + "Thumbprint"));
            // The certificate is looked up by the sha1 algorithm name and its thumbprint; its Data
            // is Base64 that must rebuild the same certificate.
            XElement certificate = XElement.Parse(_ctx.CertificateService.GetCertificate(host, "sha1", thumbprint, out _rid));
            Assert.Equal(thumbprint, new X509Certificate2(Convert.FromBase64String((string)certificate.Element(WA + "Data"))).Thumbprint);

            _ctx.CertificateService.DeleteCertificate(host, "sha1", thumbprint, out _rid);
            Assert.Empty(Names(_ctx.CertificateService.ListCertificates(host, out _rid), WA + "Certificate", WA + "Thumbprint"));
        }

        [Fact]
        public void OperatingSystems_AreListedAlsoByFamily()
        {
            XElement oses = XElement.Parse(_ctx.OSInformationService.ListOSes(out _rid));
            XElement families = XElement.Parse(_ctx.OSInformationService.ListOSFamilies(out _rid));
            // For each family, the versions under it must equal, in the same order, the versions
            // of the OSes whose Family matches the family's Name.
            foreach (XElement family in families.Elements(WA + "OperatingSystemFamily"))
                Assert.Equal(family.Descendants(WA + "Version").Select(v => v.Value),
                             oses.Elements().Where(os => (string)os.Element(WA + "Family") == (string)family.Element(WA + "Name")).Select(os => (string)os.Element(WA + "Version")));
            // Fails if the OS list is empty.
            Assert.NotEmpty(oses.Elements());
        }

        [Fact]
        public void StorageAccounts_AreCreatedReadRekeyedUpdatedAndDeleted()
        {
            string name = Unique("st");
            _ctx.StorageService.CreateAccount(name, "Store label", "Store description", "North Europe", null, out _rid);
            Assert.Contains(name, Names(_ctx.StorageService.ListStorageAccounts(out _rid), WA + "StorageService", WA + "ServiceName"));

            XElement keys = XElement.Parse(_ctx.StorageService.GetStorageAccountKeys(name, out _rid)).Element(WA + "StorageServiceKeys");
            // Regenerating the primary key must change only the primary, leaving the secondary as
            // it was.
            XElement primary = XElement.Parse(_ctx.StorageService.RegenerateStorageAccountPrimaryKey(name, out _rid)).Element(WA + "StorageServiceKeys");
            Assert.NotEqual((string)keys.Element(WA + "Primary"), (string)primary.Element(WA + "Primary"));
            Assert.Equal((string)keys.Element(WA + "Secondary"), (string)primary.Element(WA + "Secondary"));
            XElement secondary = XElement.Parse(_ctx.StorageService.RegenerateStorageAccountSecondaryKey(name, out _rid)).Element(WA + "StorageServiceKeys");
            Assert.NotEqual((string)keys.Element(WA + "Secondary"), (string)secondary.Element(WA + "Secondary"));
            // The primary read back later must equal the one returned by the latest regeneration.
            Assert.Equal((string)secondary.Element(WA + "Primary"),
                         (string)XElement.Parse(_ctx.StorageService.GetStorageAccountKeys(name, out _rid)).Descendants(WA + "Primary").Single());

            _ctx.StorageService.UpdateAccount(name, "New label", "New description", out _rid);
            XElement props = XElement.Parse(_ctx.StorageService.GetStorageAccountProperties(name, out _rid)).Element(WA + "StorageServiceProperties");
            Assert.Equal("New label", Text((string)props.Element(WA + "Label")));
            Assert.Equal("New description", (string)props.Element(WA + "Description"));
            // An update changes only the label and description; the location stays North Europe.
            Assert.Equal("North Europe", (string)props.Element(WA + "Location"));

            _ctx.StorageService.DeleteAccount(name, out _rid);
            Assert.DoesNotContain(name, Names(_ctx.StorageService.ListStorageAccounts(out _rid), WA + "StorageService", WA + "ServiceName"));
        }

        [Fact]
        public void OperationStatus_TellsTheOutcomeOfACall()
        {
            string name = Unique("host");
            _ctx.HostingService.CreateHost(name, "label", "", "Anywhere US", null, out _rid);
            // _rid is read as the first argument before the out assignment replaces it, so the
            // status asked for is that of the CreateHost call.
            XElement operation = XElement.Parse(_ctx.TrackingStateService.GetOperationStatus(_rid, out _rid));
            Assert.Equal("Succeeded", (string)operation.Element(WA + "Status"));
            // 201 is the HTTP status the create call got.
            Assert.Equal("201", (string)operation.Element(WA + "HttpStatusCode"));
            // A random ID that no call produced gives 404.
            Assert.Equal(404, Fails(() => _ctx.TrackingStateService.GetOperationStatus(Guid.NewGuid().ToString("N"), out _rid)).HttpStatusCode);
        }

        [Fact]
        public void SqlAzureServers_AreCreatedListedGivenANewPasswordAndDeleted()
        {
            // Create generates the server name and returns it.
            string server = _ctx.SQLAzureService.Create("testadmin", "Test#Pass01", "North Central US", out _rid);
            Assert.Contains(server, Names(_ctx.SQLAzureService.ListServers(out _rid), "{http://schemas.microsoft.com/sqlazure/2011/05/}Server", "{http://schemas.microsoft.com/sqlazure/2011/05/}Name"));
            // Single fails if the new server appears more than once in the RP listing.
            XElement viaRP = XElement.Parse(_ctx.SQLAzureService.ListServersViaRP(out _rid)).Elements(SQL + "Server").Single(s => (string)s.Element(SQL + "Name") == server);
            Assert.Equal("testadmin", (string)viaRP.Element(SQL + "AdministratorLogin"));
            Assert.Equal("North Central US", (string)viaRP.Element(SQL + "Location"));

            // The reset is not checked here; a failure would throw before the delete.
            _ctx.SQLAzureService.ResetPassword(server, "Other#Pass02", out _rid);
            _ctx.SQLAzureService.Delete(server, out _rid);
            Assert.DoesNotContain(server, Names(_ctx.SQLAzureService.ListServersViaRP(out _rid), SQL + "Server", SQL + "Name"));
        }

        [Fact]
        public void FirewallRules_AreCreatedUpdatedDetectedAndDeleted()
        {
            string server = _ctx.SQLAzureService.Create("testadmin", "Test#Pass01", "North Central US", out _rid);
            // Returns a rule's "start-end" range by name, null when the rule is absent, and throws
            // if the name appears twice.
            Func<string, string> range = rule => XElement.Parse(_ctx.SQLAzureService.ListFirewallRules(server, out _rid)).Elements(SQL + "FirewallRule")
                .Where(r => (string)r.Element(SQL + "Name") == rule).Select(r => r.Element(SQL + "StartIpAddress").Value + "-" + r.Element(SQL + "EndIpAddress").Value).SingleOrDefault();

            _ctx.SQLAzureService.CreateFirewallRule(server, "office", IPAddress.Parse("10.0.0.1"), IPAddress.Parse("10.0.0.9"), out _rid);
            Assert.Equal("10.0.0.1-10.0.0.9", range("office"));
            // A range may start and end at the same address.
            _ctx.SQLAzureService.UpdateFirewallRule(server, "office", IPAddress.Parse("10.0.1.1"), IPAddress.Parse("10.0.1.1"), out _rid);
            Assert.Equal("10.0.1.1-10.0.1.1", range("office"));

            IPAddress detected;
            _ctx.SQLAzureService.CreateFirewallRuleWithIPAutoDetection(server, "me", out detected, out _rid);
            // The service sees the test's own connection from loopback, so that is the address
            // detected and stored.
            Assert.Equal(IPAddress.Loopback, detected);
            Assert.Equal("127.0.0.1-127.0.0.1", range("me"));
            _ctx.SQLAzureService.AuthorizeCloudApplicationToAccess(server, out _rid);
            Assert.Equal("0.0.0.0-0.0.0.0", range("CloudAppOnlyRule"));

            _ctx.SQLAzureService.DeleteFirewallRule(server, "office", out _rid);
            Assert.Null(range("office"));
        }

        [Fact]
        public void Context_TakesAStoreThumbprintAndChangesSubscription()
        {
            // PersistKeySet keeps the private key available after the certificate has been added
            // to the store and is found there by thumbprint.
            X509Certificate2 cert = new X509Certificate2(CertPath, "test", X509KeyStorageFlags.PersistKeySet);
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            // The certificate goes into the current user's personal store; the finally block
            // removes it even when an assertion fails.
            store.Add(cert);
            try
            {
                // This constructor takes a thumbprint, so the certificate has to be found in the
                // store.
                ServiceManagementContext ctx = Context(new ServiceManagementContext(cert.Thumbprint, Subscription));
                Assert.Contains("lazyweb", ctx.HostingService.ListHosts(out _rid));

                // Any call under an unknown subscription is expected to get 403.
                ctx.ChangeSubscription("00000000-0000-0000-0000-0000000000ff");
                Assert.Equal(403, Fails(() => ctx.LocationService.GetLocations(out _rid)).HttpStatusCode);
                // This overload sets the certificate thumbprint and the subscription together, and
                // calls work again afterwards.
                ctx.ChangeSubscription(cert.Thumbprint, Subscription);
                Assert.Contains("lazyweb", ctx.HostingService.ListHosts(out _rid));

                // Providers that were never loaded stay null through a change.
                ServiceManagementContext hostingOnly = new ServiceManagementContext(cert, "00000000-0000-0000-0000-0000000000ff");
                hostingOnly.LoadHostingManagmentProvider(new WAHostingService());
                hostingOnly.ChangeSubscription(Subscription);
                Assert.Contains("lazyweb", hostingOnly.HostingService.ListHosts(out _rid));
                Assert.Null(hostingOnly.LocationService);
            }
            finally
            {
                store.Remove(cert);
                store.Close();
            }
        }

        [Theory]
        [InlineData("unknown hosted service", 404, "ResourceNotFound")]
        [InlineData("existing hosted service name", 409, "ConflictError")]
        [InlineData("occupied deployment slot", 409, "ConflictError")]
        [InlineData("configuration without roles", 400, "BadRequest")]
        [InlineData("weak SQL password", 400, "40632")]
        [InlineData("unknown firewall rule", 404, "ResourceNotFound")]
        [InlineData("unknown subscription", 403, "ForbiddenError")]
        public void ServiceErrors_BecomeWAExceptionsWithStatusCodeAndMessage(string Case, int Status, string Code)
        {
            string rid;
            ServiceManagementContext other = Context(new ServiceManagementContext(new X509Certificate2(CertPath, "test"), Guid.NewGuid().ToString()));
            // Lambdas have no type of their own, so the cast to Action on the last branch gives
            // the chained conditional its type.
            Action call =
                Case == "unknown hosted service" ? () => _ctx.HostingService.GetHostProperties(Unique("none"), false, out rid)
              : Case == "existing hosted service name" ? () => _ctx.HostingService.CreateHost("lazyweb", "label", "", "Anywhere US", null, out rid)
              : Case == "occupied deployment slot" ? () => Deploy("lazyweb", "Production", Unique("v"), "Web:1")
              : Case == "configuration without roles" ? () => _ctx.HostingService.CreateDeployment(NewHost(), "Staging", "v1", "http://p", Encoding.UTF8.GetBytes("<ServiceConfiguration/>"), "l", false, false, out rid)
              : Case == "weak SQL password" ? () => _ctx.SQLAzureService.ResetPassword("lzsqlsrv01", "weak", out rid)
              : Case == "unknown firewall rule" ? () => _ctx.SQLAzureService.DeleteFirewallRule("lzsqlsrv01", Unique("none"), out rid)
              : (Action)(() => other.HostingService.ListHosts(out rid));

            WAException e = Fails(call);
            Assert.Equal(Status, e.HttpStatusCode);
            Assert.Equal(Code, e.Code);
            Assert.False(string.IsNullOrEmpty(e.Error));
            // The exception's Message is the service's error text itself.
            Assert.Equal(e.Error, e.Message);
        }

        [Fact]
        public void UnreachableHost_IsAWAExceptionWithStatusZero()
        {
            // Binding to port 0 lets the system pick a free port; stopping the listener right away
            // leaves nothing listening on it, so the connect is refused.
            System.Net.Sockets.TcpListener closed = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            closed.Start();
            int port = ((System.Net.IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();

            // Network is called directly, without a context, against the closed local port.
            WAException e = Fails(() => new Network(new X509Certificate2(CertPath, "test")).PerformHttpGetRequest("http://localhost:" + port + "/", ServiceVersions.Ver20091001, out _rid));
            Assert.Equal(0, e.HttpStatusCode);
            Assert.Equal("ConnectFailure", e.Code);
        }

        [Theory]
        [InlineData("host without location or group", "ERROR_AFFINITY_GROUP_IS_REQUIRED_WHEN_LOCATION_IS_EMPTY")]
        [InlineData("host label over 100", "ERROR_LABEL_LENGTH_IS_OVER_100_CHARACTERS")]
        [InlineData("deployment without name", "ERROR_DEPLOYMENT_NAME_IS_REQUIRED")]
        [InlineData("swap without staging name", "ERROR_SOURCE_DEPLOYMENT_NAME_IS_REQUIRED")]
        [InlineData("reboot without instance", "ERROR_ROLE_INSTANCE_NAME_REQUIRED")]
        [InlineData("storage description over 1024", "ERROR_DESCRIPTION_LENGTH_IS_OVER_1024_CHARACTERS")]
        public void LocalChecks_ThrowWithStatusZeroBeforeAnyRequest(string Case, string Code)
        {
            // An unknown subscription: a request that reached the stand-in would fail with 403.
            ServiceManagementContext ctx = Context(new ServiceManagementContext(new X509Certificate2(CertPath, "test"), Guid.NewGuid().ToString()));
            string rid;
            // A 101-character label and a 1025-character description are one over their limits; an
            // empty affinity group with a null location counts as neither being given.
            Action call =
                Case == "host without location or group" ? () => ctx.HostingService.CreateHost("h", "l", "", null, "", out rid)
              : Case == "host label over 100" ? () => ctx.HostingService.CreateHost("h", new string('x', 101), "", "Anywhere US", null, out rid)
              : Case == "deployment without name" ? () => ctx.HostingService.CreateDeployment("h", "Staging", "", "http://p", new byte[] { 1 }, "l", false, false, out rid)
              : Case == "swap without staging name" ? () => ctx.HostingService.SwapDeployment("h", "v1", null, out rid)
              : Case == "reboot without instance" ? () => ctx.HostingService.RebootDeploymentRoleInstanceByDeploymentSolt("h", "Production", "", out rid)
              : (Action)(() => ctx.StorageService.CreateAccount("s", "l", new string('x', 1025), "Anywhere US", null, out rid));

            WAException e = Fails(call);
            // Status zero, where any request would have failed with 403, shows that the check ran
            // locally.
            Assert.Equal(0, e.HttpStatusCode);
            Assert.Equal(Code, e.Code);
        }

        [Fact]
        public void ManagementCert_UnknownThumbprintIsAWAException()
        {
            // A thumbprint that is not in the store gives a local error with no HTTP status.
            WAException e = Fails(() => ManagementCert.GetManagementCertByThumbprint("00112233445566778899AABBCCDDEEFF00112233"));
            Assert.Equal(0, e.HttpStatusCode);
            Assert.Equal("ERROR_MANAGEMENT_CERT_NOT_FOUND", e.Code);
        }

        [Fact]
        public void Helper_LoadsListingTextThatKeepsAByteOrderMark()
        {
            // The text starts with the U+FEFF byte order mark character ahead of the root element.
            string listing = "\uFEFF<Servers xmlns=\"http://schemas.microsoft.com/sqlazure/2010/12/\"><Server><Name>s1</Name></Server></Servers>";
            System.Xml.XmlDocument doc = Helper.ConvertXmlToDoucmentObject(listing);
            Assert.Equal("Servers", doc.DocumentElement.LocalName);
            // The document's only text node is the server name, so InnerText of the root is "s1".
            Assert.Equal("s1", doc.DocumentElement.InnerText);
        }

        [Fact]
        public void ServerUtility_BuildsTheConnectionStringOfAServer()
        {
            // Builds a connection string for the shop database on the named server.
            string connection = new ServerUtility("lzsqlsrv01", "lazyadmin", "Lazy#Pass01").BuildConnectionString("shop");
            var builder = new System.Data.SqlClient.SqlConnectionStringBuilder(connection);
            // The data source is the server name followed by .database.windows.net.
            Assert.Equal("lzsqlsrv01.database.windows.net", builder.DataSource);
            Assert.Equal("shop", builder.InitialCatalog);
            // The user is the login followed by @ and the server name.
            Assert.Equal("lazyadmin@lzsqlsrv01", builder.UserID);
            Assert.Equal("Lazy#Pass01", builder.Password);
            // The built string must turn encryption on.
            Assert.True(builder.Encrypt);
        }
    }
}
