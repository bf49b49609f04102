/*
 * Writes its own input tag so that the name attribute is exactly GroupName, with no container
 * prefix, and the value is the control's UniqueID. The posted key is the group name rather than
 * this control's UniqueID, so the page cannot route post data to it by key. OnPreRender therefore
 * registers the control to get LoadPostData on every postback.
 */
using System;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CaldeRia.WebControls
{
    /// <summary>
    /// A radio button whose group is GroupName as written, so it spans the items of a repeater;
    /// its value is its UniqueID, which is how Checked is read back on postback.
    /// </summary>
    public class GroupRadioButton : RadioButton, IPostBackDataHandler
    {
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null)
            {
                Page.RegisterRequiresPostBack(this);
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "radio");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, GroupName);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, UniqueID);
            if (Checked)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
            }
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
            if (Text.Length > 0)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.For, ClientID);
                writer.RenderBeginTag(HtmlTextWriterTag.Label);
                writer.Write(Text);
                writer.RenderEndTag();
            }
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            // A browser posts only the checked button of a group. The button whose UniqueID
            // matches becomes checked, and every other button in the group unchecks.
            bool posted = postCollection[GroupName] == UniqueID;
            bool changed = posted != Checked;
            Checked = posted;
            // Returning true makes the page call RaisePostDataChangedEvent, which raises
            // CheckedChanged.
            return changed;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            OnCheckedChanged(EventArgs.Empty);
        }
    }
}
