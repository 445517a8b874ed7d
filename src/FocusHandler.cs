/*
 * Implements the CefSharp focus callbacks for a WinForms browser: the constructor stores the
 * browser and an address text box, and OnGotFocus does nothing.
 */
namespace PriveZa
{
    using CefSharp;
    using CefSharp.WinForms;
    using System.Windows.Forms;

    internal partial class FocusHandler : IFocusHandler
    {
        private readonly ChromiumWebBrowser browser;
        private readonly ToolStripTextBox urlTextBox;

        public FocusHandler(ChromiumWebBrowser browser, ToolStripTextBox urlTextBox)
        {
            this.browser = browser;
            this.urlTextBox = urlTextBox;
        }

        public void OnGotFocus()
        {
        }
    }
}
