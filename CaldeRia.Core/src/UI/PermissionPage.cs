/*
 * Page that checks View permission with an empty resource ID after base initialization.
 */
using System;
using CaldeRia.Core.Authentication;

namespace CaldeRia.Core.UI
{
    public class PermissionPage: BasePage
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            CheckPermission(string.Empty);
        }
    }
}
