// Stand-in for the Activa.CoolStorage ORM: an entity's table, its emitted concrete type and the SQLite access.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Mono.Data.Sqlite;

namespace Activa.CoolStorage
{
    /// <summary>
    /// The mapping of one entity class: its table, columns, relations, primary key and the concrete
    /// type made at run time to implement its abstract properties. Guid values are stored as text
    /// ("D" form), bool as 0/1, DateTime as sortable invariant text.
    /// </summary>
    internal class CSSchema
    {
        private static readonly ModuleBuilder module = AppDomain.CurrentDomain
            .DefineDynamicAssembly(new AssemblyName("Activa.CoolStorage.Emitted"), AssemblyBuilderAccess.Run)
            .DefineDynamicModule("Activa.CoolStorage.Emitted");

        internal readonly string Table;
        internal readonly List<PropertyInfo> Columns = new List<PropertyInfo>();
        internal readonly Dictionary<string, RelationAttribute> Relations = new Dictionary<string, RelationAttribute>();
        internal readonly Type Type;
        private int[] keys;

        internal CSSchema(Type entity)
        {
            Table = ((MapToAttribute)Attribute.GetCustomAttribute(entity, typeof(MapToAttribute))).Name;
            lock (module)
            {
                TypeBuilder type = module.DefineType(entity.FullName, TypeAttributes.Public | TypeAttributes.Sealed, entity);
                type.DefineDefaultConstructor(MethodAttributes.Public);
                foreach (PropertyInfo property in entity.GetProperties())
                {
                    MethodInfo getter = property.GetGetMethod();
                    if (getter == null || !getter.IsAbstract)
                    {
                        continue;
                    }
                    RelationAttribute relation = (RelationAttribute)Attribute.GetCustomAttribute(property, typeof(RelationAttribute));
                    ILGenerator il = Override(type, getter);
                    il.Emit(OpCodes.Ldarg_0);
                    if (relation != null)
                    {
                        // GetObject<Target>(name) or GetList<Target>(name) for a CSList<Target>
                        bool one = relation is ManyToOneAttribute;
                        Relations[property.Name] = relation;
                        il.Emit(OpCodes.Ldstr, property.Name);
                        il.Emit(OpCodes.Call, Helper(entity, one ? "GetObject" : "GetList")
                            .MakeGenericMethod(one ? property.PropertyType : property.PropertyType.GetGenericArguments()[0]));
                    }
                    else
                    {
                        // (Type)GetField(column), and SetField(column, (object)value)
                        il.Emit(OpCodes.Ldc_I4, Columns.Count);
                        il.Emit(OpCodes.Call, Helper(entity, "GetField"));
                        il.Emit(OpCodes.Unbox_Any, property.PropertyType);
                        MethodInfo setter = property.GetSetMethod();
                        if (setter != null && setter.IsAbstract)
                        {
                            ILGenerator set = Override(type, setter);
                            set.Emit(OpCodes.Ldarg_0);
                            set.Emit(OpCodes.Ldc_I4, Columns.Count);
                            set.Emit(OpCodes.Ldarg_1);
                            if (property.PropertyType.IsValueType)
                            {
                                set.Emit(OpCodes.Box, property.PropertyType);
                            }
                            set.Emit(OpCodes.Call, Helper(entity, "SetField"));
                            set.Emit(OpCodes.Ret);
                        }
                        Columns.Add(property);
                    }
                    il.Emit(OpCodes.Ret);
                }
                Type = type.CreateType();
            }
        }

        /// <summary>
        /// Indexes in Columns of the primary key columns, in the key's order (PRAGMA table_info).
        /// </summary>
        internal int[] Keys
        {
            get
            {
                if (keys == null)
                {
                    SortedList<long, int> pk = new SortedList<long, int>();
                    using (SqliteConnection connection = Open())
                    using (SqliteDataReader reader = Command(connection, "PRAGMA table_info(" + Table + ")", null).ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            long position = Convert.ToInt64(reader["pk"]);
                            if (position > 0)
                            {
                                pk.Add(position, IndexOf((string)reader["name"]));
                            }
                        }
                    }
                    keys = pk.Values.ToArray();
                }
                return keys;
            }
        }

        internal int IndexOf(string column)
        {
            return Columns.FindIndex(p => string.Equals(p.Name, column, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// "Key1=@k0 AND Key2=@k1", adding the parameters for the given key values.
        /// </summary>
        internal string KeyFilter(object[] key, List<object> parameters)
        {
            for (int i = 0; i < key.Length; i++)
            {
                parameters.Add("@k" + i);
                parameters.Add(key[i]);
            }
            return string.Join(" AND ", Keys.Select((k, i) => Columns[k].Name + "=@k" + i));
        }

        /// <summary>
        /// The matching rows, each as column values converted to the property types.
        /// </summary>
        internal List<object[]> Select(string filter, IList<object> parameters, string order, int limit)
        {
            string sql = "SELECT " + string.Join(", ", Columns.Select(p => p.Name)) + " FROM " + Table
                + (filter == null ? "" : " WHERE " + filter)
                + (order == null ? "" : " ORDER BY " + order)
                + (limit > 0 ? " LIMIT " + limit : "");
            List<object[]> rows = new List<object[]>();
            using (SqliteConnection connection = Open())
            using (SqliteDataReader reader = Command(connection, sql, parameters).ExecuteReader())
            {
                while (reader.Read())
                {
                    rows.Add(Columns.Select((p, i) => FromDb(reader.GetValue(i), p.PropertyType)).ToArray());
                }
            }
            return rows;
        }

        internal void Execute(string sql, IList<object> parameters)
        {
            using (SqliteConnection connection = Open())
            {
                Command(connection, sql, parameters).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Read once: System.Web may later put its own configuration in place of the config file's.
        /// </summary>
        private static readonly string connectionString = ConfigurationManager.ConnectionStrings["CoolStorage"].ConnectionString;

        private static SqliteConnection Open()
        {
            SqliteConnection connection = new SqliteConnection(connectionString);
            connection.Open();
            Command(connection, "PRAGMA foreign_keys = ON", null).ExecuteNonQuery();
            return connection;
        }

        /// <summary>
        /// A command with the parameters given as name/value pairs.
        /// </summary>
        private static SqliteCommand Command(SqliteConnection connection, string sql, IList<object> parameters)
        {
            SqliteCommand command = new SqliteCommand(sql, connection);
            for (int i = 0; parameters != null && i < parameters.Count; i += 2)
            {
                object value = parameters[i + 1];
                if (value is Guid)
                {
                    value = value.ToString();
                }
                else if (value is bool)
                {
                    value = (bool)value ? 1 : 0;
                }
                else if (value is DateTime)
                {
                    value = ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fffffff", CultureInfo.InvariantCulture);
                }
                command.Parameters.AddWithValue((string)parameters[i], value ?? DBNull.Value);
            }
            return command;
        }

        private static object FromDb(object value, Type type)
        {
            if (value == null || value is DBNull)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(Guid))
            {
                return value is Guid ? value : new Guid(value.ToString());
            }
            if (type == typeof(DateTime) && !(value is DateTime))
            {
                return DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture);
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private static ILGenerator Override(TypeBuilder type, MethodInfo method)
        {
            MethodBuilder body = type.DefineMethod(method.Name,
                MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.SpecialName,
                method.ReturnType, method.GetParameters().Select(p => p.ParameterType).ToArray());
            type.DefineMethodOverride(body, method);
            return body.GetILGenerator();
        }

        private static MethodInfo Helper(Type entity, string name)
        {
            return entity.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic);
        }
    }
}
