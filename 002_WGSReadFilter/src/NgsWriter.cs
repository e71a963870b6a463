/*
 * Writes sequence records to a new or overwritten file, gzip-compressed when ".gz" occurs after
 * the first character of the name. Each write call appends the bytes followed by one LF, and the
 * header and trailer writes ignore null. Finish must be called last to flush and close the stream.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace WGSReadFilter
{
    class NgsWriter
    {
        Stream stream;

        public NgsWriter(String filename)
        {
            FileStream fileStream = File.Create(filename);
            if (filename.IndexOf(".gz") > 0)
            {
                stream = new GZipStream(fileStream, CompressionMode.Compress);
            }
            else
            {
                stream = fileStream;
            }
        }

        // WRITE

        public void WriteSeqLine(byte[] line)
        {
            stream.Write(line, 0, line.Length);
            stream.WriteByte((byte)'\n');
        }
        public void WriteSeqBefore(byte[] line)
        {
            if (line == null)
            {
                return;
            }
            stream.Write(line, 0, line.Length);
            stream.WriteByte((byte)'\n');
        }
        public void WriteSeqAfter(byte[] line)
        {
            if (line == null)
            {
                return;
            }
            stream.Write(line, 0, line.Length);
            stream.WriteByte((byte)'\n');
        }
        /// <summary>
        /// Writes only an LF, which leaves an empty line.
        /// </summary>
        public void AdvanceLine()
        {
            stream.WriteByte((byte)'\n');
        }
        public void Finish()
        {
            stream.Flush();
            stream.Close();
        }
    }
}
