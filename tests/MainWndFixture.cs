using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using CefSharp.WinForms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PriveZa
{
    /// <summary>
    /// 门店服务器替身加上程序的主窗口 (自己的 UI 线程), 读卡器和来电盒都插上。
    /// </summary>
    public class MainWndFixture : IDisposable
    {
        /// <summary>
        /// Each fixture gets a new GUID-named folder, so card and calls files from one fixture
        /// never reach another.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "prizeza-" + Guid.NewGuid().ToString("N"));
        public readonly string CardFile;
        public readonly string CallsFile;
        public MainWnd Wnd;
        public ChromiumWebBrowser Browser;
        // 网页 console.log 的内容
        public readonly BlockingCollection<string> Console = new BlockingCollection<string>();
        private readonly Process server;
        private readonly Thread ui;

        public MainWndFixture()
        {
            Directory.CreateDirectory(Dir);
            CardFile = Path.Combine(Dir, "card.bin");
            CallsFile = Path.Combine(Dir, "calls.txt");
            File.WriteAllText(CallsFile, "");
            // Setting MIFARE_CARD makes the reader count as plugged in. card.bin does not exist
            // yet, so no card is on the reader until a test writes that file.
            Environment.SetEnvironmentVariable("MIFARE_CARD", CardFile);
            Environment.SetEnvironmentVariable("QNV_CALLS", CallsFile);
            int port;
            server = StartServer(null, out port);
            // config.xml is written into the working directory with reader type 3 before the
            // window is created.
            WriteConfig("config.xml", port, 3);
            ManualResetEventSlim loaded = new ManualResetEventSlim();
            // Wnd and Browser are assigned on this thread, so the test thread reads them only
            // after the load wait below has succeeded.
            ui = new Thread(() =>
            {
                Wnd = new MainWnd();
                Browser = Find<ChromiumWebBrowser>(Wnd);
                Browser.ConsoleMessage += (s, e) => Console.Add(e.Message);
                // FrameLoadEnd fires for every frame that finishes loading; only the first
                // matters, since setting an already set event changes nothing.
                Browser.FrameLoadEnd += (s, e) => loaded.Set();
                Application.Run(Wnd);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(loaded.Wait(60000), "the shop page did not load");
        }

        public static string Root
        {
            // Walks up from the test binary's folder until it finds a folder holding
            // stubs/server/server.py. TrimEnd makes GetDirectoryName step up one level:
            // "/a/b/bin/" becomes "/a/b/bin" and then "/a/b".
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "stubs", "server", "server.py")))
                    dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
                return dir;
            }
        }

        public static Process StartServer(string page, out int port)
        {
            // Binding to port 0 lets the system choose a free port; the listener is stopped so
            // that server.py can bind that port itself.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string args = Path.Combine(Root, "stubs", "server", "server.py") + " --port " + port + (page == null ? "" : " --page " + page);
            // stderr is redirected and read asynchronously into a handler that drops it, so the
            // server's log neither reaches the test output nor fills the pipe and stalls the
            // server.
            Process process = Process.Start(new ProcessStartInfo("python3", args) { UseShellExecute = false, RedirectStandardError = true });
            process.ErrorDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            // An out parameter cannot be captured by a lambda, so the port is copied to p.
            int p = port;
            WaitUntil(() => { try { new TcpClient("127.0.0.1", p).Close(); return true; } catch (SocketException) { return false; } }, 20);
            return process;
        }

        public static void WriteConfig(string path, int port, int icCardDevType)
        {
            // Only the port and the reader type vary; the other values are fixed, and
            // ConfigOperTests asserts them.
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?><profile><serverInfo>"
                + "<serverUrl>http://127.0.0.1:" + port + "</serverUrl><version>1.0</version><localDebug>false</localDebug>"
                + "<jsErrorDisable>true</jsErrorDisable><icCardDevType>" + icCardDevType + "</icCardDevType>"
                + "<ieVersion>11000</ieVersion></serverInfo></profile>");
        }

        public static void WaitUntil(Func<bool> condition, int seconds)
        {
            // Polls every 200 ms and checks the deadline only after a false result, so a condition
            // that is already true returns at once.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(200);
            }
        }

        public static T Find<T>(Control parent) where T : Control
        {
            // Depth-first: a child's own descendants are searched before its later siblings. The
            // first match is returned, or null if there is none.
            foreach (Control c in parent.Controls)
            {
                T found = c as T ?? Find<T>(c);
                if (found != null)
                    return found;
            }
            return null;
        }

        public T OnUi<T>(Func<T> f)
        {
            // Invoke runs f on Wnd's UI thread and blocks until it returns; the cast unboxes
            // value-type results.
            return (T)Wnd.Invoke(f);
        }

        public string Status
        {
            get { return OnUi(() => Find<StatusStrip>(Wnd).Items[0].Text); }
        }

        public TForm OpenForm<TForm>() where TForm : Form
        {
            // Application.OpenForms is read on the UI thread; the result is null when no form of
            // that type is open.
            return OnUi(() => Application.OpenForms.OfType<TForm>().FirstOrDefault());
        }

        // 像网页一样调用程序
        public void Page(string script)
        {
            // Drops console lines left by earlier scripts, so WaitForPage judges only later
            // output; ExecuteScriptAsync then returns without waiting for the script.
            while (Console.TryTake(out string old)) { }
            Browser.ExecuteScriptAsync(script);
        }

        // 等到网页收到以 prefix 开头的回调
        public string WaitForPage(string prefix, int seconds = 20)
        {
            string message;
            DateTime end = DateTime.Now.AddSeconds(seconds);
            do
            {
                // Each take waits only for what remains of the overall deadline, clamped at zero
                // because a negative timeout would throw; lines without the prefix are consumed
                // and discarded.
                Assert.True(Console.TryTake(out message, end - DateTime.Now > TimeSpan.Zero ? end - DateTime.Now : TimeSpan.Zero), "no " + prefix);
            } while (!message.StartsWith(prefix));
            return message;
        }

        public void Dispose()
        {
            // Clearing MIFARE_CARD makes the reader stubs report no reader until another fixture
            // sets it again.
            Environment.SetEnvironmentVariable("MIFARE_CARD", null);
            Environment.SetEnvironmentVariable("QNV_CALLS", null);
            // BeginInvoke posts ExitThread onto the UI thread so that its message loop ends and
            // Application.Run returns; Join then waits at most 10 seconds.
            Wnd.BeginInvoke(new MethodInvoker(() => Application.ExitThread()));
            ui.Join(10000);
            server.Kill();
        }
    }
}
