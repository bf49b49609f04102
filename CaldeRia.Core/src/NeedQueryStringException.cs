using System;

namespace CaldeRia.Core
{
    /// <summary>
    /// Carries a query string parameter name. QueryStringName stays empty when the parameterless
    /// constructor is used.
    /// </summary>
    public class NeedQueryStringException : Exception
    {
        public NeedQueryStringException()
        {
        }

        public NeedQueryStringException(string queryStringName)
        {
            this.queryStringName = queryStringName;
        }

        string queryStringName = string.Empty;

        /// <summary>
        /// Gets or sets the query string name.
        /// </summary>
        /// <value>The query string name.</value>
        public string QueryStringName
        {
            get { return queryStringName; }
            set { queryStringName = value; }
        }
    }
}
