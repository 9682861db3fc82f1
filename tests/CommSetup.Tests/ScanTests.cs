/*
 * Each test starts DeviceServer under mono on a free loopback port, points the main window at it
 * and clicks the scan button. Scan waits inside the dialog's modal loop with a WinForms timer. The
 * timer reads the map's private State array by reflection, closes the dialog once the test's
 * condition holds, and records any other window as message.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CommSetup.Tests
{
    // 通过主窗口的"扫描全部地址"按钮扫描, 对端是 stubs/DeviceServer 替身, 其设备在地址 3, 17, 200
    public class ScanTests : IDisposable
    {
        readonly Process server;
        readonly MainForm main = new MainForm();
        Form message;

        public ScanTests()
        {
            int port = FreePort();
            server = Process.Start(new ProcessStartInfo("mono",
                "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceServer.exe") + "\" " + port + " 3 17 200")
                { UseShellExecute = false, RedirectStandardOutput = true });
            // The server prints this line only after Start, so connections made from here on are
            // accepted.
            server.StandardOutput.ReadLine(); // 服务器已在监听
            main.Controls["intTextBoxPort"].Text = port.ToString();
            main.Show();
        }

        public void Dispose()
        {
            server.Kill();
            main.Dispose();
        }

        static int FreePort()
        {
            // Binding port 0 lets the system choose an unused port, which is read back and then
            // released.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        // 按下按钮; 扫描对话框打开期间每 20 ms 读一次地图的 State, done 为真(或超过 30 秒)时关闭对话框。
        // 返回地图的 State, 没有打开对话框时为 null; 其他弹出的窗口(消息框)记入 message 并关闭。
        byte[] Scan(Func<byte[], bool> done)
        {
            byte[] state = null;
            Stopwatch time = Stopwatch.StartNew();
            // This timer ticks on the UI thread inside ShowDialog's loop, so it can read and close
            // forms while PerformClick is still blocked.
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 20 })
            {
                timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f != main).ToArray())
                    {
                        if (form is ScanAddressForm)
                        {
                            state = (byte[])typeof(AddressMapControl).GetField("State", BindingFlags.NonPublic | BindingFlags.Instance)
                                .GetValue(form.Controls[0]);
                            // The 30 s limit closes the dialog even if done never holds.
                            if (done(state) || time.Elapsed.TotalSeconds > 30)
                                form.Close();
                        }
                        else
                        {
                            message = form;
                            form.Close();
                        }
                    }
                };
                timer.Start();
                ((Button)main.Controls["buttonScanAll"]).PerformClick();
            }
            // Null here means no ScanAddressForm appeared, as when Connect fails.
            return state;
        }

        [Fact]
        public void FullScanMarksAnsweringAddresses()
        {
            byte[] state = Scan(s => s[255] != 0);
            for (int addr = 0; addr < 256; addr++)
                Assert.Equal(addr == 3 || addr == 17 || addr == 200 ? 1 : 2, state[addr]);
        }

        [Fact]
        public void ClosingTheDialogStopsTheScanAndAnotherRuns()
        {
            byte[] state = Scan(s => s[10] != 0);
            Thread.Sleep(500);
            // state is the map's own array, not a copy, so any probing that went on after the
            // close would show here.
            Assert.Equal(0, state[40]);
            // A second scan from the same window must connect again and find 17 answering and 18
            // silent.
            state = Scan(s => s[20] != 0);
            Assert.Equal(1, state[17]);
            Assert.Equal(2, state[18]);
        }

        [Fact]
        public void NothingListeningGivesAMessageAndNoDialog()
        {
            // A fresh free port with nothing listening makes Connect fail.
            main.Controls["intTextBoxPort"].Text = FreePort().ToString();
            Assert.Null(Scan(s => true));
            Assert.NotNull(message);
        }
    }
}
