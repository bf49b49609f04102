/*
 * Lists the page actions a permission check can name; BasePage casts View to an integer and passes
 * it as the requested action.
 */
namespace CaldeRia.Core.Authentication
{
    using CaldeRia.Core.Attributes;
    
    public enum PageAction
    {
        /// <summary>
        /// 查看页面 
        /// </summary>
        [PermissionDescription("View")]
        View,
        
        /// <summary>
        /// 删除页面 
        /// </summary>
        [PermissionDescription("Delete")]
        Delete,
        
        /// <summary>
        /// 编辑页面布局 
        /// </summary>
        [PermissionDescription("EditLayout")]
        EditLayout,
        
    }
}
