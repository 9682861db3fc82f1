/*
 * Connects over TCP to the host and port typed in, then probes addresses 0 to 255 in turn on a
 * background thread while a modal ScanAddressForm shows each result. The scan goes on while client
 * still holds its own connection. StopScanAll clears client and closes the socket, which fails
 * that check and breaks any blocked socket call into ScanAll's catch.
 */
using System;
using System.ComponentModel;
using System.Net.Sockets;
using System.Threading;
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

        // 扫描所用的连接; StopScanAll 关闭后置为 null, 扫描线程据此停止
        private volatile TcpClient client;
        // 等待应答的时间(毫秒)
        private const int ReplyTimeout = 50;

        public MainForm()
        {
            InitializeComponent();
        }

        private void buttonScanAll_Click(object sender, EventArgs e)
        {
            TcpClient tcp = new TcpClient();
            try
            {
                tcp.Connect(textBoxHost.Text, intTextBoxPort.TextValue);
            }
            catch (Exception ex)
            {
                // Closing releases the unconnected socket; returning here opens no dialog and
                // starts no scan.
                tcp.Close();
                MessageBox.Show(this, ex.Message, this.Text);
                return;
            }
            // Once client no longer holds this connection, whether cleared by StopScanAll or
            // replaced by a later click, the loop stops at its next address.
            client = tcp;
            // The cast keeps only the low 8 bits, so a typed 1FF is sent as FF.
            byte command = (byte)hexTextBoxCommand.TextValue;
            using (ScanAddressForm form = new ScanAddressForm(this))
            {
                Thread thread = new Thread(() => ScanAll(tcp, form, command));
                thread.IsBackground = true;
                // Starting the thread on Shown means SetState is only called once the dialog is on
                // screen.
                form.Shown += delegate { thread.Start(); };
                form.ShowDialog(this);
            }
        }

        /// <summary>
        /// 探测帧: 向每个地址发送两个字节 {地址, 查询命令}; 在 ReplyTimeout 内收到第一个字节
        /// 为该地址的应答, 则该地址有设备(状态 1, 绿色), 否则无设备(状态 2, 灰色)。
        /// </summary>
        private void ScanAll(TcpClient tcp, ScanAddressForm form, byte command)
        {
            try
            {
                NetworkStream stream = tcp.GetStream();
                byte[] reply = new byte[2];
                for (int addr = 0; addr < 256 && client == tcp; addr++)
                {
                    // 丢弃尚未读取的字节
                    while (tcp.Available > 0)
                    {
                        // Without this drain, a reply that arrives after its timeout would be
                        // taken as the answer to the next address.
                        stream.Read(reply, 0, reply.Length);
                    }
                    stream.Write(new byte[] { (byte)addr, command }, 0, 2);
                    // Poll takes microseconds. A late reply from address 3 that arrives while 4 is
                    // probed starts with 3, so 4 counts as silent.
                    bool answered = tcp.Client.Poll(ReplyTimeout * 1000, SelectMode.SelectRead)
                        && stream.Read(reply, 0, reply.Length) > 0 && reply[0] == addr;
                    form.SetState((byte)addr, answered ? (byte)1 : (byte)2);
                }
            }
            catch (Exception)
            {
                // 连接已关闭或对话框已关闭: 扫描结束
            }
        }

        /// <summary>
        /// 停止全部地址扫描并关闭连接; 不等待扫描线程, 它可能正在 SetState 中等待界面线程
        /// </summary>
        public void StopScanAll()
        {
            // A second call finds null and does nothing.
            TcpClient tcp = client;
            client = null;
            if (tcp != null)
            {
                tcp.Close();
            }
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
            this.buttonScanAll.Click += new System.EventHandler(this.buttonScanAll_Click);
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
