// 替身 (stand-in) 的共用部分: 读卡器上的一张 MIFARE Classic 1K 卡。卡是环境变量 MIFARE_CARD
// 指定的 1024 字节文件 (64 块, 每块 16 字节)。设置了 MIFARE_CARD 表示读卡器已插上, 文件存在
// 表示卡放在读卡器上。每次调用都重新读取。
using System;
using System.IO;

namespace PriveZa
{
    static class MifareCard
    {
        public static bool Plugged
        {
            get { return !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("MIFARE_CARD")); }
        }

        public static bool Present
        {
            get { return Plugged && File.Exists(Environment.GetEnvironmentVariable("MIFARE_CARD")); }
        }

        // 块 0 的前 4 字节是卡号
        public static byte[] Serial()
        {
            byte[] serial = new byte[4];
            Array.Copy(Image(), serial, 4);
            return serial;
        }

        public static byte[] ReadBlock(int block)
        {
            byte[] data = new byte[16];
            Array.Copy(Image(), block * 16, data, 0, 16);
            return data;
        }

        // 写一块: 和真的读卡器一样取 data 的前 16 字节。真的读卡器会读过短数组后面的内存, 这里抛出异常
        public static void WriteBlock(int block, byte[] data)
        {
            // Block 0 is overwritten like any other block here, while a genuine card keeps its
            // manufacturer block read-only.
            byte[] image = Image();
            Array.Copy(data, 0, image, block * 16, 16);
            File.WriteAllBytes(Environment.GetEnvironmentVariable("MIFARE_CARD"), image);
        }

        private static byte[] Image()
        {
            byte[] image = new byte[1024];
            byte[] file = File.ReadAllBytes(Environment.GetEnvironmentVariable("MIFARE_CARD"));
            Array.Copy(file, image, Math.Min(file.Length, image.Length));
            return image;
        }
    }
}
