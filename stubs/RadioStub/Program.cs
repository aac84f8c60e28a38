// Stand-in for the UHF-22CH radio, which isn't here: it keeps the radio's 1024-byte memory in an
// image file and answers the programming protocol over a serial line (one end of a socat pty pair).
// Usage: mono RadioStub.exe PORT IMAGE
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace RalnoNix.RadioStub
{
    static class Program
    {
        const byte ACK = 0x06, NAK = 0x15;
        const int PWD_ADDR = 0x2E0;

        static BlockingCollection<byte> input = new BlockingCollection<byte>();

        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: RadioStub PORT IMAGE");
                return 2;
            }
            string imagePath = args[1];
            byte[] memory = File.Exists(imagePath) ? File.ReadAllBytes(imagePath) : Enumerable.Repeat((byte)0xFF, 1024).ToArray();
            // One stream a direction: a FileStream shared by two threads can write its buffer twice.
            var port = new FileStream(args[0], FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
            var line = new FileStream(args[0], FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            new Thread(() =>
            {
                byte[] buf = new byte[256];
                for (int n; (n = line.Read(buf, 0, buf.Length)) > 0; )
                {
                    for (int i = 0; i < n; i++)
                        input.Add(buf[i]);
                }
                input.CompleteAdding();
            }) { IsBackground = true }.Start();
            Console.WriteLine("radio on " + args[0] + ", memory " + imagePath);

            bool unlocked = false;
            byte b;
            while (input.TryTake(out b, Timeout.Infinite))
            {
                switch ((char)b)
                {
                    case '\x02':
                        // "\x02PROGRAM" comes in one piece and opens a session; a lone 0x02 asks
                        // for the ident.
                        byte[] rest = Take(7, 200);
                        if (rest.Length == 0)
                        {
                            Console.WriteLine("ident");
                            Send(port, Encoding.ASCII.GetBytes("UHF-22CH"));
                        }
                        else if (Encoding.ASCII.GetString(rest) == "PROGRAM")
                        {
                            Console.WriteLine("PROGRAM");
                            unlocked = false;
                            Send(port, ACK);
                        }
                        break;
                    case '\x06':
                        Console.WriteLine("ACK");
                        Send(port, ACK);
                        break;
                    case 'K':
                        byte[] pwd = Take(8, 1000);
                        bool empty = memory.Skip(PWD_ADDR).Take(8).All(x => x == 0xFF);
                        unlocked = empty || pwd.SequenceEqual(memory.Skip(PWD_ADDR).Take(8));
                        Console.WriteLine("password " + (unlocked ? "accepted" : "refused"));
                        Send(port, unlocked ? ACK : NAK);
                        break;
                    case 'R':
                    case 'W':
                        byte[] head = Take(3, 1000);
                        if (head.Length < 3)
                            break;
                        int addr = (head[0] << 8) | head[1], size = head[2];
                        byte[] data = b == 'W' ? Take(size, 1000) : null;
                        Console.WriteLine((char)b + " " + addr.ToString("X3") + " " + size);
                        if (!unlocked || addr + size > memory.Length || (data != null && data.Length < size))
                            Send(port, NAK);
                        else if (data != null)
                        {
                            Array.Copy(data, 0, memory, addr, size);
                            Send(port, ACK);
                        }
                        else
                            Send(port, new byte[] { (byte)'W', head[0], head[1], head[2] }.Concat(memory.Skip(addr).Take(size)).ToArray());
                        break;
                    case 'E':
                        Console.WriteLine("end, memory saved");
                        File.WriteAllBytes(imagePath, memory);
                        unlocked = false;
                        Send(port, ACK);
                        break;
                    default:
                        Console.WriteLine("unknown byte " + b.ToString("X2"));
                        break;
                }
            }
            return 0;
        }

        /// <summary>
        /// Up to n bytes, each waited for at most ms milliseconds.
        /// </summary>
        static byte[] Take(int n, int ms)
        {
            var got = new System.Collections.Generic.List<byte>();
            byte b;
            while (got.Count < n && input.TryTake(out b, ms))
                got.Add(b);
            return got.ToArray();
        }

        static void Send(Stream port, params byte[] bytes)
        {
            port.Write(bytes, 0, bytes.Length);
            port.Flush();
        }
    }
}
