/*
 * A small user control showing one centred white label that tells the user loading is under way.
 * The label fills the whole control.
 */
using System.Windows.Forms;

namespace VellaLio
{
    /// <summary>
    /// 载入时显示的等待面板
    /// </summary>
    public class WaitFrm : UserControl
    {
        public WaitFrm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null and this branch is
            // skipped unless other code sets it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private System.Windows.Forms.Label label1;

        /// <summary>
        /// 定义在容器中的组件列表 
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "正在载入，请稍候……";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // WaitFrm
            // 
            this.Controls.Add(this.label1);
            this.Name = "WaitFrm";
            this.Size = new System.Drawing.Size(272, 68);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
