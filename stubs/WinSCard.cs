// 替身 (stand-in): PC/SC (winscard) 接口上的一台 ACS 非接触读卡器, 只有 ACSCardRWOper 调用的
// 函数。读卡器和卡见 MifareCard。SCardTransmit 回答装载密钥、认证、读块、写块和取 UID 五条
// 命令, 不认识的命令回答 63 00。不做加密。
using System;
using System.Text;

namespace PriveZa
{
    public static class WinSCard
    {
        public const int SCARD_S_SUCCESS = 0;
        public const int SCARD_E_INSUFFICIENT_BUFFER = unchecked((int)0x80100008);
        public const int SCARD_E_READER_UNAVAILABLE = unchecked((int)0x80100017);
        public const int SCARD_E_NO_READERS_AVAILABLE = unchecked((int)0x8010002E);
        public const int SCARD_W_REMOVED_CARD = unchecked((int)0x80100069);
        public const int SCARD_SCOPE_USER = 0;
        public const int SCARD_SHARE_SHARED = 2;
        public const int SCARD_PROTOCOL_T0 = 1;
        public const int SCARD_PROTOCOL_T1 = 2;
        public const int SCARD_LEAVE_CARD = 0;

        private const string ReaderName = "ACS ACR122 0";
        private static int handles;

        public struct SCARD_IO_REQUEST
        {
            public int dwProtocol;
            public int cbPciLength;
        }

        public static int SCardEstablishContext(int dwScope, int pvReserved1, int pvReserved2, ref int phContext)
        {
            phContext = ++handles;
            return SCARD_S_SUCCESS;
        }

        // mszReaders 为 null 时只给出长度
        public static int SCardListReaders(int hContext, byte[] mszGroups, byte[] mszReaders, ref int pcchReaders)
        {
            if (!MifareCard.Plugged)
                return SCARD_E_NO_READERS_AVAILABLE;
            byte[] names = Encoding.ASCII.GetBytes(ReaderName + "\0\0");
            if (mszReaders != null)
            {
                if (mszReaders.Length < names.Length)
                    return SCARD_E_INSUFFICIENT_BUFFER;
                Array.Copy(names, mszReaders, names.Length);
            }
            pcchReaders = names.Length;
            return SCARD_S_SUCCESS;
        }

        public static int SCardConnect(int hContext, string szReader, int dwShareMode, int dwPreferredProtocols, ref int phCard, ref int pdwActiveProtocol)
        {
            if (!MifareCard.Plugged || szReader != ReaderName)
                return SCARD_E_READER_UNAVAILABLE;
            if (!MifareCard.Present)
                return SCARD_W_REMOVED_CARD;
            phCard = ++handles;
            pdwActiveProtocol = SCARD_PROTOCOL_T1;
            return SCARD_S_SUCCESS;
        }

        /// <summary>
        /// Any handle succeeds here, while the PC/SC function answers SCARD_E_INVALID_HANDLE for a
        /// handle it did not give out.
        /// </summary>
        public static int SCardDisconnect(int hCard, int dwDisposition)
        {
            return SCARD_S_SUCCESS;
        }

        public static int SCardTransmit(int hCard, ref SCARD_IO_REQUEST pioSendRequest, byte[] pbSendBuffer, int cbSendLength,
            ref SCARD_IO_REQUEST pioRecvRequest, byte[] pbRecvBuffer, ref int pcbRecvLength)
        {
            if (!MifareCard.Plugged)
                return SCARD_E_READER_UNAVAILABLE;
            if (!MifareCard.Present)
                return SCARD_W_REMOVED_CARD;
            byte[] apdu = new byte[cbSendLength];
            Array.Copy(pbSendBuffer, apdu, cbSendLength);
            byte[] data = new byte[0];
            bool known = true;
            // No authentication state is kept. Any loaded key authenticates, and blocks can be
            // read or written without a prior authentication, while a real card refuses a wrong
            // key and the reader then answers 63 00.
            if (Is(apdu, 0x82, 11))              // FF 82 00 slot 06 key: 装载密钥
                known = apdu[4] == 6;
            else if (Is(apdu, 0x86, 10))         // FF 86 00 00 05 01 00 block 60/61 slot: 认证
                known = apdu[4] == 5 && apdu[7] < 64;
            else if (Is(apdu, 0xB0, 5))          // FF B0 00 block 10: 读块
            {
                known = apdu[3] < 64 && apdu[4] == 16;
                if (known)
                    data = MifareCard.ReadBlock(apdu[3]);
            }
            else if (Is(apdu, 0xD6, 21))         // FF D6 00 block 10 data: 写块
            {
                known = apdu[3] < 64 && apdu[4] == 16;
                if (known)
                {
                    byte[] block = new byte[16];
                    Array.Copy(apdu, 5, block, 0, 16);
                    MifareCard.WriteBlock(apdu[3], block);
                }
            }
            else if (Is(apdu, 0xCA, 5))          // FF CA 00 00 00: 取 UID
                data = MifareCard.Serial();
            else
                known = false;
            byte[] answer = new byte[data.Length + 2];
            Array.Copy(data, answer, data.Length);
            answer[data.Length] = (byte)(known ? 0x90 : 0x63);
            if (answer.Length > pcbRecvLength || answer.Length > pbRecvBuffer.Length)
                return SCARD_E_INSUFFICIENT_BUFFER;
            Array.Copy(answer, pbRecvBuffer, answer.Length);
            pcbRecvLength = answer.Length;
            return SCARD_S_SUCCESS;
        }

        private static bool Is(byte[] apdu, byte ins, int length)
        {
            return apdu.Length == length && apdu[0] == 0xFF && apdu[1] == ins;
        }
    }
}
