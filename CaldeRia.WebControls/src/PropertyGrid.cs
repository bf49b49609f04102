/*
 * Builds an editing table from an object's properties through TypeDescriptor. DataBind writes each
 * value as an invariant string into a text box or a DropDownPropertyEditor and stores the type and
 * property names in view state. On postback, CreateChildControls rebuilds the same rows from those
 * names so that posted values reach the editors. Reading SelectedObject then creates a fresh
 * instance, raises BeforeGenerateObject, and converts each editor's text back through the
 * property's converter. Values the grid does not edit keep whatever the constructor or the handler
 * gave them.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.Compilation;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CaldeRia.WebControls
{
    /// <summary>
    /// Edits the writable, string-convertible properties of SelectedObject, one table row each
    /// (name, description, editor). DataBind builds the rows; on postback the rows are rebuilt
    /// from view state and SelectedObject is a new object of the same type holding the posted
    /// values.
    /// </summary>
    public class PropertyGrid : CompositeControl
    {
        /// <summary>
        /// Set by the caller before DataBind. After a postback it stays null until first read, and
        /// then it holds the rebuilt object.
        /// </summary>
        private object _selectedObject;

        public event PropertyGridEventHandler BeforeGenerateObject;

        public event PropertyGridCreateItemEventHandler CreatingItem;

        [Browsable(false)]
        public object SelectedObject
        {
            get
            {
                // Without a stored type, as before any DataBind, the getter returns whatever was
                // set, which may be null.
                if (_selectedObject == null && ViewState["Type"] != null)
                {
                    // The editor rows must exist and hold the posted values before their text is
                    // read.
                    EnsureChildControls();
                    _selectedObject = Activator.CreateInstance(SelectedType);
                    OnBeforeGenerateObject(new PropertyGridEventArgs(_selectedObject));
                    PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(_selectedObject);
                    foreach (string name in (string[])ViewState["Names"])
                    {
                        PropertyDescriptor property = properties[name];
                        // This works for drop-downs too, because a list control's Text is its
                        // selected value.
                        string text = ((ITextControl)FindControl(name)).Text;
                        // Text the converter cannot parse, such as "abc" for an int property,
                        // makes this read throw.
                        property.SetValue(_selectedObject, property.Converter.ConvertFromInvariantString(text));
                    }
                }
                return _selectedObject;
            }
            set { _selectedObject = value; }
        }

        /// <summary>
        /// The remembered type: a user control's virtual path, so that its compiled class is found
        /// again after an application restart, or else the assembly-qualified name.
        /// </summary>
        private Type SelectedType
        {
            get
            {
                string name = (string)ViewState["Type"];
                // A leading "~" marks a virtual path such as "~/Portlets/News.ascx". Anything else
                // must be an assembly-qualified name, and Type.GetType throws when that type
                // cannot be found.
                return name.StartsWith("~") ? BuildManager.GetCompiledType(name) : Type.GetType(name, true);
            }
        }

        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Table; }
        }

        public override void DataBind()
        {
            // DataBind uses the field directly, not the getter, so it never rebuilds from post
            // data. The field must already be set.
            object obj = _selectedObject;
            OnBeforeGenerateObject(new PropertyGridEventArgs(obj));
            Controls.Clear();
            // Old rows and their child state are dropped so that the new editors do not pick up
            // stale values.
            ClearChildViewState();
            ArrayList names = new ArrayList();
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(obj))
            {
                // Read-only properties and properties with no conversion from string get no row
                // and are left out of Names.
                if (property.IsReadOnly || !property.Converter.CanConvertFrom(typeof(string)))
                {
                    continue;
                }
                PropertyGridCreateItemEventArgs e = new PropertyGridCreateItemEventArgs(property);
                OnCreatingItem(e);
                if (e.Cancel)
                {
                    continue;
                }
                names.Add(property.Name);
                Control editor = AddRow(property);
                string value = property.Converter.ConvertToInvariantString(property.GetValue(obj));
                DropDownPropertyEditor list = editor as DropDownPropertyEditor;
                if (list == null)
                {
                    ((ITextControl)editor).Text = value;
                }
                else
                {
                    list.Prepare();
                    // When no item matches, FindByValue gives null, IndexOf returns -1, and
                    // setting SelectedIndex to -1 clears the selection.
                    list.SelectedIndex = list.Items.IndexOf(list.Items.FindByValue(value));
                }
            }
            TemplateControl template = obj as TemplateControl;
            // For example, a control loaded from "~/x.ascx" stores that path, while a plain
            // settings class stores its assembly-qualified name.
            ViewState["Type"] = template != null && !string.IsNullOrEmpty(template.AppRelativeVirtualPath) ? template.AppRelativeVirtualPath : obj.GetType().AssemblyQualifiedName;
            ViewState["Names"] = names.ToArray(typeof(string));
            // Marks the rows as built, so that EnsureChildControls does not run
            // CreateChildControls and replace these freshly filled editors.
            ChildControlsCreated = true;
        }

        protected override void CreateChildControls()
        {
            Controls.Clear();
            string[] names = (string[])ViewState["Names"];
            if (names != null)
            {
                // The descriptors are read from the type rather than an instance, so no object is
                // created just to rebuild rows.
                PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(SelectedType);
                foreach (string name in names)
                {
                    AddRow(properties[name]);
                }
            }
        }

        /// <summary>
        /// Rows built before the view state arrived are rebuilt from it on next use.
        /// </summary>
        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(savedState);
            // Makes CreateChildControls run again now that Names is known, for example when rows
            // were built before view state loaded.
            ChildControlsCreated = false;
        }

        /// <summary>
        /// Adds the property's row and returns its editor, whose ID is the property name.
        /// </summary>
        private Control AddRow(PropertyDescriptor property)
        {
            PropertyEditorAttribute attribute = (PropertyEditorAttribute)property.Attributes[typeof(PropertyEditorAttribute)];
            Control editor = attribute == null ? new TextBox() : (Control)Activator.CreateInstance(attribute.EditorType);
            editor.ID = property.Name;
            TableRow row = new TableRow();
            // The display name and description go in as HTML-encoded text. Only the editor is
            // added as a live control.
            foreach (object content in new object[] { property.DisplayName, property.Description, editor })
            {
                TableCell cell = new TableCell();
                row.Cells.Add(cell);
                cell.Controls.Add(content as Control ?? new LiteralControl(HttpUtility.HtmlEncode(content)));
            }
            Controls.Add(row);
            return editor;
        }

        protected virtual void OnBeforeGenerateObject(PropertyGridEventArgs e)
        {
            if (BeforeGenerateObject != null)
            {
                BeforeGenerateObject(this, e);
            }
        }

        protected virtual void OnCreatingItem(PropertyGridCreateItemEventArgs e)
        {
            if (CreatingItem != null)
            {
                CreatingItem(this, e);
            }
        }
    }
}
