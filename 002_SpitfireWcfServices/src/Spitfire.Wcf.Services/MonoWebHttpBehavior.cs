/*
 * Replaces the base webHttp formatters, operation by operation, only where the contract needs what
 * the classes below provide. A Wrapped or WrappedRequest operation with more than one parameter
 * has its request written on the client and read on the service by the same
 * WrappedRequestFormatter, which hands the XML writing to ParametersWriter. A void operation's
 * reply on the service comes from NoContentReplyFormatter. Each formatter implements only the
 * direction it is installed for, and its other methods throw NotSupportedException.
 * MonoWebHttpBehaviorElement is the config entry that attaches the behavior to an endpoint.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using System.Xml;

namespace Spitfire.Wcf.Services
{
    /// <summary>
    /// The webHttp behavior, plus what Mono's own cannot do: send and read a Wrapped request body of several
    /// parameters (XML, the contract's request format: the operation's element holding one element per parameter,
    /// as .NET writes it), and reply to a void operation (with no body).
    /// </summary>
    public class MonoWebHttpBehavior : WebHttpBehavior
    {
        protected override IClientMessageFormatter GetRequestClientFormatter(OperationDescription operationDescription, ServiceEndpoint endpoint)
        {
            return IsWrappedWithSeveralParameters(operationDescription) ? new WrappedRequestFormatter(operationDescription, endpoint) : base.GetRequestClientFormatter(operationDescription, endpoint);
        }

        protected override IDispatchMessageFormatter GetRequestDispatchFormatter(OperationDescription operationDescription, ServiceEndpoint endpoint)
        {
            return IsWrappedWithSeveralParameters(operationDescription) ? new WrappedRequestFormatter(operationDescription, endpoint) : base.GetRequestDispatchFormatter(operationDescription, endpoint);
        }

        /// <summary>
        /// Only the service's reply side is replaced for void operations; a client calling one
        /// still uses the base reply formatter.
        /// </summary>
        protected override IDispatchMessageFormatter GetReplyDispatchFormatter(OperationDescription operationDescription, ServiceEndpoint endpoint)
        {
            return operationDescription.SyncMethod.ReturnType == typeof(void) ? new NoContentReplyFormatter() : base.GetReplyDispatchFormatter(operationDescription, endpoint);
        }

        /// <summary>
        /// Only WebInvoke operations can match, so WebGet ones keep the base formatters.
        /// Messages[0] is the request message, so an operation with a single parameter keeps the
        /// base formatter even when its body style is Wrapped.
        /// </summary>
        private static bool IsWrappedWithSeveralParameters(OperationDescription operation)
        {
            var invoke = operation.Behaviors.Find<WebInvokeAttribute>();
            return invoke != null && (invoke.BodyStyle == WebMessageBodyStyle.Wrapped || invoke.BodyStyle == WebMessageBodyStyle.WrappedRequest)
                && operation.Messages[0].Body.Parts.Count > 1;
        }

        private class WrappedRequestFormatter : IClientMessageFormatter, IDispatchMessageFormatter
        {
            private readonly OperationDescription _operation;
            private readonly ServiceEndpoint _endpoint;

            public WrappedRequestFormatter(OperationDescription operation, ServiceEndpoint endpoint)
            {
                _operation = operation;
                _endpoint = endpoint;
            }

            public Message SerializeRequest(MessageVersion messageVersion, object[] parameters)
            {
                var invoke = _operation.Behaviors.Find<WebInvokeAttribute>();
                // The action is null; the request is addressed by the To header and HTTP method
                // set below, not by a SOAP action.
                var message = Message.CreateMessage(messageVersion, null, new ParametersWriter(_operation.Messages[0].Body, parameters));
                // The URI template is bound with no values, so the request goes to the endpoint
                // address joined with the template's literal path.
                message.Headers.To = new UriTemplate(invoke.UriTemplate).BindByPosition(_endpoint.Address.Uri);
                message.Properties.Add(HttpRequestMessageProperty.Name, new HttpRequestMessageProperty { Method = invoke.Method });
                return message;
            }

            public void DeserializeRequest(Message message, object[] parameters)
            {
                var body = _operation.Messages[0].Body;
                var reader = message.GetReaderAtBodyContents();
                // Consumes the wrapper element. Each child is then matched to a part by local
                // name, so parameters may arrive in any order. An element that names no part makes
                // First throw, and a parameter with no element keeps whatever the array already
                // held.
                reader.ReadStartElement(body.WrapperName, body.WrapperNamespace);
                while (reader.IsStartElement())
                {
                    var part = body.Parts.First(p => p.Name == reader.LocalName);
                    // ReadObject moves the reader past the element, so the loop advances and stops
                    // at the wrapper's end element. For an operation Save(string name, int count),
                    // the body <Save><name>…</name><count>…</count></Save> fills parameters[0] and
                    // parameters[1].
                    parameters[body.Parts.IndexOf(part)] = new DataContractSerializer(part.Type, part.Name, part.Namespace).ReadObject(reader);
                }
            }

            public object DeserializeReply(Message message, object[] parameters)
            {
                throw new NotSupportedException();
            }

            public Message SerializeReply(MessageVersion messageVersion, object[] parameters, object result)
            {
                throw new NotSupportedException();
            }
        }

        private class ParametersWriter : BodyWriter
        {
            private readonly MessageBodyDescription _body;
            private readonly object[] _parameters;

            /// <summary>
            /// A buffered writer can write the body more than once, as when the message is copied.
            /// Each write serializes the stored parameters afresh.
            /// </summary>
            public ParametersWriter(MessageBodyDescription body, object[] parameters) : base(true)
            {
                _body = body;
                _parameters = parameters;
            }

            protected override void OnWriteBodyContents(XmlDictionaryWriter writer)
            {
                writer.WriteStartElement(_body.WrapperName, _body.WrapperNamespace);
                // Parts and parameters share positions: part i is written from parameters[i], as
                // an element carrying that part's name and namespace.
                for (var i = 0; i < _body.Parts.Count; i++)
                {
                    new DataContractSerializer(_body.Parts[i].Type, _body.Parts[i].Name, _body.Parts[i].Namespace).WriteObject(writer, _parameters[i]);
                }
                writer.WriteEndElement();
            }
        }

        private class NoContentReplyFormatter : IDispatchMessageFormatter
        {
            public void DeserializeRequest(Message message, object[] parameters)
            {
                throw new NotSupportedException();
            }

            public Message SerializeReply(MessageVersion messageVersion, object[] parameters, object result)
            {
                var reply = Message.CreateMessage(messageVersion, null);
                // SuppressEntityBody makes the HTTP response carry no body. The status code is
                // left to the default.
                reply.Properties.Add(HttpResponseMessageProperty.Name, new HttpResponseMessageProperty { SuppressEntityBody = true });
                return reply;
            }
        }
    }

    /// <summary>
    /// Names <see cref="MonoWebHttpBehavior"/> in config, in place of &lt;webHttp/&gt;.
    /// </summary>
    public class MonoWebHttpBehaviorElement : BehaviorExtensionElement
    {
        public override Type BehaviorType
        {
            get { return typeof(MonoWebHttpBehavior); }
        }

        protected override object CreateBehavior()
        {
            return new MonoWebHttpBehavior();
        }
    }
}
