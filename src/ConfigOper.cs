namespace PriveZa
{
    using System;
    using System.Xml;
    using System.Web.Profile;

    /// <summary>        
    /// 系统的配置信息        
    /// </summary>        
    partial class ConfigOper
    {
        //服务器地址
        public string serverAddr;

        //是否本地调试
        public bool localDebug;

        //客户短IE脚本错误提醒
        public bool jsErrorDisable;

        //本地IC卡设备型号
        // DEV_TYPE_NONE                 0x0            硬件驱动未成功安装或者设备未连接 
        // DEV_TYPE_IDR                  0x1            居民身份证设备
        // DEV_TYPE_SOCIALSECURITY       0x2            医疗证设备
        // DEV_TYPE_IC                   0x3            IC卡设备
        // DEV_TYPE_MAG                  0x4            磁卡设备
        // DEV_TYPE_IDAUTH               0x5            社保读卡设备
        public int icCardDevType;

        //模拟IE版本，某些情况下，IE9会变成怪异模式，必须得使用IE11才能更好的兼容HTML5
        public int ieVersion;

        //版本
        public string version;

        private string XmlFilePath;                 //配置文件路径

        private static ConfigOper _configOper;
        private DefaultProfile m_configInfo = null;
    }
}
