// 替身 (stand-in): CefSharp / Chromium 浏览器。Chromium 在这里不能运行, 这是一个普通的
// WinForms 控件: 用 HTTP GET (共用的 cookie 罐) 取网页, 去掉标签后把文字只读显示, 网页的
// 脚本在浏览器自己的脚本线程上的 Jint 引擎里执行。只有程序调用的成员。
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Jint;

namespace CefSharp
{
    /// <summary>
    /// These values match Chromium's net error codes.
    /// </summary>
    public enum CefErrorCode { None = 0, Failed = -2, Aborted = -3, ConnectionRefused = -102, NameNotResolved = -105 }

    public enum CefTerminationStatus { AbnormalTermination, ProcessWasKilled, ProcessCrashed }

    public enum CefFocusSource { FocusSourceNavigation, FocusSourceSystem }

    public interface IWebBrowser { }

    public interface IRequest
    {
        string Url { get; }
    }

    public interface IContextMenuParams { }

    public class WebPluginInfo { }

    public class DownloadItem
    {
        public string SuggestedFileName { get; set; }
    }

    public interface IRequestHandler
    {
        bool OnBeforeBrowse(IWebBrowser browser, IRequest request, bool isRedirect, bool isMainFrame);
        bool OnCertificateError(IWebBrowser browser, CefErrorCode errorCode, string requestUrl);
        void OnPluginCrashed(IWebBrowser browser, string pluginPath);
        bool OnBeforeResourceLoad(IWebBrowser browser, IRequest request, bool isMainFrame);
        bool GetAuthCredentials(IWebBrowser browser, bool isProxy, string host, int port, string realm, string scheme, ref string username, ref string password);
        bool OnBeforePluginLoad(IWebBrowser browser, string url, string policyUrl, WebPluginInfo info);
        void OnRenderProcessTerminated(IWebBrowser browser, CefTerminationStatus status);
    }

    public interface IDownloadHandler
    {
        bool OnBeforeDownload(DownloadItem downloadItem, out string downloadPath, out bool showDialog);
        bool OnDownloadUpdated(DownloadItem downloadItem);
    }

    public class Cookie
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public interface ICookieVisitor
    {
        bool Visit(Cookie cookie, int count, int total, ref bool deleteCookie);
    }

    public interface IMenuHandler
    {
        bool OnBeforeContextMenu(IWebBrowser browser, IContextMenuParams parameters);
    }

    public interface IFocusHandler
    {
        void OnGotFocus();
        bool OnSetFocus(CefFocusSource source);
        void OnTakeFocus(bool next);
    }

    public class FrameLoadStartEventArgs : EventArgs
    {
        public string Url { get; set; }
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public string Url { get; set; }
        public int HttpStatusCode { get; set; }
    }

    public class LoadErrorEventArgs : EventArgs
    {
        public CefErrorCode ErrorCode { get; set; }
        public string ErrorText { get; set; }
        public string FailedUrl { get; set; }
    }

    public class ConsoleMessageEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    class Request : IRequest
    {
        public string Url { get; set; }
    }

    public static class Cef
    {
        // 所有浏览器共用的 cookie 罐
        private static readonly List<System.Net.Cookie> cookies = new List<System.Net.Cookie>();

        /// <summary>
        /// This stub always returns true without starting anything. CefSharp instead starts
        /// Chromium here and returns false when that fails.
        /// </summary>
        public static bool Initialize()
        {
            return true;
        }

        /// <summary>
        /// The visitor runs synchronously on the calling thread in this stub. CefSharp instead
        /// calls it later, on a CEF thread.
        /// </summary>
        public static bool VisitAllCookies(ICookieVisitor visitor)
        {
            System.Net.Cookie[] all;
            lock (cookies) all = cookies.ToArray();
            for (int i = 0; i < all.Length; i++)
            {
                bool deleteCookie = false;
                bool more = visitor.Visit(new Cookie { Name = all[i].Name, Value = all[i].Value }, i, all.Length, ref deleteCookie);
                if (deleteCookie)
                    lock (cookies) cookies.Remove(all[i]);
                if (!more)
                    break;
            }
            return true;
        }

        // GET 一个地址, 带上并收下 cookie; 连不上时抛出 WebException
        internal static string Get(string url, out int status)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.CookieContainer = new CookieContainer();
            lock (cookies)
                foreach (System.Net.Cookie cookie in cookies)
                    request.CookieContainer.Add(cookie);
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e) when (e.Response != null)
            {
                response = (HttpWebResponse)e.Response;
            }
            using (response)
            {
                status = (int)response.StatusCode;
                lock (cookies)
                    foreach (System.Net.Cookie cookie in response.Cookies)
                    {
                        cookies.RemoveAll(c => c.Name == cookie.Name && c.Domain == cookie.Domain && c.Path == cookie.Path);
                        cookies.Add(cookie);
                    }
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    return reader.ReadToEnd();
            }
        }
    }
}

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        private readonly string address;
        private readonly PageView view = new PageView();
        private readonly Dictionary<string, object> jsObjects = new Dictionary<string, object>();
        // 脚本线程的任务队列: 载入网页, 执行脚本
        private readonly BlockingCollection<Action> tasks = new BlockingCollection<Action>();
        private Engine engine;
        private bool loading;

        /// <summary>
        /// This stub calls only OnBeforeBrowse and OnBeforeResourceLoad. CefSharp also calls the
        /// handler's certificate, credential, plugin and render-process callbacks.
        /// </summary>
        public IRequestHandler RequestHandler { get; set; }
        /// <summary>
        /// This stub never calls the download handler, unlike CefSharp, which calls it when a
        /// download starts.
        /// </summary>
        public IDownloadHandler DownloadHandler { get; set; }
        public IMenuHandler MenuHandler { get; set; }

        public event EventHandler<FrameLoadStartEventArgs> FrameLoadStart;
        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
        public event EventHandler<LoadErrorEventArgs> LoadError;
        public event EventHandler<ConsoleMessageEventArgs> ConsoleMessage;

        public ChromiumWebBrowser(string address)
        {
            this.address = address;
            view.Multiline = true;
            view.ReadOnly = true;
            view.BackColor = System.Drawing.Color.White;
            view.ScrollBars = ScrollBars.Vertical;
            view.Browser = this;
            Controls.Add(view);
            Thread thread = new Thread(() => { foreach (Action task in tasks.GetConsumingEnumerable()) task(); });
            thread.IsBackground = true;
            thread.Start();
        }

        public void RegisterJsObject(string name, object objectToBind)
        {
            jsObjects[name] = objectToBind;
        }

        // 排在脚本线程上正在执行的任务之后
        public void ExecuteScriptAsync(string script)
        {
            if (!tasks.IsAddingCompleted)
                tasks.Add(() => { if (engine != null) Run(script); });
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (!loading)
            {
                loading = true;
                tasks.Add(Load);
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            view.Bounds = ClientRectangle;
        }

        protected override void Dispose(bool disposing)
        {
            tasks.CompleteAdding();
            base.Dispose(disposing);
        }

        private void Load()
        {
            if (RequestHandler != null && RequestHandler.OnBeforeBrowse(this, new Request { Url = address }, false, true))
                return;
            // This stub raises FrameLoadStart, FrameLoadEnd and LoadError on the control's UI
            // thread through BeginInvoke. CefSharp raises them on a CEF thread instead.
            OnUi(() => FrameLoadStart?.Invoke(this, new FrameLoadStartEventArgs { Url = address }));
            int status = 0;
            string html;
            try
            {
                html = Fetch(address, true, out status);
                if (html == null)
                    throw new WebException("ERR_ABORTED", WebExceptionStatus.RequestCanceled);
            }
            catch (Exception e)
            {
                WebExceptionStatus st = e is WebException ? ((WebException)e).Status : WebExceptionStatus.UnknownError;
                CefErrorCode code = st == WebExceptionStatus.ConnectFailure ? CefErrorCode.ConnectionRefused
                    : st == WebExceptionStatus.NameResolutionFailure ? CefErrorCode.NameNotResolved
                    : st == WebExceptionStatus.RequestCanceled ? CefErrorCode.Aborted : CefErrorCode.Failed;
                string text = "ERR_" + Regex.Replace(code.ToString(), "(?<=[a-z])(?=[A-Z])", "_").ToUpperInvariant();
                OnUi(() =>
                {
                    view.Text = "无法访问此网站\r\n" + address + "\r\n" + text + "\r\n" + e.Message;
                    LoadError?.Invoke(this, new LoadErrorEventArgs { ErrorCode = code, ErrorText = text, FailedUrl = address });
                    FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs { Url = address, HttpStatusCode = 0 });
                });
                return;
            }
            string pageText = PageText(html);
            OnUi(() => view.Text = pageText);
            engine = NewEngine();
            // Scripts run in page order in one Jint engine that has no DOM, window or document,
            // unlike Chromium. A script that touches those objects throws, and the error is only
            // written to the console.
            foreach (Match script in Regex.Matches(html, @"<script\b([^>]*)>(.*?)</script\s*>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            {
                Match src = Regex.Match(script.Groups[1].Value, @"\bsrc\s*=\s*[""']?([^""'\s>]+)", RegexOptions.IgnoreCase);
                string code = script.Groups[2].Value;
                if (src.Success)
                {
                    try
                    {
                        int scriptStatus;
                        code = Fetch(new Uri(new Uri(address), src.Groups[1].Value).ToString(), false, out scriptStatus);
                    }
                    catch (WebException e)
                    {
                        Console.WriteLine("script load error: " + src.Groups[1].Value + ": " + e.Message);
                        code = null;
                    }
                }
                if (code != null)
                    Run(code);
            }
            OnUi(() => FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs { Url = address, HttpStatusCode = status }));
        }

        // 每个请求先交给 OnBeforeResourceLoad, 返回 true 取消 (得到 null)
        private string Fetch(string url, bool isMainFrame, out int status)
        {
            status = 0;
            if (RequestHandler != null && RequestHandler.OnBeforeResourceLoad(this, new Request { Url = url }, isMainFrame))
                return null;
            return Cef.Get(url, out status);
        }

        private Engine NewEngine()
        {
            Engine js = new Engine();
            js.SetValue("__log", new Action<string>(Log));
            js.Execute("var console = { log: function () { __log(Array.prototype.join.call(arguments, ' ')); } };");
            foreach (KeyValuePair<string, object> bound in jsObjects)
            {
                // 和 CefSharp 一样, 方法名首字母小写
                js.SetValue("__clr_" + bound.Key, bound.Value);
                IEnumerable<string> members = bound.Value.GetType()
                    .GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .Where(m => !m.IsSpecialName)
                    .Select(m =>
                    {
                        string args = string.Join(", ", m.GetParameters().Select(p => "a" + p.Position));
                        return string.Format("{0}: function ({1}) {{ return __clr_{2}.{3}({1}); }}",
                            char.ToLowerInvariant(m.Name[0]) + m.Name.Substring(1), args, bound.Key, m.Name);
                    });
                js.Execute("var " + bound.Key + " = {" + string.Join(",\n", members) + "};");
            }
            return js;
        }

        private void Run(string code)
        {
            try
            {
                engine.Execute(code);
            }
            catch (Exception e)
            {
                Console.WriteLine("script error: " + e);
            }
        }

        private void Log(string text)
        {
            Console.WriteLine("console: " + text);
            ConsoleMessage?.Invoke(this, new ConsoleMessageEventArgs { Message = text });
        }

        private void OnUi(Action action)
        {
            try
            {
                BeginInvoke(action);
            }
            catch (InvalidOperationException)
            {
                // 控件已关闭
            }
        }

        // 显示网页文字; 菜单处理器返回 true 时不显示右键菜单
        private class PageView : TextBox
        {
            public ChromiumWebBrowser Browser;

            protected override void WndProc(ref Message m)
            {
                const int WM_CONTEXTMENU = 0x7B;
                // The menu handler always gets null parameters here. CefSharp passes the details
                // of the menu being opened.
                if (m.Msg == WM_CONTEXTMENU && Browser.MenuHandler != null && Browser.MenuHandler.OnBeforeContextMenu(Browser, null))
                    return;
                base.WndProc(ref m);
            }
        }

        // 网页去掉标签后的文字
        private static string PageText(string html)
        {
            string text = Regex.Replace(html, @"<(head|script|style)\b.*?</\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<br\s*/?>|</(p|div|h\d|li|tr|table|ul|form)\s*>", "\n", RegexOptions.IgnoreCase);
            text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", ""));
            return string.Join("\r\n", text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0));
        }
    }
}
