/*
 * Drives the video player control and its picture effects on a real Windows Forms host. Each test
 * instance gets its own temporary folder and host form from the field initializers, and Dispose
 * closes the form afterwards. The video test pumps messages until each event is recorded through
 * play, pause, resume and stop. The picture tests check the fitted image pixel by pixel and sample
 * the screen after each stripe effect finishes. The last test checks that the factory yields five
 * distinct effect types.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using VellaLio.Video.Avi;
using VellaLio.Video.Play;
using Xunit;

namespace VellaLio.Tests
{
    /// <summary>
    /// VedioPlay on a host form, its picture fitting and the stripe effects it draws with.
    /// </summary>
    public class VedioPlayTests : IDisposable
    {
        private readonly string folder = Ui.NewFolder();
        private readonly Form host = new Form();

        public void Dispose()
        {
            // Pumping after disposal lets pending messages for the closed form be handled before
            // the next test creates its own.
            host.Dispose();
            Application.DoEvents();
        }

        [Fact]
        public void VideoRaisesBeginPausedStopedAndEnd()
        {
            VedioPlay player = new VedioPlay();
            host.Controls.Add(player);
            host.Show();
            List<string> events = new List<string>();
            // Every handler and the check lock the same list, so adds and reads never overlap.
            player.PlayIsBegin += delegate { lock (events) events.Add("begin"); };
            player.PlayIsPasued += delegate { lock (events) events.Add("paused"); };
            player.PlayIsStoped += delegate { lock (events) events.Add("stoped"); };
            player.PlayIsEnd += delegate { lock (events) events.Add("end"); };
            // A second end handler checks that both subscribers of the event are called.
            player.PlayIsEnd += delegate { lock (events) events.Add("second end"); };
            Func<string, bool> raised = delegate(string name) { lock (events) return events.Contains(name); };

            // The AVI has 300 frames at 1000 microseconds each, so it lasts about 300 ms.
            Assert.True(player.Play(folder + Ui.Avi(folder, "a.avi", 300), 2));
            Assert.True(Ui.Pump(() => raised("begin"), 2000));
            Assert.True(player.Pause());
            Assert.True(Ui.Pump(() => raised("paused"), 2000));
            // Waiting twice the video's length while paused shows that the end is not reached
            // during the pause.
            Ui.Wait(600);
            Assert.False(raised("end"));
            Assert.True(player.PlayContinue());
            Assert.True(Ui.Pump(() => raised("end") && raised("second end"), 2000));

            // A paused video stops too.
            Assert.True(player.Play(folder + "a.avi", 2));
            Assert.True(player.Pause());
            Assert.True(player.Stop());
            Assert.True(Ui.Pump(() => raised("stoped"), 2000));
        }

        [Fact]
        public void InitImageFitsThePictureCentredOnBlack()
        {
            VedioPlay player = new VedioPlay();
            // Scaling 1600x900 into 800x600 uses the smaller factor, 0.5, giving 800x450. The 150
            // spare rows split into 75 above and 75 below, so rows 75 to 524 are red and the rest
            // black.
            Image image = player.InitImage(folder + Ui.Picture(folder, "wide.png", 1600, 900, Color.Red), 800, 600);

            Assert.Equal(new Size(800, 600), image.Size);
            // Rows 70 and 530 fall in the black bands and rows 80 and 524 inside the picture; x 0
            // shows the picture reaches the left edge.
            Assert.Equal(Color.Black.ToArgb(), ((Bitmap)image).GetPixel(400, 70).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)image).GetPixel(400, 80).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)image).GetPixel(0, 524).ToArgb());
            Assert.Equal(Color.Black.ToArgb(), ((Bitmap)image).GetPixel(400, 530).ToArgb());
            System.IO.File.WriteAllText(folder + "bad.png", "not a picture");
            // A file that cannot be decoded yields null.
            Assert.Null(player.InitImage(folder + "bad.png", 800, 600));
        }

        [Theory]
        [InlineData(typeof(TareaDraw))]
        [InlineData(typeof(TareaDraw_1))]
        [InlineData(typeof(TareaDraw_2))]
        [InlineData(typeof(TareaDraw_3))]
        [InlineData(typeof(TareaDraw_4))]
        public void EachStripeEffectRevealsTheWholePicture(Type effect)
        {
            Panel panel = new Panel();
            panel.BackColor = Color.Black;
            panel.Dock = DockStyle.Fill;
            // With no border, the client area is exactly the 200x160 panel, the same size as the
            // picture.
            host.FormBorderStyle = FormBorderStyle.None;
            host.ClientSize = new Size(200, 160);
            host.Controls.Add(panel);
            host.Show();
            // The wait lets the form appear and paint its black panel before the effect draws.
            Ui.Wait(200);

            IA_areaDraw draw = (IA_areaDraw)Activator.CreateInstance(effect);
            Assert.True(draw.Init(folder + Ui.Picture(folder, "p.png", 200, 160, Color.Red), panel.Width, panel.Height, 10, 1, panel));
            bool drawing = true;
            // The effect runs to the end and reports completion by setting the flag to false.
            draw.DrawGraphics(ref drawing);

            Assert.False(drawing);
            // A five by five grid, reaching within a few pixels of each edge, must show red on
            // screen, so no stripe is left uncovered.
            foreach (int y in new[] { 2, 45, 80, 115, 157 })
                foreach (int x in new[] { 2, 55, 100, 145, 197 })
                    Assert.Equal(Color.Red.ToArgb(), Ui.ScreenPixel(panel, x, y).ToArgb());
        }

        [Fact]
        public void FactoryReachesEveryEffect()
        {
            HashSet<Type> seen = new HashSet<Type>();
            // Two hundred calls give each effect many chances to appear; five is the number of
            // types in the theory above.
            for (int i = 0; i < 200; i++)
                seen.Add(TDrawFactory.GetDrawObj().GetType());

            Assert.Equal(5, seen.Count);
        }
    }
}
