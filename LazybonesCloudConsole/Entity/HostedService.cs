/*
 * Holds one Windows Azure hosted service's settings as plain string properties, with no validation
 * or logic. The System.ComponentModel attributes only shape how a property grid shows the object:
 * ServiceName is the default property, ServiceName and Url are grouped under Profile, the rest
 * under Properties, AffinityGroup is hidden, and Location is edited through a type converter.
 */
namespace LazybonesCloudConsole.Entity {
    /// <summary>
    /// Windows Azure Hosted Service
    /// </summary>
    [System.ComponentModel.DefaultProperty("ServiceName")]
    [System.ComponentModel.Description("Windows Azure Hosted Service Properties")]
    public class HostedService {
        /// <summary>
        /// Every backing field starts as null, so each getter returns null until its setter has
        /// run; nothing here fills them in.
        /// </summary>
        private string _serviceName;
        private string _url;
        private string _location;
        /// <summary>
        /// Stays readable and writable from code even though Browsable(false) on AffinityGroup
        /// keeps it out of a property grid.
        /// </summary>
        private string _affinityGroup;
        private string _label;
        private string _description;

        /// <summary>
        ///  Service Name
        /// </summary>
        [System.ComponentModel.Bindable(System.ComponentModel.BindableSupport.No)]
        [System.ComponentModel.Category("Profile")]
        [System.ComponentModel.Description("Service Name of Hosted Service")]
        [System.ComponentModel.DesignOnly(false)]
        public string ServiceName {
            get {
                return this._serviceName;
            }
            set {
                // Any string is stored as given, including null or empty, with no trimming or
                // checks.
                this._serviceName = value;
            }
        }

        /// <summary>
        ///  Hosted Service URL
        /// </summary>
        [System.ComponentModel.Category("Profile")]
        [System.ComponentModel.Description("URL of Hosted Service")]
        [System.ComponentModel.Bindable(System.ComponentModel.BindableSupport.No)]
        [System.ComponentModel.DesignOnly(false)]
        public string Url {
            get {
                return this._url;
            }
            set {
                this._url = value;
            }
        }

        /// <summary>
        /// Location
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(LazybonesCloudConsole.Converters.WALocationConverter))]
        [System.ComponentModel.Bindable(System.ComponentModel.BindableSupport.No)]
        [System.ComponentModel.Category("Properties")]
        [System.ComponentModel.DesignOnly(false)]
        [System.ComponentModel.Description("The deployment location of Hosted Service")]
        public string Location {
            // A property grid displays and edits this value through the converter named in the
            // TypeConverter attribute, while the class itself keeps no list of allowed locations.
            get {
                return this._location;
            }
            set {
                this._location = value;
            }
        }

        /// <summary>
        /// AffinityGroup
        /// </summary>
        [System.ComponentModel.Description("The deployment location of Hosted Service")]
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Category("Properties")]
        [System.ComponentModel.Bindable(System.ComponentModel.BindableSupport.No)]
        [System.ComponentModel.DesignOnly(false)]
        public string AffinityGroup {
            get {
                return this._affinityGroup;
            }
            set {
                this._affinityGroup = value;
            }
        }

        /// <summary>
        /// Label
        /// </summary>
        [System.ComponentModel.Category("Properties")]
        [System.ComponentModel.DesignOnly(false)]
        [System.ComponentModel.Description("The deployment label of Hosted Service")]
        [System.ComponentModel.Bindable(System.ComponentModel.BindableSupport.No)]
        public string Label {
            get {
                return this._label;
            }
            set {
                // As with the other setters, the label is stored unchanged, so length or format
                // limits must be enforced by whatever code sends it on.
                this._label = value;
            }
        }

        /// <summary>
        /// Description
        /// </summary>
        [System.ComponentModel.Description("The deployment description of Hosted Service")]
        [System.ComponentModel.Category("Properties")]
        [System.ComponentModel.Bindable(System.ComponentModel.BindableSupport.No)]
        [System.ComponentModel.DesignOnly(false)]
        public string Description {
            get {
                return this._description;
            }
            set {
                // The description is kept as given, and an empty string stays distinct from null.
                this._description = value;
            }
        }
    }
}
