/*
 * Holds one role instance's name, role name and status as plain strings, with no validation or
 * logic. The System.ComponentModel attributes give PropertyGrid-style editors a default property
 * of InstanceName and group the members into Profile and Properties categories.
 */
namespace LazybonesCloudConsole.Entity {
    /// <summary>
    /// Windows Azure Role Instance
    /// </summary>
    [System.ComponentModel.DefaultProperty("InstanceName")]
    [System.ComponentModel.Description("Windows Azure Role Instance Properties")]
    public class DeploymentInstance {
        private string _instanceName;
        private string _roleName;
        /// <summary>
        /// Status is stored exactly as assigned; no set of allowed values is enforced.
        /// </summary>
        private string _status;

        /// <summary>
        /// Name of Role Instance
        /// </summary>
        [System.ComponentModel.Category("Profile")]
        [System.ComponentModel.Description("Name of Role Instance")]
        public string InstanceName {
            get {
                return this._instanceName;
            }
            set {
                this._instanceName = value;
            }
        }

        /// <summary>
        /// Role of Role Instance
        /// </summary>
        [System.ComponentModel.Category("Profile")]
        [System.ComponentModel.Description("Role of Role Instance")]
        public string RoleName {
            get {
                return this._roleName;
            }
            set {
                this._roleName = value;
            }
        }

        /// <summary>
        /// Status of Role Instance
        /// </summary>
        [System.ComponentModel.Category("Properties")]
        [System.ComponentModel.Description("Status of Role Instance")]
        public string Status {
            get {
                return this._status;
            }
            set {
                this._status = value;
            }
        }
    }
}
