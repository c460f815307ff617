/*
 * Holds the profile, properties and access keys of one storage account as eight plain string
 * properties, each backed by its own private field with no checks, events or derived values.
 * Callers fill and read it in any order. The System.ComponentModel attributes only describe it to
 * designer-aware viewers. DefaultProperty makes ServiceName the property selected first. Category
 * groups the properties under Profile, Properties and Keys. Description supplies the help text
 * shown for each.
 */
namespace LazybonesCloudConsole.Entity {
    /// <summary>
    /// Windows Azure Storage Account
    /// </summary>
    [System.ComponentModel.DefaultProperty("ServiceName")]
    [System.ComponentModel.Description("Windows Azure Storage Account Properties")]
    public class StorageService {
        /// <summary>
        /// Every field starts as null and stays null until its setter runs, since nothing here
        /// fills in a default, so a reader must expect null from any property that was never set.
        /// </summary>
        private string _serviceName;
        private string _url;
        private string _label;
        private string _description;
        private string _location;
        private string _affinityGroup;
        /// <summary>
        /// The two access keys sit beside the other fields with the same plain get and set, and are
        /// kept exactly as the caller supplies them, without decoding or checking their format.
        /// </summary>
        private string _primaryAccessKey;
        private string _secondaryAccessKey;

        /// <summary>
        /// Service Name of Storage Account
        /// </summary>
        [System.ComponentModel.Category("Profile")]
        [System.ComponentModel.Description("Service Name of Storage Account")]
        public string ServiceName {
            // Getters and setters pass the value straight through, so null, an empty string or any
            // other text is accepted and read back unchanged; the same holds for every property
            // below.
            get {
                return this._serviceName;
            }
            set {
                this._serviceName = value;
            }
        }

        /// <summary>
        /// URL of Storage Account
        /// </summary>
        [System.ComponentModel.Category("Profile")]
        [System.ComponentModel.Description("URL of Storage Account")]
        public string Url {
            get {
                return this._url;
            }
            set {
                this._url = value;
            }
        }

        /// <summary>
        /// The label of Storage Account
        /// </summary>
        [System.ComponentModel.Category("Properties")]
        [System.ComponentModel.Description("The label of Storage Account")]
        public string Label {
            get {
                return this._label;
            }
            set {
                this._label = value;
            }
        }

        /// <summary>
        /// The description of Storage Account
        /// </summary>
        [System.ComponentModel.Category("Properties")]
        [System.ComponentModel.Description("The description of Storage Account")]
        public string Description {
            get {
                return this._description;
            }
            set {
                this._description = value;
            }
        }

        /// <summary>
        /// The location of Storage Account
        /// </summary>
        [System.ComponentModel.Category("Properties")]
        [System.ComponentModel.Description("The location of Storage Account")]
        public string Location {
            get {
                return this._location;
            }
            set {
                this._location = value;
            }
        }

        /// <summary>
        /// The affinity group of Storage Account
        /// </summary>
        [System.ComponentModel.Category("Properties")]
        [System.ComponentModel.Description("The affinity group of Storage Account")]
        public string AffinityGroup {
            get {
                return this._affinityGroup;
            }
            set {
                this._affinityGroup = value;
            }
        }

        /// <summary>
        /// Primary access key of Storage Account
        /// </summary>
        [System.ComponentModel.Category("Keys")]
        [System.ComponentModel.Description("Primary access key of Storage Account")]
        public string PrimaryAccessKey {
            get {
                return this._primaryAccessKey;
            }
            set {
                this._primaryAccessKey = value;
            }
        }

        /// <summary>
        /// Secondary access key of Storage Account
        /// </summary>
        [System.ComponentModel.Category("Keys")]
        [System.ComponentModel.Description("Secondary access key of Storage Account")]
        public string SecondaryAccessKey {
            get {
                return this._secondaryAccessKey;
            }
            set {
                this._secondaryAccessKey = value;
            }
        }
    }
}
