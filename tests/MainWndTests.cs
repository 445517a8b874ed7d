/*
 * Drives the running app's main window the way the shop web page would: each test runs script
 * against the bound object in the page and checks the page callbacks, the status bar, the open
 * forms or the card file. The card reader is faked by a file on disk whose path sits in the
 * MIFARE_CARD environment variable, so creating or deleting that file puts a card on or takes it
 * off. Every test shares one MainWndFixture, so card state, environment variables and open forms
 * carry over between tests. Each test therefore sets up the card state it needs first.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace PriveZa
{
    /// <summary>
    /// 从程序的主窗口起, 像门店网页一样调用 bound 的方法。
    /// </summary>
    public class MainWndTests : IClassFixture<MainWndFixture>
    {
        /// <summary>
        /// Each field ends up in its own 16-byte card block: userName in block 8, cardNumber in 12,
        /// money in 13 (written as "12.5") and userID in 17.
        /// </summary>
        private const string Member = "{\"userName\":\"张三\",\"phoneNumber\":\"13800000001\",\"sex\":\"0\",\"cardNumber\":\"C001\",\"money\":12.5,\"address\":\"北京\",\"birthday\":\"1990-01-01\",\"userID\":\"U1\"}";
        private readonly MainWndFixture app;

        public MainWndTests(MainWndFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// A card is made only when the file is missing, so a card that is already present keeps
        /// its contents. The helper then waits until the status bar has noticed the change.
        /// </summary>
        private void PutCard(bool present)
        {
            if (present && !File.Exists(app.CardFile))
                File.WriteAllBytes(app.CardFile, new byte[1024]);
            if (!present)
                File.Delete(app.CardFile);
            MainWndFixture.WaitUntil(() => app.Status.StartsWith(present ? "侦测到卡片" : "读卡器上无卡"), 15);
        }

        private string Block(int block)
        {
            byte[] card = File.ReadAllBytes(app.CardFile);
            // Block n is bytes n*16 to n*16+15. For example, Block(13) decodes bytes 208..223 as
            // UTF-8 and drops the trailing zero padding left over from the blank card.
            return Encoding.UTF8.GetString(card, block * 16, 16).TrimEnd('\0');
        }

        [Fact]
        public void StartShowsTheShopPageAndClosesTheSpinner()
        {
            Assert.Contains("示例门店管理后台", app.OnUi(() => app.Browser.Controls[0].Text));
            // The loading form must be gone once the page has shown.
            Assert.Null(app.OpenForm<Loading>());
            Assert.Equal("示例门店管理后台", app.OnUi(() => app.Wnd.Text));
        }

        [Fact]
        public void StatusBarFollowsTheReaderAndTheCard()
        {
            // The environment variable is process-wide, so clearing it makes the reader fail to
            // initialise. It is restored before the test ends because later tests rely on it.
            Environment.SetEnvironmentVariable("MIFARE_CARD", null);
            MainWndFixture.WaitUntil(() => app.Status.StartsWith("初始化失败"), 15);
            Environment.SetEnvironmentVariable("MIFARE_CARD", app.CardFile);
            PutCard(false);
            PutCard(true);
        }

        [Fact]
        public void PageWritesThenReadsTheCard()
        {
            PutCard(true);
            app.Page("bound.jsInvokeUpCard('" + Member + "')");
            Assert.Contains("\"success\":true", app.WaitForPage("writeCardResult"));
            Assert.Equal("张三", Block(8));
            Assert.Equal("C001", Block(12));
            Assert.Equal("12.5", Block(13));
            Assert.Equal("U1", Block(17));

            app.Page("bound.jsInvokeReadCard('')");
            string info = app.WaitForPage("cardReadyNtf");
            Assert.Contains("\"userName\":\"张三\"", info);
            Assert.Contains("\"birthday\":\"1990-01-01\"", info);
        }

        [Fact]
        public void PageWriteWithBrokenJsonFails()
        {
            PutCard(true);
            app.Page("bound.jsInvokeUpCard('{userName')");
            Assert.Contains("\"success\":false", app.WaitForPage("writeCardResult"));
        }

        [Fact]
        public void PageReadWithoutCardAsksForTheCard()
        {
            PutCard(false);
            app.Page("bound.jsInvokeReadCard('')");
            Assert.Contains("请放入卡片!", app.WaitForPage("readCardResult"));
        }

        [Fact]
        public void CardPutOnTheReaderIsNotifiedOnlyWhileSubscribed()
        {
            PutCard(false);
            app.Page("bound.jsInvokeNtfSubscribeCancel('')");
            PutCard(true);
            // The wait of 6000 gives the watcher time to notice the new card. Any console message
            // in that time counts as a notification.
            Assert.False(app.Console.TryTake(out string none, 6000), "notified without a subscription");

            // The card is taken off first so that the card written next counts as a new arrival.
            // It is written in one step with the name already in block 8.
            PutCard(false);
            app.Page("bound.jsInvokeNtfSubscribe('')");
            byte[] card = new byte[1024];
            Encoding.UTF8.GetBytes("李四").CopyTo(card, 8 * 16);
            File.WriteAllBytes(app.CardFile, card);
            Assert.Contains("李四", app.WaitForPage("cardReadyNtf", 12));
        }

        [Fact]
        public void UpCardWithoutMessageWritesTheCardByHand()
        {
            PutCard(true);
            app.Page("bound.jsInvokeUpCard('')");
            // An empty message makes the app open the manual card form instead of writing straight
            // away.
            MainWndFixture.WaitUntil(() => app.OnUi(() => app.OpenForm<UserCardFrm>()?.Visible == true), 10);
            UserCardFrm form = app.OpenForm<UserCardFrm>();
            // All access to the controls happens on the UI thread. PerformClick runs the write
            // handler synchronously, so labelResult already holds the outcome when it is read.
            string result = app.OnUi(() =>
            {
                form.Controls["textBox_userName"].Text = "王五";
                form.Controls["textBox_cardNumber"].Text = "C009";
                form.Controls["textBox_money"].Text = "8";
                ((Button)form.Controls["buttonWrite"]).PerformClick();
                string text = form.Controls["labelResult"].Text;
                form.Close();
                return text;
            });
            Assert.Equal("写卡成功", result);
            Assert.Equal("王五", Block(8));
            Assert.Equal("C009", Block(12));
            // The page still receives writeCardResult after the manual write.
            app.WaitForPage("writeCardResult");
        }

        private ListView CallList()
        {
            MainWndFixture.WaitUntil(() => app.OpenForm<PhoneForm>() != null, 15);
            return app.OnUi(() => MainWndFixture.Find<ListView>(app.OpenForm<PhoneForm>()));
        }

        private string TopRow(ListView list)
        {
            // Joins the first row's subitems with "|". An empty list gives "", so polling never
            // indexes an empty list.
            return app.OnUi(() => list.Items.Count == 0 ? "" : string.Join("|", list.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)));
        }

        [Fact]
        public void CallerIdShowsTheMemberFromTheServer()
        {
            ListView list = CallList();
            int rows = app.OnUi(() => list.Items.Count);
            File.AppendAllText(app.CallsFile, "13900000000\n13800000002\n");
            // The top row is the newest call. 13900000000 has no member on the server, so of the
            // two numbers only 13800000002 adds a row.
            MainWndFixture.WaitUntil(() => TopRow(list) == "李娜|13800000002|浦东店", 15);
            // 没有这个会员的号码不留一行
            Assert.Equal(rows + 1, app.OnUi(() => list.Items.Count));
        }

        [Fact]
        public void DoubleClickOnACallOpensTheMembersPage()
        {
            ListView list = CallList();
            File.AppendAllText(app.CallsFile, "13800000003\n");
            MainWndFixture.WaitUntil(() => TopRow(list).StartsWith("王芳"), 15);
            app.OnUi(() =>
            {
                list.Items[0].Selected = true;
                // ListView has no public way to raise DoubleClick, so the protected OnDoubleClick
                // is invoked by reflection. The row is selected first so the handler has a call to
                // act on.
                typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { EventArgs.Empty });
                return true;
            });
            MainWndFixture.WaitUntil(() => app.OpenForm<UserDetailForm>() != null, 10);
            UserDetailForm detail = app.OpenForm<UserDetailForm>();
            Assert.EndsWith("/shopuser/detail.do?userId=3", detail.userDetailUrl);
            MainWndFixture.WaitUntil(() => app.OnUi(() => detail.Controls[0].Controls[0].Text).Contains("广州市天河区体育西路3号"), 15);
            app.OnUi(() => { detail.Close(); return true; });
        }

        [Fact]
        public void PagePrintShowsTheReceiptThenPrintsIt()
        {
            string pdfDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            // The start time is set one second back so a PDF stamped just before this moment still
            // counts. Older PDFs in the folder are ignored.
            DateTime start = DateTime.Now.AddSeconds(-1);
            app.Page("bound.jsInvokePrint('示例门店 小票\\n合计: 12.50 元')");
            Form box = null;
            // The receipt preview is found as an open form whose type name contains "MessageBox".
            // It is closed before the test waits for the PDF.
            MainWndFixture.WaitUntil(() => (box = app.OnUi(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name.Contains("MessageBox")))) != null, 10);
            app.OnUi(() => { box.Close(); return true; });
            string pdf = null;
            MainWndFixture.WaitUntil(() => (pdf = Directory.Exists(pdfDir) ? Directory.GetFiles(pdfDir, "*.pdf").FirstOrDefault(f => File.GetLastWriteTime(f) > start) : null) != null, 60);
            // The test polls until the expected text appears, because the file may exist before it
            // has been fully written.
            MainWndFixture.WaitUntil(() => PdfText(pdf).Contains("合计: 12.50 元"), 10);
            Assert.Contains("示例门店 小票", PdfText(pdf));
        }

        private static string PdfText(string pdf)
        {
            // pdftotext with "-" writes the text to standard output. The output is read to the end
            // before WaitForExit so a full pipe cannot stall the child process.
            Process p = Process.Start(new ProcessStartInfo("pdftotext", "\"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 });
            string text = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return text;
        }
    }
}
