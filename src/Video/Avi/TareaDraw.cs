/*
 * Prepares a picture for a panel, then paints it onto that panel in strips or columns. Init loads
 * the file, scales it to fit while keeping its aspect ratio, centres it on a black bitmap the size
 * of the panel, and keeps a Graphics for the panel. A DrawGraphics override then copies that
 * bitmap to the panel piece by piece, disposes it, and sets the caller's flag to false. The base
 * class paints two horizontal bands that grow down from the top and from the middle, pausing
 * between steps; each subclass changes only the strip pattern and adds a final full copy. Init
 * must be called before every DrawGraphics call, because drawing disposes the bitmap.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace VellaLio.Video.Avi
{
    /// <summary>
    /// Base contract for one transition: Init prepares the picture and the target panel,
    /// DrawGraphics paints it, and Disposeable frees what Init created.
    /// </summary>
    public abstract class IA_areaDraw : IDisposable
    {
        /// <summary>
        /// 绘画过程
        /// </summary>
        /// <param name="DrawIng">是否完成</param>
        public abstract void DrawGraphics(ref bool DrawIng);
        /// <summary>
        /// 初始化
        /// </summary>
        public abstract bool Init(string FileName, int PanelWidth, int PanelHeight, int DrawMinHeight, int ThreadSleepTime, Panel gPanel);
        /// <summary>
        /// 获取或者设置图片
        /// </summary>
        public abstract string Pic_Name{get;set;}
        /// <summary>
        /// 资源处理
        /// </summary>
        public abstract void Disposeable();

        /// <summary>
        /// Explicit interface implementation, so a using block over any IA_areaDraw runs the
        /// subclass cleanup in Disposeable.
        /// </summary>
        void IDisposable.Dispose()
        {
            Disposeable(); 
        }
    }

    /// <summary>
    /// 由上往下消去图像
    /// </summary>
    public class TareaDraw : IA_areaDraw
    {
        private string PicName = "";
        //指定绘图起始点
        protected int x = 0;
        /// <summary>
        /// Both stay 0: every strip is placed from the bitmap's top-left corner.
        /// </summary>
        protected int y = 0;
        /// <summary>
        /// Set in Init to the panel size, not to the picture size, since the picture is centred on
        /// a panel-sized bitmap.
        /// </summary>
        protected int Width = 0;
        protected int Height = 0;

        /// <summary>
        /// Owned by this object from Init until DrawGraphics ends, when its using block disposes
        /// it.
        /// </summary>
        protected Bitmap MyBitmap = null;
        /// <summary>
        /// Graphics for the panel surface, from Control.CreateGraphics; what it draws is not kept
        /// when the panel repaints.
        /// </summary>
        protected Graphics g = null;
        protected Panel MyPanel = null;

        /// <summary>
        /// Strip thickness in pixels; in TareaDraw_3 and TareaDraw_4 it is used as a column width
        /// instead.
        /// </summary>
        protected int DrawHeight = 0;
        /// <summary>
        /// Pause in milliseconds after each strip pair; only the base DrawGraphics uses it.
        /// </summary>
        protected int SleepTime = 0;

        #region IA_areaDraw 成员

        public override string Pic_Name
        {
            get
            {
                return PicName;
            }
            set
            {
                PicName = value;
            }
        }

        public override bool  Init(string FileName,int PanelWidth,int PanelHeight,int DrawMinHeight,int ThreadSleepTime, Panel gPanel)
        {
            try
            {
                Pic_Name = FileName;
                Bitmap pb = new Bitmap(PicName);
                //求出缩小的最大倍数
                // Scale by the larger ratio so both sides fit the panel and the aspect ratio is
                // kept. For example, a 1600x900 picture on an 800x600 panel gives ratioW 2 and
                // ratioH 1.5, so it is drawn at 800x450.
                float ratioW = (float)pb.Width / PanelWidth;
                float ratioH = (float)pb.Height / PanelHeight;

                int rw = 0;
                int rh = 0;

                // Ties go to the else branch: a 400x300 picture on an 800x600 panel gives ratios
                // 0.5 and 0.5, so it is divided by ratioH and scaled up to 800x600.
                if (ratioW - ratioH > 0) { rw = Convert.ToInt32(pb.Width / ratioW); rh = Convert.ToInt32(pb.Height / ratioW); }
                else { rw = Convert.ToInt32(pb.Width / ratioH); rh = Convert.ToInt32(pb.Height / ratioH); }

                MyBitmap = new Bitmap(PanelWidth, PanelHeight);

                // Centres the scaled picture; 800x450 on an 800x600 bitmap starts at (0, 75),
                // leaving black bands of 75 rows above and below.
                Rectangle r5 = new Rectangle((MyBitmap.Width - rw) / 2, (MyBitmap.Height - rh) / 2, rw, rh);

                Graphics g1 = Graphics.FromImage(MyBitmap);
                g1.Clear(Color.Black);
                g1.DrawImage(pb, r5);
                // The temporary Graphics is released before the panel's Graphics is taken; pb is
                // released at the end of the try.
                g1.Dispose();
                Width = MyBitmap.Width;
                Height = MyBitmap.Height;

                MyPanel = gPanel;
                g = MyPanel.CreateGraphics();
                SleepTime = ThreadSleepTime;
                DrawHeight = DrawMinHeight;
                pb.Dispose(); pb = null;
            }
            catch
            {
                // Any failure, such as a missing or unreadable file, returns false, and the fields
                // set so far stay as they are.
                return false;
            }
            return true;
        }

        public override void DrawGraphics(ref bool DrawIng)
        {
            try
            {
                //横向绘图(即第一个参数为0) 
                int r = 0;
                // The using block disposes MyBitmap when drawing ends or throws.
                using (MyBitmap)
                {
                    // With Height 600 and DrawHeight 10, r runs 0, 10, … 310: 32 passes. Each pass
                    // paints one band at r and a second band starting at 300 + r.
                    while (r <= Height / 2 + DrawHeight)
                    {
                        Rectangle rect = new Rectangle(0, r, Width, DrawHeight);
                        r = r + DrawHeight;
                        // Source and destination rectangles are the same, so each strip lands at
                        // the position it has in the bitmap.
                        g.DrawImage(MyBitmap, rect, rect, GraphicsUnit.Pixel);

                        rect = new Rectangle(0, Height / 2 + r, Width, DrawHeight);
                        g.DrawImage(MyBitmap, rect, rect, GraphicsUnit.Pixel);

                        System.Threading.Thread.Sleep(SleepTime);
                    }
                }
            }
            catch 
            {
                
            }
            // Reached even after an exception, so a caller polling the flag is always released.
            DrawIng = false;
        }

        public override void Disposeable()
        {
            try
            {
                // Runs after DrawGraphics has already disposed the bitmap; if Init failed, a field
                // may be null, and the resulting exception is swallowed.
                MyBitmap.Dispose();
                MyBitmap = null;
                g.Dispose();
                g = null;
                GC.Collect();
            }
            catch
            {
            }
        }

        #endregion
    }

    /// <summary>
    /// 由上往下出现
    /// </summary>
    public class TareaDraw_1 : TareaDraw
    {
        #region IA_areaDraw 成员

        public override void DrawGraphics(ref bool DrawIng)
        {
            try
            {
                int r;
                Rectangle rect2;
                using (MyBitmap)
                {
                    r = 0;
                    // Same strip pattern as the base class but without the pause, then one full
                    // copy of the bitmap.
                    while (r <= Height / 2 + DrawHeight)
                    {
                    	Rectangle rect = new Rectangle(0, r, Width, DrawHeight);
                    	r = r + DrawHeight;
                    	g.DrawImage(MyBitmap, rect, rect, GraphicsUnit.Pixel);
                    
                    	rect = new Rectangle(0, Height / 2 + r, Width, DrawHeight);
                    	g.DrawImage(MyBitmap, rect, rect, GraphicsUnit.Pixel);
                    }
                    rect2 = new Rectangle(0, 0, MyBitmap.Width, MyBitmap.Height);
                    g.DrawImage(MyBitmap, rect2, rect2, GraphicsUnit.Pixel);
                }
            }
            catch
            {

            }
            DrawIng = false;
        }

        #endregion
    }

    /// <summary>
    /// 由下往上出现
    /// </summary>
    public class TareaDraw_2 : TareaDraw
    {
        #region IA_areaDraw 成员

        public override void DrawGraphics(ref bool DrawIng)
        {
            try
            {
                int r;
                using (MyBitmap)
                {
                    r = 0;
                    while (r <= Height / 2 + DrawHeight)
                    {
                        // r is advanced only after both strips are drawn: the top band grows down
                        // from 0 while the bottom band starts at Height - r and moves up, and they
                        // meet near the middle.
                        Rectangle rect = new Rectangle(0, r, Width, DrawHeight);
                        g.DrawImage(MyBitmap, rect, rect, GraphicsUnit.Pixel);

                        rect = new Rectangle(0,Height-r, Width, DrawHeight);
                        g.DrawImage(MyBitmap, rect, rect, GraphicsUnit.Pixel);
                        r = r + DrawHeight;
                    }
                    // The final full copy covers any rows the two bands did not reach.
                    Rectangle rect2 = new Rectangle(0, 0, MyBitmap.Width, MyBitmap.Height);
                    g.DrawImage(MyBitmap, rect2, rect2, GraphicsUnit.Pixel);
                }
            }
            catch
            {

            }
            DrawIng = false;
        }

        #endregion
    }

    /// <summary>
    /// 由左往右出现
    /// </summary>
    public class TareaDraw_3 : TareaDraw
    {

        #region IA_areaDraw 成员

        public override void DrawGraphics(ref bool DrawIng)
        {
            try
            {
                int r;
                using (MyBitmap)
                {
                    r = 0;
                    // Columns of width DrawHeight: one sweeps right from x = 0, the other from x =
                    // Width / 2 + r.
                    while (r <= Width / 2 + DrawHeight)
                    {
    
                        Rectangle rect = new Rectangle(r, 0, DrawHeight, Height);
                        r = r + DrawHeight;
                        g.DrawImage(MyBitmap, rect, rect, GraphicsUnit.Pixel);

                        rect = new Rectangle(Width / 2 + r, 0, DrawHeight, Height);
                        g.DrawImage(MyBitmap, rect, rect, GraphicsUnit.Pixel);
                    }
                    Rectangle rect2 = new Rectangle(0, 0, MyBitmap.Width, MyBitmap.Height);
                    g.DrawImage(MyBitmap, rect2, rect2, GraphicsUnit.Pixel);
                }
            }
            catch
            {

            }
            DrawIng = false;
        }

        #endregion
    }

    /// <summary>
    /// 由右往左
    /// </summary>
    public class TareaDraw_4 : TareaDraw
    {
        #region IA_areaDraw 成员

        public override void DrawGraphics(ref bool DrawIng)
        {
            try
            {
                int r;
                using (MyBitmap)
                {
                    r = 0;
                    while (r <= Width / 2 + DrawHeight)
                    {

                        Rectangle rect = new Rectangle(r, 0, DrawHeight, Height);
                        g.DrawImage(MyBitmap, rect, rect, GraphicsUnit.Pixel);

                        // Columns come from both edges and meet near the centre; the full copy
                        // afterwards fills any gap.
                        rect = new Rectangle(Width-r, 0, DrawHeight, Height);
                        g.DrawImage(MyBitmap, rect, rect, GraphicsUnit.Pixel);
                        r = r + DrawHeight;
                    }
                    Rectangle rect2 = new Rectangle(0, 0, MyBitmap.Width, MyBitmap.Height);
                    g.DrawImage(MyBitmap, rect2, rect2, GraphicsUnit.Pixel);
                }
            }
            catch
            {

            }
            DrawIng = false;
        }

        #endregion
    }
}
