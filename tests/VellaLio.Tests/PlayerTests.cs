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
        private readonly List<string> messages = new List<string>();
        private frmTemp form;

        private PlayVedioAndPic Start(params string[] args)
        {
            form = Program.Start(args);
            // Maximized is asked of the window manager, which Xvfb does not run: read it unshown.
            Assert.Equal(FormWindowState.Maximized, form.WindowState);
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
            string list = Ui.List(folder, 1, Ui.Picture(folder, "a.png", 40, 30, Color.Red), 2, Ui.Avi(folder, "b.avi", 100));
            PlayVedioAndPic player = Start(list, "order");

            Assert.Equal(FormBorderStyle.None, form.FormBorderStyle);
            Assert.True(Ui.Pump(() => messages.Count > 0, 5000));
            Assert.False(form.waitFrm1.Visible);
            Assert.Equal(folder, player.FPath);
            Assert.Equal(PlayMode.order, player.Play_Mode);
            Assert.Equal(2, player.PlayFile_List.FileListCount);
            Assert.Equal(2, player.PlayFile_List.GetFileInfo(1).ShowType);
            Assert.Equal("b.avi", player.PlayFile_List.GetFileInfo(1).SPicOrVideoFile_Name);
            Assert.True(player.IsPlay);
            Assert.True(Ui.Pump(() => messages.Contains("2/2"), 10000));
        }
    }
}
