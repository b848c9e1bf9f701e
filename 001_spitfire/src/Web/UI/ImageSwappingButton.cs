/*
 * An image button that also works as an ASP.NET AJAX script control. Its hover image URL and swap
 * event name live in view state, are sent to the client in a script descriptor, and are paired
 * with an embedded script resource. The page needs a ScriptManager, because both PreRender and
 * Render call the current manager. Design mode skips both calls.
 */
#region Using Directives (8)

using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;

#endregion Using Directives

namespace Spitfire.Web.UI
{
	public class ImageSwappingButton :
		ImageButton,
		IScriptControl
	{
		#region Constants (1)

		internal const string ScriptName = "Spitfire.Web.UI.Scripts.ImageSwappingButton.js";

		#endregion Constants

		#region Public Properties (2)

		[Themeable(true)]
		public string HoverImageUrl
		{
			get{ return (string)ViewState["HoverImageUrl"] ?? String.Empty; }
			set{ ViewState["HoverImageUrl"] = value; }
		}

		public string SwapEventName
		{
			get{ return (string)ViewState["SwapEventName"] ?? String.Empty; }
			set{ ViewState["SwapEventName"] = value; }
		}

		#endregion Public Properties

		#region Overrides (2)

		protected override void Render(HtmlTextWriter writer)
		{
			base.Render(writer);

			if(!DesignMode)
			{
				// Descriptors can only be registered here in Render after RegisterScriptControl
				// has run in OnPreRender, so this order must hold.
				ScriptManager.GetCurrent(this.Page).RegisterScriptDescriptors(this);
			}
		}

		protected override void OnPreRender(System.EventArgs e)
		{
			// A fixed ID keeps ClientID stable for the descriptor that targets this element.
			EnsureID();

			if(!DesignMode)
			{
				ScriptManager.GetCurrent(Page).RegisterScriptControl(this);
			}

			base.OnPreRender(e);
		}

		#endregion Overrides

		#region Public Methods (2)

		public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
		{
            ScriptControlDescriptor descriptor = new ScriptControlDescriptor(typeof(ImageSwappingButton).FullName, this.ClientID);
            descriptor.AddProperty("hoverImageUrl", this.ResolveUrl(this.HoverImageUrl));
			// An empty SwapEventName falls back to "mousedown".
			descriptor.AddProperty("swapEventName", (!String.IsNullOrEmpty(this.SwapEventName) ? this.SwapEventName : "mousedown"));

			yield return descriptor;
		}

		public IEnumerable<System.Web.UI.ScriptReference> GetScriptReferences()
		{
			yield return new System.Web.UI.ScriptReference
			{
				Name = ScriptName,
				Assembly = typeof(ImageSwappingButton).Assembly.FullName
			};
		}

		#endregion Public Methods
	}
}
