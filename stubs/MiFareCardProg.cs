// 替身 (stand-in): 读卡器厂家示例程序中的 MiFareCardProg 窗体类; 主窗口只创建它。
namespace MiFare_Programming
{
    public class MiFareCardProg
    {
    }
}
