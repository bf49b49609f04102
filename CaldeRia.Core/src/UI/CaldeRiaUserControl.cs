/*
 * Base user control for portlets that takes its template source directory from the request item
 * PageHierarchyBuilder stores just before loading the control, falling back to its own directory
 * when the item is missing.
 */
using System.Web.UI;

namespace CaldeRia.Core.UI
{
    public class CaldeRiaUserControl : UserControl
    {
        public CaldeRiaUserControl()
        {
            // Runs inside Page.LoadControl, after LoadPortletControl has stored the directory, so
            // relative paths in the portlet resolve from the folder it was loaded from.
            AppRelativeTemplateSourceDirectory = TempAppRelativeTemplateSourceDirectory;
        }

        public string TempAppRelativeTemplateSourceDirectory
        {
            get
            {
                object obj = Context.Items[PageHierarchyBuilder.AppRelativeTemplateSourceDirectoryDataKey];
                if (obj == null)
                {
                    obj = AppRelativeTemplateSourceDirectory;
                }

                return obj.ToString();
            }
        }

        public string ModulePath
        {
            get
            {
                object obj = Context.Items[PageHierarchyBuilder.AppRelativeTemplateSourceDirectoryDataKey];
                if (obj == null)
                {
                    obj = AppRelativeTemplateSourceDirectory;
                }

                // Drops the first two characters, so "~\Skins\blue\" gives "Skins\blue\"; a value
                // shorter than two characters throws.
                string path = obj.ToString();

                //remove the "~/"
                return path.Substring(2);

            }
        }
    }
}
