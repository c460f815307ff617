/*
 * Exception ServerUtility throws for SQL failures, carrying a code as text: the SQL error number,
 * or -1 for non-SQL failures.
 */
using System;

namespace EasyAzure.SqlAzure
{
    public class SqlAzureException : Exception
    {
        private string _code;
        private string _errorMessage;

        #region Instance Properties


        public string Code
        {
            get { return _code; }
            private set { _code = value; }
        }

        /// <summary>
        /// Holds the same text as Message, since the constructor passes Error to the base.
        /// </summary>
        public string Error 
        {
            get { return _errorMessage; }
            private set { _errorMessage = value; }
        }


        #endregion

        public SqlAzureException(string Code, string Error) : base (Error)
        {
            this.Code = Code;
            this.Error = Error;
        }
    }
}
