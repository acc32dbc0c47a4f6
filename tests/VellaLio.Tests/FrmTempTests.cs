/*
 * Checks frmTemp's idle handling and the members it offers its host, using one form per test that
 * is disposed and pumped afterwards. The idle test turns the check on with a short TimeOut. It
 * then waits for both the top and tool panels to hide and for every NotifyUnActivity subscriber to
 * run. Finally it raises TimeOut to bring the panels back.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace VellaLio.Tests
{
    /// <summary>
    /// frmTemp's idle check and the services it offers its host.
    /// </summary>
    public class FrmTempTests : IDisposable
    {
        private readonly frmTemp form = new frmTemp();

        public void Dispose()
        {
            form.Dispose();
            Application.DoEvents();
        }

        [Fact]
        public void IdlePanelsHideAndShowAgainWithinTimeOut()
        {
            bool notified = false, secondNotified = false;
            form.NotifyUnActivity += delegate { notified = true; };
            // Two subscribers show that the event reaches each of them, not only the first.
            form.NotifyUnActivity += delegate { secondNotified = true; };
            form.Show();
            Control top = (Control)Ui.Member(form, "PannelTop");

            // No input reaches Xvfb, so its idle time soon passes 200 ms.
            form.TimeOut = 200;
            form.TimerAutoBack = true;
            Assert.True(Ui.Pump(() => !top.Visible && !form.PannelTools.Visible, 5000));
            Assert.True(Ui.Pump(() => notified && secondNotified, 2000));

            // With int.MaxValue the idle time falls below the timeout again, so both panels must
            // reappear.
            form.TimeOut = int.MaxValue;
            Assert.True(Ui.Pump(() => top.Visible && form.PannelTools.Visible, 2000));
        }

        [Fact]
        public void SetTimerTipTimerAndTcpSend()
        {
            int loads = 0;
            form.EssOnLoad += delegate { loads++; };
            form.Show();
            Assert.True(Ui.Pump(() => loads == 1, 5000));
            form.SetTimer(true);
            // SetTimer(true) is expected to raise EssOnLoad a second time.
            Assert.True(Ui.Pump(() => loads == 2, 5000));

            form.ShowRightTopMsg("tip", 3000);
            Timer tip = (Timer)Ui.Member(form, "timer_TipMsg");
            Assert.True(tip.Enabled);
            Assert.Equal(3000, tip.Interval);

            // With no ObjTcpSend handler the private send returns false; once a handler is
            // attached, its result is passed back.
            Assert.False((bool)Ui.Member(form, "TcpSendData", new byte[] { 1 }));
            form.ObjTcpSend += delegate(byte[] data) { return data.Length == 1; };
            Assert.True((bool)Ui.Member(form, "TcpSendData", new byte[] { 1 }));
        }
    }
}
