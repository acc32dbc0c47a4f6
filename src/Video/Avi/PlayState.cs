/*
 * Names the three states a video playback can be in.
 */
namespace VellaLio.Video.Avi
{
    /// <summary>
    /// 视频播放状态：停止、播放中、暂停
    /// </summary>
    public enum PlayState
    {
        Stoped,
        Runing,
        Pasue
    }
}
