/*
 * Holds one row of sys.databases as read by ServerUtility.GetDatabases, each field being the
 * string ToString produced from its column.
 */
namespace EasyAzure.SqlAzure
{
    public class SqlAzureDatabase
    {
        private string _databaseName;
        private string _compatibilityLevel;
        /// <summary>
        /// Text of create_date in the current culture's date format, not a DateTime, so comparing
        /// dates needs parsing first.
        /// </summary>
        private string _createDate;
        private string _collationName;

        #region Instance Properties


        public string DatabaseName
        {
            get { return _databaseName; }
            set { _databaseName = value; }
        }

        public string CompatibilityLevel
        {
            get { return _compatibilityLevel; } 
            set { _compatibilityLevel = value; } 
        }

        public string CreateDate
        {
            get { return _createDate; }
            set { _createDate = value; }
        }

        public string CollationName
        {
            get { return _collationName; }
            set { _collationName = value; }
        }

        #endregion
    }
}
