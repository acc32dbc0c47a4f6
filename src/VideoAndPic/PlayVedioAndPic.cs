/*
 * A user control that steps through a TFilePart play list and shows each entry through its child
 * VedioPlay, as a picture or as a video. Play reads the list's current TObjShowInfo, checks that
 * the file exists under FPath, and starts it through PlayFile. After that, timer1 decides when to
 * move on. BusyFlag carries state between these parts: a video keeps it set until VedioPlay's
 * PlayIsEnd clears it, while a picture leaves it clear and waits PicPasued_Time. On each tick,
 * timer1_Tick either waits while the control is busy or advances the list according to Play_Mode
 * and calls Play again. A picture requested while another is still being drawn is retried through
 * timerPLayLater.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using System.Diagnostics;
using System.Threading;
using VellaLio.FileConfOper;
using VellaLio.Video.Avi;
using VellaLio.Video.Play;

namespace VellaLio.VideoAndPic
{
    public class PlayVedioAndPic : UserControl
    {

        /// <summary>
        /// The signature of EssOnFileIsNull, which receives the directory and the file name that
        /// Play did not find.
        /// </summary>
        public delegate void DlgFileIsThere(string FilePath, string FileName);


        #region 播放状态变量
        /// <summary>
        /// 播放模式，默认为单视频循环
        /// </summary>
        private PlayMode Mode = PlayMode.Single;

        /// <summary>
        /// 正忙标志，默认不忙
        /// </summary>
        private bool BusyFlag = false;
        /// <summary>
        /// 文件所在路径
        /// </summary>
        private string FilePath = "";
        /// <summary>
        /// 视图暂停时间，视频时指视频帧时隙，图片显示时指静止时间
        /// </summary>
        private int PasuedTime = 5000;

        /// <summary>
        /// 播放类型1为图像，2为视频
        /// </summary>
        private short PlayType = 0;

        /// <summary>
        /// 转移标志
        /// </summary>
        private bool NextFlag = false;

        #endregion

        #region 属性变量
        /// <summary>
        /// 延后播放的文件名
        /// </summary>
        public string LaterPlayFileName = "";

        /// <summary>
        /// 播放类型
        /// </summary>
        public int LaterPlayFileType = 1;

        /// <summary>
        /// 播放方式
        /// </summary>
        public PlayMode Play_Mode//播放类型
        {
            set { this.Mode = value; }
            get { return this.Mode; }
        }
        /// <summary>
        /// 标识播放单元状态
        /// </summary>
        public bool Runstate
        {
            set { this.BusyFlag = value; }
            get { return this.BusyFlag; }
        }
        /// <summary>
        /// 是否正处于播放中
        /// </summary>
        public bool IsPlay
        {
            // True while a video is running or a tick is scheduled, so a picture waiting out its
            // pause time still counts as playing.
            get { return (this.BusyFlag || this.timer1.Enabled); }
        }

        /// <summary>
        /// 播放列表
        /// </summary>
        private TFilePart PlayList;

        /// <summary>
        /// The list must be set before Play is called. Play, PlayFile and the timer handlers read
        /// its current item without a null check, and timer1_Tick also moves its position.
        /// </summary>
        public TFilePart PlayFile_List
        {
            set { this.PlayList = value; }
            get { return this.PlayList; }
        }

        /// <summary>
        /// 允许图像播放停止时间
        /// </summary>
        public int Sleep_Time
        {
            // Sleep_Time and Once_Area store nothing in this class. They read and write the child
            // VedioPlay, which copies the values into each picture drawing.
            set { this.vedioPlay1.Sleep_Time = value; }
            get { return this.vedioPlay1.Sleep_Time; }
        }

        /// <summary>
        /// 允许图像显示宽度
        /// </summary>
        public int Once_Area
        {
            set { this.vedioPlay1.Once_Area = value; }
            get { return this.vedioPlay1.Once_Area; }
        }

        /// <summary>
        /// 图像拉伸显示
        /// </summary>
        public bool Stretch
        {
            set { }
            get { return false; }
        }



        /// <summary>
        /// 视图文件路径
        /// </summary>
        [CategoryAttribute("Behavior")]
        [BrowsableAttribute(true)]
        [DescriptionAttribute("文件列表目录")]
        [EditorAttribute(typeof(System.Windows.Forms.Design.FolderNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string FPath
        {
            set { this.FilePath = value; }
            get { return this.FilePath; }
        }

        /// <summary>
        /// 视频或图像暂停时间
        /// </summary>
        public int PicPasued_Time
        {
            set { this.PasuedTime = value; }
            get { return this.PasuedTime; }
        }

        #endregion

        #region 播放文件正常的时候
        /// <summary>
        /// 播放完成状态
        /// </summary>
        public event DlgFileIsThere EssOnFileIsNull;
        #endregion
        public PlayVedioAndPic()
        {
            InitializeComponent();
        }

        #region 定制组件以处于视图区
        /// <summary>
        /// 按需求播放
        /// </summary>
        public void Play()
        {

            SowObj ss = new SowObj();
            ss.PicName = ((TObjShowInfo)PlayList.GetCurrentObj()).SPicOrVideoFile_Name;
            ss.DrawHeight = this.Once_Area;
            ss.StopTime = this.Sleep_Time;
            // BusyFlag is set and timer1 stopped while the next item starts, so no tick can
            // advance the list during the start.
            this.BusyFlag = true;
            this.timer1.Enabled = false;
            // The name is joined to FilePath with Path.Combine, so FPath may end with its directory
            // separator or not.
            if (!File.Exists(Path.Combine(this.FilePath, ss.PicName)))
            {
                try
                {
                    // Each handler runs asynchronously on a thread-pool thread. With no subscriber
                    // the call throws and the exception is swallowed. StopAll then leaves timer1
                    // off, so playback halts at the missing file.
                    foreach (DlgFileIsThere d in this.EssOnFileIsNull.GetInvocationList())
                        d.BeginInvoke(this.FilePath, ss.PicName, null, this);
                }
                catch
                {

                }
                StopAll();
            }

            else
            {
                //视频播放模式
                if (((TObjShowInfo)PlayList.GetCurrentObj()).ShowType == 2)//视频文件
                {
                    // PlayFile clears BusyFlag through StopAll, so it is set again here on
                    // success. timer1 then checks every 500 ms until the end-of-video event clears
                    // the flag. A failed start leaves timer1 off, so playback stops at this item.
                    if (!this.PlayFile(ss.PicName, ((TObjShowInfo)PlayList.GetCurrentObj()).ShowType))
                    {
                        this.BusyFlag = false;
                    }
                    else
                    {
                        this.BusyFlag = true;
                        this.timer1.Interval = 500;
                        this.timer1.Enabled = true;
                    }
                }
                else if (((TObjShowInfo)PlayList.GetCurrentObj()).ShowType == 1)//图像文件
                {
                    try
                    {

                        // For a picture, BusyFlag stays clear after PlayFile, so the first tick
                        // advances the list PicPasued_Time milliseconds later (5000 by default).
                        // The result of PlayFile is not checked.
                        this.PlayFile(ss.PicName, ((TObjShowInfo)PlayList.GetCurrentObj()).ShowType);
                        this.timer1.Interval = this.PicPasued_Time;
                        this.timer1.Enabled = true;
                    }
                    catch
                    {
                    }
                }
            }

        }
        #endregion

        #region 定制组件属性页
        /// <summary>
        /// 调用类型
        /// </summary>
        /// <param name="FileName">播放文件名</param>
        /// <param name="FileType">播放类型</param>
        public bool PlayFile(string FileName, int FileType)
        {
            try
            {
                // Any running video is stopped first, and timer1 is left as it is.
                this.StopAll();

                try
                {
                    // The position text is padded to the width of the count, so current index 4 in
                    // a list of 12 becomes "05/12". With no OnMsg subscriber the call throws and
                    // the exception is ignored.
                    OnMsg((this.PlayFile_List.GetCurrentIndex() + 1).ToString().PadLeft(PlayFile_List.FileListCount.ToString().Length, '0') + "/" + PlayFile_List.FileListCount.ToString());
                }
                catch
                {

                }

                bool PlayFlag = true;
                // A picture requested while the previous picture is still being drawn is not
                // started. The request is recorded, timerPLayLater retries it, and true is
                // returned. Videos, and pictures requested while nothing is being drawn, start at
                // once.
                if (!vedioPlay1.DrawIng || ((TObjShowInfo)PlayList.GetCurrentObj()).ShowType != 1)
                {
                    PlayFlag = this.vedioPlay1.Play(Path.Combine(this.FilePath, FileName), FileType);
                }
                else
                {
                    this.NextFlag = true;
                    // The retry in timerPLayLater_Tick runs Play again for the list's current item
                    // instead of reading these fields.
                    this.LaterPlayFileName = FileName;
                    this.LaterPlayFileType = FileType;
                    this.timerPLayLater.Enabled = true;
                }
                return PlayFlag;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// 暂停播放
        /// </summary>
        public bool Pause()
        {
            // Pause and Stop also turn timer1 off, so the list does not advance until Play or
            // PlayContinue starts it again.
            this.timer1.Enabled = false;
            this.BusyFlag = false;
            return vedioPlay1.Pause();
        }

        /// <summary>
        /// 停止播放
        /// </summary>
        public bool Stop()
        {
            this.timer1.Enabled = false;
            this.BusyFlag = false;
            return vedioPlay1.Stop();
        }

        /// <summary>
        /// 停止播放
        /// </summary>
        public bool StopAll()
        {
            // StopAll leaves timer1 untouched. PlayFile calls it to stop the previous video before
            // starting a new file.
            this.BusyFlag = false;
            return vedioPlay1.Stop();
        }
        /// <summary>
        /// 继续播放
        /// </summary>
        public bool PlayContinue()
        {
            // If the video cannot resume, the flag is cleared and timer1 restarted at its current
            // interval, so the next tick moves on. On success, timer1 polls every 500 ms as during
            // normal video playback. The method always returns true.
            if (!vedioPlay1.PlayContinue())
            {
                this.BusyFlag = false;
                this.timer1.Enabled = true;
            }
            else
            {
                this.BusyFlag = true;
                this.timer1.Interval = 500;
                this.timer1.Enabled = true;
            }
            return true;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer stops itself first so that another tick cannot enter a slow Play. Each
            // branch below either restarts it or ends playback.
            this.timer1.Enabled = false;
            if (!this.BusyFlag)
            {
                switch (this.Play_Mode)
                {
                    // In order mode, reaching the end of the list ends playback with the timer
                    // off. This depends on GetObjNext moving the current position, because Play
                    // reads GetCurrentObj.
                    case PlayMode.order:
                        //假设播放完成，直接退出
                        if (this.PlayFile_List.GetObjNext() == null)
                            return;
                        break;
                    // Loop mode wraps to the first item when GetObjNext reports the end of the
                    // list.
                    case PlayMode.Loop:
                        //假设播放完成
                        if (this.PlayFile_List.GetObjNext() == null)
                        {
                            PlayFile_List.GoFirst();
                        }
                        break;
                    case PlayMode.Random:
                        if (this.PlayFile_List.GetObjNext() == null)
                            return;
                        break;
                    // Single mode never advances, so playback stops once the current file has
                    // finished.
                    case PlayMode.Single: return;
                }
                this.Play();
            }
            else
            {
                // Still busy, which means a video is playing, so the check repeats after the
                // current interval.
                this.timer1.Enabled = true;
            }

        }


        /// <summary>
        /// 播放事件
        /// </summary>
        private void vedioPlay1_PlayIsEnd()
        {

            Debug.WriteLine("====Trigger Play END EVENT====");
            // Clearing the flag is what lets the next timer1 tick advance the list. VedioPlay
            // raises this event with BeginInvoke, so this handler runs on a thread-pool thread,
            // not the UI thread.
            this.BusyFlag = false;
            Debug.WriteLine("====Trigger Play END EVENT====The Value:" + this.BusyFlag);
        }
        #endregion
        public event OnMSg_PicNum OnMsg;

        private void vedioPlay1_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // Draws the caller-set PaintImg at its own size from the top-left corner of the
                // child control. If PaintImg is null the exception is swallowed and nothing is
                // drawn.
                Rectangle obj = new Rectangle(0, 0, this.PaintImg.Width, this.PaintImg.Height);
                e.Graphics.DrawImage(this.PaintImg, obj, obj, GraphicsUnit.Pixel);
            }
            catch
            {

            }
        }
        public Image PaintImg;

        private void timerPLayLater_Tick(object sender, EventArgs e)
        {
            this.timerPLayLater.Enabled = false;
            // Waits for the drawing thread to finish while still pumping window messages, so other
            // timer and input handlers can run during this loop.
            while (this.vedioPlay1.DrawIng)
            {
                Application.DoEvents();
            }
            if (!this.vedioPlay1.DrawIng)
            {
                if (NextFlag)
                {
                    // NextFlag is cleared before Play so the deferred request runs only once. If
                    // the current item is no longer a picture, the request is dropped.
                    NextFlag = false;
                    this.timerPLayLater.Enabled = false;
                    if (((TObjShowInfo)PlayList.GetCurrentObj()).ShowType == 1)
                        this.Play();
                }
            }
        }

        private void vedioPlay1_MouseClick(object sender, MouseEventArgs e)
        {



        }

        private void vedioPlay1_Click(object sender, EventArgs e)
        {

        }

        private void vedioPlay1_MouseDown(object sender, MouseEventArgs e)
        {
            // Presses on the child control are raised again as this control's own MouseDown.
            this.OnMouseDown(e);
        }
        /// <summary>
        /// Only PicName is read in this class.
        /// </summary>
        private struct SowObj
        {
            public string PicName;
            public int DrawHeight;
            public int StopTime;
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// timer1 drives advancing through the list, and Play and PlayContinue set its Interval
        /// before enabling it. timerPLayLater ticks every 10 ms to retry a deferred picture.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer timerPLayLater;
        public VedioPlay vedioPlay1;

        /// <summary>
        /// 定义在容器中的组件列表 
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The container owns both timers, so disposing the control disposes them.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timerPLayLater = new System.Windows.Forms.Timer(this.components);
            this.vedioPlay1 = new VedioPlay();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // timerPLayLater
            // 
            this.timerPLayLater.Interval = 10;
            this.timerPLayLater.Tick += new System.EventHandler(this.timerPLayLater_Tick);
            // 
            // vedioPlay1
            // 
            this.vedioPlay1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vedioPlay1.Location = new System.Drawing.Point(0, 0);
            this.vedioPlay1.Name = "vedioPlay1";
            this.vedioPlay1.Once_Area = 10;
            this.vedioPlay1.Size = new System.Drawing.Size(870, 478);
            this.vedioPlay1.Sleep_Time = 1;
            this.vedioPlay1.TabIndex = 0;
            this.vedioPlay1.Paint += new System.Windows.Forms.PaintEventHandler(this.vedioPlay1_Paint);
            this.vedioPlay1.Click += new System.EventHandler(this.vedioPlay1_Click);
            this.vedioPlay1.PlayIsEnd += new VideoEvent.OnPlayEnd(this.vedioPlay1_PlayIsEnd);
            this.vedioPlay1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.vedioPlay1_MouseDown);
            // 
            // PlayVedioAndPic
            // 
            this.Controls.Add(this.vedioPlay1);
            this.Name = "PlayVedioAndPic";
            this.Size = new System.Drawing.Size(870, 478);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
