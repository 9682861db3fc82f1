// 替身 (stand-in): 代替 TCP 设备服务器和其总线上的设备, 供测试和试用 CommSetup。
// 用法: DeviceServer PORT ADDRESS...  在 127.0.0.1:PORT 监听, 逐个接受连接, 读取两字节帧;
// 帧的第一个字节是所给地址之一时原样回送这两个字节, 其他帧不应答。一直运行到被结束。
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace CommSetup.Stubs
{
    static class DeviceServer
    {
        static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            byte[] addresses = args.Skip(1).Select(byte.Parse).ToArray();
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("DeviceServer listening on 127.0.0.1:{0}, devices at addresses: {1}", port, string.Join(" ", addresses));
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    try
                    {
                        NetworkStream stream = client.GetStream();
                        byte[] frame = new byte[2];
                        int count = 0, read;
                        while ((read = stream.Read(frame, count, 2 - count)) > 0)
                        {
                            count += read;
                            if (count < 2)
                                continue;
                            count = 0;
                            if (addresses.Contains(frame[0]))
                                stream.Write(frame, 0, 2);
                        }
                    }
                    catch (IOException)
                    {
                        // 客户端断开连接, 等待下一个
                    }
                }
            }
        }
    }
}
