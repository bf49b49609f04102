// Stand-in for the Activa.CoolStorage ORM: the entity base classes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Activa.CoolStorage
{
    /// <summary>
    /// Base of an entity: an abstract class mapped to a table, whose abstract properties are its
    /// columns (named like the properties) or relations. Filters are SQL with @parameters, given
    /// as name/value pairs.
    /// </summary>
    public abstract class CSObject<T> where T : CSObject<T>
    {
        internal static readonly CSSchema Schema = new CSSchema(typeof(T));

        /// <summary>
        /// Column values, in the order of Schema.Columns.
        /// </summary>
        private object[] values;

        /// <summary>
        /// Primary key values as read or last saved; null for an object not in the database.
        /// </summary>
        private object[] savedKey;

        protected CSObject()
        {
            values = Schema.Columns.Select(p => p.PropertyType.IsValueType ? Activator.CreateInstance(p.PropertyType) : null).ToArray();
        }

        public static T New()
        {
            return (T)Activator.CreateInstance(Schema.Type);
        }

        public static CSList<T> List()
        {
            return new CSList<T>().Load(null, null, null, 0);
        }

        public static CSList<T> List(string filter, params object[] parameters)
        {
            return new CSList<T>().Load(filter, parameters, null, 0);
        }

        /// <summary>
        /// The first row matching the filter, or null.
        /// </summary>
        public static T ReadFirst(string filter, params object[] parameters)
        {
            return new CSList<T>().Load(filter, parameters, null, 1).FirstOrDefault();
        }

        public static T ReadUsingUniqueField(string column, object value)
        {
            return ReadFirst(column + "=@value", "@value", value);
        }

        /// <summary>
        /// Inserts a new object (an empty Guid key gets a new Guid) or updates the row it was read from.
        /// </summary>
        public void Save()
        {
            if (savedKey == null)
            {
                foreach (int k in Schema.Keys)
                {
                    if (Guid.Empty.Equals(values[k]))
                    {
                        values[k] = Guid.NewGuid();
                    }
                }
            }
            List<object> parameters = new List<object>();
            string[] columns = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                columns[i] = Schema.Columns[i].Name + "=@c" + i;
                parameters.Add("@c" + i);
                parameters.Add(values[i]);
            }
            Schema.Execute(savedKey == null
                ? "INSERT INTO " + Schema.Table + " (" + string.Join(", ", Schema.Columns.Select(p => p.Name)) + ") VALUES (" + string.Join(", ", columns.Select((c, i) => "@c" + i)) + ")"
                : "UPDATE " + Schema.Table + " SET " + string.Join(", ", columns) + " WHERE " + Schema.KeyFilter(savedKey, parameters), parameters);
            savedKey = KeyValues();
        }

        /// <summary>
        /// Deletes the row; the property values stay readable.
        /// </summary>
        public void Delete()
        {
            List<object> parameters = new List<object>();
            Schema.Execute("DELETE FROM " + Schema.Table + " WHERE " + Schema.KeyFilter(savedKey ?? KeyValues(), parameters), parameters);
            savedKey = null;
        }

        internal static IEnumerable<T> Select(string filter, object[] parameters, string order, int limit)
        {
            foreach (object[] row in Schema.Select(filter, parameters, order, limit))
            {
                T item = New();
                item.values = row;
                item.savedKey = item.KeyValues();
                yield return item;
            }
        }

        internal static T ReadKey(params object[] key)
        {
            List<object> parameters = new List<object>();
            T item = ReadFirst(Schema.KeyFilter(key, parameters), parameters.ToArray());
            if (item == null)
            {
                throw new CSObjectNotFoundException("No row of " + Schema.Table + " has the key " + string.Join(", ", key));
            }
            return item;
        }

        private object[] KeyValues()
        {
            return Schema.Keys.Select(k => values[k]).ToArray();
        }

        // Called by the property overrides that CSSchema emits.

        protected object GetField(int column)
        {
            return values[column];
        }

        protected void SetField(int column, object value)
        {
            values[column] = value;
        }

        protected CSList<TC> GetList<TC>(string property) where TC : CSObject<TC>
        {
            RelationAttribute relation = Schema.Relations[property];
            return CSObject<TC>.List(relation.Filter, "@key", values[Schema.IndexOf(relation.LocalKey)]);
        }

        protected TC GetObject<TC>(string property) where TC : CSObject<TC>
        {
            return GetList<TC>(property).FirstOrDefault();
        }
    }

    /// <summary>
    /// An entity whose primary key is one column.
    /// </summary>
    public abstract class CSObject<T, K> : CSObject<T> where T : CSObject<T, K>
    {
        /// <summary>
        /// Throws CSObjectNotFoundException when no row has the key.
        /// </summary>
        public static T Read(K key)
        {
            return ReadKey(key);
        }

        public new static CSList<T, K> List()
        {
            return (CSList<T, K>)new CSList<T, K>().Load(null, null, null, 0);
        }
    }

    /// <summary>
    /// An entity whose primary key is two columns, given in the key's column order.
    /// </summary>
    public abstract class CSObject<T, K1, K2> : CSObject<T> where T : CSObject<T, K1, K2>
    {
        public static T Read(K1 key1, K2 key2)
        {
            return ReadKey(key1, key2);
        }
    }
}
