/*
 * Shows the connection dialog and opens the main console window only if that dialog is not
 * cancelled.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace LazybonesCloudConsole
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Both calls must run before any form is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            using (ConnectToForm frm = new ConnectToForm())
            {
                if (frm.ShowDialog() == DialogResult.Cancel) return;
            }
            Application.Run(new ConsoleMainForm());
        }
    }
}
