/*
 * Lazily builds, under a lock, one process-wide cache of portlet templates keyed by code name, and
 * guarantees a "default" entry. Unknown names fall back to that default. Refresh drops the
 * instance so that the next Instance access reloads from storage, while existing references keep
 * the old data.
 */
using System;
using System.Collections.Specialized;
using CaldeRia.Core.ObjectEntity;
using Activa.CoolStorage;
using CaldeRia.Core.Providers;

namespace CaldeRia.Core
{
    public sealed class PortletTemplateCache : IRefreshable
    {
        private static PortletTemplateCache instance;
        private static readonly object syncRoot = new object();
        private HybridDictionary dict;
        public static PortletTemplateCache Instance
        {
            get
            {
                // Construction happens inside the lock, including the storage load, so concurrent
                // first callers wait instead of building the cache twice.
                lock (syncRoot)
                {
                    if (instance == null)
                    {
                        instance = new PortletTemplateCache();
                    }
                    return instance;
                }
            }
        }

        private PortletTemplateCache()
        {
            // Passing false makes keys case-sensitive, so "Default" and "default" are distinct
            // entries.
            dict = new HybridDictionary(8, false);
            Initialize();
        }

        private void Initialize()
        {
            CSList<PortletTemplateObject> templates = PortletTemplateObject.List();
            foreach (PortletTemplateObject template in templates)
            {
                // Because this is an indexer assignment, a later template with a duplicate
                // CodeName replaces the earlier one.
                dict[template.CodeName] = template;
            }
            if (!dict.Contains("default"))
            {
                PortletTemplateObject defaultTemplate = PortletTemplateObject.New();
                defaultTemplate.CodeName = "default";
                defaultTemplate.FriendlyName = "Default";
                defaultTemplate.TemplateFilePath = CaldeRiaConfig.DefaultPortletTemplate;
                defaultTemplate.TemplateID = Guid.Empty;
                dict["default"] = defaultTemplate;
                // Saving persists the generated default so that later loads find it in storage.
                defaultTemplate.Save();
            }
        }

        public PortletTemplateObject this[string key]
        {
            get
            {
                if (dict.Contains(key))
                {
                    return (PortletTemplateObject)dict[key];
                }
                return (PortletTemplateObject)dict["default"];
            }
        }

        public void Refresh()
        {
            lock (syncRoot)
            {
                instance = null;
            }
        }
    }
}
