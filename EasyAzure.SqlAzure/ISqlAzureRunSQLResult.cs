/*
 * Outcome of ServerUtility.RunSQL: either a filled query table or an affected-row count.
 */
using System.Data;

namespace EasyAzure.SqlAzure
{
    public interface ISqlAzureRunSQLResult
    {
        bool IsCommandResult();
        bool IsQueryResult();
        DataTable GetQueryResult();
        int GetCommandResult();
    }
}
