/*
 * Base class for container skins that wrap a portlet; it reaches its title text and title bar by
 * the control IDs Title and TitleBar, and does nothing when the template lacks them.
 */
using System.Web.UI.WebControls;
using System.Web.UI;

namespace CaldeRia.Core.UI
{
    /// <summary>
    /// the container of a portlet.
    /// </summary>
    public class PortletContainer : UserControl
    {
        #region PortletTitle

        /// <summary>
        /// Write-only; the title goes to a control with ID Title that implements ITextControl, such
        /// as a Label or Literal.
        /// </summary>
        public string PortletTitle
        {
            set
            {
                ITextControl titleControl = (this.FindControl("Title") as ITextControl);
                if ( titleControl!= null)
                {
                    titleControl.Text = value;
                }
            }
        }

        #endregion 

        #region TitleBarVisible

        public bool TitleBarVisible
        {
            get
            {
                if (this.TitleBarControl == null)
                    return false;

                return this.TitleBarControl.Visible;
            }

            set
            {
                if (this.TitleBarControl == null)
                    return;

                this.TitleBarControl.Visible = value;
            }
        }

        private Control titlebarcontrol;

        /// <summary>
        /// Cached after the first successful FindControl; while not found, each access searches
        /// again and the TitleBarVisible getter reports false.
        /// </summary>
        private Control TitleBarControl
        {
            get
            {
                if (this.titlebarcontrol == null)                
                    this.titlebarcontrol = this.FindControl("TitleBar");
                
                return this.titlebarcontrol;
            }
        }
        #endregion 
    }
}
