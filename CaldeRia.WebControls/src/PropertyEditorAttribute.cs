using System;

namespace CaldeRia.WebControls
{
    /// <summary>
    /// Names the control type (a DropDownPropertyEditor) that edits the property in a
    /// PropertyGrid; unmarked properties get a text box.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class PropertyEditorAttribute : Attribute
    {
        private readonly Type _editorType;

        public PropertyEditorAttribute(Type editorType)
        {
            _editorType = editorType;
        }

        public Type EditorType
        {
            get { return _editorType; }
        }
    }
}
