// Stand-in for the Activa.CoolStorage ORM: lists of entities, read when made.
using System;
using System.Collections.Generic;

namespace Activa.CoolStorage
{
    /// <summary>
    /// The rows of T matching a filter, loaded when the list is made.
    /// </summary>
    public class CSList<T> : List<T> where T : CSObject<T>
    {
        private string filter;
        private object[] parameters;
        private string order;
        private int limit;

        internal CSList<T> Load(string filter, object[] parameters, string order, int limit)
        {
            this.filter = filter;
            this.parameters = parameters;
            this.order = order;
            this.limit = limit;
            AddRange(CSObject<T>.Select(filter, parameters, order, limit));
            return this;
        }

        /// <summary>
        /// The same rows read again, sorted by the column (an SQL ORDER BY term).
        /// </summary>
        public CSList<T> OrderedBy(string column)
        {
            return Same().Load(filter, parameters, column, limit);
        }

        /// <summary>
        /// The first rows only, read again.
        /// </summary>
        public CSList<T> LimitTo(int count)
        {
            return Same().Load(filter, parameters, order, count);
        }

        public void Save()
        {
            ForEach(item => item.Save());
        }

        public void DeleteAll()
        {
            ForEach(item => item.Delete());
            Clear();
        }

        private CSList<T> Same()
        {
            return (CSList<T>)Activator.CreateInstance(GetType());
        }
    }

    public class CSList<T, K> : CSList<T> where T : CSObject<T, K>
    {
    }
}
