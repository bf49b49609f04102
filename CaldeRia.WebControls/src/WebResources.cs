using System.Web.UI;

[assembly: WebResource("CaldeRia.WebControls.Resource.CaldeRia.js", "text/javascript")]
[assembly: WebResource("CaldeRia.WebControls.Resource.TreeGrid.js", "text/javascript")]
[assembly: WebResource("CaldeRia.WebControls.Resource.TreeGrid_Collapse.JPG", "image/jpeg")]
[assembly: WebResource("CaldeRia.WebControls.Resource.TreeGrid_Expand.JPG", "image/jpeg")]
