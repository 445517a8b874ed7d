namespace PriveZa
{
    /// <summary>
    /// 网页调用转发给主窗口的自定义消息 (WM_USER 区间, 3024 为来电盒使用)
    /// </summary>
    enum SDKMSG
    {
        PrintMsg = 0x0400 + 101,     //打印
        ReadCardMsg = 0x0400 + 102,  //读卡
        UpCardMsg = 0x0400 + 103     //写卡
    }
}
