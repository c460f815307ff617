/*
 * Three property-grid editors that act on SQL Azure through dialogs and leave the edited
 * property's value unchanged. The firewall editor only opens a dialog. The admin-password editor
 * asks for a password, calls ResetPassword on Global.ServiceContext on the UI thread, and updates
 * Global.SqlAzureServerPasswords. The login-password editor unpacks server, admin credentials and
 * login from the value, then runs ServerUtility.ChangeLoginPassword inside a LoadingState so the
 * UI waits on a modal dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using EasyAzure.Core;
using EasyAzure.SqlAzure;
using LazybonesCloudConsole.Dialogs;

namespace LazybonesCloudConsole.TypeEditors
{
    /// <summary>
    /// Opens the firewall rules of the SQL Azure server named by the property's value
    /// </summary>
    public class SqlAzureServerFirewallTypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal makes a property grid show a button that calls EditValue; the other two
            // editors use the same style.
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (SqlAzureServerFirewallEditor frm = new SqlAzureServerFirewallEditor((string)value))
                frm.ShowDialog();
            // The incoming value is returned as it was, so opening the firewall dialog never
            // changes the property itself.
            return value;
        }
    }

    /// <summary>
    /// Resets the administrator password of the SQL Azure server named by the property's value
    /// </summary>
    public class SqlAzureServerPasswordTypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            string serverName = (string)value;
            string requestID = null;
            using (SqlAzureAdminPassword dlg = new SqlAzureAdminPassword(serverName, null, "Reset Administrator Password", "Please enter the new administrator password of this SQL Azure server."))
            {
                // Any result other than OK returns before anything is sent, leaving both the
                // server and the cached password untouched.
                if (dlg.ShowDialog() != DialogResult.OK)
                    return value;
                try
                {
                    // If this throws a WAException, the next line is skipped, so the cached
                    // password keeps its old value when the reset fails.
                    Global.ServiceContext.SQLAzureService.ResetPassword(serverName, dlg.SqlAzureAdminPwd, out requestID);
                    // Databases and logins are listed with the new password from now on.
                    Global.SqlAzureServerPasswords[serverName] = dlg.SqlAzureAdminPwd;
                    MessageBox.Show("Administrator password is reset successfully.", "Completed", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (WAException wae)
                {
                    MessageBox.Show("Administrator password cannot be reset because: " + wae.Error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return value;
        }
    }

    /// <summary>
    /// Changes the password of a login; the property's value is "server;admin;adminpassword;login"
    /// </summary>
    public class SqlAzureLoginPasswordTypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The value needs at least four ';'-separated parts: "srv;admin;pw;bob" gives server
            // "srv", admin login "admin", admin password "pw" and the login "bob" whose password
            // changes.
            string[] login = ((string)value).Split(';');
            using (SqlAzureAdminPassword dlg = new SqlAzureAdminPassword(login[0], login[3], "Change Login Password", "Please enter the new password of this login."))
            {
                if (dlg.ShowDialog() != DialogResult.OK)
                    return value;
                try
                {
                    using (LoadingState ldState = new LoadingState("Please wait", "Changing Login Password", "Please wait while system is changing the password of the login."))
                    {
                        // The delegate runs on the worker thread; an exception it throws is
                        // rethrown by StartWorker on this thread, so a SqlAzureException reaches
                        // the catch below while other types leave EditValue.
                        ldState.WorkerHandler += new EventHandler(delegate(object s, EventArgs a)
                        {
                            new ServerUtility(login[0], login[1], login[2]).ChangeLoginPassword(login[3], dlg.SqlAzureAdminPwd);
                        });
                        ldState.StartWorker();
                    }
                    // Reached only when StartWorker returned without rethrowing, that is, when the
                    // background change completed.
                    MessageBox.Show("Login password is changed successfully.", "Completed", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (SqlAzureException sqle)
                {
                    MessageBox.Show("Login password cannot be changed because: " + sqle.Error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return value;
        }
    }
}
