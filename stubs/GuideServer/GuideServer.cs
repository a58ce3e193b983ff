// Stand-in for the local live-guide server that LorneDex.LiveGuide (LorneDex/src/EllemexGuide.cs)
// talks to on http://localhost:40918: /Assist opens a session and answers its id in a cookie,
// /SendContext records the context, /Close ends the session, /GetStatus answers 200 for a session it opened.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;

namespace GuideServer
{
    /// <summary>
    /// Serves one request at a time on a background thread and keeps a single session: each /Assist
    /// replaces the id with the next counter value, so a request that carries an older sessionId
    /// header gets a 404.
    /// </summary>
    public sealed class LocalGuideServer : IDisposable
    {
        private const string Prefix = "http://localhost:40918/";
        readonly HttpListener listener = new HttpListener();
        int sessions;

        private string SessionId { get; set; }
        public bool Open { get; private set; }
        public NameValueCollection Application { get; private set; }
        public NameValueCollection Context { get; private set; }

        public LocalGuideServer()
        {
            listener.Prefixes.Add(Prefix);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext c;
                try { c = listener.GetContext(); } catch (HttpListenerException) { return; } catch (ObjectDisposedException) { return; }
                string body = new StreamReader(c.Request.InputStream).ReadToEnd();
                bool known = SessionId != null && c.Request.Headers["sessionId"] == SessionId, own = known && Open;
                switch (c.Request.Url.AbsolutePath)
                {
                    case "/Assist":
                        Application = HttpUtility.ParseQueryString(body);
                        SessionId = (++sessions).ToString();
                        Open = true;
                        c.Response.Headers.Add("Set-Cookie", "sessionId=" + SessionId);
                        break;
                    case "/SendContext":
                        if (own) Context = HttpUtility.ParseQueryString(body); else c.Response.StatusCode = 404;
                        break;
                    case "/Close":
                        if (own) Open = false; else c.Response.StatusCode = 404;
                        break;
                    case "/GetStatus":
                        if (!known) c.Response.StatusCode = 404;
                        break;
                    default:
                        c.Response.StatusCode = 404;
                        break;
                }
                c.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
