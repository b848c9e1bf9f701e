/*
 * Base class that gathers status messages, each flagged as an error or not, for resource admin
 * services. Messages accumulate in a list created on first access and are never cleared here.
 * HasErrors reports whether any collected message is an error. The exception overloads always
 * record an error that carries the exception.
 */
using System.Collections.Generic;
using System.Linq;
using Spitfire.Services.Data;
using System;

namespace Spitfire.Services.Implementations
{
    public class ResourceAdminServiceBase
    {
        protected List<ResourcesAdminMessage> _statusDetailMessages;

        public IList<ResourcesAdminMessage> StatusDetailMessages
        {
            get
            {
                if (_statusDetailMessages == null)
                {
                    _statusDetailMessages = new List<ResourcesAdminMessage>();
                }

                return _statusDetailMessages;
            }
        }

        protected void AddDetailMessage(bool error, string message, params object[] formatParameters)
        {
            // A params call with no extra arguments passes an empty array, not null, so the
            // message still goes through string.Format and any literal braces must be doubled.
            // Only an explicit null skips formatting.
            if (formatParameters != null)
            {
                message = string.Format(message, formatParameters);
            }

            StatusDetailMessages.Add(new ResourcesAdminMessage()
            {
                Error = error,
                Message = message
            });
        }

        protected void AddDetailMessage(Exception e)
        {
            // Records the exception under a fixed generic message with no format arguments.
            AddDetailMessage(e, "An exception has occured");
        }

        protected void AddDetailMessage(Exception e, string message, params object[] formatParameters)
        {
            if (formatParameters != null)
            {
                message = string.Format(message, formatParameters);
            }

            var val = new ResourcesAdminMessage()
            {
                Error = true,
                Message = message,
                ErrorException = e
            };

            StatusDetailMessages.Add(val);
        }

        public bool HasErrors
        {
            get
            {
                return StatusDetailMessages.Count(m => m.Error) > 0;
            }
        }
    }
}
