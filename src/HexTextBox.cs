/*
 * A TextBox that lets only hexadecimal digits in and exposes its text as an unsigned integer
 * through TextValue. It filters typed characters and clipboard pastes in its window procedure.
 * Input that fails the check is dropped silently by not passing the message on to the base
 * TextBox. All other messages go through unchanged.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace CommSetup
{
    public class HexTextBox : TextBox
    {
        public HexTextBox()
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
        public uint TextValue
        {
            get
            {
                // Prefixing "0" makes an empty box read as 0 and leaves other values unchanged,
                // e.g. "1A" becomes "01A" = 26. More than eight significant hex digits overflow
                // uint, and Convert.ToUInt32 then throws.
                return Convert.ToUInt32("0" + this.Text, 16);
            }
            set
            {
                // Writes uppercase hex with no padding, e.g. 255 becomes "FF" and 0 becomes "0".
                this.Text = value.ToString("X");
            }
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_CHAR: 
                    //按键是否有效，计算键值WParam低位
                    byte b = (byte)(m.WParam);
                    // Only the low byte of WParam is tested. ASCII 0-9, A-F, a-f and backspace
                    // (0x08) reach the base control, so any other character, including other
                    // control codes, is swallowed.
                    if ((b >= 0x30 && b <= 0x39) ||
                        (b >= 0x41 && b <= 0x46) ||
                        (b >= 0x61 && b <= 0x66) ||
                        b == 0x08)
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
                            if (cA[i]>=0x30 && cA[i]<=0x39)
                            {
                                continue;
                            }
                            if (cA[i]>=0x41 && cA[i]<=0x46)
                            {
                                continue;
                            }
                            if (cA[i] >= 0x61 && cA[i] <=0x66)
                            {
                                continue;
                            }
                            //发现异样
                            isSafe = false;
                            break;
                        }
                    }
                    // isSafe stays true when the clipboard holds no text, so such pastes are left
                    // to the base control.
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
