using CefSharp;
using CefSharp.WinForms;
using System.Linq;
using System.Windows.Forms;

namespace PriveZa
{
    /// <summary>
    /// Browser focus callbacks. When the page gives up focus, focus is sent to the address text
    /// box.
    /// </summary>
    partial class FocusHandler : IFocusHandler
    {
        public bool OnSetFocus(CefSharp.CefFocusSource source)
        {
            //Called when the browser component is requesting focus. source indicates where the focus request is originating from.
            //Return false to allow the focus to be set or true to cancel setting the focus.

            return false;
        }

        /// <summary>
        /// The next flag is ignored, so tabbing forward and back both land on the text box.
        /// </summary>
        public void OnTakeFocus(bool next)
        {
            // CefSharp calls this off the WinForms UI thread, so the focus change is queued onto
            // the control's thread and not run here.
            urlTextBox.Control.BeginInvoke(new MethodInvoker(() => urlTextBox.Focus()));
        }
        

 
    }
}
