/*
 * A text box that renders an HTML datalist right after itself and links to it through its list
 * attribute. Browsers then suggest the bound choices while any text can still be typed. Data
 * binding turns each DataSource row into a ComboItem. The items then survive postbacks in view
 * state, stored as a Pair of the base state and an array of item states, so binding need not be
 * repeated.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CaldeRia.WebControls
{
    /// <summary>
    /// A text box offering a list of choices (an HTML5 datalist) bound from DataSource: each
    /// choice shows the DataTextField and fills in the DataValueField formatted through
    /// ValueFormatString. Text is whatever was typed or picked.
    /// </summary>
    public class ComboBox : TextBox
    {
        /// <summary>
        /// Filled by OnDataBinding or LoadViewState, and read by Render and SaveViewState.
        /// </summary>
        private readonly ArrayList _items = new ArrayList();
        private object _dataSource;

        [Browsable(false)]
        public object DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; }
        }

        [DefaultValue("")]
        public string DataTextField
        {
            get { return (string)ViewState["DataTextField"] ?? string.Empty; }
            set { ViewState["DataTextField"] = value; }
        }

        [DefaultValue("")]
        public string DataValueField
        {
            get { return (string)ViewState["DataValueField"] ?? string.Empty; }
            set { ViewState["DataValueField"] = value; }
        }

        [DefaultValue("{0}")]
        public string ValueFormatString
        {
            get { return (string)ViewState["ValueFormatString"] ?? "{0}"; }
            set { ViewState["ValueFormatString"] = value; }
        }

        protected override void OnDataBinding(EventArgs e)
        {
            base.OnDataBinding(e);
            // With no DataSource, binding keeps the items restored from view state instead of
            // clearing them.
            if (_dataSource == null)
            {
                return;
            }
            _items.Clear();
            // DataSource must be enumerable, or this cast throws.
            foreach (object o in (IEnumerable)_dataSource)
            {
                ComboItem item = new ComboItem(DataBinder.GetPropertyValue(o, DataTextField, null));
                // With ValueFormatString "item-{0}", a value of 7 gives "item-7". The default
                // "{0}" gives the value's plain string form.
                item.Value = string.Format(ValueFormatString, DataBinder.GetPropertyValue(o, DataValueField));
                _items.Add(item);
            }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            // This id must equal the one Render gives the datalist. Both are built from ClientID
            // plus "_list".
            writer.AddAttribute("list", ClientID + "_list");
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // The datalist is written after the input as a sibling element, not inside it.
            base.Render(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_list");
            writer.RenderBeginTag("datalist");
            foreach (ComboItem item in _items)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Value, item.Value);
                writer.AddAttribute("label", item.Text);
                writer.RenderBeginTag(HtmlTextWriterTag.Option);
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }

        protected override object SaveViewState()
        {
            object[] items = new object[_items.Count];
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = ((IStateManager)_items[i]).SaveViewState();
            }
            return new Pair(base.SaveViewState(), items);
        }

        protected override void LoadViewState(object savedState)
        {
            // The saved state must be the Pair that SaveViewState builds: the base state first,
            // then the item states.
            Pair state = (Pair)savedState;
            base.LoadViewState(state.First);
            _items.Clear();
            foreach (object itemState in (object[])state.Second)
            {
                ComboItem item = new ComboItem();
                ((IStateManager)item).LoadViewState(itemState);
                _items.Add(item);
            }
        }
    }
}
