/*
 * Base for site pages. It lazily wraps the request's user cookie, resolves a skin name with a
 * configured fallback, saves the cookie after pre-render, checks page View permission for the
 * current roles and transfers unhandled errors to an error page. Navigate moves to the portlet
 * page registered for a control type. It skips the redirect when the layout already holds a
 * control of that type and the given query pairs match the current request.
 */
using System;
using System.Web;
using System.Web.UI;
using CaldeRia.Core.Authentication;
using CaldeRia.Core;

namespace CaldeRia.Core.UI
{
    public class BasePage : Page
    {
        private UserCookie userCookie = null;
        public UserCookie UserCookie
        {
            get
            {
                if (userCookie == null)
                {
                    userCookie = new UserCookie(Context);
                }
                return userCookie;
            }
        }

        public string SkinName
        {
            get
            {
                string skinName = UserCookie.SkinName;
                // An empty or missing cookie value falls back to the configured default skin.
                if (string.IsNullOrEmpty(skinName)) skinName = CaldeRiaConfig.DefaultSkinName;
                return skinName;
            }
        }

        protected override void OnPreRenderComplete(EventArgs e)
        {
            // This runs after the controls' pre-render phase, so changes they made to the cookie
            // are included when it is saved.
            this.UserCookie.Save();//保存页面所有控件的皮肤设置
            base.OnPreRenderComplete(e);
        }

        protected void CheckPermission(string resourceid)
        {
            // The resource type "page" and the View action are fixed here. The base
            // AfterCheckPermission does nothing, so a denied check has no effect unless a subclass
            // overrides it.
            bool result = CaldeRiaAuthenticationManager.ValidatePermission(resourceid, "page", (int)PageAction.View, UserContext.Current.Roles);
            AfterCheckPermission(result);
        }

        protected virtual void AfterCheckPermission(bool result)
        {
        }

        protected override void OnError(EventArgs e)
        {
            string url = string.Empty;
            Uri referrer = Request.UrlReferrer;
            if (referrer != null) url = referrer.ToString();
            // The URL-encoded referrer becomes the url parameter of the error page, and
            // preserveForm true keeps the form and query collections for that page.
            Server.Transfer("~/Error.aspx?url=" + HttpUtility.UrlEncode(url), true);
        }

        protected void Navigate(Type type)
        {
            Navigate(type, null);
        }

        protected internal void Navigate(Type type, params string[] querystring)
        {
            // Tries this page as a LayoutPage first, then any current handler implementing
            // ILayoutPage; without either there are no controls to inspect, so nothing happens.
            ILayoutPage layout = this.Page as LayoutPage;
            if (layout == null)
            {
                layout = HttpContext.Current.Handler as ILayoutPage;
            }
            if (layout == null)
            {
                return;
            }

            foreach (Control control in layout.UserControlsInPage)
            {
                Type currentType = control.GetType();
                // Only the first control of the matching type decides: if the query matches, the
                // method returns, and if it does not, the loop exits and the redirect follows.
                if (currentType.IsSubclassOf(type) || currentType.Equals(type))//如果当前的用户控件与将要导航的类型相同，那么直接
                {
                    bool querymatched = CheckQuery(querystring);
                    if (querymatched) return;
                    else break;//不匹配，那么跳转到另外的页面
                }
            }

            // Types without NavigationPortletAttribute have no target, so the call does nothing.
            NavigationPortletAttribute nav = Attribute.GetCustomAttribute(type, typeof(NavigationPortletAttribute)) as NavigationPortletAttribute;
            if (nav == null) return;

            string query = string.Empty;
            if (querystring != null)
                query = string.Join("&", querystring);
            if (query.Length > 0)
                query = "?" + query;

            // Example: NavigationName "news" with pairs "id=3" and "a=b" redirects to
            // ~/news.portlet.aspx?id=3&a=b.
            Response.Redirect(string.Format("~/{0}.portlet.aspx{1}", nav.NavigationName, query));
        }

        private bool CheckQuery(string[] querystring)
        {
            // A true result means the current query satisfies every pair, so the caller stays on
            // the page; null or empty input counts as a match.
            bool isNeedRedirect = true;
            if (querystring != null)
            {
                foreach (string query in querystring)
                {
                    // A value containing '=' splits into more than two parts and is skipped.
                    // Values compare case-insensitively, so ?id=ABC matches "id=abc", while a
                    // missing key yields null and fails the match.
                    string[] field = query.Split('=');
                    if (field.Length == 2)//要求必须是合法的键值对
                    {
                        string name = field[0];//键
                        string value = this.Request.QueryString[name];//当前请求页面的键值
                        if (!string.Equals(value, field[1], StringComparison.OrdinalIgnoreCase))//比较
                        {
                            isNeedRedirect = false;//不匹配，那么跳转到另外的页面
                            break;
                        }
                    }
                }
            }
            return isNeedRedirect;
        }
    }
}
