/*
 * Contracts for pages that host portlet controls built by a PageHierarchyBuilder, and for portlets
 * that load, save and track settings.
 */
using System.Collections.Generic;
using System.Web.UI;
using CaldeRia.Core.UI;

namespace CaldeRia.Core.UI
{
    public interface ILayoutPage
    {
        List<Control> UserControlsInPage { get; }
        PageHierarchyBuilder Builder { get; }
    }

    public interface IPortletSettingManager
    {
        void LoadSetting(object setting);
        object SaveSetting();
        void TrackSetting();
    }
}
