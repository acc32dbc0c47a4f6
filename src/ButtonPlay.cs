/*
 * Turns a held mouse button into repeated clicks. MouseDown starts timer1 at Timer_Int
 * milliseconds. Each tick raises OnClick and shortens the next interval until it reaches
 * Min_Interval, so the repeats speed up the longer the button is held. MouseUp stops the timer and
 * restores the starting interval for the next press.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace VellaLio
{
    public class ButtonPlay : VellaLio.QAppleButton
    {
        private System.Windows.Forms.Timer timer1;
        private int TimerInt=1000;		//按下鼠标后 多长时间发生自动单击
        private int MinInterval = 100;			//最小自动单击触发单击间隔时间

        private System.ComponentModel.IContainer components = null;

        public ButtonPlay()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be at least 1, because MouseDown assigns it to the Windows Forms Timer.Interval,
        /// which rejects values below 1.
        /// </summary>
        [DescriptionAttribute("按下鼠标初始多长时间发生onclick事件")]
        public int Timer_Int
        {
            get
            {
                return TimerInt;
            }

            set
            {
                TimerInt = value;
            }
        }

        [DescriptionAttribute("onclick事件")]
        public int Min_Interval
        {
            get
            {
                return MinInterval;
            }

            set
            {
                MinInterval = value;
            }
        }
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }

        /// <summary>
        /// 按下鼠标后 multi_click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonPlay_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            timer1.Interval = TimerInt;
            timer1.Enabled = true;
        }

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            this.OnClick(e);	//onclick事件

            if (timer1.Interval > MinInterval)
            {
                // Integer division keeps about one third of the interval on each tick: with 1000
                // and 100 the ticks go 1000, 334, 112, then Max(100, 38) gives 100, where it
                // stays.
                timer1.Interval = Math.Max(MinInterval, timer1.Interval -timer1.Interval / 3 * 2);
            }
            
        }

        private void ButtonPlay_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Resetting here as well as on MouseDown means every new press starts again at the
            // slow initial delay.
            timer1.Interval = TimerInt;
            timer1.Enabled = false;
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // ButtonPlay
            // 
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ButtonPlay_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ButtonPlay_MouseUp);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
