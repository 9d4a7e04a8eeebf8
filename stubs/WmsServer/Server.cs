// Stand-in for the warehouse server: login, exec and logoff over HTTP on 127.0.0.1, replies read
// from forms/CODE.xml, users from users.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace WmsServer
{
    public class Server
    {
        private class Session
        {
            public Dictionary<string, string> Params = new Dictionary<string, string>();
            public XElement Form;
        }

        private readonly string dir = AppContext.BaseDirectory;
        private readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
        private int images;
        private HttpListener listener;

        /// <summary>The login address, what the terminal keeps as its server.</summary>
        public string Url { get; private set; }

        /// <summary>Port 0 takes a free one.</summary>
        public void Start(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/app/");
            listener.Start();
            Url = "http://127.0.0.1:" + port + "/app/login";
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                XElement reply;
                try
                {
                    reply = Handle(ctx.Request.Url, XDocument.Load(ctx.Request.InputStream).Root);
                }
                catch (Exception e)
                {
                    reply = Error("ERROR", e.Message);
                }
                if (reply == null)
                {
                    ctx.Response.StatusCode = 404;
                    ctx.Response.Close();
                    continue;
                }
                byte[] body = Encoding.UTF8.GetBytes(reply.ToString(SaveOptions.DisableFormatting));
                ctx.Response.ContentType = "text/xml; charset=utf-8";
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        }

        private XElement Handle(Uri url, XElement request)
        {
            XElement s = request.Element("session");
            string ticket = (string)s?.Element("ticket") ?? "";
            switch (url.AbsolutePath)
            {
                case "/app/login":
                    return Login((string)s?.Element("username"), (string)s?.Element("password"), url.GetLeftPart(UriPartial.Authority) + "/app/");
                case "/app/logoff":
                    sessions.Remove(ticket);
                    return new XElement("envelope");
                case "/app/exec":
                    Session session;
                    if (!sessions.TryGetValue(ticket, out session))
                        return Error("SESSION", "Сеанс не найден, войдите снова");
                    return Exec(session, request);
            }
            return null;
        }

        private XElement Login(string user, string password, string root)
        {
            if (!File.ReadLines(Path.Combine(dir, "users.txt")).Where(l => !l.StartsWith("#")).Select(l => l.Trim()).Contains(user + " " + password))
                return Error("LOGIN", "Неверное имя пользователя или пароль");
            string ticket = Guid.NewGuid().ToString("N");
            sessions[ticket] = new Session();
            return new XElement("envelope", new XElement("session",
                new XElement("ticket", ticket), new XElement("username", user),
                new XElement("exec_url", root + "exec"), new XElement("logoff_url", root + "logoff")));
        }

        private XElement Exec(Session session, XElement request)
        {
            List<XElement> sent = request.Elements("data").Elements("PARAMS").Elements().ToList();
            foreach (XElement p in sent)
            {
                XElement meta = session.Form?.Descendants("metadata").Elements("PARAMS").Elements(p.Name).FirstOrDefault();
                if (String.IsNullOrEmpty((string)p.Attribute("value")) && (string)meta?.Attribute("required") == "1")
                {
                    // Forgotten, so that the form's exception handler can run its action.
                    session.Form = null;
                    return Error("EMPTY", "Заполните поле: " + (string)meta.Attribute("label"));
                }
            }
            foreach (XElement p in sent)
                session.Params[p.Name.LocalName] = (string)p.Attribute("value") ?? "";

            string code = (string)request.Element("method")?.Attribute("facadecode");
            string file = Path.Combine(dir, "forms", code + ".xml");
            if (code == null || !File.Exists(file))
                return Error("UNKNOWN", "Неизвестная операция: " + code);
            XElement reply = XDocument.Load(file).Root;
            if (code == "SAVEIMAGE")
            {
                images++;
                session.Params["ID"] = images.ToString();
                foreach (XElement o in reply.Elements("response").Elements("object"))
                    o.SetAttributeValue("code", images);
            }
            foreach (XElement d in reply.Descendants("data").Elements("PARAMS").Elements())
            {
                string value;
                if (session.Params.TryGetValue(d.Name.LocalName, out value))
                    d.SetAttributeValue("value", value);
                if (d.Name == "NOW")
                    d.SetAttributeValue("value", DateTimeOffset.Now.ToUnixTimeMilliseconds());
            }
            session.Form = reply.Element("form") ?? session.Form;
            return reply;
        }

        private static XElement Error(string code, string message)
        {
            return new XElement("envelope", new XElement("exception", new XAttribute("code", code), new XAttribute("message", message)));
        }
    }
}
