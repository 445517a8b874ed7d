/*
 * Talks to a smart-card reader through the Windows PC/SC API. Init opens a context and keeps the
 * first reader's name, and Connect opens the card on that reader. Each other method sends one
 * command through SendApdu, so Init must run before Connect, and Connect before any command. Each
 * command sets RecvLen first, and all replies land in the one shared recvBuff.
 */
using System;
using System.Text;

namespace PriveZa
{
    /// <summary>
    /// ACS 非接触读卡器的实现类, 经 PC/SC 发送读卡器的伪 APDU 命令
    /// </summary>
    class ACSCardRWOper : CardRWOper
    {
        private int hContext;
        private int hCard;
        private int protocol;
        private string readerName;
        private byte[] recvBuff = new byte[262];

        // 初始化设备: 建立上下文, 找到读卡器
        public override bool Init()
        {
            int size = 0;
            if (WinSCard.SCardEstablishContext(WinSCard.SCARD_SCOPE_USER, 0, 0, ref hContext) != WinSCard.SCARD_S_SUCCESS)
                return false;
            // This first call passes no buffer, so PC/SC only reports the needed size. The second
            // call fills a buffer of exactly that size.
            if (WinSCard.SCardListReaders(hContext, null, null, ref size) != WinSCard.SCARD_S_SUCCESS)
                return false;
            byte[] readers = new byte[size];
            if (WinSCard.SCardListReaders(hContext, null, readers, ref size) != WinSCard.SCARD_S_SUCCESS)
                return false;
            // The reader list holds names separated by NUL bytes, so taking element 0 of the split
            // keeps only the first reader. For example, "R1\0R2\0\0" gives "R1".
            readerName = Encoding.ASCII.GetString(readers, 0, size).Split('\0')[0];
            ShowMsg(readerName);
            return true;
        }

        // 连接卡片, 无卡时返回 false
        public override bool Connect()
        {
            if (hCard != 0)
                WinSCard.SCardDisconnect(hCard, WinSCard.SCARD_LEAVE_CARD);
            hCard = 0;
            return WinSCard.SCardConnect(hContext, readerName, WinSCard.SCARD_SHARE_SHARED,
                WinSCard.SCARD_PROTOCOL_T0 | WinSCard.SCARD_PROTOCOL_T1, ref hCard, ref protocol) == WinSCard.SCARD_S_SUCCESS;
        }

        // 加载默认密钥 FF FF FF FF FF FF 到读卡器的 0 号密钥区
        public override bool LoadKey(int keyLoadNums)
        {
            RecvLen = 2;
            return SendApdu(new byte[] { 0xFF, 0x82, 0x00, 0x00, 0x06, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF });
        }

        // 用 A 密钥认证扇区的第一块
        public override bool Auth(int blockNum, bool typeA, int keyStoreNums)
        {
            RecvLen = 2;
            // The block sent is blockNum * 4, so blockNum 2 authenticates block 8. The byte cast
            // wraps for 64 and above, so 64 becomes block 0.
            bool ok = SendApdu(new byte[] { 0xFF, 0x86, 0x00, 0x00, 0x05, 0x01, 0x00, (byte)(blockNum * 4), 0x60, 0x00 });
            ShowMsg(ok ? "authentication right!" : "authentication error!");
            return ok;
        }

        // 写一块: UTF-8 文字, 不足 16 字节补 0
        public override bool BinUpData(int blockNums, int len, string tmpStr)
        {
            if (tmpStr == null) return false;
            // The array starts zeroed, so short text is padded with zeros and text longer than 16
            // bytes is cut. For example, "abc" gives 61 62 63 followed by 13 zero bytes.
            byte[] apdu = new byte[5 + 16];
            byte[] text = Encoding.UTF8.GetBytes(tmpStr);
            new byte[] { 0xFF, 0xD6, 0x00, (byte)blockNums, 16 }.CopyTo(apdu, 0);
            Array.Copy(text, 0, apdu, 5, Math.Min(text.Length, 16));
            RecvLen = 2;
            return SendApdu(apdu);
        }

        // 读一块: 到第一个 0 字节为止的 UTF-8 文字
        public override string BinReadData(int blockNums, int len)
        {
            RecvLen = len + 2;
            if (!SendApdu(new byte[] { 0xFF, 0xB0, 0x00, (byte)blockNums, 16 }))
                return "";
            // Only the first 16 reply bytes are searched. With no zero byte all 16 are decoded,
            // and bytes 41 42 00 give "AB".
            int index = Array.IndexOf(recvBuff, (byte)0, 0, 16);
            return Encoding.UTF8.GetString(recvBuff, 0, index < 0 ? 16 : index).Trim();
        }

        // 检测卡片: 1 有卡, 0 无卡, -1 无读卡器
        public override int CheckCard()
        {
            RecvLen = 12;
            if (SendApdu(new byte[] { 0xFF, 0xCA, 0x00, 0x00, 0x00 }))
                return 1;
            return retCode == WinSCard.SCARD_E_READER_UNAVAILABLE ? -1 : 0;
        }

        private int retCode;

        // 应答以 90 00 结尾才算成功
        private bool SendApdu(byte[] apdu)
        {
            WinSCard.SCARD_IO_REQUEST ioRequest = new WinSCard.SCARD_IO_REQUEST();
            ioRequest.dwProtocol = protocol;
            ioRequest.cbPciLength = 8;
            int len = RecvLen;
            retCode = WinSCard.SCardTransmit(hCard, ref ioRequest, apdu, apdu.Length, ref ioRequest, recvBuff, ref len);
            return retCode == WinSCard.SCARD_S_SUCCESS && len >= 2 && recvBuff[len - 2] == 0x90 && recvBuff[len - 1] == 0x00;
        }
    }
}
