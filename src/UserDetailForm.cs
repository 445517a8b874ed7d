/*
 * Shows a page in an embedded browser. Set userDetailUrl first, then call doLoadUserHome, which
 * creates the browser for that address and docks it over the form.
 */
using System;
using System.Windows.Forms;
using CefSharp.WinForms;

namespace PriveZa
{
    /// <summary>
    /// 会员详情: 浏览器打开会员的详情页
    /// </summary>
    public partial class UserDetailForm : Form
    {
        public String userDetailUrl;
        private ChromiumWebBrowser chromiumWebBrowser;

        public UserDetailForm()
        {
            InitializeComponent();
        }

        public void doLoadUserHome()
        {
            chromiumWebBrowser = new ChromiumWebBrowser(userDetailUrl);
            chromiumWebBrowser.Dock = DockStyle.Fill;
            this.Controls.Add(chromiumWebBrowser);
        }
    }
}
