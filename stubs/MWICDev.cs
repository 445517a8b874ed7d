// 替身 (stand-in): 明华 (Mingwah) MIFARE 读卡器的接口, 只有 MHCardRWOper 调用的函数。
// 读卡器和卡见 MifareCard: 读卡器插上时 rf_init 返回 0 或以上的句柄。不做加密。
using System;
using System.Text;

namespace PriveZa
{
    public static class MWICDev
    {
        public static int rf_init(int port, int baud)
        {
            return MifareCard.Plugged ? port : -1;
        }

        public static int rf_get_status(int icdev, byte[] state)
        {
            byte[] text = Encoding.ASCII.GetBytes("MW-RF V1.0");
            Array.Copy(text, state, Math.Min(text.Length, state.Length));
            return MifareCard.Plugged ? 0 : 1;
        }

        /// <summary>
        /// Returns 0 without making any sound, while the reader's own function sounds its beeper.
        /// </summary>
        public static int rf_beep(int icdev, int msec)
        {
            return 0;
        }

        public static int rf_load_key(int icdev, int mode, int secnr, byte[] key)
        {
            return 0;
        }

        public static int rf_reset(int icdev, int msec)
        {
            return MifareCard.Plugged ? 0 : 1;
        }

        // 有卡时返回 0 和卡的 4 字节序列号
        public static int rf_card(int icdev, int mode, byte[] snr)
        {
            if (!MifareCard.Present)
                return 1;
            Array.Copy(MifareCard.Serial(), snr, 4);
            return 0;
        }

        /// <summary>
        /// Succeeds for any loaded key whenever a card is present, while a real card rejects a
        /// sector key that does not match.
        /// </summary>
        public static int rf_authentication(int icdev, int mode, int secnr)
        {
            return MifareCard.Present ? 0 : 1;
        }

        public static int rf_read(int icdev, int adr, byte[] data)
        {
            if (!MifareCard.Present)
                return 1;
            Array.Copy(MifareCard.ReadBlock(adr), data, 16);
            return 0;
        }

        public static int rf_write(int icdev, int adr, byte[] data)
        {
            if (!MifareCard.Present)
                return 1;
            MifareCard.WriteBlock(adr, data);
            return 0;
        }

        // 字节转为十六进制文字
        public static int hex_a(byte[] hex, byte[] a, int len)
        {
            byte[] text = Encoding.ASCII.GetBytes(BitConverter.ToString(hex, 0, len).Replace("-", ""));
            Array.Copy(text, a, Math.Min(text.Length, a.Length));
            return 0;
        }
    }
}
