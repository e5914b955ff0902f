using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace KPos.Tests.Midevel
{
    /// <summary>
    /// Stand-in of the Kingdee EAS SOAP services (RPC/encoded): EASLogin login hands a new session
    /// id only to the configured user and password (else a context without one) and logout
    /// answers true; WSGLWebServiceFacade importVoucher answers "0000" for a known session in the
    /// SessionId header, else an error line. Each call is kept as (operation, body).
    /// </summary>
    public sealed class EasStandIn : IDisposable
    {
        public LocalHttp Http { get; }
        public readonly HashSet<string> Sessions = new HashSet<string>();
        /// <summary>
        /// Calls are kept in arrival order. Handle may run on other threads, hence the lock.
        /// </summary>
        public readonly List<(string Op, XElement Call, string Session)> Calls = new List<(string, XElement, string)>();
        readonly string user, password;
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        public EasStandIn(string user, string password)
        {
            this.user = user; this.password = password;
            Http = new LocalHttp(Handle);
        }

        public int Port => new Uri(Http.Url).Port;

        string Handle(string path, string body)
        {
            // The body must be a SOAP 1.1 envelope. A body that is not XML throws.
            XDocument doc = XDocument.Parse(body);
            XElement call = doc.Root.Element(Soap + "Body").Elements().First();
            // The header is found anywhere in the document by local name, in any namespace. It is
            // null when absent.
            string session = doc.Descendants().FirstOrDefault(e => e.Name.LocalName == "SessionId")?.Value;
            string op = call.Name.LocalName;
            lock (Calls) Calls.Add((op, call, session));
            string Arg(string n) => call.Element(n)?.Value;
            string ns = call.Name.NamespaceName, result;
            if (op == "login")
            {
                // An empty id marks a refused login, and the reply then has no sessionId element.
                string id = "";
                if (Arg("userName") == user && Arg("password") == password) { id = Guid.NewGuid().ToString("N"); Sessions.Add(id); }
                result = "<loginReturn xsi:type=\"ns2:WSContext\" xmlns:ns2=\"http://login.webservice.bos.kingdee.com\">" +
                    (id == "" ? "" : "<sessionId xsi:type=\"xsd:string\">" + id + "</sessionId>") +
                    "<userName xsi:type=\"xsd:string\">" + Arg("userName") + "</userName></loginReturn>";
            }
            else if (op == "logout")
            {
                result = "<logoutReturn xsi:type=\"xsd:boolean\">true</logoutReturn>";
            }
            else if (op == "importVoucher")
            {
                // The line is a code, eight '|' separators and a message. "0000" is returned only
                // for a session that a login handed out.
                string line = session != null && Sessions.Contains(session) ? "0000||||||||导入成功" : "9001||||||||会话无效";
                result = "<importVoucherReturn xsi:type=\"soapenc:Array\" soapenc:arrayType=\"xsd:string[1]\"><item xsi:type=\"xsd:string\">" + line + "</item></importVoucherReturn>";
                // The importVoucher response carries the facade's namespace, not the request's.
                ns = "http://eas.customer.example:8080/ormrpc/services/WSGLWebServiceFacade";
            }
            else throw new Exception("unknown operation " + op);
            // The response element is always named after the operation plus "Response", inside an
            // RPC/encoded body.
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" " +
                "xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:soapenc=\"http://schemas.xmlsoap.org/soap/encoding/\">" +
                "<soapenv:Body soapenv:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\"><ns1:" + op + "Response xmlns:ns1=\"" + ns + "\">" + result +
                "</ns1:" + op + "Response></soapenv:Body></soapenv:Envelope>";
        }

        public void Dispose() { Http.Dispose(); }
    }
}
