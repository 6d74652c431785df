using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TortaVo.Tests
{
    /// <summary>
    /// A network printer on 127.0.0.1:9100 (the port PrintTag fixes): every connection is one job.
    /// The program sends and closes before the test reads, so the jobs wait in the listener's backlog.
    /// </summary>
    sealed class NetPrinter : IDisposable
    {
        /// <summary>
        /// The port is fixed, so only one NetPrinter can listen at a time, and Start throws while
        /// another holds it.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 9100);

        public NetPrinter()
        {
            listener.Start();
        }

        public List<byte[]> Jobs()
        {
            List<byte[]> jobs = new List<byte[]>();
            // Pending is true only for connections already queued. Jobs does not wait, and with
            // nothing queued it returns an empty list.
            while (listener.Pending())
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (MemoryStream job = new MemoryStream())
                {
                    // CopyTo reads until the program closes its side of the connection.
                    client.GetStream().CopyTo(job);
                    jobs.Add(job.ToArray());
                }
            }
            return jobs;
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }

    /// <summary>
    /// Points the spooler stand-in (stubs/winspool) at a new folder and reads the documents it wrote per printer.
    /// </summary>
    sealed class Spool
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "TortaVo-spool-" + Guid.NewGuid().ToString("N"));

        public Spool()
        {
            // The environment variable is process-wide, so the last Spool created decides where
            // documents are written.
            Environment.SetEnvironmentVariable("TORTAVO_SPOOL_DIR", Dir);
        }

        public List<byte[]> Documents(string printer)
        {
            List<byte[]> docs = new List<byte[]>();
            string dir = Path.Combine(Dir, printer);
            if (Directory.Exists(dir))
            {
                string[] files = Directory.GetFiles(dir);
                // Documents are returned in file-name order.
                Array.Sort(files);
                foreach (string file in files)
                {
                    docs.Add(File.ReadAllBytes(file));
                }
            }
            return docs;
        }

        public int Count()
        {
            // If the folder does not exist, the count is 0 rather than an exception.
            return Directory.Exists(Dir) ? Directory.GetFiles(Dir, "*", SearchOption.AllDirectories).Length : 0;
        }
    }

    static class Bytes
    {
        /// <summary>
        /// Texts are matched as GBK bytes, so only jobs written in GBK can match.
        /// </summary>
        public static readonly Encoding Gbk = Encoding.GetEncoding("gbk");

        public static int IndexOf(byte[] data, byte[] part)
        {
            // An empty part matches at index 0. A part longer than the data is never found.
            for (int i = 0; i + part.Length <= data.Length; i++)
            {
                int j = 0;
                while (j < part.Length && data[i + j] == part[j])
                {
                    j++;
                }
                if (j == part.Length)
                {
                    return i;
                }
            }
            return -1;
        }

        public static bool Contains(byte[] data, string text)
        {
            return IndexOf(data, Gbk.GetBytes(text)) > -1;
        }
    }
}
