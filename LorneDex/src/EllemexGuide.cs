/*
 * Keeps a navigation context as fixed-width hex text and reports it to a local HTTP service on
 * port 40918 from a background thread. The context has four levels, a screen code and an error
 * code. EnableEllemexGuide builds a connection string and starts EllemexGuideTrack, which
 * registers through Assist and then loops. On each pass it takes whatever string Select,
 * SelectBack or InactiveEllemexGuide last left in _data and posts it; when nothing is pending it
 * polls GetStatus instead. Because _data holds one string, a newer message overwrites an unsent
 * one. A failed status poll stops the loop and calls the callback given to SetUICallback.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace LorneDex
{
    /// <summary>
    /// Selects which Operation field GetLevelValue and SelectBack read or write; only ErrorValue is
    /// kept as four hex digits, the rest as two.
    /// </summary>
    public enum OperationLevel
    {
        Level1 = 1,
        Level2 = 2,
        Level3 = 3,
        Level4 = 4,
        ScreenValue = 5,
        ErrorValue = 6
    }
    /// <summary>
    /// Holds each context part as uppercase hex text; the defaults concatenate to "01000000000000".
    /// </summary>
    public class Operation
    {
        public string level1 { set; get; }
        public string level2 { set; get; }
        public string level3 { set; get; }
        public string level4 { set; get; }
        public string ScreenValue { set; get; }
        public string ErrorValue { set; get; }

        public Operation()
        {
            this.level1 = "01";
            this.level2 = "00";
            this.level3 = "00";
            this.level4 = "00";
            this.ScreenValue = "00";
            this.ErrorValue = "0000";
        }

        /// <summary>
        /// The parts are joined with no separators, so the receiver relies on widths 2,2,2,2,2,4;
        /// X2 is only a minimum width, so a level above 255 gives three digits and shifts every
        /// later field.
        /// </summary>
        public string GetString()
        {
            return this.level1 + this.level2 + this.level3 + this.level4 + this.ScreenValue + this.ErrorValue;
        }
    }
    public class LiveGuide
    {
        /// <summary>
        /// Written by Select and SelectBack on the caller's thread and read by the worker thread
        /// when it composes a context message.
        /// </summary>
        private Operation _operation = new Operation();
        /// <summary>
        /// Taken from the Set-Cookie header in Assist and sent as a "sessionId" header by HttpPost
        /// and HttpGet.
        /// </summary>
        private string sessionId;
        private Thread _thread;
        /// <summary>
        /// Pending outgoing text: empty means nothing to send, "Inactive" closes the session, text
        /// starting with "context" is forwarded as is, and anything else triggers a fresh message
        /// built from _operation.
        /// </summary>
        private string _data;
        private string _connectionString;
        /// <summary>
        /// Reset to false when Assist fails, so the loop retries registration on every pass until
        /// it succeeds.
        /// </summary>
        private bool _connected;
        /// <summary>
        /// Keeps the worker loop running and also gates whether Select and SelectBack queue a
        /// message.
        /// </summary>
        private bool _threadStatus = false;
        private string _language;
        private string _appName;
        private string _version;


        public delegate void UiCallback();
        private UiCallback _uiInactivate;

        /// <summary>
        /// Only clears the loop flag and drops the thread reference; it does not wait for the
        /// worker to end.
        /// </summary>
        ~LiveGuide()
        {
            _threadStatus = false;
            _thread = null;
        }

        private void DoWork(UiCallback callback)
        {
            callback();
        }

        /// <summary>
        /// Must be set before EnableEllemexGuide, because the worker invokes it without a null
        /// check when a status poll fails.
        /// </summary>
        public void SetUICallback(UiCallback uiInactivate)
        {
            _uiInactivate = uiInactivate;
        }

        /// <summary>
        /// For example, Select(2,15,0,0,1,300,...) stores a context of "020F000001012C". When the
        /// loop is not running, the values are still stored and go out with the next message.
        /// </summary>
        public void Select(int levelOne, int levelTwo, int levelThree, int levelFour, int contextScreen, int contextError, string screen, string error)
        {
            this._operation.level1 = levelOne.ToString("X2");
            this._operation.level2 = levelTwo.ToString("X2");
            this._operation.level3 = levelThree.ToString("X2");
            this._operation.level4 = levelFour.ToString("X2");
            this._operation.ScreenValue = contextScreen.ToString("X2");
            this._operation.ErrorValue = contextError.ToString("X4");

            if (this._threadStatus == true)
            {
                // Builds a form body whose screen and error text are appended exactly as passed.
                String message = "context=";
                message += this._operation.GetString();
                message += "&message=";
                message += screen;
                message += "&error=";
                message += error;
                this.SetPostData(message);
            }
        }

        /// <summary>
        /// Parses the stored hex back to an integer, so "0F" gives 15; an enum value outside the
        /// six cases returns 0.
        /// </summary>
        public int GetLevelValue(OperationLevel level)
        {
            int value = 0;
            switch (level)
            {
                case OperationLevel.Level1:
                    value = Convert.ToInt32(_operation.level1, 16);
                    break;
                case OperationLevel.Level2:
                    value = Convert.ToInt32(_operation.level2, 16);
                    break;
                case OperationLevel.Level3:
                    value = Convert.ToInt32(_operation.level3, 16);
                    break;
                case OperationLevel.Level4:
                    value = Convert.ToInt32(_operation.level4, 16);
                    break;
                case OperationLevel.ScreenValue:
                    value = Convert.ToInt32(_operation.ScreenValue, 16);
                    break;
                case OperationLevel.ErrorValue:
                    value = Convert.ToInt32(_operation.ErrorValue, 16);
                    break;
            }
            return value;
        }

        /// <summary>
        /// Changes one context part, then queues a message whose message and error fields are
        /// empty.
        /// </summary>
        public void SelectBack(OperationLevel level, int value)
        {
            string sValue = value.ToString(level == OperationLevel.ErrorValue ? "X4" : "X2");

            switch (level)
            {
                case OperationLevel.Level1:
                    _operation.level1 = sValue;
                    break;
                case OperationLevel.Level2:
                    _operation.level2 = sValue;
                    break;
                case OperationLevel.Level3:
                    _operation.level3 = sValue;
                    break;
                case OperationLevel.Level4:
                    _operation.level4 = sValue;
                    break;
                case OperationLevel.ScreenValue:
                    _operation.ScreenValue = sValue;
                    break;
                case OperationLevel.ErrorValue:
                    _operation.ErrorValue = sValue;
                    break;
            }
            if (this._threadStatus == true)
            {
                String message = "context=";
                message += this._operation.GetString();
                message += "&message=";
                message += "&error=";
                this.SetPostData(message);
            }
        }

        /// <summary>
        /// Registers with the service by posting the connection string encoded as gb2312. The
        /// session id is everything after the first '=' in Set-Cookie, so "sid=abc" gives "abc".
        /// Any exception, including a response with no cookie, clears _connected so the next loop
        /// pass retries.
        /// </summary>
        private void Assist(string postDataStr)
        {
            _connected = true;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://localhost:40918/Assist");
                request.Method = "POST";
                request.Headers.Add("Accept-Language", _language);
                request.ContentType = "application/x-www-form-urlencoded";
                // Counted with the same encoding the writer uses, so the declared length matches
                // the bytes sent.
                request.ContentLength = System.Text.Encoding.GetEncoding("gb2312").GetByteCount(postDataStr);
                StreamWriter streamWriter = new StreamWriter(request.GetRequestStream(), System.Text.Encoding.GetEncoding("gb2312"));
                streamWriter.Write(postDataStr);
                streamWriter.Close();
                using (var httpResponse = (HttpWebResponse)request.GetResponse())
                {
                    string cookie = httpResponse.Headers["Set-Cookie"];
                    int index = cookie.IndexOf("=");
                    sessionId = cookie.Remove(0, index + 1);
                    Stream httpResponseStream = httpResponse.GetResponseStream();
                    System.IO.StreamReader streamReader = new System.IO.StreamReader(httpResponseStream, System.Text.Encoding.GetEncoding("utf-8"));
                    // The response body is read and discarded; only the cookie matters here.
                    streamReader.ReadToEnd();
                    streamReader.Close();
                    httpResponseStream.Close();
                }

            }
            catch (Exception e)
            {
                Trace.TraceInformation(e.ToString());
                _connected = false;
            }
        }

        /// <summary>
        /// Posts a UTF-8 form body carrying the session id. Every exception is traced and
        /// swallowed, so callers cannot tell whether the post succeeded.
        /// </summary>
        private void HttpPost(string url, string postDataStr = "")
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.Headers.Add("sessionId", this.sessionId);
                byte[] requestContent = Encoding.UTF8.GetBytes(postDataStr);
                request.ContentType = "application/x-www-form-urlencoded;charset=utf-8";
                request.ContentLength = requestContent.Length;
                Stream streamRequest = request.GetRequestStream();
                streamRequest.Write(requestContent, 0, requestContent.Length);
                streamRequest.Close();
                var httpResponse = (HttpWebResponse)request.GetResponse();
                Stream httpResponseStream = httpResponse.GetResponseStream();
                System.IO.StreamReader streamReader = new System.IO.StreamReader(httpResponseStream, Encoding.GetEncoding("utf-8"));
                streamReader.ReadToEnd();
                streamReader.Close();
                httpResponseStream.Close();
            }
            catch (System.Exception e)
            {
                Trace.TraceInformation(e.ToString());
            }
        }

        /// <summary>
        /// Makes up to four attempts, with timeOutCount running 1 to 4, each with a 200 ms timeout.
        /// It returns true only for a 200 OK response. Any response that arrives without an
        /// exception ends the loop at once, even if its status is not OK. A WebException retries
        /// immediately, a TimeoutException retries after 500 ms, and other exceptions propagate to
        /// the caller.
        /// </summary>
        private bool HttpGet(string Url, string postDataStr = "")
        {
            bool success = false;
            int timeOutCount = 0;
            do
            {
                try
                {
                    timeOutCount++;
                    // The "?" separator is added only when there is query text.
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url + (postDataStr == "" ? "" : "?") + postDataStr);
                    request.Method = "GET";
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.Headers.Add("sessionId", this.sessionId);
                    request.Timeout = 200;
                    var httpResponse = (HttpWebResponse)request.GetResponse();
                    if (httpResponse.StatusCode == HttpStatusCode.OK)
                    {
                        success = true;
                    }
                    httpResponse.Close();
                    break;
                }
                catch (TimeoutException e)
                {
                    Thread.Sleep(500);
                    Trace.TraceInformation(e.ToString());
                    continue;
                }
                catch (WebException w)
                {
                    Trace.TraceInformation(w.ToString());
                    continue;
                }
            } while (timeOutCount <= 3);

            return success;
        }

        /// <summary>
        /// Has an effect only after EnableEllemexGuide has created a thread; the worker then posts
        /// to /Close and ends its loop.
        /// </summary>
        public void InactiveEllemexGuide()
        {
            if (this._thread != null)
            {
                _data = "Inactive";
            }
        }

        /// <summary>
        /// Resets the state and starts a new highest-priority worker thread. A connection string
        /// looks like "application=App&amp;version=1.0&amp;window=1234&amp;product=X". Seeding
        /// _data with it means the first pass, seeing text that does not start with "context",
        /// posts the current context.
        /// </summary>
        public void EnableEllemexGuide(String appName, String version, String language, uint handleVal, String productType)
        {
            _data = "";
            _connected = false;
            _appName = appName;
            _version = version;
            _language = language;
            _connectionString = "application=" + _appName + "&version=" + _version + "&window=" + handleVal + "&product=" + productType;
            _data = _connectionString;
            _threadStatus = true;
            _thread = new Thread(EllemexGuideTrack);
            _thread.Priority = ThreadPriority.Highest;
            _thread.Start();
        }

        private void SetPostData(String page)
        {
            this._data = page;
        }

        /// <summary>
        /// Returns false until a worker has been started; after that it reflects the loop flag.
        /// </summary>
        public bool GetLiveGuideStatus()
        {
            if (null == this._thread)
            {
                return false;
            }
            return this._threadStatus;
        }

        private void EllemexGuideTrack()
        {
            while (_threadStatus)
            {
                if (!_connected)
                {
                    Assist(_connectionString);
                }

                // Taking and clearing the pending text in one atomic step lets callers keep
                // setting _data while the worker reads it.
                string data = Interlocked.Exchange(ref _data, "");
                bool Inactive = false;
                if (data != "")
                {
                    try
                    {
                        // Pending text shorter than eight characters throws here and is dropped by
                        // the empty catch below.
                        if (data.Substring(0, 8) == "Inactive")
                        {
                            Inactive = true;
                            HttpPost("http://localhost:40918/Close", "");
                            _threadStatus = false;
                        }
                        else if (data.Substring(0, 7) != "context")
                        {
                            // Sends the stored context instead of the pending text, with empty
                            // message and error fields.
                            String message = "context=";
                            message += this._operation.GetString();
                            message += "&message=";
                            message += "&error=";
                            HttpPost("http://localhost:40918/SendContext", message);
                        }
                        else
                        {
                            HttpPost("http://localhost:40918/SendContext", data);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    // When nothing is pending, waits half a second and then checks that the
                    // service is still alive.
                    Thread.Sleep(500);
                    if (!HttpGet("http://localhost:40918/GetStatus", ""))
                    {
                        if (_threadStatus && !Inactive)
                        {
                            // Runs on the worker thread, once, just before the loop flag is
                            // cleared.
                            this._uiInactivate.DynamicInvoke();
                        }
                        _threadStatus = false;
                    }
                }
            } // while
        }
    }
}
