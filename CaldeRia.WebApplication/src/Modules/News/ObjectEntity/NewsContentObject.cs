/*
 * Maps a news item, with title, summary, body, author and post date, onto T_NewsContents through
 * CoolStorage's MapTo, as NewsCategoryObject does for categories.
 */
using System;
using Activa.CoolStorage;

namespace CaldeRia.News.ObjectEntity
{
    /// <summary>
    /// A news item of one category.
    /// </summary>
    [MapTo("T_NewsContents")]
    public abstract class NewsContentObject : CSObject<NewsContentObject, Guid>
    {
        public abstract Guid NewsID
        {
            get; set;
        }

        public abstract string NewsTitle
        {
            get; set;
        }

        public abstract string NewsSummary
        {
            get; set;
        }

        public abstract string NewsContent
        {
            get; set;
        }

        public abstract string Author
        {
            get; set;
        }

        /// <summary>
        /// The category is linked only by this Guid value. The class declares no relation object to
        /// load it.
        /// </summary>
        public abstract Guid CategoryID
        {
            get; set;
        }

        public abstract DateTime PostDate
        {
            get; set;
        }
    }
}
