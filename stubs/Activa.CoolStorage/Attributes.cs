// Stand-in for the Activa.CoolStorage ORM: the mapping attributes.
using System;

namespace Activa.CoolStorage
{
    /// <summary>
    /// Maps an entity class to a table.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class MapToAttribute : Attribute
    {
        public MapToAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// A relation property: rows of the target whose ForeignKey equals this row's LocalKey.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public abstract class RelationAttribute : Attribute
    {
        public string LocalKey { get; set; }

        public string ForeignKey { get; set; }

        /// <summary>
        /// The filter on the target table, with the LocalKey value as @key.
        /// </summary>
        internal virtual string Filter
        {
            get { return ForeignKey + "=@key"; }
        }
    }

    public sealed class OneToManyAttribute : RelationAttribute
    {
    }

    public sealed class ManyToOneAttribute : RelationAttribute
    {
    }

    /// <summary>
    /// Rows of the target whose ForeignKey is a ForeignLinkKey of the link rows whose LocalLinkKey
    /// equals this row's LocalKey.
    /// </summary>
    public sealed class ManyToManyAttribute : RelationAttribute
    {
        public ManyToManyAttribute(string linkTable)
        {
            LinkTable = linkTable;
        }

        public string LinkTable { get; private set; }

        public string LocalLinkKey { get; set; }

        public string ForeignLinkKey { get; set; }

        internal override string Filter
        {
            get { return ForeignKey + " IN (SELECT " + ForeignLinkKey + " FROM " + LinkTable + " WHERE " + LocalLinkKey + "=@key)"; }
        }
    }

    /// <summary>
    /// Marks a relation as loaded on use; every relation is, so this changes nothing.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class LazyAttribute : Attribute
    {
    }
}
