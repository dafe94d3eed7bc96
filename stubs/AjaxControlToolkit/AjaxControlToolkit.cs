// Stand-in for AjaxControlToolkit: the controls TorveLia declares, as plain server controls without client scripts.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    public abstract class ExtenderControlBase : WebControl
    {
        public string TargetControlID { get; set; }
        public string BehaviorID { get; set; }

        protected Control FindRelatedControl(string id)
        {
            if (string.IsNullOrEmpty(id))
                return null;
            for (Control container = NamingContainer; container != null; container = container.NamingContainer)
            {
                Control found = container.FindControl(id);
                if (found != null)
                    return found;
            }
            return Page == null ? null : Page.FindControl(id);
        }

        /// <summary>
        /// The real toolkit extenders register client script for their target, but this stub
        /// renders nothing. Calendar popups, input filtering, password strength hints, list search
        /// and callouts therefore have no effect in the browser.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
        }
    }

    public class CalendarExtender : ExtenderControlBase
    {
        private string _format = "d";
        public string Format { get { return _format; } set { _format = value; } }
        public string PopupButtonID { get; set; }
        public string TodaysDateFormat { get; set; }
        public string DaysModeTitleFormat { get; set; }
        public FirstDayOfWeek FirstDayOfWeek { get; set; }
        public bool Animated { get; set; }
    }

    public enum ListSearchPromptPosition
    {
        Top,
        Bottom,
        Left,
        Right
    }

    public enum ListSearchQueryPattern
    {
        StartsWith,
        Contains
    }

    public class ListSearchExtender : ExtenderControlBase
    {
        public string PromptText { get; set; }
        public string PromptCssClass { get; set; }
        public ListSearchPromptPosition PromptPosition { get; set; }
        public ListSearchQueryPattern QueryPattern { get; set; }
        public bool IsSorted { get; set; }
    }

    public class ValidatorCalloutExtender : ExtenderControlBase
    {
        public string HighlightCssClass { get; set; }
        public string WarningIconImageUrl { get; set; }
        public string CloseImageUrl { get; set; }
    }

    [Flags]
    public enum FilterTypes
    {
        Custom = 1,
        Numbers = 2,
        UppercaseLetters = 4,
        LowercaseLetters = 8
    }

    public enum FilterModes
    {
        ValidChars,
        InvalidChars
    }

    public class FilteredTextBoxExtender : ExtenderControlBase
    {
        public FilterTypes FilterType { get; set; }
        public FilterModes FilterMode { get; set; }
        public string ValidChars { get; set; }
        public string InvalidChars { get; set; }
    }

    public class PasswordStrength : ExtenderControlBase
    {
        public int PreferredPasswordLength { get; set; }
        public int MinimumNumericCharacters { get; set; }
        public int MinimumSymbolCharacters { get; set; }
        public int MinimumUpperCaseCharacters { get; set; }
        public int MinimumLowerCaseCharacters { get; set; }
        public bool RequiresUpperAndLowerCaseCharacters { get; set; }
        public string TextStrengthDescriptions { get; set; }
        public string HelpStatusLabelID { get; set; }
        public string TextCssClass { get; set; }
        public string PrefixText { get; set; }
    }

    public class ModalPopupExtender : ExtenderControlBase
    {
        private bool _shown;

        public string PopupControlID { get; set; }
        public string CancelControlID { get; set; }
        public string OkControlID { get; set; }
        public string BackgroundCssClass { get; set; }
        public string PopupDragHandleControlID { get; set; }
        public bool DropShadow { get; set; }

        public void Show()
        {
            _shown = true;
            SetPopupVisible(true);
        }

        public void Hide()
        {
            _shown = false;
            SetPopupVisible(false);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Page.PreRenderComplete += Page_PreRenderComplete;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!Page.IsPostBack)
                return;
            // The real extender opens its popup in the browser when the target is clicked, without
            // a postback. This stub shows the popup only on a postback caused by the target, and
            // hides it on one from the OK or Cancel control.
            if (CausedPostBack(OkControlID) || CausedPostBack(CancelControlID))
                Hide();
            else if (CausedPostBack(TargetControlID))
                Show();
        }

        private void Page_PreRenderComplete(object sender, EventArgs e)
        {
            if (!_shown)
                SetPopupVisible(false);
        }

        private bool CausedPostBack(string id)
        {
            Control control = FindRelatedControl(id);
            if (control == null)
                return false;
            var form = Page.Request.Form;
            if (form["__EVENTTARGET"] == control.UniqueID)
                return true;
            return control is IButtonControl && (form[control.UniqueID] != null || form[control.UniqueID + ".x"] != null);
        }

        // The popup stays in the page, hidden until shown, so page scripts can also show it.
        private void SetPopupVisible(bool visible)
        {
            WebControl popup = FindRelatedControl(PopupControlID) as WebControl;
            if (popup == null)
                return;
            // PopupHeader's close button names the extender: closeWindow (popup.js) finds the popup by it.
            popup.Attributes["data-extender"] = ClientID;
            if (visible)
                popup.Style.Remove("display");
            else
                popup.Style["display"] = "none";
        }
    }

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class TabPanel : WebControl
    {
        private Control _header;
        private bool _templatesCreated;

        public string HeaderText { get; set; }

        [Browsable(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TemplateContainer(typeof(TabPanel))]
        [TemplateInstance(TemplateInstance.Single)]
        public ITemplate HeaderTemplate { get; set; }

        [Browsable(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TemplateContainer(typeof(TabPanel))]
        [TemplateInstance(TemplateInstance.Single)]
        public ITemplate ContentTemplate { get; set; }

        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Div; }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            CreateTemplates();
        }

        private void CreateTemplates()
        {
            if (_templatesCreated)
                return;
            _templatesCreated = true;
            if (HeaderTemplate != null)
            {
                _header = new PlaceHolder();
                Controls.Add(_header);
                HeaderTemplate.InstantiateIn(_header);
            }
            if (ContentTemplate != null)
                ContentTemplate.InstantiateIn(this);
        }

        internal void RenderHeader(HtmlTextWriter writer)
        {
            if (_header != null)
                _header.RenderControl(writer);
            else
                writer.WriteEncodedText(HeaderText ?? ID ?? "");
        }

        internal void RenderPanel(HtmlTextWriter writer, bool active)
        {
            if (!active)
                Style[HtmlTextWriterStyle.Display] = "none";
            else
                Style.Remove(HtmlTextWriterStyle.Display);
            RenderControl(writer);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            if (string.IsNullOrEmpty(CssClass))
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "tab-panel");
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            foreach (Control child in Controls)
            {
                if (child != _header)
                    child.RenderControl(writer);
            }
        }
    }

    [ParseChildren(false)]
    [PersistChildren(true)]
    public class TabContainer : WebControl, IPostBackEventHandler
    {
        public event EventHandler ActiveTabChanged;

        public int ActiveTabIndex
        {
            get { object value = ViewState["ActiveTabIndex"]; return value == null ? 0 : (int)value; }
            set { ViewState["ActiveTabIndex"] = value; }
        }

        public TabPanel ActiveTab
        {
            get
            {
                int index = ActiveTabIndex;
                int i = 0;
                foreach (Control child in Controls)
                {
                    TabPanel panel = child as TabPanel;
                    if (panel == null)
                        continue;
                    if (i == index)
                        return panel;
                    i++;
                }
                return null;
            }
        }

        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Div; }
        }

        protected override void AddParsedSubObject(object obj)
        {
            if (obj is TabPanel)
                Controls.Add((TabPanel)obj);
        }

        /// <summary>
        /// The real TabContainer switches tabs in the browser and posts back only when AutoPostBack
        /// is set. In this stub, every tab header is a postback link, so each tab change makes a
        /// round trip and raises ActiveTabChanged.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            Page.ClientScript.ValidateEvent(UniqueID, eventArgument);
            int index;
            if (int.TryParse(eventArgument, NumberStyles.Integer, CultureInfo.InvariantCulture, out index) && index != ActiveTabIndex)
            {
                ActiveTabIndex = index;
                if (ActiveTabChanged != null)
                    ActiveTabChanged(this, EventArgs.Empty);
            }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            if (string.IsNullOrEmpty(CssClass))
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "tab-container");
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            int active = ActiveTabIndex;
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "tab-headers");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            int index = 0;
            foreach (Control child in Controls)
            {
                TabPanel panel = child as TabPanel;
                if (panel == null)
                    continue;
                if (panel.Visible)
                {
                    string arg = index.ToString(CultureInfo.InvariantCulture);
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, index == active ? "tab-header tab-active" : "tab-header");
                    writer.RenderBeginTag(HtmlTextWriterTag.Span);
                    writer.AddAttribute(HtmlTextWriterAttribute.Href, Page.ClientScript.GetPostBackClientHyperlink(this, arg, true));
                    writer.RenderBeginTag(HtmlTextWriterTag.A);
                    panel.RenderHeader(writer);
                    writer.RenderEndTag();
                    writer.RenderEndTag();
                }
                index++;
            }
            writer.RenderEndTag();

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "tab-body");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            index = 0;
            foreach (Control child in Controls)
            {
                TabPanel panel = child as TabPanel;
                if (panel == null)
                    continue;
                if (panel.Visible)
                    panel.RenderPanel(writer, index == active);
                index++;
            }
            writer.RenderEndTag();
        }
    }
}
