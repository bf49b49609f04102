/*
 * Maps a news category, with an ID and a name, onto the T_NewsCategories table through
 * CoolStorage's MapTo attribute.
 */
using System;
using Activa.CoolStorage;

namespace CaldeRia.News.ObjectEntity
{
    [MapTo("T_NewsCategories")]
    public abstract class NewsCategoryObject : CSObject<NewsCategoryObject, Guid>
    {
        public abstract Guid CategoryID
        {
            get; set;
        }

        public abstract string CategoryName
        {
            get; set;
        }
    }
}
