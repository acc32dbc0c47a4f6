/*
 * Helpers for the UI tests. They run the Windows Forms message loop until a condition holds or
 * time runs out, create a temporary folder, and write test files into it: a solid PNG, a minimal
 * AVI header and an XML play list. They also close modal forms on a timer, reach non-public
 * members by reflection, and read a pixel off the screen. The file writers take the folder, with
 * its trailing separator, from NewFolder and join it to the name by plain concatenation. Pump is
 * what lets timers such as the one from DismissMessageBoxes tick inside a test.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace VellaLio.Tests
{
    /// <summary>
    /// Pumps the UI thread, and makes the pictures, videos and lists the tests play.
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// Checks done before each round of DoEvents plus a 5 ms sleep, and once more after the
        /// loop, so a condition that turns true just as the timeout passes still returns true.
        /// </summary>
        public static bool Pump(Func<bool> done, int timeoutMs)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < timeoutMs)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
            return done();
        }

        /// <summary>
        /// A condition that never holds makes Pump run for the full time, so the UI keeps
        /// processing messages while the test waits.
        /// </summary>
        public static void Wait(int ms)
        {
            Pump(() => false, ms);
        }

        /// <summary>
        /// The trailing separator lets callers build file paths as folder + name.
        /// </summary>
        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "vellalio-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Returns only the name, so callers prepend the folder themselves. The Graphics is
        /// disposed before the bitmap is saved.
        /// </summary>
        public static string Picture(string folder, string name, int width, int height, Color color)
        {
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.Clear(color);
                bitmap.Save(folder + name, ImageFormat.Png);
            }
            return name;
        }

        /// <summary>
        /// Only the AVI main header, which is all the media-player stand-in reads.
        /// </summary>
        public static string Avi(string folder, string name, int lengthMs)
        {
            using (BinaryWriter w = new BinaryWriter(File.Create(folder + name)))
            {
                // Sizes follow the RIFF layout. The RIFF size is 80 bytes: the AVI form type, the
                // 12-byte LIST header with hdrl, the 8-byte avih header and its 56 bytes of data.
                // The LIST size is 68 bytes. The four-character tags are written as ASCII, one
                // byte each.
                w.Write("RIFF".ToCharArray()); w.Write(4 + 12 + 8 + 56);
                w.Write("AVI LIST".ToCharArray()); w.Write(4 + 8 + 56);
                w.Write("hdrlavih".ToCharArray()); w.Write(56);
                // At 1000 microseconds per frame, the frame count written below equals the length
                // in milliseconds, so 300 gives 300 frames lasting 300 ms.
                w.Write(1000); // microseconds per frame
                // Thirteen more integers complete the 56-byte header. Index 4 is the total frames
                // field, and all the others are zero.
                for (int i = 1; i < 14; i++)
                    w.Write(i == 4 ? lengthMs : 0); // total frames
            }
            return name;
        }

        /// <summary>
        /// Writes a play list such as the example reads: type, name pairs.
        /// </summary>
        public static string List(string folder, params object[] typeAndName)
        {
            // Expects an even number of arguments, type then name, and inserts each value into its
            // attribute as written. Returns the full path, unlike Picture and Avi.
            string xml = "<list>";
            for (int i = 0; i < typeAndName.Length; i += 2)
                xml += "<file type=\"" + typeAndName[i] + "\" name=\"" + typeAndName[i + 1] + "\"/>";
            File.WriteAllText(folder + "list.xml", xml + "</list>");
            return folder + "list.xml";
        }

        /// <summary>
        /// Closes the message boxes that the code shows on its error paths.
        /// </summary>
        public static System.Windows.Forms.Timer DismissMessageBoxes()
        {
            // The caller owns the returned timer and stops or disposes it. It only ticks while
            // messages are pumped, as in Pump or Wait.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                // Closes at most one modal form per tick and leaves the loop at once, so
                // enumeration does not go on over open forms that closing can change.
                foreach (Form form in Application.OpenForms)
                    if (form.Modal)
                    {
                        form.Close();
                        return;
                    }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// What frmTemp and the player keep to themselves or for their subclasses.
        /// </summary>
        public static object Member(object obj, string name, params object[] args)
        {
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;
            // Walks from the runtime type up through its base types, because a private member
            // declared on a base type is not found through the derived type. At each level a field
            // wins over a method, and a field ignores args.
            for (Type type = obj.GetType(); type != null; type = type.BaseType)
            {
                System.Reflection.FieldInfo field = type.GetField(name, flags);
                if (field != null)
                    return field.GetValue(obj);
                System.Reflection.MethodInfo method = type.GetMethod(name, flags);
                if (method != null)
                    return method.Invoke(obj, args);
            }
            throw new MissingMemberException(name);
        }

        public static Color ScreenPixel(Control control, int x, int y)
        {
            // Copies one pixel from the screen at the control's client point, so it reads what is
            // actually shown. The form must be visible and uncovered at that spot.
            using (Bitmap shot = new Bitmap(1, 1))
            {
                using (Graphics g = Graphics.FromImage(shot))
                    g.CopyFromScreen(control.PointToScreen(new Point(x, y)), Point.Empty, new Size(1, 1));
                return shot.GetPixel(0, 0);
            }
        }
    }
}
