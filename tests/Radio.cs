/*
 * Gives each test its own serial line: a socat pty pair in a temporary folder, with the RadioStub
 * process on one end unless the Radio is meant to stay silent. Both processes write their stdout
 * into Log. Transfer opens the other end and runs one DataProtocol exchange on it, and Dispose
 * kills both processes and deletes the folder with its memory image. Tests run one at a time
 * because the forms keep static state such as FlgSet, lang and TunePath.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using RalnoNix.Data;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace RalnoNix.Tests
{
    /// <summary>
    /// A socat pty pair in a fresh folder, with the radio stand-in on end A unless it shall stay
    /// silent; the tests open end B. Needs LD_PRELOAD=stubs/ptyline/ptyline.so, as the README says.
    /// </summary>
    sealed class Radio : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance keeps the links and the image apart from those of any other
        /// Radio.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "ralnonix-" + Guid.NewGuid().ToString("N"));
        public string Image { get { return Path.Combine(Dir, "image.bin"); } }
        public string Port { get { return Path.Combine(Dir, "B"); } }
        readonly StringBuilder log = new StringBuilder();
        readonly Process socat, stub;

        public Radio(bool answers = true, byte[] image = null)
        {
            Directory.CreateDirectory(Dir);
            if (image != null)
                File.WriteAllBytes(Image, image);
            socat = Start("socat", string.Format("pty,raw,echo=0,link={0}/A pty,raw,echo=0,link={0}/B", Dir));
            WaitFor(() => File.Exists(Port) && File.Exists(Path.Combine(Dir, "A")));
            if (answers)
            {
                stub = Start("mono", string.Format("{0} {1}/A {2}", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RadioStub.exe"), Dir, Image));
                WaitFor(() => Log.Contains("radio on"));
            }
        }

        public string Log { get { lock (log) return log.ToString(); } }

        /// <summary>
        /// Opens end B as Frm_Progress opens its port and runs DataProtocol over it.
        /// </summary>
        public PROMPT Transfer(DataSetApp data, OPT_DIR dir, out DataProtocol dp)
        {
            // The port runs at 9600 baud with 8 data bits, no parity, two stop bits, and DTR and
            // RTS on; the using closes end B after every transfer.
            using (SerialPort sP = new SerialPort(Port, 9600, Parity.None, 8, StopBits.Two) { DtrEnable = true, RtsEnable = true })
            {
                sP.Open();
                dp = new DataProtocol(sP, data, dir);
                return dp.DoIt();
            }
        }

        Process Start(string file, string args)
        {
            var p = new Process { StartInfo = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true } };
            // OutputDataReceived fires on another thread, hence the lock it shares with Log.
            p.OutputDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
            p.Start();
            p.BeginOutputReadLine();
            return p;
        }

        static void WaitFor(Func<bool> done)
        {
            // Up to 100 tries 100 ms apart, about ten seconds, with one last check before the
            // timeout.
            for (int i = 0; i < 100 && !done(); i++)
                Thread.Sleep(100);
            if (!done())
                throw new TimeoutException();
        }

        public void Dispose()
        {
            // stub is null when the Radio was made with answers false.
            foreach (Process p in new[] { stub, socat })
            {
                if (p != null && !p.HasExited)
                    p.Kill();
            }
            Directory.Delete(Dir, true);
        }
    }
}
