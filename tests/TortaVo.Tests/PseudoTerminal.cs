using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace TortaVo.Tests
{
    /// <summary>
    /// A device on a serial port, played by a pseudo-terminal: the program opens "COM"+n, which Mono resolves as a
    /// path in the working directory; a link of that name points at the terminal's slave end, and the test reads
    /// and writes the master end.
    /// </summary>
    sealed class PseudoTerminal : IDisposable
    {
        [DllImport("libc", SetLastError = true)]
        private static extern int openpty(out int master, out int slave, IntPtr name, IntPtr termp, IntPtr winp);
        [DllImport("libc")]
        private static extern IntPtr ptsname(int fd);
        [DllImport("libc")]
        private static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")]
        private static extern int tcsetattr(int fd, int when, byte[] termios);
        [DllImport("libc")]
        private static extern void cfmakeraw(byte[] termios);
        [DllImport("libc")]
        private static extern int symlink(string target, string link);
        [DllImport("libc")]
        private static extern int poll(int[] fds, uint count, int timeout);
        [DllImport("libc")]
        private static extern int read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")]
        private static extern int write(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")]
        private static extern int close(int fd);

        private readonly int master;
        private readonly int slave;
        private readonly string link;

        /// <summary>Puts a pseudo-terminal in place of port "COM"+number.</summary>
        public PseudoTerminal(string number)
        {
            if (openpty(out master, out slave, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero) != 0)
            {
                throw new IOException("openpty failed");
            }
            // Raw, as a serial line: no echo, no line editing, bytes passed as they are.
            byte[] termios = new byte[256];
            tcgetattr(slave, termios);
            cfmakeraw(termios);
            tcsetattr(slave, 0, termios);
            link = Path.GetFullPath("COM" + number);
            File.Delete(link);
            symlink(Marshal.PtrToStringAnsi(ptsname(master)), link);
        }

        /// <summary>The bytes the program has sent so far (waits up to a second for the first).</summary>
        public byte[] Received()
        {
            MemoryStream data = new MemoryStream();
            byte[] buf = new byte[4096];
            // struct pollfd { int fd; short events = POLLIN; short revents; }
            int[] fds = { master, 1 };
            int timeout = 1000;
            while (poll(fds, 1, timeout) > 0)
            {
                int n = read(master, buf, (IntPtr)buf.Length);
                if (n <= 0)
                {
                    break;
                }
                data.Write(buf, 0, n);
                fds[1] = 1;
                timeout = 100;
            }
            return data.ToArray();
        }

        /// <summary>Sends text to the program, as the device would.</summary>
        public void Send(string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            write(master, bytes, (IntPtr)bytes.Length);
        }

        public void Dispose()
        {
            File.Delete(link);
            close(slave);
            close(master);
        }
    }
}
