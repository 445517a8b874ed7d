using System;

namespace PriveZa
{
    /// <summary>
    /// 名华卡片读取实现类
    /// </summary>
    class MHCardRWOper : CardRWOper
    {
        /// <summary>
        /// Device handle returned by rf_init; a negative value means the reader failed to open, and
        /// every later call passes it on.
        /// </summary>
        private int icdev;

        // 初始化设备
        public override bool Init()
        {
            // Opens reader port 0 at 115200 baud.
            icdev = MWICDev.rf_init(0, 115200);
            if (icdev < 0)
            {
                return false;
            }
            else
            {
                // The status text is decoded from all 30 bytes, so any unused trailing bytes are
                // shown along with it.
                byte[] buff = new byte[30];
                MWICDev.rf_get_status(icdev, buff);
                string _str = System.Text.Encoding.ASCII.GetString(buff);
                ShowMsg(_str);
                MWICDev.rf_beep(icdev, 25);

                return true;
            }
        }

        // 连接卡片
        public override bool Connect()
        {
            return true;
        }

        // 加载密码（密码下载,加载到密码存储区） 返回：成功   false 失败
        public override bool LoadKey(int keyLoadNums)/*加载密码密码存储块索引号*/
        {
            // Six 0xFF key bytes followed by two padding bytes.
            byte[] key = new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x00, 0x00};
            int offset = 0;
            int st = MWICDev.rf_load_key(icdev, offset, keyLoadNums, key);
            if (st != 0) return false;

            return true;
        }


        // 4 认证密码
        public override bool Auth(int blockNum/*认证密码区块*/, bool typeA/*使用密码类型：true密码A，false密码B*/, int keyStoreNums/*使用的密码存储区块*/)
        {
            // The key store index 1 is remapped to 0; the mode passed on is the key set (0-2) for
            // key A and the key set plus 4 for key B.
            if (keyStoreNums == 1) keyStoreNums = 0;
            int st = MWICDev.rf_authentication(icdev, (typeA ? 0 : 4) + keyStoreNums, blockNum);
            if (st != 0)
            {
                ShowMsg("rf_authentication error!");
                return false;
            }
            else
            {
                ShowMsg("rf_authentication right!");
                return true;
            }
        }

        // 指定扇区块写入字节型数据(字符串写入)
        public override bool BinUpData(int blockNums, int len, string tmpStr)
        {
            if (tmpStr == null) return false;

            byte[] buffSnr=new byte[16];
            // The reader always writes the whole 16-byte block: the UTF-8 text is padded with zeros,
            // or cut at 16 bytes.
            byte[] text = System.Text.Encoding.UTF8.GetBytes(tmpStr);
            Array.Copy(text, buffSnr, Math.Min(text.Length, buffSnr.Length));

            int st;
            st = MWICDev.rf_write(icdev, blockNums, buffSnr);

            if (st != 0) return false;
            MWICDev.rf_beep(icdev, 5);

            return true;
        }

        // 指定扇区块读取(字符串返回)
        public override string BinReadData(int blockNums, int len)
        {
            int st;
            byte[] recvBuffer = new byte[32];
            string _binStr="";
            RecvLen = len + 2;

            st = MWICDev.rf_read(icdev, blockNums, recvBuffer);
            if (st == 0)
            {
                MWICDev.rf_beep(icdev, 5);
            }

            // Text ends at the first zero byte. If the block has no zero byte, IndexOf returns -1
            // and GetString throws.
            int index = Array.IndexOf(recvBuffer,(byte) 0);

            _binStr=System.Text.Encoding.UTF8.GetString(recvBuffer, 0, index);
            return _binStr.Trim();
        }

        // 检测卡片
        public override int CheckCard()
        {
            int st;
            // A zero status means the reader answered; a nonzero status returns -1.
            st = MWICDev.rf_reset(icdev, 5);
            if (st == 0)
            {
                st = MWICDev.rf_card(icdev, 0, snr);
                if (st == 0)
                {
                    byte[] snrHex = new byte[8];
                   // The converted text in snrHex is never used.
                   MWICDev.hex_a(snr, snrHex, 4); //将16进制的数据转换为ASCII
                   return 1; /*検卡成功*/
                }
                else
                    return 0;/*検卡失败*/
            }
            else
                return -1;/*读写器无*/
        }

        private byte[] snr=new byte[5];
    }

}
