/*
 * Result of RunSQL for a statement that starts with SELECT or WITH, wrapping the filled DataTable.
 */
using System.Data;

namespace EasyAzure.SqlAzure
{
    public class SqlAzureQueryResult : ISqlAzureRunSQLResult
    {
        DataTable _queryResult = null;

        public SqlAzureQueryResult(DataTable QueryResult)
        {
            _queryResult = QueryResult;
        }


        #region ISqlAzureRunSQLResult Members

        public bool IsCommandResult()
        {
            return false;
        }

        public bool IsQueryResult()
        {
            return true;
        }

        public DataTable GetQueryResult()
        {
            return _queryResult;
        }

        /// <summary>
        /// For a query this gives the table's row count, or 0 when no table was given, in place of
        /// an affected-row count.
        /// </summary>
        public int GetCommandResult()
        {
            if (_queryResult == null)
                return 0;
            else
                return _queryResult.Rows.Count;
        }

        #endregion
    }
}
