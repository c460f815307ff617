/*
 * Holds a deployment role's name and OS version as plain strings. The component attributes make
 * RoleName the default property and place the name under Profile and the OS version under
 * Properties when the object is shown in a property grid.
 */
namespace LazybonesCloudConsole.Entity {
    /// <summary>
    /// Windows Azure Deployment Role
    /// </summary>
    [System.ComponentModel.DefaultProperty("RoleName")]
    [System.ComponentModel.Description("Windows Azure Deployment Role Properties")]
    public class DeploymentRole {
        private string _roleName;
        private string _osVer;

        /// <summary>
        /// Name of Role
        /// </summary>
        [System.ComponentModel.Category("Profile")]
        [System.ComponentModel.Description("Name of Role")]
        public string RoleName {
            get {
                return this._roleName;
            }
            set {
                this._roleName = value;
            }
        }

        /// <summary>
        /// Operating system version of Role
        /// </summary>
        [System.ComponentModel.Category("Properties")]
        [System.ComponentModel.Description("Operating system version of Role")]
        public string OSVer {
            get {
                return this._osVer;
            }
            set {
                this._osVer = value;
            }
        }
    }
}
