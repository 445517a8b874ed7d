namespace PriveZa
{
    using CefSharp;
    using CefSharp.WinForms;
    using System.Windows.Forms;

    /// <summary>
    /// When the browser gives up focus, this returns focus to the address box. BeginInvoke queues
    /// Focus on the text box's UI thread, and the next flag is ignored, so tabbing out either way
    /// lands there.
    /// </summary>
    internal class FocusHandler : IFocusHandler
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

        //Return true if the focus change should be cancel, return false to allow the focus change to occur.
        public bool OnSetFocus(CefFocusSource source)
        {
            // Returning false lets the browser take focus whatever the source.
            return false;
        }

        //Called when the browser component has received a focus event.
        public void OnTakeFocus(bool next)
        {
            //Reset focus to the address bar
            urlTextBox.Control.BeginInvoke(new MethodInvoker(() => urlTextBox.Focus()));
        }
    }
}
