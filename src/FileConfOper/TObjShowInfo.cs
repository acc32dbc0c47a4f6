using System;

namespace VellaLio.FileConfOper
{
    /// <summary>
    /// 播放列表中的一项：显示类型和图片或视频文件名
    /// </summary>
    [Serializable]
    public class TObjShowInfo
    {
        /// <summary>
        /// 显示类型，1为图像，2为视频
        /// </summary>
        public int ShowType = 1;

        /// <summary>
        /// 图片或视频文件名
        /// </summary>
        public string SPicOrVideoFile_Name = "";

        public TObjShowInfo()
        {
        }
    }
}
