using System.Windows.Forms;
using System.Net.Sockets;
namespace VellaLio.Client
{
    /// <summary>
    /// 网络报文定义
    /// </summary>
    public class NetDoc
    {
        /// <summary>
        /// 心跳帧
        /// </summary>
        public const string HEART = "01";


        /// <summary>
        /// 下发应用解决方案
        /// </summary>
        public const string SOLUTION_SETUP = "17";
    }
}
