/*
 * Reads and writes client settings kept in an XML file under profile/serverInfo. Instance lazily
 * makes one shared ConfigOper bound to config.xml. LoadConfigInfo calls ReadXML, which copies six
 * elements into fields and throws on any missing or unparsable one. WriteXML rewrites only
 * ieVersion, and CreateDefaultXml writes a bare skeleton file.
 */
using System;
using System.Xml;
using System.Web.Profile;

namespace PriveZa
{
    partial class ConfigOper
    {
        /// <summary>
        /// The instance is created on the first call only. The relative path config.xml is resolved
        /// against the process's current directory at load or save time.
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
        /// 加载配置文件信息到内存
        /// </summary>
        public void LoadConfigInfo()
        {
            // Any read or parse error is written to the console instead of propagating, so a
            // caller cannot tell from this method whether loading worked.
            try
            {
                //读取配置文件
                ReadXML();
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Fields are assigned in document order. A failure partway, say at a missing
        /// icCardDevType, leaves serverAddr, version and the two flags already updated while the
        /// rest keep their earlier values.
        /// </summary>
        public bool ReadXML()
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, DTDs or external entities referenced by the file are not
                // fetched.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(XmlFilePath);

                //读取ServerUrl
                XmlNode xmlNode = xmlDoc.SelectSingleNode("profile").SelectSingleNode("serverInfo");
                if (xmlNode == null)
                {
                    throw new Exception("XML配置文件信息异常");
                }
                XmlElement xmlElement = (XmlElement)xmlNode.SelectSingleNode("serverUrl");
                if (xmlElement == null)
                {
                    throw new Exception("XML配置文件信息异常");
                }
                this.serverAddr = xmlElement.InnerText;

                //读取版本号
                xmlElement = (XmlElement)xmlNode.SelectSingleNode("version");
                if (xmlElement == null)
                {
                    throw new Exception("XML配置文件信息异常");
                }
                this.version = xmlElement.InnerText;

                //读取是否本地调试
                xmlElement = (XmlElement)xmlNode.SelectSingleNode("localDebug");
                if (xmlElement == null)
                {
                    throw new Exception("XML配置文件信息异常");
                }
                // Boolean.Parse accepts true or false in any letter case and throws
                // FormatException on values such as 1 or yes.
                this.localDebug = Boolean.Parse(xmlElement.InnerText);

                //读取是否显示JS报错
                xmlElement = (XmlElement)xmlNode.SelectSingleNode("jsErrorDisable");
                if (xmlElement == null)
                {
                    throw new Exception("XML配置文件信息异常");
                }
                this.jsErrorDisable = Boolean.Parse(xmlElement.InnerText);

                //读取IC卡设备类型
                xmlElement = (XmlElement)xmlNode.SelectSingleNode("icCardDevType");
                if (xmlElement == null)
                {
                    throw new Exception("XML配置文件信息异常");
                }
                // Int32.Parse throws FormatException on non-numeric text and OverflowException
                // outside the Int32 range.
                this.icCardDevType = Int32.Parse(xmlElement.InnerText);

                //读取IE版本
                xmlElement = (XmlElement)xmlNode.SelectSingleNode("ieVersion");
                if (xmlElement == null)
                {
                    throw new Exception("XML配置文件信息异常");
                }
                this.ieVersion = Int32.Parse(xmlElement.InnerText);

                return true;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reloads the file, sets serverInfo/ieVersion to 100 and saves it back. Every other
        /// element keeps the value it was read with.
        /// </summary>
        public bool WriteXML()
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(XmlFilePath);

                XmlNode xmlNode = xmlDoc.SelectSingleNode("profile").SelectSingleNode("serverInfo");
                if (xmlNode == null)
                {
                    throw new Exception("XML配置文件信息异常");
                }
                XmlElement xmlElement = (XmlElement)xmlNode.SelectSingleNode("ieVersion");
                if (xmlElement == null)
                {
                    throw new Exception("XML配置文件信息异常");
                }
                xmlElement.InnerText = "100";
                xmlDoc.Save(XmlFilePath);

                return true;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /**
         * 创建默认XML文件
         */
        private void CreateDefaultXml()
        {
            try
            {
                //创建一个XML的实例
                XmlDocument doc = new XmlDocument();
                //创建一个Dom节点加入到该实例中
                XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "GB2312", null);
                // The declaration names GB2312, which Save uses as the file's encoding.
                doc.AppendChild(dec);
                //创建一个根节点（一级）
                XmlNode root = doc.CreateNode(XmlNodeType.Element, "profile", "");
                doc.AppendChild(root);
                //创建节点（二级）
                XmlNode serverInfo = doc.CreateNode(XmlNodeType.Element, "serverInfo", "");
                // The skeleton holds only profile and an empty serverInfo, so ReadXML on a freshly
                // created file throws at the serverUrl check.
                root.AppendChild(serverInfo);
                //保存创建好的XML文档
                doc.Save(XmlFilePath);
            }
            catch (System.Exception ex)
            {
                // Wraps the failure in a new exception that keeps only the original message text.
                throw new Exception("创建默认XML文件失败" + ex.Message);
            }
        }
    }
}
