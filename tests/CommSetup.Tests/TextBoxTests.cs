using System;
using System.Windows.Forms;
using Xunit;

// 打开窗口的测试不并行运行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CommSetup.Tests
{
    public class TextBoxTests
    {
        const int WM_CHAR = 0x0102;
        const int WM_PASTE = 0x0302;

        // 测试用子类: 把消息直接送进 WndProc, 并数出到达 DefWndProc 的 WM_PASTE
        class HexBox : HexTextBox
        {
            public int Pastes;
            public void Send(int msg, char c) { Message m = Message.Create(Handle, msg, (IntPtr)c, IntPtr.Zero); WndProc(ref m); }
            protected override void DefWndProc(ref Message m) { if (m.Msg == WM_PASTE) Pastes++; base.DefWndProc(ref m); }
        }

        class IntBox : IntTextBox
        {
            public int Pastes;
            public void Send(int msg, char c) { Message m = Message.Create(Handle, msg, (IntPtr)c, IntPtr.Zero); WndProc(ref m); }
            protected override void DefWndProc(ref Message m) { if (m.Msg == WM_PASTE) Pastes++; base.DefWndProc(ref m); }
        }

        [Fact]
        public void HexTextBoxKeepsOnlyHexDigitsAndBackspace()
        {
            using (HexBox box = new HexBox())
            {
                foreach (char c in "0123456789gAbCdEfZ-aBcDeF\b")
                    box.Send(WM_CHAR, c);
                Assert.Equal("0123456789AbCdEfaBcDe", box.Text);
            }
        }

        [Fact]
        public void HexTextBoxPassesOnlyHexPastes()
        {
            using (HexBox box = new HexBox())
            {
                Clipboard.SetText("09afAF");
                box.Send(WM_PASTE, '\0');
                Assert.Equal(1, box.Pastes);
                Clipboard.SetText("12G");
                box.Send(WM_PASTE, '\0');
                Assert.Equal(1, box.Pastes);
            }
        }

        [Fact]
        public void HexTextBoxTextValue()
        {
            using (HexTextBox box = new HexTextBox())
            {
                Assert.Equal(0u, box.TextValue);
                box.Text = "1F";
                Assert.Equal(31u, box.TextValue);
                box.TextValue = 255;
                Assert.Equal("FF", box.Text);
            }
        }

        [Fact]
        public void IntTextBoxKeepsOnlyDigitsMinusAndBackspace()
        {
            using (IntBox box = new IntBox())
            {
                foreach (char c in "-12a.Z 34\b")
                    box.Send(WM_CHAR, c);
                Assert.Equal("-123", box.Text);
            }
        }

        [Fact]
        public void IntTextBoxPassesOnlyIntegerPastes()
        {
            using (IntBox box = new IntBox())
            {
                Clipboard.SetText("-4001");
                box.Send(WM_PASTE, '\0');
                Assert.Equal(1, box.Pastes);
                Clipboard.SetText("40a1");
                box.Send(WM_PASTE, '\0');
                Assert.Equal(1, box.Pastes);
            }
        }

        [Fact]
        public void IntTextBoxTextValue()
        {
            using (IntTextBox box = new IntTextBox())
            {
                Assert.Equal(0, box.TextValue);
                box.Text = "-";
                Assert.Equal(0, box.TextValue);
                box.Text = "-12";
                Assert.Equal(-12, box.TextValue);
            }
        }
    }
}
