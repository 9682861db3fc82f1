/*
 * A TextBox restricted to decimal digits and minus signs, which exposes its text as a signed
 * integer through TextValue. It filters typed characters and clipboard pastes in its window
 * procedure. Rejected input is dropped by not forwarding the message to the base TextBox.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace CommSetup
{
    public class IntTextBox : TextBox
    {
        public IntTextBox()
            :base()
        {
            InitializeComponent();
        }

        const int WM_CONTEXTMENU = 0x007B;
        const int WM_CHAR = 0x0102;
        const int WM_CUT = 0x0300;
        const int WM_COPY = 0x0301;
        const int WM_PASTE = 0x0302;
        const int WM_CLEAR = 0x0303;
        const int WM_UNDO = 0x0304;

        [Description("获取或设置整数值")]
        public int TextValue
        {
            get
            {
                // An empty box or a lone "-" reads as 0, since int.Parse would throw on either.
                if (this.Text.Length == 0)
                {
                    return 0;
                }
                if (this.Text.Length == 1 && this.Text[0] == '-')
                {
                    return 0;
                }
                // The filters admit '-' at any position and in any count. Text such as "1-2" or
                // "--5", or digits beyond the int range, therefore make int.Parse throw.
                return int.Parse(this.Text);
            }
            set
            {
                this.Text = value.ToString();
            }
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_CHAR: 
                    //按键是否有效，计算键值WParam低位
                    byte b = (byte)(m.WParam);
                    // Accepts ASCII digits, backspace (0x08) and '-' (0x2D), judged on the low
                    // byte of WParam; every other character is discarded.
                    if ((b >= 0x30 && b <= 0x39) ||
                        b == 0x08 ||
                        b == 0x2D)
                    {
                        base.WndProc(ref m);
                    }
                    break;
                case WM_PASTE: 
                    //检查一下是否有效
                    IDataObject iData = Clipboard.GetDataObject();
                    bool isSafe = true;
                    //可否是文本
                    if (iData.GetDataPresent(DataFormats.Text))
                    {
                        //原始文本
                        string s = (string)iData.GetData(DataFormats.Text);
                        char[] cA = s.ToCharArray();
                        //逐字符检查
                        for (int i = 0; i < cA.Length; i++)
                        {
                            // Minus signs are let through wherever they occur, while any other
                            // non-digit rejects the whole paste; an empty string passes.
                            if (cA[i] == '-')
                            {
                                continue;
                            }
                            if (cA[i] < 0x30 || cA[i] > 0x39)
                            {
                                //发现异样
                                isSafe = false;
                                break;
                            }
                        }
                    }
                    // A clipboard without text leaves isSafe true, so the paste is passed to the
                    // base control.
                    if (isSafe)
                    {
                        base.WndProc(ref m);
                    }
                    break;
                default:
                    base.WndProc(ref m);
                    break;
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
            components = new Container();	
        }
        #endregion
    }

}
