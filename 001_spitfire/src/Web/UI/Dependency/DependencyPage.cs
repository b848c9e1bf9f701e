/*
 * A base page whose dependency fields the injector fills on init and releases on unload.
 */
using System.ComponentModel;
using System.Web.UI;
using TrueClarity.Extensibility.ComponentModel;
using TrueClarity.Extensibility.ComponentModel.Contracts;

namespace Spitfire.Web.UI.Dependency
{
    [Browsable(false)]
    public class DependencyPage : Page
    {
        protected override void OnInit(System.EventArgs e)
        {
            IComponentLocator locator = ComponentLocator.Get();

            IDependencyInjector injector = locator.Get<IDependencyInjector>();

            // Decoration runs before base.OnInit, so the page's Init handlers already see injected
            // fields.
            injector.Decorate(this, GetType());

            base.OnInit(e);
        }

        protected override void OnUnload(System.EventArgs e)
        {
            // Disposal comes after base.OnUnload so Unload handlers can still use the injected
            // objects.
            base.OnUnload(e);

            IComponentLocator locator = ComponentLocator.Get();

            IDependencyInjector injector = locator.Get<IDependencyInjector>();

            injector.Dispose(this, GetType());
        }
    }
}
