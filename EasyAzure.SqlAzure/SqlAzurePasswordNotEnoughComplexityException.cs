/*
 * Fixed-code exception HandlingSqlException returns when a SqlException carries number 40632.
 */
namespace EasyAzure.SqlAzure
{
    public class SqlAzurePasswordNotEnoughComplexityException : SqlAzureException
    {
        public SqlAzurePasswordNotEnoughComplexityException()
            : base("40632", "Password is not enough to complex, please check your password's complexity.")
        {

        }
    }
}
