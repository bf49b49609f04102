using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Collections.Generic;
using Activa.CoolStorage;
using CaldeRia.Core.ObjectEntity;
using CaldeRia.Core.Services;
using CaldeRia.Core.UI;

namespace CaldeRia.WebApplication.Core.Admin
{
    /// <summary>
    /// ContainerManager 的摘要说明
    /// </summary>
    public class ContainerManager : Portlet
    {
        protected GridView installedGridView;
        protected GridView notinstalledGridView;
        protected Button btnInstall;

        /// <summary>
        /// Holds a found file's full path and the Container folder it was found in, so the path
        /// relative to that folder can be worked out on first use.
        /// </summary>
        class FileItem
        {
            string fullName = string.Empty;
            string containerPath = string.Empty;
            string prePath = string.Empty;

            public FileItem(string fullName, string prePath)
            {
                FullName    = fullName;
                this.prePath = prePath;

            }

            public string FullName
            {
                get { return fullName; }
                // Backslashes become forward slashes, so the relative path is stored in the same
                // slash form on every platform path.
                set { fullName = value.Replace("\\", "/"); }
            }

            public string ContainerPath
            {
                get
                {
                    if (string.IsNullOrEmpty(containerPath))
                    {
                        // Cuts by length only, so the first prePath.Length characters must be the
                        // folder prefix; the characters themselves are not compared. For example,
                        // "C:/app/Skins/Blue/Container/Box.ascx" with a 27-character prePath gives
                        // "/Box.ascx", which trims to "Box.ascx". An empty result is not cached
                        // and is worked out again on the next get.
                        this.containerPath = FullName.Substring(prePath.Length).Trim('/');
                    }
                    return containerPath;
                }
            }
        }

        protected override void OnInit(EventArgs e)
        {
            this.Load += new EventHandler(ContainerManager_Load);
            // Handlers are attached in OnInit so that they exist before ASP.NET raises postback
            // events.
            btnInstall.Click += new EventHandler(ButtonInstall_Click);
            
            base.OnInit(e);
        }

        void ButtonInstall_Click(object sender, EventArgs e)
        {
            string moduleId = Request.QueryString["moduleid"];
            // A missing "moduleid" throws ArgumentNullException and a malformed one throws
            // FormatException, so nothing is saved in either case.
            Guid moduleid   = new Guid(moduleId);
            foreach (GridViewRow row in notinstalledGridView.Rows)
            {
                // The cast assumes every row template holds a "chkAdd" CheckBox; rows that are not
                // checked are skipped.
                CheckBox chk = (CheckBox)row.FindControl("chkAdd");
                if (!chk.Checked)
                {
                    continue;
                }

                TextBox oName    = ((TextBox)row.FindControl("txtName"));
                TextBox oCodeName = ((TextBox)row.FindControl("txtCodeName"));
                Label   oPath    = ((Label)row.FindControl("lblPath"));

                // Each checked row gets a new TemplateID. The label's text becomes
                // TemplateFilePath, which is the value FindTemplate compares against on later
                // scans.
                PortletTemplateObject obj = CSObject<PortletTemplateObject>.New();
                obj.TemplateID             = Guid.NewGuid();
                obj.FriendlyName           = oName.Text;
                obj.CodeName               = oCodeName.Text;
                obj.TemplateFilePath      = oPath.Text;
                obj.Save();
            }
            // The cache is refreshed once, after all saves. The grids are then rebound so that the
            // newly saved files move from the not-installed list to the installed list.
            CaldeRia.Core.PortletTemplateCache.Instance.Refresh();

            BindInstalledPortlets();
        }


        void ContainerManager_Load(object sender, EventArgs e)
        {
            if (base.EditMode)
            {
                return;
            }

            // The grids are bound only on the first request; on a postback the install handler
            // reads the rows that view state restores.
            if (!IsPostBack)
            {
                BindInstalledPortlets();
            }
        }

        void BindInstalledPortlets()
        {
            CSList<PortletTemplateObject> list   = CSObject<PortletTemplateObject, Guid>.List();
            installedGridView.DataSource         = list;
            installedGridView.DataBind();

            BindNotInstalledPortlets(list);
        }

        void BindNotInstalledPortlets(CSList<PortletTemplateObject> list)
        {
            // Only the direct subfolders of Skins under the application's physical root are
            // scanned. A skin without a Container folder is skipped, and only the *.ascx files
            // directly inside that folder are listed.
            string dir = FileUtilityService.Combine(Request.PhysicalApplicationPath, "Skins");
            DirectoryInfo info         = new DirectoryInfo(dir);
            List<FileItem> fileItemList = new List<FileItem>();
            foreach (DirectoryInfo sinfo in info.GetDirectories())
            {
                string dirPath = FileUtilityService.Combine(sinfo.FullName, "Container");
                DirectoryInfo cinfo = new DirectoryInfo(dirPath);
                if (!cinfo.Exists)
                {
                    continue;
                }
                foreach (FileInfo finfo in cinfo.GetFiles("*.ascx"))
                {
                    FileItem fi = new FileItem(finfo.FullName, dirPath);
                    bool contain = FindTemplate(list, fi.ContainerPath);
                    if (contain)
                    {
                        continue;
                    }
                    fileItemList.Add(fi);
                }
            }
            notinstalledGridView.DataSource = fileItemList;
            notinstalledGridView.DataBind();
        }

        /// <summary>
        /// A linear scan with an ordinal, case-insensitive match, so "Box.ascx" matches "box.ascx".
        /// The whole scan costs files × templates comparisons.
        /// </summary>
        bool FindTemplate(CSList<PortletTemplateObject> list, string path)
        {
            foreach (PortletTemplateObject obj in list)
            {
                if (obj.TemplateFilePath.Equals(path, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
