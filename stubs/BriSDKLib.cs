// 替身 (stand-in): 来电盒 (BriSDK) 的接口, 只有 MainWnd 与 PhoneForm 调用的成员。环境变量
// QNV_CALLS 指定一个文本文件时来电盒算插上, 只有一个通道; 文件里每一行还没送出的号码是一个来电。
// 从第一次登记窗口起, 来电盒监视这个文件, 每个来电先后给登记过的窗口发消息 3024:
// 事件 3 (振铃) 和事件 4 (来电号码, 在 szData 里)。
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace PriveZa
{
    public static class BriSDKLib
    {
        public const int BRI_EVENT_MESSAGE = 0x0400 + 2000;     // 3024
        public const int BriEvent_CallIn = 3;                    // 来电振铃
        public const int BriEvent_GetCallID = 4;                 // 来电号码
        public const int QNV_EVENT_REGWND = 30;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct TBriEvent_Data
        {
            public short uChannelID;
            public int lEventType;
            public int lResult;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szData;
        }

        private static readonly List<KeyValuePair<short, IntPtr>> windows = new List<KeyValuePair<short, IntPtr>>();
        private static Thread watcher;
        private static int delivered;

        private static string CallsFile
        {
            get { return Environment.GetEnvironmentVariable("QNV_CALLS"); }
        }

        public static int QNV_OpenDevice(int uDevType, int uValue, string pValue)
        {
            return string.IsNullOrEmpty(CallsFile) ? 0 : 1;
        }

        // 7: 通道数
        public static int QNV_DevInfo(int uChannelID, int uDevInfoType)
        {
            return uDevInfoType == 7 && !string.IsNullOrEmpty(CallsFile) ? 1 : 0;
        }

        public static int QNV_Event(short uChannelID, int uEventType, int pValue, string pInValue, StringBuilder pOutValue, int dwOutValueLen)
        {
            if (uEventType != QNV_EVENT_REGWND)
                return 0;
            lock (windows)
            {
                windows.Add(new KeyValuePair<short, IntPtr>(uChannelID, new IntPtr(pValue)));
                if (watcher == null)
                {
                    watcher = new Thread(Watch);
                    watcher.IsBackground = true;
                    watcher.Start();
                }
            }
            return 1;
        }

        private static void Watch()
        {
            while (true)
            {
                Thread.Sleep(500);
                string file = CallsFile;
                if (string.IsNullOrEmpty(file) || !File.Exists(file))
                    continue;
                string[] lines;
                try
                {
                    lines = File.ReadAllLines(file);
                }
                catch (IOException)
                {
                    continue;
                }
                for (; delivered < lines.Length; delivered++)
                {
                    string number = lines[delivered].Trim();
                    if (number.Length == 0)
                        continue;
                    Send(BriEvent_CallIn, "");
                    Send(BriEvent_GetCallID, number);
                }
            }
        }

        // 像 SendMessage 一样送给每个登记过的窗口, 处理完后释放内存
        private static void Send(int eventType, string data)
        {
            KeyValuePair<short, IntPtr>[] targets;
            lock (windows) targets = windows.ToArray();
            foreach (KeyValuePair<short, IntPtr> target in targets)
            {
                TBriEvent_Data ev = new TBriEvent_Data();
                ev.uChannelID = target.Key;
                ev.lEventType = eventType;
                ev.szData = data;
                IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(TBriEvent_Data)));
                try
                {
                    Marshal.StructureToPtr(ev, ptr, false);
                    Stubs.User32.SendMessage(target.Value, BRI_EVENT_MESSAGE, IntPtr.Zero, ptr);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
                finally
                {
                    Marshal.FreeHGlobal(ptr);
                }
            }
        }
    }
}
