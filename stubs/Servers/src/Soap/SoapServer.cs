// Stand-in for the SOLRIFEN and app servers: a SOAP 1.1 endpoint that answers what a WCF client with basicHttpBinding
// (DataContractSerializer, wrapped messages) sends. Dispatch is by SOAPAction against the project's own
// [ServiceContract] interfaces; each registered service class answers the operations it has (others get a fault).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;

namespace StandIn.Servers.Soap
{
    public sealed class SoapServer : IDisposable
    {
        const string EnvelopeNs = "http://schemas.xmlsoap.org/soap/envelope/";
        readonly HttpListener _listener = new HttpListener();
        readonly Dictionary<string, Operation> _operations = new Dictionary<string, Operation>();
        readonly Action<string> _log;

        sealed class Operation
        {
            public Type Contract;
            public MethodInfo Method;
            public object Service;
            public string Namespace, Name, ReplyAction;
        }

        public SoapServer(int port, Action<string> log)
        {
            Port = port;
            _log = log ?? (_ => { });
            _listener.Prefixes.Add(BaseUrl + "/");
        }

        public int Port { get; }
        public string BaseUrl => "http://127.0.0.1:" + Port;

        /// <summary>Serves the operations of contract TContract with the same-named methods of service.</summary>
        public SoapServer Register<TContract>(object service)
        {
            var contract = typeof(TContract).GetCustomAttribute<ServiceContractAttribute>();
            var ns = contract?.Namespace ?? "http://tempuri.org/";
            var prefix = (ns.EndsWith("/") ? ns : ns + "/") + (contract?.Name ?? typeof(TContract).Name) + "/";
            foreach (var method in typeof(TContract).GetMethods())
            {
                var oc = method.GetCustomAttribute<OperationContractAttribute>();
                if (oc == null) continue;
                var name = oc.Name ?? method.Name;
                _operations[oc.Action ?? prefix + name] = new Operation
                {
                    Contract = typeof(TContract), Method = method, Service = service, Namespace = ns, Name = name,
                    ReplyAction = oc.ReplyAction ?? prefix + name + "Response"
                };
            }
            return this;
        }

        readonly Dictionary<string, Func<System.Collections.Specialized.NameValueCollection, string>> _gets =
            new Dictionary<string, Func<System.Collections.Specialized.NameValueCollection, string>>();

        /// <summary>Also answers plain GET requests for path (not SOAP) with the XML answer(query).</summary>
        public SoapServer Get(string path, Func<System.Collections.Specialized.NameValueCollection, string> answer)
        {
            _gets[path] = answer;
            return this;
        }

        public SoapServer Start()
        {
            _listener.Start();
            Task.Run(async () =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await _listener.GetContextAsync(); }
                    catch (Exception) { break; }
                    _ = Task.Run(() => Handle(context));
                }
            });
            return this;
        }

        public void Dispose() => _listener.Close();

        void Handle(HttpListenerContext http)
        {
            if (http.Request.HttpMethod == "GET" && _gets.TryGetValue(http.Request.Url.AbsolutePath, out var get))
            {
                var xml = Encoding.UTF8.GetBytes(get(http.Request.QueryString));
                _log($"{DateTime.Now:HH:mm:ss} GET {http.Request.Url.PathAndQuery}");
                http.Response.ContentType = "text/xml; charset=utf-8";
                http.Response.OutputStream.Write(xml, 0, xml.Length);
                http.Response.Close();
                return;
            }
            var action = (http.Request.Headers["SOAPAction"] ?? "").Trim('"');
            _operations.TryGetValue(action, out var op);
            var call = new SoapContext(http.Request.Url.AbsolutePath, action);
            object result = null;
            Exception fault = null;
            try
            {
                if (http.Request.HttpMethod != "POST")
                    throw new SoapFault($"Only SOAP POST requests are served (got {http.Request.HttpMethod}).");
                var envelope = XDocument.Load(http.Request.InputStream);
                // Headers marked mustUnderstand are taken without any check. WCF answers a
                // MustUnderstand fault for a header it does not understand.
                call.RequestHeaders.AddRange(envelope.Root.Element(XName.Get("Header", EnvelopeNs))?.Elements() ?? Enumerable.Empty<XElement>());
                // An unknown SOAPAction gives a faultcode of s:Client here, where WCF answers an
                // ActionNotSupported fault for a contract filter mismatch.
                if (op == null) throw new SoapFault($"The stand-in server has no operation for SOAPAction '{action}'.");
                var parameters = op.Method.GetParameters();
                // The service object is matched by method name and parameter types and need not
                // implement the contract. WCF requires the service type to implement the contract
                // interface, so a missing operation cannot reach run time there.
                var method = op.Service.GetType().GetMethod(op.Method.Name, parameters.Select(p => p.ParameterType).ToArray());
                if (method == null) throw new SoapFault($"The stand-in server does not implement {op.Contract.Name}.{op.Name}.");
                var wrapper = envelope.Root.Element(XName.Get("Body", EnvelopeNs))?.Elements().FirstOrDefault();
                var args = parameters.Select(p =>
                {
                    var element = wrapper?.Element(XName.Get(p.Name, op.Namespace));
                    if (element != null)
                        return new DataContractSerializer(p.ParameterType, p.Name, op.Namespace).ReadObject(element.CreateReader());
                    return p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null;
                }).ToArray();
                SoapContext.Current = call;
                try { result = method.Invoke(op.Service, args); }
                catch (TargetInvocationException e) { throw e.InnerException; }
            }
            catch (Exception e)
            {
                fault = e;
            }
            finally
            {
                SoapContext.Current = null;
            }
            byte[] reply;
            try { reply = Write(op, call, result, fault); }
            catch (Exception e) { fault = e; reply = Write(op, call, null, e); }
            _log($"{DateTime.Now:HH:mm:ss} {http.Request.HttpMethod} {call.Path} {(op == null ? action : op.Contract.Name + "." + op.Name)} -> " +
                 (fault == null ? "ok " + op.ReplyAction : $"fault: {fault.GetType().Name}: {fault.Message}"));
            http.Response.StatusCode = fault == null ? 200 : 500;
            http.Response.ContentType = "text/xml; charset=utf-8";
            http.Response.ContentLength64 = reply.Length;
            http.Response.OutputStream.Write(reply, 0, reply.Length);
            http.Response.Close();
        }

        static byte[] Write(Operation op, SoapContext call, object result, Exception fault)
        {
            using (var stream = new MemoryStream())
            {
                using (var w = XmlDictionaryWriter.CreateTextWriter(stream, new UTF8Encoding(false), false))
                {
                    w.WriteStartElement("s", "Envelope", EnvelopeNs);
                    if (call.ReplyHeaders.Count > 0)
                    {
                        w.WriteStartElement("s", "Header", EnvelopeNs);
                        foreach (var h in call.ReplyHeaders.Values)
                            new DataContractSerializer(h.Value.GetType(), h.Name, h.Namespace).WriteObject(w, h.Value);
                        w.WriteEndElement();
                    }
                    w.WriteStartElement("s", "Body", EnvelopeNs);
                    if (fault == null)
                    {
                        w.WriteStartElement(op.Name + "Response", op.Namespace);
                        if (op.Method.ReturnType != typeof(void))
                            new DataContractSerializer(op.Method.ReturnType, op.Name + "Result", op.Namespace).WriteObject(w, result);
                        w.WriteEndElement();
                    }
                    else
                    {
                        var soapFault = fault as SoapFault;
                        w.WriteStartElement("s", "Fault", EnvelopeNs);
                        // Any exception that is not a SoapFault gets s:Server. WCF gives an
                        // unhandled exception the InternalServiceFault code instead.
                        w.WriteElementString("faultcode", "", soapFault == null || !soapFault.IsClientFault ? "s:Server" : "s:Client");
                        w.WriteStartElement("faultstring", "");
                        w.WriteAttributeString("xml", "lang", null, "en-US");
                        // The message of every exception goes to the client. WCF hides the message
                        // of an unhandled exception behind a generic one unless exception details
                        // are enabled in its configuration; only a FaultException's reason passes
                        // through as it stands.
                        w.WriteString(fault.Message);
                        w.WriteEndElement();
                        // A typed detail only for the faults the operation declares ([FaultContract]).
                        var detail = soapFault?.Detail;
                        if (detail != null && op != null && op.Method.GetCustomAttributes<FaultContractAttribute>().Any(f => f.DetailType == detail.GetType()))
                        {
                            w.WriteStartElement("detail", "");
                            new DataContractSerializer(detail.GetType()).WriteObject(w, detail);
                            w.WriteEndElement();
                        }
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                    w.WriteEndElement();
                }
                return stream.ToArray();
            }
        }
    }

    /// <summary>The SOAP call being served: its request headers, and the headers the reply carries.</summary>
    public sealed class SoapContext
    {
        [ThreadStatic] static SoapContext _current;

        internal SoapContext(string path, string action)
        {
            Path = path;
            Action = action;
        }

        public static SoapContext Current { get => _current; internal set => _current = value; }
        public string Path { get; }
        public string Action { get; }
        internal List<XElement> RequestHeaders { get; } = new List<XElement>();
        internal Dictionary<XName, (string Name, string Namespace, object Value)> ReplyHeaders { get; } =
            new Dictionary<XName, (string, string, object)>();

        /// <summary>The request header name/ns read as data contract T; null when the request has none.</summary>
        public T GetHeader<T>(string name, string ns) where T : class
        {
            var element = RequestHeaders.FirstOrDefault(h => h.Name == XName.Get(name, ns));
            return element == null ? null : (T)new DataContractSerializer(typeof(T), name, ns).ReadObject(element.CreateReader());
        }

        /// <summary>Sends value (a data contract) as reply header name/ns, replacing an earlier one of that name.</summary>
        public void SetReplyHeader(string name, string ns, object value) => ReplyHeaders[XName.Get(name, ns)] = (name, ns, value);
    }

    /// <summary>Answered as a SOAP fault; Detail becomes the typed fault detail when the operation declares its type.</summary>
    public class SoapFault : Exception
    {
        public SoapFault(string message, object detail = null, bool isClientFault = true) : base(message)
        {
            Detail = detail;
            IsClientFault = isClientFault;
        }

        public object Detail { get; }
        public bool IsClientFault { get; }
    }
}
