/*
 * Holds the user-facing message texts for connection and send failures.
 */
namespace VellaLio.Client
{
    public class ClientException
    {
        public   const string ERROR_101 = "连接远程服务器失败";
        public   const string ERROR_102 = "发送数据失败";
    }
}
