/*
 * Property bag for one row of sys.sql_logins, filled by ServerUtility.GetLogins with each value
 * converted to a string; Password is shown masked through PasswordPropertyText and edited through
 * an editor type named by string.
 */
namespace EasyAzure.SqlAzure
{
    public class SqlAzureLogin
    {
        private string _loginName;
        private string _language;
        private string _createDate;
        private string _modifyDate;
        /// <summary>
        /// GetLogins never assigns this, so it stays null on listed logins until a caller sets it.
        /// </summary>
        private string _password;

        #region Instance Properties


        public string LoginName
        {
            get { return _loginName; }
            set { _loginName = value; }
        }

        public string Language
        {
            get { return _language; }
            set { _language = value; }
        }

        /// <summary>
        /// Date text in the current culture's format, as ToString produced it from create_date.
        /// </summary>
        public string CreateDate
        {
            get { return _createDate; }
            set { _createDate = value; }
        }

        public string ModifyDate
        {
            get { return _modifyDate; }
            set { _modifyDate = value; }
        }

        /// <summary>
        /// The console sets "server;admin;adminpassword;login" here; its editor changes the
        /// login's password.
        /// </summary>
        [System.ComponentModel.PasswordPropertyText(true)]
        [System.ComponentModel.Editor("LazybonesCloudConsole.TypeEditors.SqlAzureLoginPasswordTypeEditor, LazybonesCloudConsole", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }


        #endregion
    }
}
