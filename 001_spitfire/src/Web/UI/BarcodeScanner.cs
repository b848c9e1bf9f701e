namespace Spitfire.Web.UI
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Web.UI;

    /// <summary>
    /// Barcode Scanner text box.
    /// </summary>
    [ParseChildren(true)]
    public class BarcodeScanner : Control, IScriptControl, IPostBackEventHandler, INamingContainer
    {
        /// <summary>
        /// Script Name
        /// </summary>
        internal const string ScriptName = "Spitfire.Web.UI.Scripts.BarcodeScanner.js";

        /// <summary>
        /// The script manager (backing field).
        /// </summary>
        private ScriptManager _scriptManager;

        /// <summary>
        /// Gets the script manager for this instance.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Thrown if no ScriptManager
        /// exists on the page.</exception>
        /// <exception cref="System.Exception">Thrown if the page is null.</exception>
        internal ScriptManager ScriptManager
        {
            get
            {
                // This is resolved on first use, which is OnPreRender. That is where a control
                // outside a page, or a page without a ScriptManager, fails.
                if (_scriptManager == null)
                {
                    var page = this.Page;

                    if (page == null)
                    {
                        throw new Exception("Page was null, control not added to page.");
                    }

                    _scriptManager = ScriptManager.GetCurrent(page);

                    if (_scriptManager == null)
                    {
                        throw new InvalidOperationException("ScriptManager does not exist.");
                    }
                }

                return _scriptManager;
            }
        }

        /// <summary>
        /// Waiting template (backing field).
        /// </summary>
        private ITemplate _waitingTemplate;

        /// <summary>
        /// Loading template (backing field).
        /// </summary>
        private ITemplate _loadingTemplate;

        /// <summary>
        /// Content template (backing field).
        /// </summary>
        private ITemplate _contentTemplate;

        /// <summary>
        /// Waiting item (backing field).
        /// </summary>
        private BarcodeScannerItem _waitingItem;

        /// <summary>
        /// Loading item (backing field).
        /// </summary>
        private BarcodeScannerItem _loadingItem;

        /// <summary>
        /// Content item (backing field).
        /// </summary>
        private BarcodeScannerItem _contentItem;

        #region Overrides

        /// <summary>
        /// Creates child controls.
        /// </summary>
        protected override void CreateChildControls()
        {
            // All three items are created and added even when their template is null, so Render
            // can call RenderControl on them unconditionally.
            base.CreateChildControls();

            // Create templated controls.
            this._waitingItem = new BarcodeScannerItem();
            this._loadingItem = new BarcodeScannerItem();
            this._contentItem = new BarcodeScannerItem();

            // The fixed IDs keep the children's client ids and view state slots the same across
            // postbacks.
            this._waitingItem.ID = "_waitingItem";
            this._loadingItem.ID = "_loadingItem";
            this._contentItem.ID = "_contentItem";

            // Instantiate templates.
            if (_waitingTemplate != null)
            {
                // With TemplateInstance.Single, controls inside these templates can be reached
                // directly from the page.
                _waitingTemplate.InstantiateIn(this._waitingItem);
            }

            if (_loadingTemplate != null)
            {
                _loadingTemplate.InstantiateIn(this._loadingItem);
            }

            if (_contentTemplate != null)
            {
                _contentTemplate.InstantiateIn(this._contentItem);
            }

            // Add to collection
            this.Controls.Add(this._waitingItem);
            // The order added here fixes the order of the items in the control tree.
            this.Controls.Add(this._loadingItem);
            this.Controls.Add(this._contentItem);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The template for the waiting panel.
        /// </summary>
        [TemplateContainer(typeof(BarcodeScannerItem))]
        [TemplateInstance(TemplateInstance.Single)]
        public ITemplate WaitingTemplate
        {
            get
            {
                return this._waitingTemplate;
            }

            set
            {
                this._waitingTemplate = value;
            }
        }

        /// <summary>
        /// The template for the loading panel.
        /// </summary>
        [TemplateContainer(typeof(BarcodeScannerItem))]
        [TemplateInstance(TemplateInstance.Single)]
        public ITemplate LoadingTemplate
        {
            get
            {
                return this._loadingTemplate;
            }

            set
            {
                this._loadingTemplate = value;
            }
        }

        /// <summary>
        /// The template for the content panel.
        /// </summary>
        [TemplateContainer(typeof(BarcodeScannerItem))]
        [TemplateInstance(TemplateInstance.Single)]
        public ITemplate ContentTemplate
        {
            get
            {
                return this._contentTemplate;
            }

            set
            {
                this._contentTemplate = value;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Value Entered event.
        /// </summary>
        private static readonly object ValueEnteredEvent = new object();

        /// <summary>
        /// Occurs when the value has been entered.
        /// </summary>
        public event EventHandler ValueEntered
        {
            add
            {
                Events.AddHandler(ValueEnteredEvent, value);
            }

            remove
            {
                Events.RemoveHandler(ValueEnteredEvent, value);
            }
        }

        /// <summary>
        /// Raises the <see cref= "ValueEntered"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains event
        /// data.</param>
        protected virtual void OnValueEntered(EventArgs e)
        {
            // Handlers are stored in the shared Events list under a static key. The list gives
            // null when nothing has subscribed.
            EventHandler handler =
                (EventHandler)Events[ValueEnteredEvent];

            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Initializes controls for rendering.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event
        /// data.</param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // ScriptManager requires RegisterScriptControl during PreRender and
            // RegisterScriptDescriptors during Render. Moving either call to the other stage makes
            // ScriptManager throw.
            this.ScriptManager.RegisterScriptControl(this);
            // RaisePostBackEvent reads a form field with this same name, ClientID plus "_value",
            // so the two names must stay in step.
            ScriptManager.RegisterHiddenField(this, this.ClientID + "_value", "");
        }

        /// <summary>
        /// Renders the control to the page.
        /// </summary>
        /// <param name="writer">The writer to write with.</param>
        protected override void Render(HtmlTextWriter writer)
        {
            // The span carries ClientID, the same id given to the script descriptor.
            writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID);

            // Hide host element.
            writer.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
            // Both styles are set, so the host takes up no space and is not shown.
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");

            // Create host element. This becomes "$element" in the client code.
            writer.RenderBeginTag(HtmlTextWriterTag.Span);
            writer.RenderEndTag();

            // The waiting and content items are flagged hidden at every render. The loading item
            // is left unflagged.
            this._waitingItem.IsHidden = true;
            this._contentItem.IsHidden = true;

            // Create child controls.
            this._waitingItem.RenderControl(writer);
            // The page lifecycle creates child controls before PreRender. The item fields are
            // therefore set by the time Render runs.
            this._loadingItem.RenderControl(writer);
            this._contentItem.RenderControl(writer);

            // There is no ScriptManager to register with in the designer.
            if (!this.DesignMode)
            {
                this.ScriptManager.RegisterScriptDescriptors(this);
            }
        }

        #endregion

        #region IScriptControl implementation

        /// <summary>
        /// Gets a collection of <see cref="ScriptDescriptor"/> objects that represent ECMAScript (JavaScript) client components.
        /// </summary>
        /// <returns>
        /// A collection of <see cref="ScriptDescriptor"/> objects.
        /// </returns>
        IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
        {
            // The client component name is the full type name, Spitfire.Web.UI.BarcodeScanner. The
            // script must register its component under exactly that name.
            ScriptControlDescriptor instanceDescriptor =
                new ScriptControlDescriptor(typeof (BarcodeScanner).FullName, this.ClientID);
            // ASP.NET routes a postback that targets UniqueID to RaisePostBackEvent on this
            // control.
            instanceDescriptor.AddProperty("uniqueId", this.UniqueID);

            yield return instanceDescriptor;
        }

        /// <summary>
        /// When overridden in a derived class, gets a collection of <see cref="ScriptReference"/> objects that define script resources that the control requires.
        /// </summary>
        /// <returns>
        /// A collection of <see cref="ScriptReference"/> objects.
        /// </returns>
        IEnumerable<System.Web.UI.ScriptReference> IScriptControl.GetScriptReferences()
        {
            // ScriptName must match the embedded script resource's name in this assembly, or the
            // reference cannot be served.
            string assemblyName = Assembly.GetAssembly(typeof(BarcodeScanner)).FullName;
            System.Web.UI.ScriptReference script = new System.Web.UI.ScriptReference(ScriptName, assemblyName);

            yield return script;
        }

        #endregion

        /// <summary>
        /// Process the postback event.
        /// </summary>
        /// <param name="eventArgument">Event argument.</param>
        public void RaisePostBackEvent(string eventArgument)
        {
            // Submit form, by passing the form values.
            this.Value = this.Page.Request.Form[this.ClientID + "_value"];
            // eventArgument is ignored, and the value comes from the hidden field. Value is stored
            // before the event is raised, so handlers can read it.
            this.OnValueEntered(EventArgs.Empty);
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public string Value
        {
            get
            {
                // This is empty, never null, before anything has been posted.
                return (this.ViewState["Value"] as string) ?? "";
            }

            set
            {
                this.ViewState["Value"] = value;
            }
        }
    }   
}
