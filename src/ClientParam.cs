/*
 * Public string fields describing the client machine and operator, serialized to JSON by
 * ClientParam2Json.
 */
namespace PriveZa
{
    class ClientParam
    {
        //客户端MAC地址
        public string macAddress;

        //客户端IP地址
        public string ipAddress;

        //客户端操作员登录名
        public string loginUserName;

        //客户端计算机名
        public string computerName;

        //客户端版本号
        public string version;
    }
}
