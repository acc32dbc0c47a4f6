/*
 * Wraps the Windows Media Player ActiveX control in a user control and keeps its own record of
 * playback in Play_state. PlayVideo, PlayPasued, PlayContinue and PlayStop drive the player,
 * update that state and notify subscribers of the playback events asynchronously. The player's
 * StatusChange handler hands the stopped state to PlayEnd on the control's thread; PlayEnd resets
 * Play_state to Stoped and raises PlayIsEnd. PlayContinue only has an effect after a successful
 * pause.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace VellaLio.Video.Avi
{
    internal class Win32Avi : UserControl
    {
        /// <summary>
        /// These delegate fields stay null until a handler subscribes. Raising an event with no
        /// subscribers then throws in GetInvocationList, and the empty catch around each raise
        /// turns that into a skipped notification.
        /// </summary>
        private VideoEvent.OnPlayBegin List_Event_OnPlayBegin;  // 开始播放事件
        private VideoEvent.OnPlayEnd List_Event_OnPlayEnd;  // 播放完成或者停止的事件
        private VideoEvent.OnPlayPasued List_Event_OnPlayPasued;   // 暂停或者停止的事件
        private VideoEvent.OnPlayStoped List_Event_OnPlayStoped; // 停止的播放事件

        private System.Windows.Forms.Panel MyPanel;	//放置视图用的覆盖该组件的panel
        private System.Windows.Forms.PictureBox MyPic;
        private AxWMPLib.AxWindowsMediaPlayer axWindowsMediaPlayer1;
        public event VideoEvent.OnPlayBegin PlayIsBegin
        {
            // Synchronized locks on this instance for each add or remove, so handlers subscribed
            // concurrently from several threads are not lost.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                List_Event_OnPlayBegin += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                List_Event_OnPlayBegin -= value;
            }
        }
        public event VideoEvent.OnPlayEnd PlayIsEnd
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                List_Event_OnPlayEnd += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                List_Event_OnPlayEnd -= value;
            }
        }
        public event VideoEvent.OnPlayPasued PlayIsPasued
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                List_Event_OnPlayPasued += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                List_Event_OnPlayPasued -= value;
            }
        }
        public event VideoEvent.OnPlayStoped PlayIsStoped
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                List_Event_OnPlayStoped += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                List_Event_OnPlayStoped -= value;
            }
        }

        public  Panel VedioPanel
        {
            get
            {
                return MyPanel;
            }
            set
            {
                MyPanel = value;
            }
        }
        public PictureBox Draw_MyPic
        {
            get
            {
                return MyPic;
            }
            set
            {
            }
        }
        /// <summary>
        /// Tracked from this class's own calls rather than read from the player. PlayVideo and
        /// PlayContinue set Runing, PlayPasued sets Pasue, and only PlayEnd or a failed PlayVideo
        /// set Stoped.
        /// </summary>
        public PlayState Play_state = PlayState.Stoped;
        /// <summary>
        /// 播放100%结束，执行回调
        /// </summary>
        public delegate void PlayEndOk();
        private System.ComponentModel.IContainer components = null;

        public Win32Avi()
		{
            InitializeComponent();
        }
      

        #region 操作接口
        // 播放视频
        public bool PlayVideo(string FileName)
        {
            try
            {
                // Stops the current file before the URL is replaced.
                if (Play_state == PlayState.Runing)
                    axWindowsMediaPlayer1.Ctlcontrols.stop();
                axWindowsMediaPlayer1.URL = FileName;
                // Turns off the player's own controls and its right-click menu, so playback is
                // driven only through this class.
                axWindowsMediaPlayer1.Ctlenabled = false;
                axWindowsMediaPlayer1.enableContextMenu = false; //右键功能暂停服务//
                axWindowsMediaPlayer1.Ctlcontrols.play();
                Play_state = PlayState.Runing;
                try
                {
                    // BeginInvoke runs each subscriber on a thread-pool thread without waiting, so
                    // handlers must marshal to the UI thread themselves. EndInvoke is never
                    // called, so exceptions thrown inside a handler are not seen here.
                    foreach (VideoEvent.OnPlayBegin d in List_Event_OnPlayBegin.GetInvocationList())
                        d.BeginInvoke(null, this);
                }
                catch
                {
                }
            }
            catch
            {
                // Only a failure from the player reaches here, because errors while notifying
                // subscribers are swallowed by the inner catch.
                Play_state = PlayState.Stoped;
                return false;
            }
            return true;
        }

        // 暂停播放视频
        public bool PlayPasued()
        {
            try
            {
                if (PlayState.Runing == Play_state)
                {
                    axWindowsMediaPlayer1.Ctlcontrols.pause();
                    Play_state = PlayState.Pasue;
                }
                // This notification sits outside the Runing check, so PlayIsPasued fires and true
                // is returned even when nothing was playing.
                try
                {
                    foreach (VideoEvent.OnPlayPasued d in List_Event_OnPlayPasued.GetInvocationList())
                        d.BeginInvoke(null, this);
                }
                catch 
                { 
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        // 继续
        public bool PlayContinue()
        {
            try
            {
                if (Play_state == PlayState.Pasue)
                {
                    axWindowsMediaPlayer1.Ctlcontrols.play();
                    Play_state = PlayState.Runing;
                }
                else
                    return false;
            }
            catch
            {
                return false;
            }
            return true;
        }

        // 停止视频
        public bool PlayStop()
        {
            try
            {
                //Bug：如果设备视频已经播放完成，再执行Stop会导致WMP播放器崩溃
                if (Play_state == PlayState.Runing || Play_state == PlayState.Pasue)
                {
                    // Play_state is left unchanged here; only PlayEnd, reached through
                    // StatusChange, resets it to Stoped.
                    axWindowsMediaPlayer1.Ctlcontrols.stop();
                    try
                    {
                        foreach (VideoEvent.OnPlayStoped d in List_Event_OnPlayStoped.GetInvocationList())
                            d.BeginInvoke(null, this);
                    }
                    catch { }
                }
                // Also returns true when nothing was running or paused, since there was nothing to
                // stop.
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region axwmp触发的播放视频结束或者停止的事件
        // 播放视频结束或者停止时的一个过程
        private void PlayEnd()
        {
            try
            {
                Play_state = PlayState.Stoped;
                try
                {
                    foreach (VideoEvent.OnPlayEnd d in List_Event_OnPlayEnd.GetInvocationList())
                        d.BeginInvoke(null, this);
                }
                catch 
                { }
            }
            catch { }
        }
        // 视频播放结束或者停止时触发控件的状态改变事件
        private void axWindowsMediaPlayer1_StatusChange(object sender, System.EventArgs e)
        {
            // StatusChange fires for many player status changes, and only the stopped state is
            // treated as the end of playback. Invoke runs PlayEnd synchronously on the thread that
            // owns this control, so Play_state is updated there.
            if (this.axWindowsMediaPlayer1.playState == WMPLib.WMPPlayState.wmppsStopped)
            {
                // 视频播放结束或者播放停止
                this.Invoke(new PlayEndOk(this.PlayEnd));
            }
        }
        #endregion

        // 清理所有正在使用的资源。
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Forms Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Win32Avi));
            this.axWindowsMediaPlayer1 = new AxWMPLib.AxWindowsMediaPlayer();
            ((System.ComponentModel.ISupportInitialize)(this.axWindowsMediaPlayer1)).BeginInit();
            this.SuspendLayout();
            // 
            // axWindowsMediaPlayer1
            // 
            this.axWindowsMediaPlayer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.axWindowsMediaPlayer1.Enabled = true;
            this.axWindowsMediaPlayer1.Location = new System.Drawing.Point(1, 0);
            this.axWindowsMediaPlayer1.Name = "axWindowsMediaPlayer1";
            this.axWindowsMediaPlayer1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWindowsMediaPlayer1.OcxState")));
            this.axWindowsMediaPlayer1.Size = new System.Drawing.Size(493, 419);
            this.axWindowsMediaPlayer1.TabIndex = 0;
            this.axWindowsMediaPlayer1.StatusChange += new System.EventHandler(this.axWindowsMediaPlayer1_StatusChange);
            // 
            // Win32Avi
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.axWindowsMediaPlayer1);
            this.DoubleBuffered = true;
            this.Name = "Win32Avi";
            this.Size = new System.Drawing.Size(496, 347);
            ((System.ComponentModel.ISupportInitialize)(this.axWindowsMediaPlayer1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
