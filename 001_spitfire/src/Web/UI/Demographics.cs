/*
 * Server control whose visibility can be switched by demographic settings, matched to the control
 * through its Name.
 */
using System;
using System.Linq;

using Spitfire.Components.Demographics;
using Spitfire.Domain;

using TrueClarity.Extensibility.ComponentModel;

namespace Spitfire.Web.UI
{
	public class DemographicsPanel : Dependency.DependencyControl
	{
		#region Component Injectors

		[Locator]
		protected IDemographicsSettingsComponent _demographicsSettings;

		#endregion Component Injectors

		public string Name
		{
			get
			{
				// Kept in ViewState so it survives postbacks; an unset value reads as an empty
				// string.
				return (string)this.ViewState["Name"] ?? string.Empty;
			}
			set
			{
				this.ViewState["Name"] = value;
			}
		}

		/// <summary>
		/// A setting whose name matches Name, ignoring case, decides visibility through its Enabled
		/// flag and overrides any value set; with no match, the control's own value applies.
		/// </summary>
		public override bool Visible
		{
			get
			{
				DemographicsSettings settings = _demographicsSettings.Get();

				DemographicSetting demographic = settings.Demographics
					.Where(s => s.Name.Equals(this.Name, StringComparison.InvariantCultureIgnoreCase))
					.FirstOrDefault();

				if (demographic != null)
				{
					return demographic.Enabled;
				}

				return base.Visible;
			}

			set
			{
				base.Visible = value;
			}
		}
	}
}
