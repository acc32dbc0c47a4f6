namespace VellaLio.VideoAndPic
{
    /// <summary>
    /// 播放方式：单个、顺序、循环、随机
    /// </summary>
    public enum PlayMode
    {
        Single,
        order,
        Loop,
        Random
    }

    /// <summary>
    /// 播放位置消息，如 "03/12"
    /// </summary>
    public delegate void OnMSg_PicNum(string Msg);
}
