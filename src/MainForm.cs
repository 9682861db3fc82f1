using System.ComponentModel;
using System.Windows.Forms;

namespace CommSetup
{
    public class MainForm : Form
    {
        private Label labelHost;
        private TextBox textBoxHost;
        private Label labelPort;
        private IntTextBox intTextBoxPort;
        private Label labelCommand;
        private HexTextBox hexTextBoxCommand;
        private Button buttonScanAll;

        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 停止全部地址扫描
        /// </summary>
        public void StopScanAll()
        {
        }

        #region Component Designer generated code
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private Container components = null;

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

        /// <summary> 
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.labelHost = new Label();
            this.textBoxHost = new TextBox();
            this.labelPort = new Label();
            this.intTextBoxPort = new IntTextBox();
            this.labelCommand = new Label();
            this.hexTextBoxCommand = new HexTextBox();
            this.buttonScanAll = new Button();
            this.SuspendLayout();
            // 
            // labelHost
            // 
            this.labelHost.AutoSize = true;
            this.labelHost.Location = new System.Drawing.Point(12, 15);
            this.labelHost.Name = "labelHost";
            this.labelHost.Text = "服务器地址";
            // 
            // textBoxHost
            // 
            this.textBoxHost.Location = new System.Drawing.Point(100, 12);
            this.textBoxHost.Name = "textBoxHost";
            this.textBoxHost.Size = new System.Drawing.Size(150, 21);
            this.textBoxHost.TabIndex = 0;
            this.textBoxHost.Text = "127.0.0.1";
            // 
            // labelPort
            // 
            this.labelPort.AutoSize = true;
            this.labelPort.Location = new System.Drawing.Point(12, 42);
            this.labelPort.Name = "labelPort";
            this.labelPort.Text = "端口";
            // 
            // intTextBoxPort
            // 
            this.intTextBoxPort.Location = new System.Drawing.Point(100, 39);
            this.intTextBoxPort.Name = "intTextBoxPort";
            this.intTextBoxPort.Size = new System.Drawing.Size(150, 21);
            this.intTextBoxPort.TabIndex = 1;
            this.intTextBoxPort.Text = "4001";
            // 
            // labelCommand
            // 
            this.labelCommand.AutoSize = true;
            this.labelCommand.Location = new System.Drawing.Point(12, 69);
            this.labelCommand.Name = "labelCommand";
            this.labelCommand.Text = "查询命令";
            // 
            // hexTextBoxCommand
            // 
            this.hexTextBoxCommand.Location = new System.Drawing.Point(100, 66);
            this.hexTextBoxCommand.Name = "hexTextBoxCommand";
            this.hexTextBoxCommand.Size = new System.Drawing.Size(150, 21);
            this.hexTextBoxCommand.TabIndex = 2;
            this.hexTextBoxCommand.Text = "0";
            // 
            // buttonScanAll
            // 
            this.buttonScanAll.Location = new System.Drawing.Point(100, 98);
            this.buttonScanAll.Name = "buttonScanAll";
            this.buttonScanAll.Size = new System.Drawing.Size(150, 25);
            this.buttonScanAll.TabIndex = 3;
            this.buttonScanAll.Text = "扫描全部地址";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(264, 135);
            this.Controls.Add(this.labelHost);
            this.Controls.Add(this.textBoxHost);
            this.Controls.Add(this.labelPort);
            this.Controls.Add(this.intTextBoxPort);
            this.Controls.Add(this.labelCommand);
            this.Controls.Add(this.hexTextBoxCommand);
            this.Controls.Add(this.buttonScanAll);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "通讯设置";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
