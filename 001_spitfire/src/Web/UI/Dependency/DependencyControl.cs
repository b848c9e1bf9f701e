/*
 * Base web control that, during its init, passes itself and its runtime type to the component
 * locator's dependency injector, before the base init runs.
 */
using System;
using System.ComponentModel;
using System.Web.UI;

using TrueClarity.Extensibility.ComponentModel;
using TrueClarity.Extensibility.ComponentModel.Contracts;

namespace Spitfire.Web.UI.Dependency
{
    [Browsable(false)]
    public class DependencyControl : Control, INamingContainer
    {
        protected override void OnInit(EventArgs e)
        {
            IComponentLocator componentLocator = ComponentLocator.Get();
            IDependencyInjector injector = componentLocator.Get<IDependencyInjector>();
            // GetType returns the most derived type, so a subclass such as LoggingManager is
            // decorated by its own type and not by DependencyControl.
            injector.Decorate(this, this.GetType());
            
            base.OnInit(e);
        }

        protected override void OnUnload(EventArgs e)
        {
            base.OnUnload(e);
        }
    }
}
