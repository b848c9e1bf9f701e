/*
 * Relays an event from a nearby control to a shared event broker. During init it parses Source as
 * ControlId.EventName, finds that control in its naming container and uses reflection to subscribe
 * RaiseBrokerEvent to the named event. Each time that event fires, it reads a static string field,
 * named by EventReference, from the type named by EventNamesClass. It then raises the broker event
 * under that string. A weighted search that ranks controls by tree distance is also defined.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Spitfire.Web.UI.Dependency;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System.Web.UI.WebControls;
using TrueClarity.Extensibility.ComponentModel;
using TrueClarity.Extensibility.ComponentModel.Contracts;
using System.Reflection;

namespace Spitfire.Web.UI
{
    [Themeable(true)]
    public class ControlBroker : DependencyControl
    {
        [Locator]
        protected IEventBroker _broker;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // Both Source and EventReference are required; a missing value throws at init instead
            // of failing later when the event fires.
            if (!string.IsNullOrEmpty(Source) &&
                !string.IsNullOrEmpty(EventReference))
            {
                string[] sourceData = Source.Split('.');

                // Exactly one dot is allowed: Btn.Click works, while Panel.Btn.Click or Click
                // throws.
                if (sourceData.Length != 2)
                {
                    throw new Exception("Source should be in the format ControlId.EventName");
                }

                var controlId = sourceData[0];
                var eventName = sourceData[1];

                // FindControl searches only this control's naming container, not the whole page.
                Control sourceControl = NamingContainer.FindControl(controlId);

                if (sourceControl != null)
                {   
                    EventInfo eventInfo = sourceControl.GetType().GetEvent(eventName);

                    if (eventInfo != null)
                    {
                        var eventType = eventInfo.EventHandlerType;
                        var eventMethod = new EventHandler(RaiseBrokerEvent).Method;
                        // RaiseBrokerEvent takes (object, EventArgs), so it binds to handler types
                        // whose argument derives from EventArgs, such as CommandEventHandler,
                        // through parameter contravariance; CreateDelegate throws for an
                        // incompatible signature.
                        var eventDelegate = Delegate.CreateDelegate(eventType, this, eventMethod);

                        eventInfo.AddEventHandler(sourceControl, eventDelegate);
                    }
                    else
                    {
                        throw new Exception(string.Format("Target control must expose an event named {0}", eventName));
                    }

                }
                else
                {
                    throw new Exception(string.Format("Could not find control with ID {0}. Control must be in the same naming container as the broker.", controlId));
                }
            }
            else
            {
                throw new Exception("Source and Raise must be set.");
            }
        }

        /// <summary>
        /// Pairs a control with its weight, the tree distance used to rank matches.
        /// </summary>
        private class MegaFind
        {
            public Control Control;
            public int Weight;
        }

        /// <summary>
        /// Walks descendants depth-first, each parent before its children, adding one to the weight
        /// per level.
        /// </summary>
        private static IEnumerable<MegaFind> MegaFindChildren(Control owner, int weight)
        {

            foreach (Control currentControl in owner.Controls)
            {
                yield return new MegaFind() { Control = currentControl, Weight = weight };

                foreach (MegaFind control in MegaFindChildren(currentControl, weight + 1))
                {
                    yield return control;
                }
            }
        }

        /// <summary>
        /// For each sibling, its descendants (weight plus one) come before the sibling itself. The
        /// same walk then repeats for the parent's siblings, one level further out.
        /// </summary>
        private static IEnumerable<MegaFind> MegaFindParentChildren(Control owner, int weight)
        {
            if (owner.Parent != null)
            {
                foreach (Control currentControl in owner.Parent.Controls)
                {
                    //Skip ourselves
                    if (currentControl != owner)
                    {
                        foreach (var subFind in MegaFindChildren(currentControl, weight + 1))
                        {
                            yield return subFind;
                        }

                        yield return new MegaFind() { Control = currentControl, Weight = weight };
                    }
                }

                foreach (MegaFind subFind in MegaFindParentChildren(owner.Parent, weight + 1))
                {
                    yield return subFind;
                }
            }
        }

        private Control FindControlWeighted(Control owner, string controlId)
        {
            // Example: siblings weigh 0, while own children, siblings' children and the parent's
            // siblings weigh 1. OrderBy is stable, so within one weight own descendants come
            // first. It also buffers the whole walk before the first ID is compared.
            var foundControls = MegaFindChildren(owner, 1).Concat(MegaFindParentChildren(owner, 0));

            foreach (Control found in foundControls.OrderBy(found => found.Weight)
                                    .Select(found => found.Control))
            {
                if (string.Equals(found.ID, controlId, StringComparison.InvariantCultureIgnoreCase))
                {
                    return found;
                }
            }

            return null;
        }

        public void RaiseBrokerEvent(object sender, EventArgs e)
        {
            // Events whose sender is not a Control are ignored.
            Control senderControl = sender as Control;

            if (senderControl != null)
            {
                string eventNameToRaise = GetEventNameToRaise();

                _broker.Raise(eventNameToRaise, sender, e);
            }
        }

        private string GetEventNameToRaise()
        {
            // Type.GetType needs an assembly-qualified name unless the type is in the calling
            // assembly or mscorlib. An unresolved type or field yields an empty event name.
            Type eventNamesClass = Type.GetType(EventNamesClass);

            FieldInfo raiseField = eventNamesClass != null ? eventNamesClass.GetField(EventReference) : null;

            if (raiseField != null)
            {
                // GetValue(null) reads only a static field or const, so the named field must be
                // static.
                return (string)raiseField.GetValue(null);
            }

            return "";
        }

        [Themeable(true)]
        public string EventNamesClass
        {
            get
            {
                return (string) (ViewState["EventNamesClass"] ?? "");
            }
            set
            {
                ViewState["EventNamesClass"] = value;
            }
        }

        public string Source
        {
            get
            {
                return (string)(ViewState["Source"] ?? "");
            }
            set
            {
                ViewState["Source"] = value;
            }
        }

        /// <summary>
        /// Stored under the ViewState key Raise, the name used in the init error message.
        /// </summary>
        public string EventReference
        {
            get
            {
                return (string)(ViewState["Raise"] ?? "");
            }
            set
            {
                ViewState["Raise"] = value;
            }
        }
    }
}
