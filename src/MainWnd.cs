/*
 * Hosts the shop web admin in an embedded Chromium browser and links it to local hardware: an IC
 * card reader, a print path and a telephone device. Page script calls the public JsInvoke* methods
 * through the object registered as "bound". Card and print requests are sent as window messages
 * carrying text in a COPYDATASTRUCT and handled in DefWndProc, which reports back by running page
 * functions such as cardReadyNtf, readCardResult and writeCardResult. Two 5-second timers poll the
 * card reader and the phone device. The JSESSIONID cookie captured during browsing is reused for a
 * direct HTTP customer lookup by phone number.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using CefSharp;
using CefSharp.WinForms;
using Newtonsoft.Json;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using MiFare_Programming;

namespace PriveZa
{
    [ComVisible(true), PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public partial class MainWnd : Form, IRequestHandler, IDownloadHandler, ICookieVisitor
    {
        /// <summary>
        /// Default only; the constructor replaces it with the configured serverAddr before the
        /// browser is created, so the start URL uses the configured host.
        /// </summary>
        private string hostAddress = "http://www.shop-admin.example:9066";
        private ChromiumWebBrowser chromiumWebBrowser;
        private MiFareCardProg m1CardProg = new MiFareCardProg();
        /// <summary>
        /// Makes the setup in chromiumWebBrowser_FrameLoadEnd run once; every later frame load
        /// skips it.
        /// </summary>
        private bool firstLoad = true;
        /// <summary>
        /// True once timer2 has registered for phone events and shown the phone form; any failed
        /// open clears it, so the next successful open registers again.
        /// </summary>
        private bool isOpened = false;
        private int times = 0;
        /// <summary>
        /// Trailing dots appended to the status text, cycling from one to six dots on each timer1
        /// tick.
        /// </summary>
        private string tip = ".";
        private int reqUrlTimecounter = 0;
        /// <summary>
        /// While true, timer1 counts ticks in reqUrlTimecounter; chromiumWebBrowser_FrameLoadEnd
        /// clears it.
        /// </summary>
        private bool checkReqUrl = true;
        private UserCardFrm cardForm = new UserCardFrm();
        /// <summary>
        /// Set and cleared by page script; timer1 pushes cardReadyNtf only while it is true.
        /// </summary>
        private bool ntfSubscribe = false;
        /// <summary>
        /// Card state seen on the previous timer1 tick, used to detect the moment a card is placed.
        /// </summary>
        private static bool preCardExist = false;
        /// <summary>
        /// Chosen by getMessage; decides whether a phone lookup updates the open phone form or
        /// opens a detail form.
        /// </summary>
        private bool isNewRecord = false;
        private PhoneForm phoneForm = null;
        /// <summary>
        /// Last JSESSIONID value seen by Visit; stays null until the browser holds that cookie.
        /// </summary>
        private String JSESSIONID;
        private Loading loadingForm;

        /// <summary>
        /// Delegates passed to Invoke so the loading form is shown and closed on the form's UI
        /// thread.
        /// </summary>
        private delegate void LogindFormClose();
        private delegate void LogindFormShow();

        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, ref COPYDATASTRUCT lParam);

        /// <summary>
        /// Managed copy of the Win32 COPYDATASTRUCT; lpData is marshalled as a pointer to an ANSI
        /// string.
        /// </summary>
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }

        /// <summary>
        /// Cef.Initialize must run before the ChromiumWebBrowser is constructed. This form acts as
        /// request and download handler, so the IRequestHandler and IDownloadHandler members below
        /// control navigation, resource loads and downloads.
        /// </summary>
        public void initWebKitBrowser()
        {
            CefSharp.Cef.Initialize();
            chromiumWebBrowser = new ChromiumWebBrowser(hostAddress + "/?version=1.0");

            this.chromiumWebBrowser.Dock = System.Windows.Forms.DockStyle.Fill;

            this.panel2.Controls.Add(this.chromiumWebBrowser);
            chromiumWebBrowser.RequestHandler = this;
            chromiumWebBrowser.DownloadHandler = this;
            chromiumWebBrowser.MenuHandler = new MenuHandler();
            chromiumWebBrowser.LoadError += OnLoadError;
            chromiumWebBrowser.ConsoleMessage += OnBrowserConsoleMessage;
            chromiumWebBrowser.FrameLoadEnd += chromiumWebBrowser_FrameLoadEnd;
            chromiumWebBrowser.FrameLoadStart += chromiumWebBrowser_FrameLoadStart;
        }

        /// <summary>
        /// Config is loaded before initWebKitBrowser so hostAddress holds the configured server;
        /// the JS object is registered after the browser exists, exposing this form's public
        /// methods to page script as "bound".
        /// </summary>
        public MainWnd()
        {
            InitializeComponent();
            ConfigOper.Instance().LoadConfigInfo();
            hostAddress = ConfigOper.Instance().serverAddr;
            initWebKitBrowser();
            chromiumWebBrowser.RegisterJsObject("bound", this);
        }

        /// <summary>
        /// ShowLogding opens the loading form with ShowDialog, which is modal, so the config reload
        /// and timer2 start only run after chromiumWebBrowser_FrameLoadEnd closes it.
        /// </summary>
        private void MainWnd_Load(object sender, EventArgs e)
        {
            ShowLogding();
            ConfigOper.Instance().LoadConfigInfo();
            timer2.Enabled=true;
        }

        void cardReadyNtf()
        {
            string str = null;
            if (UserCardMan.Instance().ReadUserInfo())
            {
                // JsonConvert.ToString wraps the JSON text as a quoted script string, so the page
                // function receives a string: {"a":1} becomes "{\"a\":1}".
                str = String.Format("cardReadyNtf({0})", JsonConvert.ToString(JSONOper.Instance().UserInfo2JsonString(UserCardMan.Instance().userInfo)));
                chromiumWebBrowser.ExecuteScriptAsync(str);
            }
            else
            {
                NtfResult ou = new NtfResult();
                ou.success = false;
                ou.errorInfo = "read card error!";
                str = String.Format("readCardResult({0})", JsonConvert.ToString(JSONOper.Instance().NtfResult2JsonString(ou)));
                chromiumWebBrowser.ExecuteScriptAsync(str);
            }
        }

        /// <summary>
        /// Ends the process with exit code 0 at once; the message is ignored.
        /// </summary>
        public void JsInvokeExit(string message)
        {
            Environment.Exit(0);
        }

        /// <summary>
        /// Does no card work here; it sends a window message so the write happens in DefWndProc on
        /// the thread owning that window.
        /// </summary>
        public void JsInvokeUpCard(string message)
        {
            sendMessageEx((int)SDKMSG.UpCardMsg, message);
        }

        /// <summary>
        /// An empty message opens the card dialog and reports success false; otherwise the JSON
        /// becomes the card's UserInfo and is written. The page must go by success, since errorInfo
        /// carries the same text either way.
        /// </summary>
        private void InvokeUpCard(string message)
        {
            bool flag = false;
            if (message.Length == 0)
            {
                cardForm.ShowDialog();
            }
            else {
                UserInfo info = JSONOper.Instance().Json2UserInfo(message);
                UserCardMan.Instance().userInfo = info;
                flag = UserCardMan.Instance().WriteUserInfo();
            }
            NtfResult o = new NtfResult();
            o.success = flag;
            o.errorInfo = "write card succ!";
            string str = String.Format("writeCardResult({0})", JsonConvert.ToString(JSONOper.Instance().NtfResult2JsonString(o)));
            chromiumWebBrowser.ExecuteScriptAsync(str);
            Console.WriteLine();
        }

        public void JsInvokeReadCard(string message)
        {
            sendMessageEx((int)SDKMSG.ReadCardMsg, message);
        }

        /// <summary>
        /// Three outcomes: no card gives a readCardResult failure, a good read gives cardReadyNtf
        /// with the user JSON, and a failed read gives a readCardResult error. The message text is
        /// not used.
        /// </summary>
        private void InvokeReadCard(string message)
        {
            if (!UserCardMan.Instance().cardExist)
            {
                NtfResult o = new NtfResult();
                o.success = false;
                o.errorInfo = "请放入卡片!";
                string str = String.Format("readCardResult({0})", JsonConvert.ToString(JSONOper.Instance().NtfResult2JsonString(o)));
                chromiumWebBrowser.ExecuteScriptAsync(str);
                Console.WriteLine();
            }
            else
            {
                if (UserCardMan.Instance().ReadUserInfo())
                {
                    JSONOper.Instance().UserInfo2JsonString(UserCardMan.Instance().userInfo);
                    string str = String.Format("cardReadyNtf({0})", JsonConvert.ToString(JSONOper.Instance().UserInfo2JsonString(UserCardMan.Instance().userInfo)));
                    chromiumWebBrowser.ExecuteScriptAsync(str);
                    Console.WriteLine();
                }
                else 
                {
                    NtfResult o = new NtfResult();
                    o.success = false;
                    o.errorInfo = "read card error!";
                    string str = String.Format("readCardResult({0})", JsonConvert.ToString(JSONOper.Instance().NtfResult2JsonString(o)));
                    chromiumWebBrowser.ExecuteScriptAsync(str);
                    Console.WriteLine();
                }
            }
        }

        public void JsInvokeNtfSubscribe(string message)
        {
            ntfSubscribe = true;
        }

        public void JsInvokeNtfSubscribeCancel(string message)
        {
            ntfSubscribe = false;
        }

        public void JsInvokePrint(string message)
        {
            sendMessageEx((int)SDKMSG.PrintMsg, message);
        }

        /// <summary>
        /// cbData counts the bytes in the default ANSI code page plus one for the terminator, so
        /// "abc" gives 3 bytes and cbData 4. The target is the window whose caption equals the one
        /// InitializeComponent gives this form; SendMessage waits until that window has handled the
        /// message.
        /// </summary>
        private void sendMessageEx(int msgId, String message)
        {
            IntPtr ptr = FindWindow(null, "示例门店管理后台");
            COPYDATASTRUCT mystr = new COPYDATASTRUCT();
            byte[] sarr = System.Text.Encoding.Default.GetBytes(message);
            int len = sarr.Length;
            mystr.dwData = ptr;
            mystr.lpData = message; //发送的字符串 
            mystr.cbData = len + 1; //字符串长度 
            SendMessage(ptr, msgId, 0, ref mystr);
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The post-increment compares the old value, so counts 0 to 3 pass and the fifth tick,
            // with count 4, closes the loading form and shows the network error.
            if (checkReqUrl && (reqUrlTimecounter++) > 3)
            {
                if (loadingForm != null)
                {
                    loadingForm.Close();
                }
                checkReqUrl = false;
                toolStripStatusLabel1.Text = "登陆失败，请检查网络！";
            }
            // Length 1 to 5 gains a dot; at 6 dots it resets to one.
            if (tip.Length < 6)
                tip += ".";
            else
                tip = ".";
            // Init is called on every tick, so a reader plugged in later is picked up without a
            // restart.
            if (!UserCardMan.Instance().Init())
            {
                toolStripStatusLabel1.Text = "初始化失败,请检查接口线是否连接正确。" + tip;
            }
            else if (UserCardMan.Instance().CheckCard())
            {
                toolStripStatusLabel1.Text = "侦测到卡片" + tip;

                // Setting Enabled false then true restarts the countdown, so the next tick comes a
                // full interval after the notification.
                timer1.Enabled = false;
                // Fires only when the card appears and the page has subscribed; preCardExist is
                // set either way, so a card already present at subscription is announced only
                // after it is removed and placed again.
                if (!preCardExist && ntfSubscribe)
                    cardReadyNtf();
                preCardExist = true;
                timer1.Enabled = true;
            }
            else
            {
                toolStripStatusLabel1.Text = "读卡器上无卡, 等待中" + tip;
                preCardExist = false;
            }
        }

        /// <summary>
        /// Tries to open the first device on every tick. On the first success it registers this
        /// window's handle for events on each device counted by QNV_DevInfo(-1, 7), then shows the
        /// phone form; later successes do nothing until a failure clears isOpened.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            if (BriSDKLib.QNV_OpenDevice(0, 0, "") > 0 && BriSDKLib.QNV_DevInfo(0, 7) > 0)	    //打开第一个设备
            {
                if (!isOpened)
                {
                    for (short i = 0; i < BriSDKLib.QNV_DevInfo(-1, 7); i++)
                    {
                        BriSDKLib.QNV_Event(i, BriSDKLib.QNV_EVENT_REGWND, (int)this.Handle, "", new StringBuilder(""), 0);
                    }
                    ShowPhoneForm();
                    isOpened = true;
                }
            }
            else
            {
                isOpened = false;
                times++;
            }
        }

        #region IRequestHandler Members
        /// <summary>
        /// Returning false lets every navigation proceed.
        /// </summary>
        public bool OnBeforeBrowse(IWebBrowser browser, IRequest request, bool isRedirect, bool isMainFrame)
        {
            return false;
        }
        public bool OnCertificateError(IWebBrowser browser, CefErrorCode errorCode, string requestUrl)
        {
            return false;
        }

        public void OnPluginCrashed(IWebBrowser browser, string pluginPath)
        {
            Console.WriteLine();
        }

        /// <summary>
        /// Visits all cookies before each resource load so JSESSIONID tracks the browser's current
        /// session; returning false lets the load continue.
        /// </summary>
        public bool OnBeforeResourceLoad(IWebBrowser browser, IRequest request, bool isMainFrame)
        {
            Cef.VisitAllCookies(this);
            return false;
        }

        public bool GetAuthCredentials(IWebBrowser browser, bool isProxy, string host, int port, string realm, string scheme, ref string username, ref string password)
        {
            return true;
        }

        public bool OnBeforePluginLoad(IWebBrowser browser, string url, string policyUrl, WebPluginInfo info)
        {
            return true;
        }

        public void OnRenderProcessTerminated(IWebBrowser browser, CefTerminationStatus status)
        {
            Console.WriteLine();
        }
        #endregion

        #region IDownloadHandler Members
        /// <summary>
        /// Uses the server's suggested file name and shows the save dialog so the user picks the
        /// location.
        /// </summary>
        public bool OnBeforeDownload(DownloadItem downloadItem, out string downloadPath, out bool showDialog)
        {
            downloadPath = downloadItem.SuggestedFileName;
            showDialog = true;
            return true;
        }

        public bool OnDownloadUpdated(DownloadItem downloadItem)
        {
            return false;
        }
        #endregion

        #region ICookieVisitor Members
        /// <summary>
        /// Never deletes cookies and returns true to keep visiting; the name match is exact and
        /// case-sensitive, and if several JSESSIONID cookies exist the last one visited wins.
        /// </summary>
        public bool Visit(CefSharp.Cookie cookie, int count, int total, ref bool deleteCookie)
        {
            deleteCookie = false;
            if (cookie.Name.Equals("JSESSIONID"))
            {
                JSESSIONID = cookie.Value;
                Console.WriteLine("------:" + cookie.Name);
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Resizes the main window to the primary screen width and the working-area height minus a
        /// caption, then blocks in the modal loading form until CloseLogding_F closes it.
        /// </summary>
        private void ShowLogding_F()
        {
            loadingForm = new Loading();
            int winWidth = SystemInformation.PrimaryMonitorSize.Width;
            this.Size = new System.Drawing.Size(winWidth, Screen.PrimaryScreen.WorkingArea.Height - SystemInformation.CaptionHeight);
            loadingForm.TopMost = true;
            loadingForm.ShowDialog();
        }
        private void CloseLogding_F()
        {
            if (loadingForm != null)
            {
                loadingForm.Close();
            }
        }
        /// <summary>
        /// Invoke runs the delegate on the UI thread and waits for it to return.
        /// </summary>
        public void ShowLogding()
        {
            this.Invoke(new LogindFormShow(ShowLogding_F));
        }
        public void CloseLogding()
        {
            this.Invoke(new LogindFormClose(CloseLogding_F));
        }


        private void chromiumWebBrowser_FrameLoadStart(object sender, FrameLoadStartEventArgs e)
        {
        }

        /// <summary>
        /// Runs the one-time setup on the first frame that finishes loading: card polling starts
        /// only when the configured icCardDevType is not -1, and the loading form is closed through
        /// Invoke.
        /// </summary>
        private void chromiumWebBrowser_FrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            if (firstLoad)
            {
                firstLoad = false;
                checkReqUrl = false;
                timer1.Interval = 5000;
                if (ConfigOper.Instance().icCardDevType != -1)
                    timer1.Enabled = true;
                CloseLogding();
            }
        }

        /// <summary>
        /// ASCIIEncoding turns every byte above 127 into '?'.
        /// </summary>
        public string FromASCIIByteArray(byte[] characters)
        {
            ASCIIEncoding encoding = new ASCIIEncoding();
            string constructedString = encoding.GetString(characters);
            return (constructedString);
        }

        /// <summary>
        /// Handled messages do not reach base.DefWndProc. A phone call-in event shows the phone
        /// form; each custom message unpacks the COPYDATASTRUCT from LParam and passes lpData to
        /// the matching handler.
        /// </summary>
        protected override void DefWndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                case BriSDKLib.BRI_EVENT_MESSAGE:
                    BriSDKLib.TBriEvent_Data stBriSDKEvent = (BriSDKLib.TBriEvent_Data)System.Runtime.InteropServices.Marshal.PtrToStructure(m.LParam, typeof(BriSDKLib.TBriEvent_Data));
                    switch (stBriSDKEvent.lEventType)
                    {
                        case BriSDKLib.BriEvent_CallIn:
                            ShowPhoneForm();
                            break;
                        case BriSDKLib.BriEvent_GetCallID:
                            break;
                        default:
                            break;
                    }
                    break;
                case (int)SDKMSG.PrintMsg:
                    COPYDATASTRUCT myCopyDataStruct = new COPYDATASTRUCT();
                    Type mytype = myCopyDataStruct.GetType();
                    myCopyDataStruct = (COPYDATASTRUCT)m.GetLParam(mytype);
                    String strPrintStr = myCopyDataStruct.lpData;
                    // The text is shown in a modal box first, so printing starts only after the
                    // user closes it.
                    MessageBox.Show(strPrintStr);
                    PrinterMan.Instance().PrintDefaultUSBEX(strPrintStr);
                    break;
                case (int)SDKMSG.ReadCardMsg:
                    COPYDATASTRUCT myCopyDataStruct2 = new COPYDATASTRUCT();
                    Type mytype2 = myCopyDataStruct2.GetType();
                    myCopyDataStruct2 = (COPYDATASTRUCT)m.GetLParam(mytype2);
                    String strReadCardData = myCopyDataStruct2.lpData;
                    InvokeReadCard(strReadCardData);
                    break;
                case (int)SDKMSG.UpCardMsg:
                    COPYDATASTRUCT myCopyDataStruct3 = new COPYDATASTRUCT();
                    Type mytype3 = myCopyDataStruct3.GetType();
                    myCopyDataStruct3 = (COPYDATASTRUCT)m.GetLParam(mytype3);
                    String strUpCardData = myCopyDataStruct3.lpData;
                    InvokeUpCard(strUpCardData);
                    break;

                default:
                    base.DefWndProc(ref m);
                    break;
            }
        }
        //调用的是GET方法  
        private void findCustomInfoByPhone(String phone)
        {
            // The phone text is appended to the query string as given.
            string baseUrl = hostAddress + "/shopuser/findByPhone.do?phone=" + phone;
            String result;
            HttpWebRequest request = null;
            //创建请求对象  
            request = (HttpWebRequest)WebRequest.Create(baseUrl);
            // Sending the browser's JSESSIONID lets this request share the logged-in session of
            // the embedded page.
            CookieContainer cookies = new CookieContainer();
            if (JSESSIONID != null)
                cookies.Add(new Uri(baseUrl), new System.Net.Cookie("JSESSIONID", JSESSIONID));
            request.CookieContainer = cookies;
            //接收目标的响应  
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            //获取流  
            Stream stream = response.GetResponseStream();
            //用读取流的读取器来读取流  
            using (StreamReader sr = new StreamReader(stream, System.Text.Encoding.UTF8))
            {
                //把读取器读到的流全部传给结果字符串  
                result = sr.ReadToEnd();
            }
            // Only parsing and form updates are guarded; exceptions from the request and response
            // above reach the caller.
            try
            {
                UserInfoEx userInfo = (UserInfoEx)JsonConvert.DeserializeObject(result, typeof(UserInfoEx));
                Console.WriteLine(userInfo);
                // For a new record the entry at index 0 of the phone form is replaced by the
                // result; otherwise a detail form opens on the member page for the returned Id.
                if (isNewRecord)
                {
                    if (phoneForm != null)
                    {
                        phoneForm.removeUserInfoAtIndex(0);
                        phoneForm.addUserInfo(userInfo);
                    }
                }
                else
                {
                    UserDetailForm addUserInfoForm = new UserDetailForm();
                    String userDetailUrl = hostAddress + "/index/memeberManage.do?subRdUrl=/shopuser/detail.do?userId=" + userInfo.Id;
                    addUserInfoForm.userDetailUrl = userDetailUrl;
                    addUserInfoForm.doLoadUserHome();
                    addUserInfoForm.Show();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }


        /// <summary>
        /// Handed to PhoneForm as its text callback; stores the flag before the lookup because
        /// findCustomInfoByPhone reads it.
        /// </summary>
        public void getMessage(String valueTel, bool isNew)
        {
            isNewRecord = isNew;
            findCustomInfoByPhone(valueTel);
        }
        // 关于手机的弹出
        private void ShowPhoneForm()
        {
            // Looks through Application.OpenForms so at most one PhoneForm is open; a new one is
            // created and wired only when none exists.
            bool isLiving = false;
            foreach (Form form in Application.OpenForms)
            {
                if (form is PhoneForm)
                {
                    isLiving = true;
                    break;
                }
            }
            if (!isLiving)
            {
                phoneForm = null;
                phoneForm = new PhoneForm();
                phoneForm.getTextHandler = new PhoneForm.GetTextHandler(getMessage);
                phoneForm.Show();
            }
        }

        private void OnLoadError(object sender, CefSharp.LoadErrorEventArgs args)
        {
            Console.WriteLine();
        }

        private void OnBrowserConsoleMessage(object sender, ConsoleMessageEventArgs args)
        {
            Console.WriteLine();
        }
    }

    /// <summary>
    /// Context-menu handler attached to the embedded browser in initWebKitBrowser.
    /// </summary>
    class MenuHandler : IMenuHandler
    {
        public bool OnBeforeContextMenu(IWebBrowser browser, IContextMenuParams parameters)
        {
            //To disable the menu then return true
            return true;
        }
    }
}
