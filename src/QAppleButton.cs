/*
 * A Label that behaves like an image button. It shows UpImag at rest, switches to DownImag while
 * the mouse is pressed, and shows UpImag again on release. AutoSize is turned off and the text is
 * centred, so the caption sits over the picture at whatever size the layout gives it. ButtonText
 * and Caption both read and write the same Text, and Index is a stored integer with no behaviour
 * here.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VellaLio
{
    public class QAppleButton : System.Windows.Forms.Label
    {
        private System.Drawing.Image downImag = null;
        private int mCornerRadius = 8;
        private System.Drawing.Image upImag = null;
        #region 定制组件

        /// <summary>
        /// 定义按钮按下后的图片
        /// </summary>
        public System.Drawing.Image DownImag
        {
            get { return downImag; }
            set { downImag = value; }
        }
        /// <summary>
        /// 按钮的文本内容
        /// </summary>
        public string ButtonText
        {
            get { return this.Text; }
            set { this.Text = value; }
        }
        /// <summary>
        /// 按钮的边角设置
        /// </summary>
        public int CornerRadius
        {
            get { return mCornerRadius; }
            set
            {
                // Changing the radius invalidates the label so it is repainted.
                mCornerRadius = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// 定义按钮图片
        /// </summary>
        public Image UpImag
        {
            get { return upImag; }
            set
            {
                // Unlike CornerRadius, setting UpImag does not repaint. A new value appears at the
                // next mouse release.
                upImag = value;
            }
        }
        /// <summary>
        /// 按钮标题
        /// </summary>
        public string Caption
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        int index;
        /// <summary>
        /// 按钮的索引
        /// </summary>
        public int Index
        {
            get { return index; }
            set { index = value; }
        }
        #endregion

        public QAppleButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 创建组件后，会调用的函数
        /// </summary>
        protected override void OnCreateControl()
        {
            //允许设置按钮大小
            this.AutoSize = false;

            //使按钮显示文本在按钮中间
            TextAlign = ContentAlignment.MiddleCenter;

            //指定按钮未按下时的背景图片
            if (UpImag != null)
                Image = UpImag;


            base.OnCreateControl();
        }
        /// <summary>
        /// Image is swapped here, not BackgroundImage. A null DownImag leaves the current image in
        /// place.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {

            //设置按下后的图片
            if (downImag != null)
                Image = downImag;

            base.OnMouseDown(e);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            //还原按钮未按下时的背景图片
            if (upImag != null)
                Image = upImag;

            base.OnMouseUp(e);
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QAppleButton));
            this.SuspendLayout();

            //允许设置按钮大小
            this.AutoSize = false;

            this.ResumeLayout(false);

            //使按钮显示文本在按钮中间
            TextAlign = ContentAlignment.MiddleCenter;

            //指定按钮未按下时的背景图片
            if (UpImag != null)
                this.BackgroundImage = UpImag;

        }
        #endregion
    }
}
