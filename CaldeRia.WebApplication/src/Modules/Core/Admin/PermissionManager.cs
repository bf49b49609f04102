/*
 * Edits one role's permissions over a tree of resources. The role comes from the roleid query
 * string through RoleID. The tree grid gets each level through SelectData and GetData, which read
 * the last segment of a slash-separated path as a resource id. As each row is created it gets one
 * checkbox per action of its resource type, checked when that action's bit is set in the stored
 * mask; the update button folds each row's checked boxes back into a mask and saves it for the
 * role and resource.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CaldeRia.WebControls;
using CaldeRia.Core.ObjectEntity;
using CaldeRia.Core.UI;
using CaldeRia.Core.Authentication;
using CaldeRia.Business.ObjectBusiness;
using CaldeRia.Core;
using Activa.CoolStorage;
using System.Collections.Generic;

namespace CaldeRia.WebApplication.Modules.Core.Admin
{
    [NavigationPortlet("CaldeRia_Core_Admin_PermissionManager")]
    public class PermissionManager : CaldeRia.Core.UI.Portlet,IHierarchyDataSelector
    {
        protected TreeGrid treeGrid;
        protected Button btnUpdateAll;

        private Guid _roleid = Guid.Empty;
        /// <summary>
        /// Guid.Empty doubles as "not parsed yet", so a missing or unparsable roleid is retried on
        /// each access and yields Guid.Empty; new Guid(null) throws ArgumentNullException, which
        /// the catch also absorbs.
        /// </summary>
        private Guid RoleID
        {
            get
            {
                if (_roleid == Guid.Empty)
                {
                    String queryString = Request.QueryString["roleid"];

                    try
                    {
                        _roleid = new Guid(queryString);
                    }
                    catch (Exception)
                    {
                        _roleid = Guid.Empty;
                    }
                }
                return _roleid;
            }
            set { _roleid = value; }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            this.Load += new EventHandler(PermissionManager_Load);
            treeGrid.RowCreated += new TreeGridEventHandler(TreeGrid_RowCreated);

            btnUpdateAll.Click += new EventHandler(ButtonUpdateAll_Click);

        }

        private void ButtonUpdateAll_Click(Object sender, EventArgs e)
        {
            //Start at root
            foreach (TreeGridRow row in treeGrid.Rows)
            {
                // Each row is written with its own call, so an exception on one row leaves rows
                // before it already saved.
                UpdatePermission(row);
                
            }
        }

        /// <summary>
        /// Builds the mask from zero: each checked box sets the bit at the position stored in its
        /// attribute by TreeGrid_RowCreated. Example: boxes at positions 0 and 2 checked give 1 | 4
        /// = 5, and unchecked boxes leave their bits clear.
        /// </summary>
        private void UpdatePermission(TreeGridRow row)
        {
            Control container = row.FindControl("permissionPanel");
            Int64 permission = 0;

            foreach (Control c in container.Controls)
            {
                CheckBox checkbox = c as CheckBox;

                if (checkbox == null)
                {
                    System.Diagnostics.Debug.Assert(checkbox != null, "container contain other type besides CheckBox");
                    continue;
                }

                if (checkbox.Checked)
                {
                    Int32 position = Int32.Parse(checkbox.Attributes["position"]);

                    permission = permission | (1u << position);
                }
            }


            // If the resourceID label is missing the id stays empty, and new Guid throws
            // FormatException on it before anything is saved.
            String resourceID = string.Empty;
            Label resourceIDLabel = row.FindControl("resourceID") as Label;
            if (resourceIDLabel != null)
            {
                resourceID = resourceIDLabel.Text;
            }

            RoleResourceBusiness.InsertOrUpdateRoleResource(RoleID, new Guid(resourceID), permission);

        }

        /// <summary>
        /// Checkboxes are added in code, one per action, and UpdatePermission finds them again in
        /// the same permissionPanel through their position attribute. Example: row 3 and position 5
        /// give the ID chk35.
        /// </summary>
        private void TreeGrid_RowCreated(object sender, TreeGridEventArgs e)
        {
            String resourceType = string.Empty;
            Label lblResourceType = e.Row.FindControl("resourceType") as Label;
            if (lblResourceType != null)
            {
                resourceType = lblResourceType.Text;
            }

            String resourceID = string.Empty;
            Label lblResourceID = e.Row.FindControl("resourceID") as Label;
            if (lblResourceID != null)
            {
                resourceID = lblResourceID.Text;
            }

            Control container = e.Row.FindControl("permissionPanel");
            
            //Now display permission
            Int64 roleResourcePermission = RoleResourceBusiness.GetRolePermission(RoleID, new Guid(resourceID));


            Descriptor descriptor = DescriptorService.GetDescriptor(resourceType);

            foreach (ActionDescriptor action in descriptor.List)
            {
                CheckBox check = new CheckBox();
                container.Controls.Add(check);
                check.ID = "chk" + e.Row.RowIndex + action.Position;
                check.Attributes["position"] = action.Position.ToString();

                check.Text = action.Description;

                // A 64-bit shift, as ValidatePermission uses; below 32 it gives the same bit as the
                // save path.
                Int64 permissionFlag = (1L << action.Position);

                // Example: a stored mask of 5 and position 2 give flag 4, and 5 & 4 == 4, so the
                // box is checked; position 1 gives 5 & 2 == 0, so it stays clear.
                Boolean hasPermission = ((roleResourcePermission & permissionFlag) == permissionFlag);

                check.Checked = hasPermission;
            }

        }

        private void PermissionManager_Load(Object sender, EventArgs e)
        {
            String queryString = Request.QueryString["roleid"];

            // Outside edit mode a missing roleid throws; in edit mode the portlet loads anyway,
            // with RoleID resolving to Guid.Empty.
            if (string.IsNullOrEmpty(queryString) && !EditMode)
            {
                throw new NeedQueryStringException("roleid");
            }
            if (!IsPostBack)
            {
                BindTreeGrid();
            }

        }

        private void BindTreeGrid()
        {
            treeGrid.DataSource = new TreeGridDataSource(this);
            treeGrid.DataBind();
        }

        #region IHierarchyDataSelector Members

        /// <summary>
        /// Returns the children of the resource named by the path's last segment; an empty path or
        /// "/" selects the root level, where ParentResourceID equals Guid.Empty. Example:
        /// "/{A}/{B}" selects the resources whose parent is B, and each one is wrapped with the
        /// path it was requested under.
        /// </summary>
        public ITreeGridDataObject[] SelectData(string path)
        {
            Guid resourceParentID = Guid.Empty;
            if (!string.IsNullOrEmpty(path) && path.Trim() != "/")
            {
                //find last / delim
                Int32 position = path.LastIndexOf("/");
                String parentIdString = path.Substring(position + 1);

                resourceParentID = new Guid(parentIdString);
            }

            CSList<ResourceObject> resourceList = CSObject<ResourceObject, Guid>.List("ParentResourceID=@ParentResourceID", "@ParentResourceID", resourceParentID);

            ITreeGridDataObject[] dataObjectList = new ITreeGridDataObject[resourceList.Count];

            Int32 index = 0;
            foreach(ResourceObject resource in resourceList)
            {
                TreeGridDataObject dataObject = new TreeGridDataObject(resource, resource.ResourceID, path, this);
                dataObjectList[index] = dataObject;
                index++;
            }
            return dataObjectList;
        }

        /// <summary>
        /// Returns the resource named by the path's last segment, with the path up to that segment
        /// as its own path: "/{A}/{B}" reads B with path "/{A}". An empty or "/" path reads the
        /// resource stored under Guid.Empty, and its path is the empty Guid's text.
        /// </summary>
        public ITreeGridDataObject GetData(string path)
        {
            Guid parentResourceID = Guid.Empty;
            String currentPath = parentResourceID.ToString();

            if (!(string.IsNullOrEmpty(path) || path.Trim() == "/"))
            {

                //find last / delim
                Int32 position = path.LastIndexOf("/");
                String idString = path.Substring(position + 1);

                currentPath  = path.Substring(0, position);

                parentResourceID = new Guid(idString);
            }
            
            ResourceObject resource = CSObject<ResourceObject,Guid>.Read(parentResourceID);
            
            TreeGridDataObject dataObject = new TreeGridDataObject(resource, resource.ResourceID,currentPath, this);
            return dataObject;
        }

        #endregion
    }
}
