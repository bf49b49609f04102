/*
 * Holds one combo entry (display text, an optional value and a selected flag) and lets ASP.NET
 * view state save these three fields as a Triplet and restore them later. Value falls back to Text
 * when no separate value is set.
 */
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CaldeRia.WebControls {
    [ControlBuilder(typeof (ComboItemControlBuilder))]
    [DesignTimeVisible(false)]
    [TypeConverter(typeof (ComboItemConverter))]
    public sealed class ComboItem : IStateManager {
        public ComboItem() : this(string.Empty) {}
        public ComboItem(string text) : this(text, false) {}

        private bool _isTrackingViewState = false;
        private bool _selected = false;
        private string _text = string.Empty;
        private string _value = string.Empty;

        public ComboItem(string text, bool selected) {
            _text = text;
            _selected = selected;
        }

        public string Text {
            get { return _text; }
            set { _text = value; }
        }

        public string Value {
            get {
                // A null or empty stored value counts as unset, so assigning an empty Value also
                // makes it read as Text.
                if (string.IsNullOrEmpty(_value)) {
                    return Text;
                } else return _value;
            }
            set { _value = value; }
        }

        public bool Selected {
            get { return _selected; }
            set { _selected = value; }
        }

        void IStateManager.TrackViewState() {
            _isTrackingViewState = true;
        }

        [Browsable(false)]
        bool IStateManager.IsTrackingViewState {
            get { return _isTrackingViewState; }
        }

        object IStateManager.SaveViewState() {
            // Stores the raw _value rather than the Value getter, so an unset value stays empty
            // after reload.
            return new Triplet(_text, _selected, _value);
        }

        void IStateManager.LoadViewState(object state) {
            // Any state that is not a Triplet, including null, leaves every field unchanged.
            if ((state != null) && state is Triplet) {
                Triplet triplet = (Triplet) state;
                _text = (string) triplet.First;
                _selected = (bool) triplet.Second;
                _value = (string) triplet.Third;
            }
        }
    }
}
