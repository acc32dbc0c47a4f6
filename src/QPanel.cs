/*
 * A Panel with a fixed designer size whose only added behaviour is centring itself horizontally in
 * its parent on request.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VellaLio
{
    public class QPanel : System.Windows.Forms.Panel
    {

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // QPanel
            // 
            this.Name = "QPanel";
            this.Size = new System.Drawing.Size(639, 409);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// 定义在容器中的组件列表 
        /// </summary>
        System.ComponentModel.IContainer components = null;

        public QPanel()
        {
            InitializeComponent();
        }

        public void RefreshLocation()
        {
            try
            {
                // Left becomes half of the spare width, so an 800-wide parent and a 640-wide panel
                // give 80. A wider panel gets a negative Left, and a missing parent throws and is
                // ignored.
                this.Left = (this.Parent.Width - this.Width) / 2;
            }
            catch
            { }
        }

    }
}
