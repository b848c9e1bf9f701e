/*
 * Provides a base user control that asks the dependency injector to fill its members when the
 * control initializes and to release them when it unloads. It looks up the injector through the
 * ComponentLocator both times and passes the runtime type, so derived controls are handled too.
 */
namespace Spitfire.Web.UI.Dependency
{
    using System;
    using System.ComponentModel;
    using System.Web.UI;

    using Spitfire.Components.Kiosk;
    using Spitfire.Domain;

    using TrueClarity.Data.Common;
    using TrueClarity.Extensibility.ComponentModel;
    using TrueClarity.Extensibility.ComponentModel.Contracts;

    [Browsable(false)]
    public class DependencyUserControl : UserControl
    {
        protected override void OnInit(EventArgs e)
        {
            IComponentLocator locator = ComponentLocator.Get();
            // Runs before base.OnInit, so injected members are already set when Init handlers run.
            locator.Get<IDependencyInjector>().Decorate(this, this.GetType());

            base.OnInit(e);
        }

        protected override void OnUnload(EventArgs e)
        {
            // The base unload runs first, so Unload handlers still see the dependencies before
            // Dispose releases them.
            base.OnUnload(e);

            IComponentLocator locator = ComponentLocator.Get();
            locator.Get<IDependencyInjector>().Dispose(this, this.GetType());
        }
    }
}
