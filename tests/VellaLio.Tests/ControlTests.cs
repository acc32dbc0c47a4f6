/*
 * Exercises the library's custom buttons and panel on a shared host form. Each test adds a control
 * to the host, shows it and drives input by calling protected handlers through Ui.Member. Dispose
 * closes every open form, including the ones the reflector button opens, then pumps messages so
 * their teardown finishes before the next test.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace VellaLio.Tests
{
    /// <summary>
    /// The controls a host places on its forms.
    /// </summary>
    public class ControlTests : IDisposable
    {
        private readonly Form host = new Form();

        public void Dispose()
        {
            // The array copy is needed because disposing a form removes it from OpenForms while it
            // is being walked.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                form.Dispose();
            host.Dispose();
            Application.DoEvents();
        }

        /// <summary>
        /// Fakes a left press at (5,5) by invoking the named protected handler directly, with no
        /// real mouse input involved.
        /// </summary>
        private static void Press(Control control, string action)
        {
            Ui.Member(control, action, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
        }

        [Fact]
        public void AppleButtonShowsDownImageWhilePressed()
        {
            Bitmap up = new Bitmap(4, 4), down = new Bitmap(4, 4);
            QAppleButton button = new QAppleButton();
            button.UpImag = up;
            button.DownImag = down;
            host.Controls.Add(button);
            host.Show();
            // Before any press the button shows UpImag.
            Assert.Same(up, button.Image);

            Press(button, "OnMouseDown");
            Assert.Same(down, button.Image);
            Press(button, "OnMouseUp");
            Assert.Same(up, button.Image);

            button.DownImag = null;
            Press(button, "OnMouseDown");
            // With no DownImag set, a press keeps the up image rather than showing nothing.
            Assert.Same(up, button.Image);

            button.Caption = "Play";
            Assert.Equal("Play", button.ButtonText);
            Assert.Equal("Play", button.Text);
        }

        [Fact]
        public void HeldButtonClicksAfterTimerIntThenFasterUntilReleased()
        {
            ButtonPlay button = new ButtonPlay();
            // Timer_Int is the delay in milliseconds before the first repeat click.
            button.Timer_Int = 600;
            int clicks = 0;
            button.Click += delegate { clicks++; };
            host.Controls.Add(button);
            host.Show();

            Press(button, "OnMouseDown");
            Ui.Wait(450);
            // At 450 ms, still under the 600 ms delay, no click may have fired yet.
            Assert.Equal(0, clicks);
            Assert.True(Ui.Pump(() => clicks == 1, 1000));
            // The interval falls from 600 to 200 and then stops at Min_Interval, 100 ms.
            Ui.Wait(600);
            Assert.True(clicks >= 4, clicks + " clicks");
            Assert.Equal(100, ((Timer)Ui.Member(button, "timer1")).Interval);

            Press(button, "OnMouseUp");
            int released = clicks;
            Ui.Wait(700);
            // After release no further click may arrive, even over a span longer than the first
            // delay.
            Assert.Equal(released, clicks);
        }

        [Fact]
        public void ReflectorButtonCreatesTheClassAndCallsTheMethod()
        {
            MyReflectorButton button = new MyReflectorButton();
            host.Controls.Add(button);
            host.Show();
            // OpenForms is counted first because each successful call shows exactly one new form.
            int forms = Application.OpenForms.Count;

            // A blank name does nothing.
            button.ExeFileName = Application.ExecutablePath;
            button.TheClassName = "VellaLio.frmTemp";
            button.TheMethodName = " ";
            button.PerformClick();
            Assert.Equal(forms, Application.OpenForms.Count);

            // The running program: the class comes from this library.
            button.TheMethodName = "Show";
            button.PerformClick();
            Assert.Equal(forms + 1, Application.OpenForms.Count);
            // The new form is appended to OpenForms, so index forms holds the one just shown.
            Assert.IsType<frmTemp>(Application.OpenForms[forms]);

            // Another assembly, loaded from its file.
            button.ExeFileName = typeof(Form).Assembly.Location;
            button.TheClassName = "System.Windows.Forms.Form";
            button.PerformClick();
            Assert.Equal(forms + 2, Application.OpenForms.Count);
            Assert.Equal(typeof(Form), Application.OpenForms[forms + 1].GetType());
        }

        [Fact]
        public void PanelIsCentredHorizontallyInItsParent()
        {
            QPanel panel = new QPanel();
            panel.Location = new Point(3, 7);
            panel.RefreshLocation();
            // Without a parent the location is left unchanged.
            Assert.Equal(new Point(3, 7), panel.Location);

            Panel parent = new Panel();
            parent.Width = 800;
            parent.Controls.Add(panel);
            panel.RefreshLocation();
            // Only the x coordinate moves to centre the panel in the 800-pixel parent; y stays 7.
            Assert.Equal(new Point(80, 7), panel.Location);
        }
    }
}
