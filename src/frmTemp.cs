/*
 * Borderless, maximised host form holding a picture and video player, with a tool panel at the
 * bottom and a title panel at the top. On load it centres the wait panel and starts timer_Load;
 * that timer's first tick switches itself off, runs Instance and EssOnLoad, then hides the wait
 * panel. When TimerAutoBack is on, a second timer compares Windows idle time against TimeOut,
 * hides both panels and raises NotifyUnActivity while the user is idle, and shows the panels again
 * after new input. Player messages are passed to the top-left label through Invoke. Closing stops
 * the player and pumps messages until it reports it has stopped.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;

namespace VellaLio
{
    public class frmTemp : Form
    {
        #region 委托
        /// <summary>
        /// 消息显示，在右上角
        /// </summary>
        /// <param name="Msg"></param>
        public delegate void DlgRightShowMsg(string Msg, int Times);
        /// <summary>
        /// Matches SetTimer.
        /// </summary>
        public delegate void DlgSetTimer(bool value);
        /// <summary>
        /// Matches ShowMsg1; used to marshal player messages onto the UI thread.
        /// </summary>
        public delegate void DlgShowMsg(string msg);
        #endregion

        
        #region 通信协议事件
        /// <summary>
        /// Sending goes through this event; if several handlers are attached, TcpSendData gets only
        /// the last one's return value.
        /// </summary>
        public event DlgTcpSend ObjTcpSend;
        public delegate bool DlgTcpSend(byte[] data);
        #endregion

        #region 事件

        /// <summary>
        /// Raised on every idle-check tick that finds the user idle longer than TimeOut.
        /// </summary>
        public event Action NotifyUnActivity;
        #endregion

        /// <summary>
        /// 是否启用鼠标键盘监听计时器
        /// </summary>
        [Description("是否返回播放状态")]
        public bool TimerAutoBack
        {
            // The timer interval is never set, so the WinForms default of 100 ms applies and idle
            // is checked ten times a second.
            get { return timer_ListenMouseKeyboard.Enabled; }
            set { timer_ListenMouseKeyboard.Enabled = value; }
        }


        /// <summary>
        /// 没有操作时超时时间
        /// </summary>
        [Description("系统多久未操作自动返回单位毫秒")]
        public int TimeOut
        {
            get { return timeout; }
            // Zero or negative values are ignored; with the starting value of 0, any idle time
            // above 0 ms counts as idle.
            set { if (value > 0)timeout = value; }
        }

        private IContainer components = null;
        private bool ContinueFlag = true;
        private bool AutoBack = false;

        #region 定义控件
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Timer timer_TipMsg;
        public VellaLio.VideoAndPic.PlayVedioAndPic PlayVediaoAndPic1;
        public System.Windows.Forms.Panel PannelTools;
        protected System.Windows.Forms.Panel PannelTop;
        public WaitFrm waitFrm1;
        private System.Windows.Forms.Timer timer_Load;
        private System.Windows.Forms.Timer timer_ListenMouseKeyboard;
        protected System.Windows.Forms.Label label_LeftPageNo;
        #endregion

        /// <summary>
        /// 设置计时器是否运作
        /// </summary>
        /// <param name="value"></param>
        public void SetTimer(bool value)
        {
            // Turning it on again makes the next tick rerun Instance and EssOnLoad.
            timer_Load.Enabled = value;
        }
        #region 构造函数
        public frmTemp()
        {

            InitializeComponent();
            //用户绘制
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.Selectable, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.UserPaint, true);

        }
        #endregion

        #region 释放资源
        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components owns the three timers built with it, so they are disposed here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }         
        #endregion

        #region 窗体设计器生成的代码
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.timer_TipMsg = new System.Windows.Forms.Timer(this.components);
            this.timer_Load = new System.Windows.Forms.Timer(this.components);
            this.PannelTools = new System.Windows.Forms.Panel();
            this.PannelTop = new System.Windows.Forms.Panel();
            this.label_LeftPageNo = new System.Windows.Forms.Label();
            this.timer_ListenMouseKeyboard = new System.Windows.Forms.Timer(this.components);
            this.waitFrm1 = new WaitFrm();
            this.PlayVediaoAndPic1 = new VellaLio.VideoAndPic.PlayVedioAndPic();
            this.PannelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // timer_TipMsg
            // 
            this.timer_TipMsg.Tick += new System.EventHandler(this.timer_TipMsg_Tick);
            // 
            // timer_Load
            // 
            this.timer_Load.Tick += new System.EventHandler(this.timer_Load_Tick);
            // 
            // PannelTools
            // 
            this.PannelTools.BackColor = System.Drawing.Color.FromArgb(233, 233, 233);
            this.PannelTools.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PannelTools.Location = new System.Drawing.Point(0, 553);
            this.PannelTools.Name = "PannelTools";
            this.PannelTools.Size = new System.Drawing.Size(812, 51);
            this.PannelTools.TabIndex = 28;
            // 
            // PannelTop
            // 
            this.PannelTop.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.PannelTop.BackgroundImage = global::VellaLio.Properties.Resources.ttop;
            this.PannelTop.Controls.Add(this.label_LeftPageNo);
            this.PannelTop.Location = new System.Drawing.Point(0, 0);
            this.PannelTop.Name = "PannelTop";
            this.PannelTop.Size = new System.Drawing.Size(812, 50);
            this.PannelTop.TabIndex = 30;
            // 
            // label_LeftPageNo
            // 
            this.label_LeftPageNo.AutoSize = true;
            this.label_LeftPageNo.BackColor = System.Drawing.Color.Transparent;
            this.label_LeftPageNo.Font = new System.Drawing.Font("微软雅黑", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_LeftPageNo.ForeColor = System.Drawing.Color.White;
            this.label_LeftPageNo.Location = new System.Drawing.Point(33, 17);
            this.label_LeftPageNo.Name = "label_LeftPageNo";
            this.label_LeftPageNo.Size = new System.Drawing.Size(0, 28);
            this.label_LeftPageNo.TabIndex = 5;
            this.label_LeftPageNo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // timer_ListenMouseKeyboard
            // 
            this.timer_ListenMouseKeyboard.Tick += new System.EventHandler(this.timer_ListenMouseAndKeyboard);
            // 
            // waitFrm1
            // 
            this.waitFrm1.BackColor = System.Drawing.SystemColors.ControlText;
            this.waitFrm1.Location = new System.Drawing.Point(388, 208);
            this.waitFrm1.Name = "waitFrm1";
            this.waitFrm1.Size = new System.Drawing.Size(272, 68);
            this.waitFrm1.TabIndex = 29;
            // 
            // PlayVediaoAndPic1
            // 
            this.PlayVediaoAndPic1.BackColor = System.Drawing.SystemColors.ControlText;
            this.PlayVediaoAndPic1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PlayVediaoAndPic1.ForeColor = System.Drawing.SystemColors.MenuText;
            this.PlayVediaoAndPic1.FPath = "D:\\temp\\Pellanix\\20100324\\";
            this.PlayVediaoAndPic1.Location = new System.Drawing.Point(0, 0);
            this.PlayVediaoAndPic1.Name = "PlayVediaoAndPic1";
            this.PlayVediaoAndPic1.Once_Area = 10;
            this.PlayVediaoAndPic1.PicPasued_Time = 5000;
            this.PlayVediaoAndPic1.Play_Mode = VellaLio.VideoAndPic.PlayMode.Single;
            this.PlayVediaoAndPic1.PlayFile_List = null;
            this.PlayVediaoAndPic1.Runstate = false;
            this.PlayVediaoAndPic1.Size = new System.Drawing.Size(812, 604);
            this.PlayVediaoAndPic1.Sleep_Time = 10;
            this.PlayVediaoAndPic1.Stretch = false;
            this.PlayVediaoAndPic1.TabIndex = 10;
            this.PlayVediaoAndPic1.OnMsg += new VellaLio.VideoAndPic.OnMSg_PicNum(this.PlayVediaoAndPic1_OnMsg);
            this.PlayVediaoAndPic1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PlayVediaoAndPic1_MouseDown);
            // 
            // frmTemp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(812, 604);
            this.Controls.Add(this.PannelTop);
            this.Controls.Add(this.waitFrm1);
            this.Controls.Add(this.PannelTools);
            this.Controls.Add(this.PlayVediaoAndPic1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmTemp";
            this.Text = "主窗体";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frmTemp_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmTemp_FormClosing);
            this.PannelTop.ResumeLayout(false);
            this.PannelTop.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        #region 窗体载入事件
        private void frmTemp_Load(object sender, EventArgs e)
        {
            // Centred horizontally and placed one third down; on a 1920x1080 form a 272x68 panel
            // goes to left 824, top 337 (integer division).
            waitFrm1.Left = (this.Width - waitFrm1.Width) / 2;
            waitFrm1.Top = (this.Height - waitFrm1.Height) / 3;

            // Setup is deferred to the first tick so the form is shown with the wait panel before
            // Instance runs.
            timer_Load.Enabled = true;
        }
        #endregion

        #region 显示左上角标号
        //显示左上角的信息
        protected void ShowMsg1(string Msg)
        {
            label_LeftPageNo.Text = Msg;
        }

        #endregion

        #region PlayVediaoAndPic1控件的事件
        private void PlayVediaoAndPic1_OnMsg(string msg)
        {
            try
            {
                // Invoke blocks the calling thread until ShowMsg1 has run on the UI thread; any
                // exception, such as on a closing form, is swallowed.
                this.Invoke(new DlgShowMsg(ShowMsg1), new object[] { msg });
            }
            catch { }
        }
        #endregion

        #region 左上角标签tip标签
        /// <summary>
        /// 显示消息
        /// </summary>
        /// <param name="msg"></param>
        protected void AddTipMsg(string msg, int Times)
        {
            try
            {
                // Only a positive Times starts timer_TipMsg, with that interval; its first tick
                // stops it again.
                if (Times > 0)
                {
                    timer_TipMsg.Interval = Times;
                    timer_TipMsg.Enabled = true;
                }
            }
            catch(Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
        }

        private void timer_TipMsg_Tick(object sender, EventArgs e)
        {
            timer_TipMsg.Enabled = false;
        }

        /// <summary>
        /// 右上角显示
        /// </summary>
        /// <param name="msg"></param>
        private void RShowMsg(string msg ,int Times)
        {
            try
            {
                // Marshals onto the UI thread; failures are written to the log instead of being
                // shown.
                this.Invoke(new DlgRightShowMsg(AddTipMsg), new object[] { msg, Times });
            }
            catch (Exception ee)
            {
                TSysLog.LogAdd(ee.Message);
            }
        }

        #region 对外调用的显示消息接口
        public void ShowRightTopMsg(string Msg, int times)
        {
            RShowMsg(Msg, times);
        }

        #endregion

        #endregion

        #region 初始化系统
        protected virtual void Instance()
        {
            #region 初始化显示窗体
            // With Times 0, timer_TipMsg is left as it is.
            AddTipMsg("", 0);

            this.SetStyle(ControlStyles.UserPaint
                         | ControlStyles.AllPaintingInWmPaint
                         | ControlStyles.DoubleBuffer, true);
            // Applies the styles just set to the existing window handle.
            this.UpdateStyles();

            #endregion            
        }

        #endregion

        #region 通过委托实现数据传输 ,代理类
        /// <summary>
        /// 通过通信协议进行数据的发送
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        protected bool TcpSendData(byte[] data)
        {
            bool flag = false;
            // Without a handler, the result is false and a tip is posted with no timer.
            if(ObjTcpSend!=null)
            {
                flag = ObjTcpSend(data);
            }
            else
            {
                AddTipMsg("没有加载tcp发送委托函数", 0);
            }
            return flag;
        }

        private void TcpResult(bool Resultflag)
        {
            // Only a failed result starts the tip timer, for 5000 ms.
            if(!Resultflag)AddTipMsg("tcp链接断开，请稍候再试！",5000);
        }
        #endregion

        #region 关闭程序事件
        private void frmTemp_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                PlayVediaoAndPic1.Play_Mode = VellaLio.VideoAndPic.PlayMode.Single;
                PlayVediaoAndPic1.StopAll();

                // Stays on the UI thread and pumps messages with DoEvents while Runstate is true;
                // closing continues only once it turns false, or when an exception is swallowed.
                while (PlayVediaoAndPic1.Runstate)
                {
                    Application.DoEvents();
                }
            }
            catch { }
        }
        #endregion

        #region "监听鼠标和键盘"
        [DllImport("user32.dll")]
        static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);//这里是windowsAPI函数

        /// <summary>
        /// GetLastInputInfo needs cbSize set to the struct size (8 bytes for two 4-byte fields)
        /// before the call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]//定义结构
        struct LASTINPUTINFO//声明一个结构体，GetLastInputInfo方法需要传此结构
        {
            [MarshalAs(UnmanagedType.U4)]//U4代表4字节无符号整型
            public int cbSize;//结构体的大小
            [MarshalAs(UnmanagedType.U4)]
            public uint dwTime;//从系统启动到有用户输入发生所经过的时间	
        }

        /// <summary>
        /// Idle limit in milliseconds, compared with GetLastInputTime.
        /// </summary>
        protected int timeout = 0;
        /// <summary>
        /// 返回用户一次在键盘或鼠标操作后系统运行的时间
        /// </summary>
        /// <returns></returns>
        protected static long GetLastInputTime()
        {
            LASTINPUTINFO vLastInputInfo = new LASTINPUTINFO();

            vLastInputInfo.cbSize = Marshal.SizeOf(vLastInputInfo);

            // Idle time is the current tick count minus the tick of the last input, for example
            // 10000 - 7000 = 3000 ms; unsigned unchecked subtraction keeps this right when the
            // tick counter wraps. If the API call fails, the result is 0, which counts as active.
            if (!GetLastInputInfo(ref vLastInputInfo)) return 0; else return unchecked((uint)Environment.TickCount - vLastInputInfo.dwTime);
        }

        private void timer_ListenMouseAndKeyboard(object sender, EventArgs e)
        {
            CheckTimeOut();
        }
        #endregion

        #region 监听鼠标，键盘超过指定时间修改菜单按钮的显示
        /// <summary>
        /// 监听鼠标键盘多久未动
        /// </summary>
        protected virtual void CheckTimeOut()
        { 
            // Checked on every tick, so NotifyUnActivity is raised again on each tick while idle.
            // Each handler runs through BeginInvoke on a pool thread and must marshal before touching
            // controls.
            if (GetLastInputTime() > timeout)
            {
                PannelTools.Visible = false;
                PannelTop.Visible = false;

                if (NotifyUnActivity != null)
                    foreach (Action a in NotifyUnActivity.GetInvocationList()) a.BeginInvoke(null,this);
            }
            else
            {
                // The first tick after new input shows both panels again.
                PannelTools.Visible = true;
                PannelTop.Visible = true;
            }
        }
        #endregion

        #region 播放区鼠标按下事件
        private void PlayVediaoAndPic1_MouseDown(object sender, MouseEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Raised on the UI thread after Instance, and not raised if Instance throws.
        /// </summary>
        public event Action EssOnLoad;

        private void timer_Load_Tick(object sender, EventArgs e)
        {
            // Disabled first so setup runs once even if Instance throws; the error is shown and the
            // wait panel is hidden either way.
            timer_Load.Enabled = false;
            //初始化
            try
            {
                Instance();
                if (EssOnLoad != null) EssOnLoad();
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
            waitFrm1.Visible = false;
        }
        public Form frmobj = null;
    }
}
