/*
 * Defines the parameterless void delegate types used to announce playback begin, end, pause and
 * stop.
 */
namespace VellaLio.Video.Avi
{
    public class VideoEvent
    {
        // 播放过程中暂停或者停止的委托
        public delegate void OnPlayPasued();
        public delegate void OnPlayStoped();

        // 播放开始或者播放结束的委托
        public delegate void OnPlayBegin();
        public delegate void OnPlayEnd();
        public VideoEvent()
        { }
    }
}
