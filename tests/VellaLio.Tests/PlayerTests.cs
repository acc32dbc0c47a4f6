/*
 * Runs the example's Program.Start against pictures, AVI files and lists generated in a fresh
 * folder per test. It then watches the player through its OnMsg position messages such as "2/2".
 * Tests mostly wait on a condition with Ui.Pump, and use fixed Ui.Wait spans where something must
 * not happen. Dispose closes the form and pumps messages.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using VellaLio.Examples.Player;
using VellaLio.VideoAndPic;
using Xunit;

namespace VellaLio.Tests
{
    /// <summary>
    /// frmTemp and its PlayVedioAndPic, joined as the example joins them.
    /// </summary>
    public class PlayerTests : IDisposable
    {
        private readonly string folder = Ui.NewFolder();
        /// <summary>
        /// Collects every position message in order, so tests can compare the exact sequence.
        /// </summary>
        private readonly List<string> messages = new List<string>();
        private frmTemp form;

        private PlayVedioAndPic Start(params string[] args)
        {
            form = Program.Start(args);
            // Maximized is asked of the window manager, which Xvfb does not run: read it unshown.
            Assert.Equal(FormWindowState.Maximized, form.WindowState);
            // The handler is attached before Show, because loading starts playback and the first
            // message could otherwise be missed.
            form.PlayVediaoAndPic1.OnMsg += delegate(string msg) { messages.Add(msg); };
            form.Show();
            return form.PlayVediaoAndPic1;
        }

        public void Dispose()
        {
            if (form != null)
                form.Dispose();
            Application.DoEvents();
        }

        [Fact]
        public void StartLoadsTheListIntoTheFullScreenPlayer()
        {
            // Ui.List takes pairs of ShowType and file name: here a type 1 picture followed by a
            // type 2 AVI.
            string list = Ui.List(folder, 1, Ui.Picture(folder, "a.png", 40, 30, Color.Red), 2, Ui.Avi(folder, "b.avi", 100));
            PlayVedioAndPic player = Start(list, "order");

            Assert.Equal(FormBorderStyle.None, form.FormBorderStyle);
            Assert.True(Ui.Pump(() => messages.Count > 0, 5000));
            // The first message means loading has finished, so the wait panel must already be
            // hidden.
            Assert.False(form.waitFrm1.Visible);
            // FPath equals the folder because Start appended a separator, and the folder path
            // already ends with one.
            Assert.Equal(folder, player.FPath);
            Assert.Equal(PlayMode.order, player.Play_Mode);
            Assert.Equal(2, player.PlayFile_List.FileListCount);
            Assert.Equal(2, player.PlayFile_List.GetFileInfo(1).ShowType);
            Assert.Equal("b.avi", player.PlayFile_List.GetFileInfo(1).SPicOrVideoFile_Name);
            Assert.True(player.IsPlay);
            // The list must move on to the AVI in order mode.
            Assert.True(Ui.Pump(() => messages.Contains("2/2"), 10000));
        }

        [Fact]
        public void PicturesAreFittedCentredOnBlackHeldAndRepaintedWhole()
        {
            string list = Ui.List(folder, 1, Ui.Picture(folder, "a.png", 100, 200, Color.Red), 1, Ui.Picture(folder, "b.png", 40, 30, Color.Lime));
            PlayVedioAndPic player = Start(list, "order");
            // Each picture is held 2000 ms, which the 1900 ms floor at the end checks.
            player.PicPasued_Time = 2000;
            Assert.True(Ui.Pump(() => messages.Count > 0, 5000));
            DateTime shown = DateTime.Now;
            // Pixels are read only after DrawIng clears, once the reveal effect is done.
            Assert.True(Ui.Pump(() => !player.vedioPlay1.DrawIng, 5000));
            Ui.Wait(100);

            // A tall picture fits the height: black bands left and right.
            int w = player.vedioPlay1.Width, h = player.vedioPlay1.Height;
            Assert.Equal(Color.Red.ToArgb(), Ui.ScreenPixel(player.vedioPlay1, w / 2, h / 2).ToArgb());
            // A 100×200 picture fitted to height h is h/2 wide, so its left edge sits at w/2 −
            // h/4; 10 pixels further left must be black.
            Assert.Equal(Color.Black.ToArgb(), Ui.ScreenPixel(player.vedioPlay1, w / 2 - h / 4 - 10, h / 2).ToArgb());

            // Painting blue over the control and refreshing must bring the whole picture back.
            using (Graphics g = player.vedioPlay1.CreateGraphics())
                g.Clear(Color.Blue);
            player.vedioPlay1.Refresh();
            Ui.Wait(100);
            Assert.Equal(Color.Red.ToArgb(), Ui.ScreenPixel(player.vedioPlay1, w / 2, h / 2).ToArgb());

            Assert.True(Ui.Pump(() => messages.Contains("2/2"), 5000));
            // 1900 rather than 2000 leaves slack for timer granularity.
            Assert.True((DateTime.Now - shown).TotalMilliseconds >= 1900);
        }

        [Fact]
        public void AviPlaysAndTheListMovesOnAtItsEnd()
        {
            string list = Ui.List(folder, 2, Ui.Avi(folder, "a.avi", 1000), 1, Ui.Picture(folder, "b.png", 40, 30, Color.Lime));
            PlayVedioAndPic player = Start(list, "order");
            bool begun = false;
            // PlayIsBegin marks when the video starts and is the time base for the duration check.
            player.vedioPlay1.PlayIsBegin += delegate { begun = true; };

            Assert.True(Ui.Pump(() => begun, 5000));
            DateTime started = DateTime.Now;
            Assert.True(player.Runstate);
            Assert.True(Ui.Pump(() => messages.Contains("2/2"), 5000));
            // The step to the picture must come no sooner than 900 ms after the 1000 ms video
            // began.
            Assert.True((DateTime.Now - started).TotalMilliseconds >= 900);
        }

        [Fact]
        public void NotReadableVideoEndsAndTheListMovesOn()
        {
            // Plain text under an .avi name is listed as a video; playback must still end and
            // reach the picture.
            File.WriteAllText(folder + "bad.avi", "not a video");
            string list = Ui.List(folder, 2, "bad.avi", 1, Ui.Picture(folder, "b.png", 40, 30, Color.Lime));
            Start(list, "order");

            Assert.True(Ui.Pump(() => messages.Contains("2/2"), 5000));
        }

        [Theory]
        [InlineData("Single", "1/2")]
        [InlineData("order", "1/2,2/2")]
        [InlineData("Loop", "1/2,2/2,1/2")]
        [InlineData("Random", "1/2,2/2")]
        public void PlayModesDecideWhatFollowsTheLastEntry(string mode, string expected)
        {
            string list = Ui.List(folder, 1, Ui.Picture(folder, "a.png", 40, 30, Color.Red), 1, Ui.Picture(folder, "b.png", 40, 30, Color.Lime));
            PlayVedioAndPic player = Start(list, mode);
            player.PicPasued_Time = 600;

            // The result of Ui.Pump is ignored here; the assertion after a further 300 ms reports
            // any failure instead.
            Ui.Pump(() => string.Join(",", messages.ToArray()).StartsWith(expected), 5000);
            Ui.Wait(300);
            Assert.StartsWith(expected, string.Join(",", messages.ToArray()));
            // Only Loop keeps playing. For the other modes, after 1.5 s more the messages must
            // equal the expected list exactly and IsPlay must be false.
            if (mode != "Loop")
            {
                Ui.Wait(1500);
                Assert.Equal(expected, string.Join(",", messages.ToArray()));
                Assert.False(player.IsPlay);
            }
        }

        [Fact]
        public void CounterShowsThePositionPaddedToTheCount()
        {
            // Twelve type and name pairs, all naming the same picture, give a list of 12 entries.
            object[] entries = new object[24];
            for (int i = 0; i < 24; i += 2)
            {
                entries[i] = 1;
                entries[i + 1] = "a.png";
            }
            Ui.Picture(folder, "a.png", 40, 30, Color.Red);
            PlayVedioAndPic player = Start(Ui.List(folder, entries));
            Label label = (Label)Ui.Member(form, "label_LeftPageNo");
            // With 12 entries the position is padded to two digits, as in 01/12.
            Assert.True(Ui.Pump(() => label.Text == "01/12", 5000));

            // A folder as the designer's folder editor gives it, with no separator at its end.
            player.FPath = folder.TrimEnd(Path.DirectorySeparatorChar);
            // Moving the cursor to index 2 and calling Play restarts from the third entry. The
            // counter must read 03/12 even though FPath now lacks its trailing separator.
            player.PlayFile_List.GetObjIndex(2);
            player.Play();
            Assert.True(Ui.Pump(() => label.Text == "03/12", 5000));
        }

        [Fact]
        public void MissingFileIsReportedAndPlaybackHaltsThere()
        {
            // Console output is redirected because the example's EssOnFileIsNull handler writes
            // there; the finally block restores it for later tests.
            StringWriter console = new StringWriter();
            TextWriter original = Console.Out;
            Console.SetOut(console);
            try
            {
                string list = Ui.List(folder, 1, Ui.Picture(folder, "a.png", 40, 30, Color.Red), 1, "gone.png", 1, "a.png");
                PlayVedioAndPic player = Start(list, "order");
                player.PicPasued_Time = 300;

                // The handler prints the folder plus the name, so the full path of gone.png must
                // appear.
                Assert.True(Ui.Pump(() => console.ToString().Contains(folder + "gone.png"), 5000));
                Ui.Wait(1000);
                // Playback halts at the missing entry and never reaches the third.
                Assert.False(player.IsPlay);
                Assert.DoesNotContain("3/3", messages);
            }
            finally
            {
                Console.SetOut(original);
            }
        }

        [Fact]
        public void PausedVideoHoldsTheListAndContinuesAndStopEndsIt()
        {
            string list = Ui.List(folder, 2, Ui.Avi(folder, "a.avi", 800), 2, Ui.Avi(folder, "b.avi", 800), 1, Ui.Picture(folder, "c.png", 40, 30, Color.Red));
            PlayVedioAndPic player = Start(list, "order");
            bool begun = false;
            player.vedioPlay1.PlayIsBegin += delegate { begun = true; };
            Assert.True(Ui.Pump(() => begun, 5000));

            // Pausing during the first video must hold the list at 1/3 and clear IsPlay.
            Assert.True(player.Pause());
            Ui.Wait(1500);
            Assert.Equal(new[] { "1/3" }, messages);
            Assert.False(player.IsPlay);

            // PlayContinue resumes the video, whose end moves the list to the second entry; Stop
            // must then keep the third from playing.
            player.PlayContinue();
            Assert.True(Ui.Pump(() => messages.Contains("2/3"), 5000));
            Assert.True(player.Stop());
            Ui.Wait(1500);
            Assert.DoesNotContain("3/3", messages);
        }

        [Fact]
        public void SecondPictureWaitsWhileTheFirstIsStillDrawing()
        {
            string list = Ui.List(folder, 1, Ui.Picture(folder, "a.png", 40, 30, Color.Red), 1, Ui.Picture(folder, "b.png", 40, 30, Color.Lime));
            PlayVedioAndPic player = Start(list, "order");
            player.PicPasued_Time = 200;
            // Holding the player's drawing lock keeps the first picture's effect from finishing.
            Thread holder = new Thread(delegate()
            {
                lock (player.vedioPlay1)
                    Thread.Sleep(1500);
            });
            holder.Start();

            // The second entry must become the later file while the first picture's drawing is
            // still held by the locking thread.
            Assert.True(Ui.Pump(() => player.LaterPlayFileName == "b.png", 5000));
            Assert.True(Ui.Pump(() => messages.Count == 3, 5000));
            Assert.Equal(new[] { "1/2", "2/2", "2/2" }, messages);
            // Join waits for the holder to release the lock before the form is disposed.
            holder.Join();
        }

        [Fact]
        public void ClosingStopsPlayback()
        {
            // A single 5000 ms video in Loop mode keeps playing, so only closing can stop it.
            PlayVedioAndPic player = Start(Ui.List(folder, 2, Ui.Avi(folder, "a.avi", 5000)), "Loop");
            bool begun = false, stopped = false;
            player.vedioPlay1.PlayIsBegin += delegate { begun = true; };
            player.vedioPlay1.PlayIsStoped += delegate { stopped = true; };
            Assert.True(Ui.Pump(() => begun, 5000));

            form.Close();
            Assert.True(Ui.Pump(() => stopped, 2000));
            Assert.False(player.Runstate);
            // Closing is expected to leave Play_Mode at Single, not the Loop it was started with.
            Assert.Equal(PlayMode.Single, player.Play_Mode);
        }
    }
}
