/*
 * Result of RunSQL for a statement run as a non-query, holding only the affected-row count from
 * ExecuteNonQuery.
 */
using System.Data;

namespace EasyAzure.SqlAzure
{
    public class SqlAzureCommandResult : ISqlAzureRunSQLResult
    {
        int _affactedRowCount = 0;

        public SqlAzureCommandResult(int AffactedRowCount)
        {
            _affactedRowCount = AffactedRowCount;
        }

        #region ISqlAzureRunSQLResult Members

        public bool IsCommandResult()
        {
            return true;
        }

        public bool IsQueryResult()
        {
            return false;
        }

        /// <summary>
        /// A command has no table, so callers check IsQueryResult before using this.
        /// </summary>
        public DataTable GetQueryResult()
        {
            return null;
        }

        public int GetCommandResult()
        {
            return _affactedRowCount;
        }

        #endregion
    }
}
