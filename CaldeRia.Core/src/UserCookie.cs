/*
 * Wraps one named browser cookie for the current request and response, holding values such as the
 * skin name as sub-keys.
 */
using System;
using System.Web;
using CaldeRia.Core.ObjectEntity;

namespace CaldeRia.Core
{
    public class UserCookie
    {
        const string cookiename = "CaldeRia.Core.UserCookie";

        HttpCookie cookie;
        HttpContext context;

        public UserCookie(HttpContext context)
        {
            this.context = context;
            this.cookie = context.Request.Cookies[cookiename];
            if (cookie == null)
            {
                cookie = new HttpCookie(cookiename);
                // A missing cookie is created and queued on the response at once.
                context.Response.SetCookie(cookie);
            }
        }


        public string SkinName
        {
            get
            {
                return cookie["SkinName"];
            }
            set
            {
                cookie["SkinName"] = value;
            }
        }

        public void Save()
        {
            Save(false);
        }

        public void Save(bool remove)
        {
            if (remove)
            {
                // An expiry in the past tells the browser to delete the cookie.
                cookie.Expires = System.DateTime.Now.AddDays(-1);
            }
            context.Response.Cookies.Add(cookie);
        }

        public void Save(double expires)
        {
            // Counted in days from now: for example, 30 keeps the cookie for a month, and a
            // negative value deletes it.
            cookie.Expires = System.DateTime.Now.AddDays(expires);
            context.Response.Cookies.Add(cookie);
        }
    }
}
