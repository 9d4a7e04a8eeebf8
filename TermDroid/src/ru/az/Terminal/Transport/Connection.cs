/*
 * Holds one static session for the whole app. login posts a session request and keeps the returned
 * session when the reply carries no exception. exec puts that session into each envelope and swaps
 * the caller's envelope for the reply. logoff drops the session before telling the server. Every
 * call is a synchronous HTTP POST that blocks its thread until the reply is parsed.
 */
namespace ru.az.Terminal.Transport
{
    using System;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Xml;
    using Android.App;
    using Android.Content;

    /// <summary>
    /// Talks to the server: one XML envelope posted per call. The session from login is kept here
    /// and sent with every exec until logoff.
    /// </summary>
    public static class Connection
    {
        private static SessionPart session;

        public static bool login(Context ctx, string url, string user, string password)
        {
            SessionPart request = new SessionPart();
            request.setUsername(user);
            request.setPassword(password);
            Envelope env = new Envelope();
            env.setPart(SessionPart.NAME, request);
            try
            {
                env = post(url, env);
            }
            catch (Exception e)
            {
                alert(ctx, e.Message);
                return false;
            }
            ExceptionPart ep = (ExceptionPart)env.getPart(ExceptionPart.NAME);
            if (ep != null)
            {
                alert(ctx, ep.getMessage());
                return false;
            }
            session = (SessionPart)env.getPart(SessionPart.NAME);
            // A reply with no exception and no session part still fails the login, and no message
            // is shown.
            return session != null;
        }

        /// <summary>
        /// An exception reply is left in env for the caller's handlers and is not shown here.
        /// </summary>
        public static bool exec(ref Envelope env)
        {
            if (session == null)
            {
                alert(env.Context, "Нет соединения с сервером");
                return false;
            }
            env.setPart(SessionPart.NAME, session);
            Envelope reply;
            try
            {
                // Requests go to the exec URL carried by the session, not to the URL used for
                // login.
                reply = post(session.getUrlExec(), env);
            }
            catch (Exception e)
            {
                alert(env.Context, e.Message);
                return false;
            }
            // The reply takes over the request's Context, so alerts raised from it later still
            // have a context to show in.
            reply.Context = env.Context;
            env = reply;
            return env.getPart(ExceptionPart.NAME) == null;
        }

        public static void logoff(Context ctx)
        {
            if (session == null) return;
            Envelope env = new Envelope();
            env.setPart(SessionPart.NAME, session);
            string url = session.getUrlLogoff();
            // The session is cleared before posting, so it is gone even when the server cannot be
            // reached; errors from that post are ignored.
            session = null;
            try
            {
                post(url, env);
            }
            catch
            {
            }
        }

        private static void alert(Context ctx, string message)
        {
            new AlertDialog.Builder(ctx).SetMessage(message).SetTitle("Внимание!").Create().Show();
        }

        private static Envelope post(string url, Envelope env)
        {
            MemoryStream body = new MemoryStream();
            XmlWriterSettings ws = new XmlWriterSettings();
            // Writes UTF-8 without a byte order mark, matching the charset in the content type.
            ws.Encoding = new UTF8Encoding(false);
            using (XmlWriter writer = XmlWriter.Create(body, ws))
            {
                env.writePart(writer);
            }
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            // The body is built in memory first so that its length is known before the request
            // stream opens.
            request.ContentLength = body.Length;
            using (Stream s = request.GetRequestStream())
            {
                body.WriteTo(s);
            }
            XmlReaderSettings rs = new XmlReaderSettings();
            rs.IgnoreWhitespace = true;
            rs.IgnoreComments = true;
            using (WebResponse response = request.GetResponse())
            using (XmlReader reader = XmlReader.Create(response.GetResponseStream(), rs))
            {
                Envelope reply = new Envelope();
                // Skips the XML declaration and any whitespace so that buildPart starts on the
                // root element.
                reader.MoveToContent();
                reply.buildPart(reader);
                return reply;
            }
        }
    }
}
