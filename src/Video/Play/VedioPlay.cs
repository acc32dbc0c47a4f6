/*
 * A user control that shows either a still picture or an AVI video in the same area. Play chooses
 * by FileType: 2 hides panel1 and passes the file to the Win32Avi player, and 1 shows panel1 and
 * starts a background thread in which a draw object from TDrawFactory renders the picture into it.
 * The public DrawIng flag links the two paths. It is set before the thread starts, passed by
 * reference into the draw object, and checked by the paint handler so that repaints do not draw
 * over a picture still being drawn. Player events are relayed as this control's own events, and
 * each handler is called asynchronously.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using VellaLio.Video.Avi;
using VellaLio.Common;


namespace VellaLio.Video.Play
{
    /// <summary>
    /// 视频视图播放组件，支持JPG、BMP、PNG图片播放和AVI播放
    /// </summary>
    public class VedioPlay : System.Windows.Forms.UserControl
    {

        #region 自定义事件
        /// <summary>
        /// These events are raised only by forwarding the matching videoPlayer1 events. Picture
        /// drawing raises none of them.
        /// </summary>
        public event VideoEvent.OnPlayBegin PlayIsBegin;
        public event VideoEvent.OnPlayEnd PlayIsEnd;
        public event VideoEvent.OnPlayPasued PlayIsPasued;
        public event VideoEvent.OnPlayStoped PlayIsStoped;
        #endregion
        /// <summary>
        /// 定义无图片时的压缩边界参数
        /// </summary>
        int SleepTime = 1;

        /// <summary>
        /// 定义每压缩一次区域的宽度
        /// </summary>
        int OnceArea = 10;

        /// <summary>
        /// The arguments for DrawPic. Because this is a struct, Thread.Start boxes and copies it,
        /// so later changes to s1 do not reach a thread that is already running.
        /// </summary>
        private struct SowObj
        {
            public string PicName;
            public int DrawHeight;
            public int StopTime;
            public Panel P1;
        }
        public VedioPlay()
        {
            InitializeComponent();

            SetStyle(ControlStyles.ResizeRedraw
                | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer, true);
        }

        #region 定义属性
        /// <summary>
        /// 控制播放区域及时间帧
        /// </summary>
        public int Sleep_Time
        {
            set { this.SleepTime = value; }
            get { return this.SleepTime; }
        }

        /// <summary>
        /// 控制播放时区域
        /// </summary>
        public int Once_Area
        {
            set { this.OnceArea = value; }
            get { return this.OnceArea; }
        }

        #endregion

        /// <summary>
        /// 初始无文件目标对象
        /// </summary>
        SowObj s1 = new SowObj();
        #region 定制组件
        /// <summary>
        /// 定义类型
        /// </summary>
        /// <param name="FileName"></param>
        /// <returns></returns>
        public bool Play(string FileName, int FileType)
        {
            // The pause time and region width are read from the properties on each call, so a
            // change takes effect from the next Play.
            s1.PicName = FileName;
            s1.DrawHeight = this.Once_Area;
            s1.StopTime = this.Sleep_Time;
            s1.P1 = this.panel1;
            // The name and type are stored so panel1_Paint can redraw the picture after the
            // drawing thread has finished.
            TempPlayFileName = FileName;
            TempPlayFileType = FileType;
            // For video, the panel is cleared to black and hidden before playback starts. A false
            // result from PlayVideo returns false with panel1 still hidden and the player's
            // visibility unchanged.
            if (FileType == 2)
            {
                using (Graphics PanelGraphics = panel1.CreateGraphics())
                    PanelGraphics.Clear(Color.Black);
                panel1.Visible = false;
                if (videoPlayer1.PlayVideo(s1.PicName))
                {
                    videoPlayer1.Visible = true;
                    return true;
                }
                return false;
            }
            else if (FileType == 1)
            {
                try
                {
                    panel1.Visible = true;
                    videoPlayer1.Visible = false;
                    Thread thread = new Thread(new ParameterizedThreadStart(DrawPic));
                    // DrawIng is set before the thread starts, not inside it, so a paint, or a
                    // check from PlayVedioAndPic, that runs before the thread takes the lock
                    // already sees drawing in progress. A failure to create or start the thread
                    // returns false.
                    DrawIng = true;
                    thread.Start(s1);
                    return true;
                }
                catch
                {
                    return false;
                }
            }

            // Any FileType other than 1 or 2 does nothing and still reports success.
            return true;
        }

        /// <summary>
        /// 暂停视图
        /// </summary>
        /// <returns></returns>
        public bool Pause()
        {
            // Pause, Stop and PlayContinue act only on the video player, so a picture being drawn
            // is not affected. An exception becomes a false result, and Stop also shows its
            // message.
            try
            {
                videoPlayer1.PlayPasued();
            }
            catch
            {

                return false;
            }
            return true;
        }

        /// <summary>
        /// 停止视图
        /// </summary>
        /// <returns></returns>
        public bool Stop()
        {
            try
            {
                videoPlayer1.PlayStop();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 视频继续播放
        /// </summary>
        /// <returns></returns>
        public bool PlayContinue()
        {
            try
            {
                return videoPlayer1.PlayContinue();
            }
            catch
            {
                return false;
            }
        }

        #endregion

        /// <summary>
        /// 绘制图像界面
        /// </summary>
        /// <param name="obj"></param>
        private void DrawPic(object obj)
        {
            // Only one DrawPic thread draws at a time, because each holds the lock on this control
            // while drawing. The lock is released and DrawIng cleared even when drawing throws.
            Monitor.Enter(this);
            try
            {
                using (IA_areaDraw ia_AreaDraw = TDrawFactory.GetDrawObj())
                {
                    ia_AreaDraw.Init(((SowObj)obj).PicName, ((SowObj)obj).P1.Width, ((SowObj)obj).P1.Height, ((SowObj)obj).DrawHeight, ((SowObj)obj).StopTime, ((SowObj)obj).P1);
                    // DrawIng is passed by reference, so the draw object reads and can change this
                    // control's live field rather than a copy. The using block disposes the draw
                    // object when drawing returns.
                    ia_AreaDraw.DrawGraphics(ref DrawIng);
                }
            }
            catch
            {
                DrawIng = false;
            }
            finally
            {
                Monitor.Exit(this);
            }
            // A full garbage collection is forced after each drawing pass, after the lock has been
            // released.
            GC.Collect();
        }


        /// <summary>
        /// 绘制视图时是否正忙标志
        /// </summary>
        public bool DrawIng = false;

        /// <summary>
        /// 播放完成
        /// </summary>
        private void avi1_PlayIsEnd()
        {
            GC.Collect();
            try
            {

                if (this.PlayIsEnd != null)
                {

                    // BeginInvoke runs each handler on a thread-pool thread, so a handler that
                    // touches controls must marshal back to the UI thread.
                    foreach (VideoEvent.OnPlayEnd d in this.PlayIsEnd.GetInvocationList())
                        d.BeginInvoke(null, this);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 播放开始
        /// </summary>
        private void videoPlayer1_PlayIsBegin()
        {
            try
            {
                // Each subscriber is invoked separately because BeginInvoke is allowed only on a
                // delegate with a single target. This control is passed as the async state with no
                // callback, so the results and exceptions of handlers are never observed.
                if (this.PlayIsBegin != null)
                {
                    foreach (VideoEvent.OnPlayBegin d in this.PlayIsBegin.GetInvocationList())
                        d.BeginInvoke(null, this);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 暂停播放
        /// </summary>
        private void videoPlayer1_PlayIsPasued()
        {
            try
            {
                if (this.PlayIsPasued != null)
                {
                    foreach (VideoEvent.OnPlayPasued d in this.PlayIsPasued.GetInvocationList())
                        d.BeginInvoke(null, this);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 停止播放
        /// </summary>
        private void videoPlayer1_PlayIsStoped()
        {
            try
            {
                if (this.PlayIsStoped != null)
                {
                    foreach (VideoEvent.OnPlayStoped d in this.PlayIsStoped.GetInvocationList())
                        d.BeginInvoke(null, this);
                }
            }
            catch
            {
            }

        }


        /// <summary>
        /// 视图加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VedioPlay_Load(object sender, EventArgs e)
        {
            // Both children fill the control, overriding their designer positions. Play switches
            // which of them is visible.
            this.panel1.Dock = DockStyle.Fill;

            this.videoPlayer1.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// 初始化时的显示图像
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="PanelWidth"></param>
        /// <param name="PanelHeight"></param>
        /// <returns></returns>
        public Image InitImage(string FileName, int PanelWidth, int PanelHeight)
        {
            Image TempImg;
            Bitmap MyBitmap = null;
            try
            {
                MyBitmap = new Bitmap(FileName);

                // The larger of the two picture-to-panel ratios scales both sides, so the picture
                // fits inside the panel and keeps its aspect. An 800x600 picture in a 400x400
                // panel has ratios 2 and 1.5, so both sides are divided by 2, giving 400x300.
                float WidthRatio = (float)MyBitmap.Width / PanelWidth;
                float HeightRatio = (float)MyBitmap.Height / PanelHeight;

                int width = 0;
                int height = 0;

                if (WidthRatio - HeightRatio > 0.0f)
                {
                    width = Convert.ToInt32(MyBitmap.Width / WidthRatio);
                    height = Convert.ToInt32(MyBitmap.Height / WidthRatio);

                }
                else
                {
                    width = Convert.ToInt32(MyBitmap.Width / HeightRatio);
                    height = Convert.ToInt32(MyBitmap.Height / HeightRatio);
                }

                TempImg = new Bitmap(PanelWidth, PanelHeight);
                // The scaled picture is centred on a black canvas the size of the panel. In the
                // example it is drawn at (0, 50), leaving 50-pixel bars above and below.
                Rectangle rec = new Rectangle((TempImg.Width - width) / 2, (TempImg.Height - height) / 2, width, height);

                Graphics TempGraphics = Graphics.FromImage(TempImg);
                TempGraphics.Clear(Color.Black);
                TempGraphics.DrawImage(MyBitmap, rec);
                TempGraphics.Dispose();

                // As a side effect, the control resizes itself to the panel size. The caller owns
                // the returned bitmap and must dispose it.
                this.Width = TempImg.Width;
                this.Height = TempImg.Height;

                MyBitmap.Dispose();
                MyBitmap = null;

            }
            catch
            {
                // Any failure returns null, including an unreadable file or a zero panel size. The
                // loaded picture is released, so the file is not left locked.
                if (MyBitmap != null) MyBitmap.Dispose();
                return null;
            }
            return TempImg;
        }

        string TempPlayFileName = "";
        int TempPlayFileType = 0;


        /// <summary>
        /// 重绘图像显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // While a picture is still being drawn, repaints are skipped so they do not
                // overwrite it.
                if (DrawIng)
                    return;
                if (TempPlayFileType == 1)
                {
                    // Only pictures are redrawn here, and each paint reloads and rescales the file
                    // at panel1's size, including when this handler runs for the control's own
                    // Paint. A null result from InitImage throws on wb3.Width, the exception is
                    // swallowed, and the area stays unpainted.
                    Image wb3 = InitImage(TempPlayFileName, panel1.Width, panel1.Height);
                    Rectangle obj2 = new Rectangle(0, 0, wb3.Width, wb3.Height);
                    e.Graphics.DrawImage(wb3, obj2, obj2, GraphicsUnit.Pixel);
                    wb3.Dispose();
                }
            }
            catch
            {

            }


        }

        private void avi1_Load(object sender, EventArgs e)
        {

        }

        private void avi1_MouseDown(object sender, MouseEventArgs e)
        {
            this.OnMouseDown(e);
        }

        /// <summary>
        /// Mouse presses on the child panel are raised again as this control's MouseDown, so
        /// subscribers to VedioPlay receive them.
        /// </summary>
        private void panel1_MouseDown(object sender, MouseEventArgs e)
        {
            this.OnMouseDown(e);
        }

        private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            this.OnMouseDown(e);
        }

        private void videoPlayer1_PlayIsEnd()
        {
            // When a video ends, a collection is forced and PlayIsEnd subscribers are notified
            // asynchronously. PlayVedioAndPic clears its busy flag in response to this event.
            GC.Collect();
            try
            {

                if (this.PlayIsEnd != null)
                {

                    foreach (VideoEvent.OnPlayEnd d in this.PlayIsEnd.GetInvocationList())
                        d.BeginInvoke(null, this);
                }
            }
            catch
            {
            }
        }

        #region 组件设计器生成的代码

        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// The AVI player used for FileType 2. Its four events are wired in InitializeComponent to
        /// the relay methods above.
        /// </summary>
        private Win32Avi videoPlayer1;

        /// <summary>
        /// 定义在容器中的组件列表 
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container holds timer1, so disposing the control disposes that timer. panel1 and
            // videoPlayer1 are disposed as child controls by the base call.
            if (disposing && (components != null))
            {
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.videoPlayer1 = new Win32Avi();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ControlText;
            this.panel1.Location = new System.Drawing.Point(545, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(294, 296);
            this.panel1.TabIndex = 2;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            this.panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // videoPlayer1
            // 
            this.videoPlayer1.Location = new System.Drawing.Point(116, 206);
            this.videoPlayer1.Name = "videoPlayer1";
            this.videoPlayer1.Size = new System.Drawing.Size(390, 257);
            this.videoPlayer1.TabIndex = 0;
            this.videoPlayer1.PlayIsBegin += new VideoEvent.OnPlayBegin(this.videoPlayer1_PlayIsBegin);
            this.videoPlayer1.PlayIsEnd += new VideoEvent.OnPlayEnd(this.videoPlayer1_PlayIsEnd);
            this.videoPlayer1.PlayIsPasued += new VideoEvent.OnPlayPasued(this.videoPlayer1_PlayIsPasued);
            this.videoPlayer1.PlayIsStoped += new VideoEvent.OnPlayStoped(this.videoPlayer1_PlayIsStoped);
            // 
            // VedioPlay
            // 
            this.Controls.Add(this.videoPlayer1);
            this.Controls.Add(this.panel1);
            this.Name = "VedioPlay";
            this.Size = new System.Drawing.Size(839, 589);
            this.Load += new System.EventHandler(this.VedioPlay_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
