/*
 * Maps a site map node in T_SiteMap, keyed by a string; nodes form a tree through ParentNodeKey.
 */
using Activa.CoolStorage;

namespace CaldeRia.Core.ObjectEntity
{
    [MapTo("T_SiteMap")]
    public abstract class SiteMapObject : CSObject<SiteMapObject, string>
    {
        public abstract string NodeKey
        {
            get;
            set;
        }
        public abstract string Url
        {
            get;
            set;
        }

        public abstract string Title
        {
            get;
            set;
        }

        public abstract string Description
        {
            get;
            set;
        }

        /// <summary>
        /// The site map provider treats nodes with an empty ParentNodeKey as top-level.
        /// </summary>
        public abstract string ParentNodeKey
        {
            get;
            set;
        }
    }
}
