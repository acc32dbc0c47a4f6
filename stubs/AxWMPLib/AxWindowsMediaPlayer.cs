// Stand-in for Windows Media Player's ActiveX control (AxWMPLib.AxWindowsMediaPlayer and
// WMPLib.WMPPlayState), which needs COM and is not on this machine. It holds only the members
// that Win32Avi uses. It draws nothing but a black background: the video's length is read from
// the AVI main header, and the control's own Windows Forms timer turns the play state to ended
// and then stopped once that much playing time has run.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace WMPLib
{
    /// <summary>
    /// Play states the stand-in reports.
    /// </summary>
    public enum WMPPlayState
    {
        wmppsUndefined = 0,
        wmppsStopped = 1,
        wmppsPaused = 2,
        wmppsPlaying = 3,
        wmppsMediaEnded = 8
    }

    /// <summary>
    /// Transport controls of the player.
    /// </summary>
    public interface IWMPControls
    {
        void play();
        void pause();
        void stop();
    }
}

namespace AxWMPLib
{
    /// <summary>
    /// Plays nothing: keeps the play state and the playing clock of the file at URL.
    /// </summary>
    public class AxWindowsMediaPlayer : Control, ISupportInitialize, WMPLib.IWMPControls
    {
        private readonly Timer clock = new Timer();
        private readonly Stopwatch played = new Stopwatch();
        private long lengthMs;
        private WMPLib.WMPPlayState state = WMPLib.WMPPlayState.wmppsUndefined;

        public event EventHandler StatusChange;

        public AxWindowsMediaPlayer()
        {
            BackColor = Color.Black;
            clock.Interval = 50;
            clock.Tick += new EventHandler(clock_Tick);
        }

        public AxHost.State OcxState { get; set; }

        public string URL { get; set; }

        public bool Ctlenabled { get; set; }

        public bool enableContextMenu { get; set; }

        public WMPLib.IWMPControls Ctlcontrols
        {
            get { return this; }
        }

        public WMPLib.WMPPlayState playState
        {
            get { return state; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        void WMPLib.IWMPControls.play()
        {
            if (state != WMPLib.WMPPlayState.wmppsPaused)
            {
                lengthMs = ReadAviLength(URL);
                played.Reset();
            }
            state = WMPLib.WMPPlayState.wmppsPlaying;
            played.Start();
            clock.Start();
        }

        void WMPLib.IWMPControls.pause()
        {
            played.Stop();
            state = WMPLib.WMPPlayState.wmppsPaused;
        }

        void WMPLib.IWMPControls.stop()
        {
            clock.Stop();
            played.Reset();
            SetState(WMPLib.WMPPlayState.wmppsStopped);
        }

        private void clock_Tick(object sender, EventArgs e)
        {
            if (state != WMPLib.WMPPlayState.wmppsPlaying || played.ElapsedMilliseconds < lengthMs)
                return;
            clock.Stop();
            played.Reset();
            SetState(WMPLib.WMPPlayState.wmppsMediaEnded);
            SetState(WMPLib.WMPPlayState.wmppsStopped);
        }

        private void SetState(WMPLib.WMPPlayState value)
        {
            state = value;
            if (StatusChange != null)
                StatusChange(this, EventArgs.Empty);
        }

        /// <summary>
        /// Total frames times microseconds per frame, from the 'avih' header that follows
        /// RIFF....AVI LIST....hdrl; 0 for a file that is not a readable AVI.
        /// </summary>
        private static long ReadAviLength(string fileName)
        {
            try
            {
                byte[] head = new byte[64];
                using (FileStream stream = File.OpenRead(fileName))
                {
                    if (stream.Read(head, 0, head.Length) < head.Length)
                        return 0;
                }
                string tags = System.Text.Encoding.ASCII.GetString(head, 0, 32);
                if (tags.Substring(0, 4) != "RIFF" || tags.Substring(8, 4) != "AVI " || tags.Substring(24, 4) != "avih")
                    return 0;
                long microSecPerFrame = BitConverter.ToUInt32(head, 32);
                long totalFrames = BitConverter.ToUInt32(head, 48);
                return microSecPerFrame * totalFrames / 1000;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                clock.Dispose();
            base.Dispose(disposing);
        }
    }
}
