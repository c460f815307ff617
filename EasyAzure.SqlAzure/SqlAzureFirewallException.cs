/*
 * Fixed-code exception that HandlingSqlException returns for SQL error 40615.
 */
namespace EasyAzure.SqlAzure
{
    public class SqlAzureFirewallException : SqlAzureException
    {
        public SqlAzureFirewallException()
            : base("40615", "SQL Azure Firewall blocks your connection request.")
        {

        }
    }
}
