/*
 * A WinForms button that loads a class by name through reflection when clicked, creates an
 * instance and calls one parameterless method on it. ExeFileName, TheClassName and TheMethodName
 * must all be set before a click does anything. The click handler compares ExeFileName with the
 * running executable's path to choose between loading another assembly from disk and resolving the
 * type inside the current process.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
namespace VellaLio
{
    #region 反射按钮
    /// <summary>
    /// 定义主托盘上的应用程序
    /// </summary>
    public class MyReflectorButton : System.Windows.Forms.Button
    {
        /// <summary>
        /// The three targets start as empty strings, so the Trim checks in the click handler can
        /// run before any of them is set.
        /// </summary>
        string ExeName = "";
        string ClassName = "";
        string MethodName = "";

        public MyReflectorButton()
        {
            InitializeComponent();
        }


        #region 自定义占位应用程序属性
        /// <summary>
        /// 占位应用程序要启动的Exe程序名
        /// </summary>
        public string ExeFileName
        {
            set
            {
                this.ExeName = value;
            }
            get
            {
                return this.ExeName;
            }

        }

        /// <summary>
        /// 执行类的类名
        /// </summary>
        public string TheClassName
        {
            set
            {
                this.ClassName = value;
            }
            get
            {
                return this.ClassName;
            }

        }

        /// <summary>
        /// 类启动的方法
        /// </summary>
        public string TheMethodName
        {
            set
            {
                this.MethodName = value;
            }
            get
            {
                return this.MethodName;
            }

        }
        #endregion

        #region 绘制图形
        protected override void OnPaint(PaintEventArgs pe)
        {


            base.OnPaint(pe);
        }
        #endregion
        #region 按钮点击
        /// <summary>
        /// 按钮点击事件： 定义按钮被点击后要执行的占位类程序
        /// 用于界面切换控制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MyReflectorButton_Click(object sender, EventArgs e)
        {
            // If any of the three targets is blank, the click is ignored without any message.
            if (this.ExeName.Trim() == ""
                || this.ClassName.Trim() == ""
                || this.MethodName.Trim() == "")
            {
                return;
            }

            try
            {
                //定义变量
                //定义公共对象
                Assembly assem;
                object obj;

                //定义类型
                Type ctl;
                MethodInfo mi;

                //如果使用其它应用程序中的窗体
                if (Application.ExecutablePath.ToUpper() != this.ExeName.ToUpper())
                {
                    //装载应用程序的程序集体
                    if (File.Exists(this.ExeName))
                    {
                        // The path comparison above is a case-insensitive match on the full
                        // executable path, so a relative ExeFileName always takes this branch, and
                        // a file that does not exist makes the click do nothing. ClassName must be
                        // the full type name. The empty Type array selects the public
                        // parameterless overload of the method.
                        assem = Assembly.LoadFrom(this.ExeName);
                        //实例化类
                        obj = assem.CreateInstance(this.ClassName);

                        //用于装载类的类型
                        ctl = assem.GetType(this.ClassName);

                        //执行类的方法
                        mi = ctl.GetMethod(this.MethodName, new Type[] { });
                        mi.Invoke(obj, null);
                    }
                }
                else//定义应用程序的接口
                {
                    //传回类
                    ctl = Type.GetType(this.ClassName);
                    //执行类的方法
                    mi = ctl.GetMethod(this.MethodName, new Type[] { });

                    //允许变量
                    obj = Assembly.GetAssembly(ctl).CreateInstance(this.ClassName);
                    // Type.GetType with a plain name searches only the calling assembly and the
                    // core library. A type that is not found leaves ctl null, and the calls that
                    // follow throw into the catch below.
                    mi.Invoke(obj, null);
                }
            }
            catch (Exception exc)
            {
                // Every load, lookup or invocation failure is shown in a message box instead of
                // propagating. An exception thrown by the invoked method arrives wrapped by
                // reflection, so the message shown is the wrapper's.
                MessageBox.Show(exc.Message);
            }

        }

        #endregion

        #region 组件生成设计器
        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MyReflectorButton
            // 
            this.Click += new System.EventHandler(this.MyReflectorButton_Click);
            this.ResumeLayout(false);

        }
        #endregion
        System.ComponentModel.IContainer components = null;

    }
    #endregion
}
