// 替身 (stand-in): Windows User32.dll 的 FindWindow 与 SendMessage, 托管部分。
// libUser32.so (user32.c) 把程序的 DllImport("User32.dll") 调用转到这里。
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace Stubs
{
    public static class User32
    {
        // 标题为 windowName 的已打开窗体的句柄, 没有则为 0
        public static IntPtr FindWindow(IntPtr className, IntPtr windowName)
        {
            // The className argument is ignored and a null windowName matches no form here,
            // whereas Windows also matches the class and treats a null title as matching any
            // title.
            string title = Utf8(windowName);
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
            {
                if (form.Text == title)
                    return form.Handle;
            }
            return IntPtr.Zero;
        }

        // 在窗口的 UI 线程上交给它的 WndProc, 处理完才返回, 和 Windows 一样
        public static int SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
                return 0;
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            Func<IntPtr> handle = () =>
            {
                object[] args = { Message.Create(hWnd, msg, wParam, lParam) };
                wndProc.Invoke(control, args);
                return ((Message)args[0]).Result;
            };
            IntPtr result = control.InvokeRequired ? (IntPtr)control.Invoke(handle) : handle();
            return result.ToInt32();
        }

        private static string Utf8(IntPtr text)
        {
            if (text == IntPtr.Zero)
                return null;
            int len = 0;
            while (System.Runtime.InteropServices.Marshal.ReadByte(text, len) != 0)
                len++;
            byte[] bytes = new byte[len];
            System.Runtime.InteropServices.Marshal.Copy(text, bytes, 0, len);
            return Encoding.UTF8.GetString(bytes);
        }
    }
}
