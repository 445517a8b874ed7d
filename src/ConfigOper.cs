namespace PriveZa
{
    using System;
    using System.Xml;
    using System.Web.Profile;

    /// <summary>        
    /// 系统的配置信息        
    /// </summary>        
    class ConfigOper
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

        /// <summary>
        /// The first call creates the shared instance and sets its path; later calls return that
        /// same object. The path is relative, so it resolves against the current working directory.
        /// </summary>
        public static ConfigOper Instance()
        {
            if (_configOper == null)
            {
                _configOper = new ConfigOper();
                _configOper.XmlFilePath = "config.xml";
            }
            return _configOper;
        }

        /// <summary>
        /// Any failure while reading is only written to the console. Fields keep the values they
        /// already had: null, false or 0 on a first load.
        /// </summary>
        public void LoadConfigInfo()
        {
            try
            {
                ReadXML();
            }
            catch(Exception ex)
            {
                System.Console.WriteLine(ex.Message.ToString());
            }
        }

        /// <summary>
        /// 将配置文件中的节点读取到属性中
        /// </summary>
        /// <returns></returns>
        public bool ReadXML()
        {
            try
            {
                XmlDocument xDoc = new XmlDocument();
                // With no resolver, loading fetches no external DTDs or entities.
                xDoc.XmlResolver = null;
                xDoc.Load(XmlFilePath);
                // If the profile root is missing, the chained call throws NullReferenceException
                // rather than the message below.
                XmlNode xNode = xDoc.SelectSingleNode("profile").SelectSingleNode("serverInfo");
                if (xNode == null)
                    throw new Exception("XML配置文件信息异常");

                // All six serverInfo children are required. The first missing one aborts the read,
                // and fields assigned before it stay assigned.
                XmlElement xElement = (XmlElement)xNode.SelectSingleNode("serverUrl");
                if (xElement == null)
                    throw new Exception("XML配置文件信息异常");
                else
                    serverAddr = xElement.InnerText;

                XmlElement verElement = (XmlElement)xNode.SelectSingleNode("version");
                if (verElement == null)
                    throw new Exception("XML配置文件信息异常");
                else
                    version = verElement.InnerText;

                XmlElement debugElement = (XmlElement)xNode.SelectSingleNode("localDebug");
                if (debugElement == null)
                    throw new Exception("XML配置文件信息异常");
                else
                    localDebug = Boolean.Parse(debugElement.InnerText);

                XmlElement jsDisableElement = (XmlElement)xNode.SelectSingleNode("jsErrorDisable");
                if (jsDisableElement == null)
                    throw new Exception("XML配置文件信息异常");
                else
                    jsErrorDisable = Boolean.Parse(jsDisableElement.InnerText);

                XmlElement icCardDevTypeElement = (XmlElement)xNode.SelectSingleNode("icCardDevType");
                if (icCardDevTypeElement == null)
                    throw new Exception("XML配置文件信息异常");
                else
                    icCardDevType = Int32.Parse(icCardDevTypeElement.InnerText);

                XmlElement ieVersionElement = (XmlElement)xNode.SelectSingleNode("ieVersion");
                if (ieVersionElement == null)
                    throw new Exception("XML配置文件信息异常");
                else
                    ieVersion = Int32.Parse(ieVersionElement.InnerText);

                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Only the ieVersion element in the file is rewritten; the in-memory fields stay
        /// unchanged. The file must already exist and contain profile/serverInfo.
        /// </summary>
        public bool WriteXML()
        {
            try
            {
                XmlDocument xDoc = new XmlDocument();
                xDoc.XmlResolver = null;
                xDoc.Load(XmlFilePath);
                XmlNode xNode = xDoc.SelectSingleNode("profile").SelectSingleNode("serverInfo");
                if (xNode == null)
                    throw new Exception("XML配置文件信息异常");
                
                XmlElement ieVersionElement = (XmlElement)xNode.SelectSingleNode("ieVersion");
                if (ieVersionElement == null)
                    throw new Exception("XML配置文件信息异常");
                ieVersionElement.InnerText = "100"; //没有入侵注册表之前的IE控制设置好后要写回原值
                xDoc.Save(XmlFilePath);
                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 创建默认xml配置文件
        /// </summary>
        private void CreateDefaultXml()
        {
            // This writes only an empty profile/serverInfo skeleton, overwriting any existing
            // file. ReadXML on that file stops at the missing serverUrl.
            try
            {
                XmlDocument xc = new XmlDocument();
                XmlDeclaration declaration = xc.CreateXmlDeclaration("1.0", "GB2312", null);
                xc.AppendChild(declaration);
                XmlNode root = xc.CreateNode(XmlNodeType.Element, "profile", "");
                xc.AppendChild(root);
                XmlNode node = xc.CreateNode(XmlNodeType.Element, "serverInfo", "");
                root.AppendChild(node);
                xc.Save(XmlFilePath);
            }
            catch (Exception ex)
            {
                // The inner exception survives only as text appended to the message.
                throw new Exception("创建默认XML文件失败" + ex.Message);
            }
        }
    }
}
