/*
 * Feeds window messages straight into each box's WndProc. Typed characters must leave only the
 * allowed ones plus backspace edits, and a paste must reach default handling only when the
 * clipboard text is allowed. TextValue must convert between text and number both ways.
 */
using System;
using System.Windows.Forms;
using Xunit;

// 打开窗口的测试不并行运行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CommSetup.Tests
{
    public class TextBoxTests
    {
        /// <summary>
        /// Win32 message numbers for a typed character and for paste.
        /// </summary>
        const int WM_CHAR = 0x0102;
        const int WM_PASTE = 0x0302;

        // 测试用子类: 把消息直接送进 WndProc, 并数出到达 DefWndProc 的 WM_PASTE
        interface IBox : IDisposable
        {
            int Pastes { get; }
            string Text { get; }
            void Send(int msg, char c);
        }

        class HexBox : HexTextBox, IBox
        {
            public int Pastes { get; private set; }
            public void Send(int msg, char c) { Message m = Message.Create(Handle, msg, (IntPtr)c, IntPtr.Zero); WndProc(ref m); }
            protected override void DefWndProc(ref Message m) { if (m.Msg == WM_PASTE) Pastes++; base.DefWndProc(ref m); }
        }

        class IntBox : IntTextBox, IBox
        {
            public int Pastes { get; private set; }
            public void Send(int msg, char c) { Message m = Message.Create(Handle, msg, (IntPtr)c, IntPtr.Zero); WndProc(ref m); }
            protected override void DefWndProc(ref Message m) { if (m.Msg == WM_PASTE) Pastes++; base.DefWndProc(ref m); }
        }

        /// <summary>
        /// For hex, g, Z and - are dropped, letter case is kept and the final backspace removes F.
        /// For int, a, the dot, Z and the space are dropped and the backspace removes 4.
        /// </summary>
        [Theory]
        [InlineData(typeof(HexBox), "0123456789gAbCdEfZ-aBcDeF\b", "0123456789AbCdEfaBcDe")]
        [InlineData(typeof(IntBox), "-12a.Z 34\b", "-123")]
        public void TypingKeepsOnlyAllowedCharactersAndBackspace(Type type, string typed, string kept)
        {
            // Reading Handle in Send creates the window, so no form is needed.
            using (IBox box = (IBox)Activator.CreateInstance(type))
            {
                foreach (char c in typed)
                    box.Send(WM_CHAR, c);
                Assert.Equal(kept, box.Text);
            }
        }

        /// <summary>
        /// The second paste must be stopped before DefWndProc, which leaves the count at 1. Hex
        /// rejects the G, and int rejects the a in 40a1.
        /// </summary>
        [Theory]
        [InlineData(typeof(HexBox), "09afAF", "12G")]
        [InlineData(typeof(IntBox), "-4001", "40a1")]
        public void PasteIsHandedOnOnlyForAllowedText(Type type, string allowed, string other)
        {
            using (IBox box = (IBox)Activator.CreateInstance(type))
            {
                Clipboard.SetText(allowed);
                box.Send(WM_PASTE, '\0');
                Assert.Equal(1, box.Pastes);
                Clipboard.SetText(other);
                box.Send(WM_PASTE, '\0');
                Assert.Equal(1, box.Pastes);
            }
        }

        [Fact]
        public void HexTextBoxTextValue()
        {
            using (HexTextBox box = new HexTextBox())
            {
                // An empty box reads as 0, and setting 255 writes upper-case FF.
                Assert.Equal(0u, box.TextValue);
                box.Text = "1F";
                Assert.Equal(31u, box.TextValue);
                box.TextValue = 255;
                Assert.Equal("FF", box.Text);
            }
        }

        [Fact]
        public void IntTextBoxTextValue()
        {
            using (IntTextBox box = new IntTextBox())
            {
                Assert.Equal(0, box.TextValue);
                // A lone minus sign reads as 0.
                box.Text = "-";
                Assert.Equal(0, box.TextValue);
                box.Text = "-12";
                Assert.Equal(-12, box.TextValue);
            }
        }
    }
}
