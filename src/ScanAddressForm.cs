/*
 * A fixed-size dialog that shows per-address scan states in an AddressMapControl and lets the
 * owning MainForm update them from any thread. Closing the dialog tells the MainForm to stop
 * scanning.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CommSetup
{
    public class ScanAddressForm : Form
    {
        private MainForm main;
        private AddressMapControl addressMapControl1;

        private delegate void SetStateCallback(byte addr, byte state);

        public ScanAddressForm(MainForm form)
        {
            main = form;
            InitializeComponent();
        }

        public void SetState(byte addr, byte state)
        {
            // A call from a non-UI thread is re-dispatched through Invoke. Invoke blocks the
            // caller until this same method runs again on the UI thread and takes the else branch.
            if (this.addressMapControl1.InvokeRequired)
            {
                SetStateCallback d = new SetStateCallback(SetState);
                this.Invoke(d, new object[] { addr, state });
            }
            else
            {
                this.addressMapControl1.SetState(addr, state);
            }
        }

        private void ScanAddressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops the scan whenever this window starts closing, whatever the cause.
            main.StopScanAll();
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
            this.addressMapControl1 = new AddressMapControl();
            this.SuspendLayout();
            // 
            // addressMapControl1
            // 
            this.addressMapControl1.Location = new System.Drawing.Point(12, 12);
            this.addressMapControl1.Name = "addressMapControl1";
            this.addressMapControl1.Size = new System.Drawing.Size(550, 359);
            this.addressMapControl1.TabIndex = 0;
            // 
            // ScanAddressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(574, 383);
            this.Controls.Add(this.addressMapControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScanAddressForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "地址扫描图示";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ScanAddressForm_FormClosing);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
