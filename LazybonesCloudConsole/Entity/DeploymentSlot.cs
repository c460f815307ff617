/*
 * Holds the details of one deployment as settable properties with no validation. Component
 * attributes make Name the default property and split the members between Profile and Properties
 * categories for property-grid display.
 */
namespace LazybonesCloudConsole.Entity {
    /// <summary>
    /// Windows Azure Deployment
    /// </summary>
    [System.ComponentModel.DefaultProperty("Name")]
    [System.ComponentModel.Description("Windows Azure Deployment Properties")]
    public class DeploymentSlot {
        private string _name;
        private string _label;
        /// <summary>
        /// Slot is a free string and is not checked against Production or Staging.
        /// </summary>
        private string _slot;
        private string _privateID;
        private string _url;
        private string _status;
        /// <summary>
        /// As an int this count reads 0 until it is set; the string fields read null instead.
        /// </summary>
        private int _upgradeDomainCount;
        /// <summary>
        /// Configuration is stored still Base64-encoded; nothing in this class decodes it, so
        /// consumers must decode it themselves.
        /// </summary>
        private string _configuration;

        /// <summary>
        /// Name of Deployment
        /// </summary>
        [System.ComponentModel.Category("Profile")]
        [System.ComponentModel.Description("Name of Deployment")]
        public string Name {
            get {
                return this._name;
            }
            set {
                this._name = value;
            }
        }

        /// <summary>
        /// Label of Deployment
        /// </summary>
        [System.ComponentModel.Category("Profile")]
        [System.ComponentModel.Description("Label of Deployment")]
        public string Label {
            get {
                return this._label;
            }
            set {
                this._label = value;
            }
        }

        /// <summary>
        /// Deployment Slot (Production or Staging)
        /// </summary>
        [System.ComponentModel.Category("Profile")]
        [System.ComponentModel.Description("Deployment Slot (Production or Staging)")]
        public string Slot {
            get {
                return this._slot;
            }
            set {
                this._slot = value;
            }
        }

        /// <summary>
        /// Private ID of Deployment
        /// </summary>
        [System.ComponentModel.Category("Profile")]
        [System.ComponentModel.Description("Private ID of Deployment")]
        public string PrivateID {
            get {
                return this._privateID;
            }
            set {
                this._privateID = value;
            }
        }

        /// <summary>
        /// URL of Deployment
        /// </summary>
        [System.ComponentModel.Category("Profile")]
        [System.ComponentModel.Description("URL of Deployment")]
        public string Url {
            // Url is kept as a plain string and is never parsed or checked as a URI.
            get {
                return this._url;
            }
            set {
                this._url = value;
            }
        }

        /// <summary>
        /// Status of Deployment
        /// </summary>
        [System.ComponentModel.Category("Properties")]
        [System.ComponentModel.Description("Status of Deployment")]
        public string Status {
            get {
                return this._status;
            }
            set {
                this._status = value;
            }
        }

        /// <summary>
        /// Number of upgrade domains of Deployment
        /// </summary>
        [System.ComponentModel.Category("Properties")]
        [System.ComponentModel.Description("Number of upgrade domains of Deployment")]
        public int UpgradeDomainCount {
            get {
                return this._upgradeDomainCount;
            }
            set {
                this._upgradeDomainCount = value;
            }
        }

        /// <summary>
        /// Service configuration of Deployment (Base64)
        /// </summary>
        [System.ComponentModel.Category("Properties")]
        [System.ComponentModel.Description("Service configuration of Deployment (Base64)")]
        public string Configuration {
            get {
                return this._configuration;
            }
            set {
                this._configuration = value;
            }
        }
    }
}
