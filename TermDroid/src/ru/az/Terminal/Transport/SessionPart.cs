/*
 * Holds login session data (ticket, user name, password, application, host, MAC, IP and two URLs)
 * and moves it to and from a "session" element whose children carry each value as text. buildPart
 * reads forward until the session's end element, taking the text node right after each known child
 * element. writePart always writes the ticket and writes each other field only when it is not
 * null. Getters and setters give plain access to the same fields, so a session read from the
 * server can be edited and written back.
 */
namespace ru.az.Terminal.Transport
{
    using System.Xml;

    public class SessionPart : Part
    {
        public const string NAME = "session";
        public const string TICKET = "ticket";
        public const string USERNAME = "username";
        public const string PASSWORD = "password";
        public const string APPLICATION = "application";
        public const string HOST = "host";
        public const string MAC = "mac";
        public const string IP = "ip";
        public const string URL_EXEC = "exec_url";
        public const string URL_LOGOFF = "logoff_url";

        /// <summary>
        /// Starts as an empty string rather than null, since writePart writes the ticket
        /// unconditionally; the other fields start as null.
        /// </summary>
        private string ticket = "";
        private string username;
        private string password;
        private string application;
        private string host;
        private string mac;
        private string ip;
        private string url_exec;
        private string url_logoff;

        /// <summary>
        /// Copies all nine values as given; any passed as null are later left out by writePart,
        /// except the ticket.
        /// </summary>
        public SessionPart(string ticket, string username, string password, string application, string host, 
            string mac, string ip, string url_exec, string url_logoff)
        {
            this.ticket = ticket;
            this.username = username;
            this.password = password;
            this.application = application;
            this.host = host;
            this.mac = mac;
            this.ip = ip;
            this.url_exec = url_exec;
            this.url_logoff = url_logoff;
        }

        public SessionPart()
        {
        }

        public string getTicket()
        {
            return ticket;
        }

        public string getUsername()
        {
            return username;
        }

        public string getPassword()
        {
            return password;
        }

        public string getApplication()
        {
            return application;
        }

        public string getHost()
        {
            return host;
        }

        public string getMac()
        {
            return mac;
        }

        public string getIP()
        {
            return ip;
        }

        public string getUrlExec()
        {
            return url_exec;
        }

        public string getUrlLogoff()
        {
            return url_logoff;
        }

        public void setTicket(string ticket)
        {
            this.ticket = ticket;
        }

        public void setUsername(string username)
        {
            this.username = username;
        }

        public void setPassword(string password)
        {
            this.password = password;
        }

        public void setApplication(string application)
        {
            this.application = application;
        }

        public void setHost(string host)
        {
            this.host = host;
        }

        public void setMac(string mac)
        {
            this.mac = mac;
        }

        public void setIP(string ip)
        {
            this.ip = ip;
        }

        public void setUrlExec(string url_exec)
        {
            this.url_exec = url_exec;
        }

        public void setUrlLogoff(string url_logoff)
        {
            this.url_logoff = url_logoff;
        }


        public void buildPart(XmlReader reader)
        {
            // On any other node nothing is read and the reader is not moved.
            if (reader.Name != NAME) return;

            while (reader.Read())
            {
                // For a known child the reader advances one node and only a Text node is taken, so
                // an empty child such as <host/>, or one whose content begins with a comment or
                // CDATA, leaves the field unchanged.
                if (reader.NodeType == XmlNodeType.Element)
                {
                  // After an empty child the extra Read lands on the next sibling element, which
                  // only checks further down this list can still match; an earlier one is passed
                  // over and its text is then skipped by the outer Read.
                  if (reader.Name == TICKET) {reader.Read(); if (reader.NodeType == XmlNodeType.Text) {this.ticket = reader.Value;}}
                  if (reader.Name == USERNAME) {reader.Read(); if (reader.NodeType == XmlNodeType.Text) {this.username = reader.Value;}}
                  if (reader.Name == PASSWORD) {reader.Read(); if (reader.NodeType == XmlNodeType.Text) {this.password = reader.Value;}}
                  if (reader.Name == APPLICATION) {reader.Read(); if (reader.NodeType == XmlNodeType.Text) {this.application = reader.Value;}}
                  if (reader.Name == HOST) {reader.Read(); if (reader.NodeType == XmlNodeType.Text) {this.host = reader.Value;}}
                  if (reader.Name == MAC) {reader.Read(); if (reader.NodeType == XmlNodeType.Text) {this.mac = reader.Value;}}
                  if (reader.Name == IP) {reader.Read(); if (reader.NodeType == XmlNodeType.Text) {this.ip = reader.Value;}}
                  
                  if (reader.Name == URL_EXEC) {reader.Read(); if (reader.NodeType == XmlNodeType.Text) {this.url_exec = reader.Value;}}
                  if (reader.Name == URL_LOGOFF) {reader.Read(); if (reader.NodeType == XmlNodeType.Text) {this.url_logoff = reader.Value;}}
                }

                // Without this stop the loop would read past the session into the rest of the
                // document.
                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == NAME)
                {
                    break;
                }
            }
        }

        public void writePart(XmlWriter writer)
        {
            writer.WriteStartElement(NAME);
            // The ticket element is always present in the output, even when the ticket is empty.
            writer.WriteElementString(TICKET, ticket);
            // Null fields are left out, so a reader on the other side keeps its own defaults for
            // them.
            if (username != null)
            {
                writer.WriteElementString(USERNAME, username);
            }
            if (password != null)
            {
                writer.WriteElementString(PASSWORD, password);
            }
            if (application != null)
            {
                writer.WriteElementString(APPLICATION, application);
            }
            if (host != null)
            {
                writer.WriteElementString(HOST, host);
            }
            if (mac != null)
            {
                writer.WriteElementString(MAC, mac);
            }
            if (ip != null)
            {
                writer.WriteElementString(IP, ip);
            }
            if (url_exec != null)
            {
                writer.WriteElementString(URL_EXEC, url_exec);
            }
            if (url_logoff != null)
            {
                writer.WriteElementString(URL_LOGOFF, url_logoff);
            }
            writer.WriteEndElement();
        }
    }
}
