using System;

namespace PriveZa
{
    /// <summary>
    /// 读写卡器的抽象类, 每种读卡器一个实现 (MHCardRWOper, ACSCardRWOper)
    /// </summary>
    abstract class CardRWOper
    {
        // 读卡器应答的长度: 数据加两个状态字节
        protected int RecvLen;

        // 初始化设备
        public abstract bool Init();

        // 连接卡片
        public abstract bool Connect();

        // 加载密码
        public abstract bool LoadKey(int keyLoadNums);

        // 认证密码
        public abstract bool Auth(int blockNum, bool typeA, int keyStoreNums);

        // 指定扇区块写入字符串
        public abstract bool BinUpData(int blockNums, int len, String tmpStr);

        // 指定扇区块读取字符串
        public abstract String BinReadData(int blockNums, int len);

        // 检测卡片: 1 有卡, 0 无卡, -1 无读卡器
        public abstract int CheckCard();

        // 读卡器消息输出到控制台
        protected void ShowMsg(string msg)
        {
            Console.WriteLine(msg);
        }
    }
}
