/*
 * Starts a player window from the command line. Start builds an frmTemp and hooks its EssOnLoad,
 * so the list is read and playback begins only once the form loads. Main hands that form to the
 * Windows Forms message loop. The first argument is an XML list whose child elements each become
 * one play-list entry; optional second and third arguments set the play mode and an idle timeout.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using VellaLio.FileConfOper;
using VellaLio.VideoAndPic;

namespace VellaLio.Examples.Player
{
    /// <summary>
    /// 宿主程序：Player.exe &lt;list.xml&gt; [Single|order|Loop|Random] [idle-ms]
    /// </summary>
    public static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(Start(args));
        }

        /// <summary>
        /// 创建 frmTemp，载入时把列表交给它的播放器并开始播放
        /// </summary>
        public static frmTemp Start(string[] args)
        {
            frmTemp form = new frmTemp();
            // The full path is resolved now, before the form loads, so the folder derived from it
            // later does not depend on the working directory at load time.
            string listFile = Path.GetFullPath(args[0]);
            form.EssOnLoad += delegate
            {
                TFilePart list = new TFilePart();
                TSerializationXml xml = new TSerializationXml();
                foreach (XElement element in XElement.Load(listFile).Elements())
                    list.AddFileChild(xml.DesSerialization(element));
                // Entries hold bare file names, so the player gets the list's folder with a
                // trailing separator; for example lists/show.xml gives the full path of lists plus
                // the separator.
                form.PlayVediaoAndPic1.FPath = Path.GetDirectoryName(listFile) + Path.DirectorySeparatorChar;
                form.PlayVediaoAndPic1.PlayFile_List = list;
                if (args.Length > 1)
                    form.PlayVediaoAndPic1.Play_Mode = (PlayMode)Enum.Parse(typeof(PlayMode), args[1]);
                if (args.Length > 2)
                {
                    // The value is read as milliseconds and set together with TimerAutoBack, the
                    // pair the form's idle check uses.
                    form.TimeOut = int.Parse(args[2]);
                    form.TimerAutoBack = true;
                }
                form.PlayVediaoAndPic1.Play();
            };
            form.PlayVediaoAndPic1.EssOnFileIsNull += delegate(string path, string name)
            {
                // The handler receives the folder and the name separately, so it joins them to
                // print the full path.
                Console.WriteLine("Missing file: " + path + name);
            };
            return form;
        }
    }
}
