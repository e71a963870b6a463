/*
 * Reads sequencing files line by line from a plain or gzip stream through a 4096-byte window.
 * TxtNgsReader keeps the unread bytes between nStartPos and nReadLen. When fewer than a margin
 * remain, it moves them to the front and tops the window up. Peek measures the next non-blank line
 * without consuming it, and ReadSeqLine then copies and consumes that line. FastaNgsReader
 * consumes two lines per call, keeping the first as the header for ReadSeqBefore and returning the
 * second as the sequence.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

namespace WGSReadFilter
{
    public class TxtNgsReader : INgsReader
    {
        Stream stream;

        /// <summary>
        /// Set once a fill returns fewer bytes than asked; because ReadFull keeps reading until the
        /// count or the stream's end, this means the stream has ended.
        /// </summary>
        public bool bEOF = false;
        /// <summary>
        /// buff holds valid bytes up to nReadLen, nStartPos is the first unconsumed byte, and
        /// nLineLen is the length found by the last Peek or Peek2.
        /// </summary>
        public byte[] buff;
        public int nStartPos = 0;
        public int nLineLen = 0;
        public int nReadLen = 0;
        public int bufSize = 4096;


        /// <summary>
        /// Decompresses when ".gz" occurs anywhere after the first character of the name, then
        /// fills the first window.
        /// </summary>
        public TxtNgsReader(String filename)
        {
            FileStream fileStream = File.OpenRead(filename);
            if (filename.IndexOf(".gz") > 0)
            {
                stream = new GZipStream(fileStream, CompressionMode.Decompress);
            }
            else
            {
                stream = fileStream;
            }
            buff = new byte[bufSize];
            nReadLen = ReadFull(buff, 0, bufSize);
            if (nReadLen < bufSize)
            {
                bEOF = true;
            }
            else
            {
                bEOF = false;
            }
            nStartPos = 0;
        }

        /// <summary>
        /// Reads until count bytes are in or the stream ends, as a gzip stream or a pipe may return
        /// fewer bytes before its end.
        /// </summary>
        private int ReadFull(byte[] buffer, int offset, int count)
        {
            int total = 0, n;
            while (total < count && (n = stream.Read(buffer, offset + total, count - total)) > 0)
                total += n;
            return total;
        }

        /// <summary>
        /// Copies the unread tail into a fresh buffer and reads more bytes after it: with nReadLen
        /// 4096 and nStartPos 4000, 96 bytes move to the front and up to 4000 new bytes follow.
        /// Afterwards nStartPos is 0, so any offset a caller holds must be rebased.
        /// </summary>
        private void RechargeBuf()
        {
            if (bEOF)
            {
                return;
            }
            if (nStartPos == 0)
            {
                Console.Write("Buffer error");
            }
            int nRemainLen = nReadLen - nStartPos;
            if (nRemainLen > 0)
            {
                byte[] buf1 = new byte[bufSize];
                Array.Copy(buff, nStartPos, buf1, 0, nRemainLen);
                nReadLen = nRemainLen + ReadFull(buf1, nRemainLen, bufSize - nRemainLen);
                buff = buf1;
            }
            else
            {
                nReadLen = ReadFull(buff, 0, bufSize);
            }
            if (nReadLen < bufSize)
            {
                bEOF = true;
            }
            nStartPos = 0;
        }

        public void Finish()
        {
            stream.Close();
        }

        /// <summary>
        /// Skips control bytes below 20 (CR, LF, tab), then counts printable bytes up to the next
        /// control byte. It leaves nStartPos on the line's first byte and the length in nLineLen,
        /// and leaves the terminator for the next call to skip. For "\r\nACGT\r\n" it moves past
        /// the CR LF and sets nLineLen to 4.
        /// </summary>
        public bool Peek()
        {
            // Refills early when fewer than 200 bytes lie ahead, so most lines are measured
            // without a refill in the middle.
            if (nStartPos >= nReadLen - 200)
                RechargeBuf();
            if (nStartPos == nReadLen && bEOF)
                return false;
            // skip blank line
            while (buff[nStartPos] < 20)
            {
                nStartPos++;
                if (nStartPos == nReadLen)
                {
                    if (bEOF)
                        break;
                    RechargeBuf();
                    if (nReadLen == 0)
                        return false;
                }
            }
            // count line length
            int pos = nStartPos;
            while (buff[pos] >= 20)
            {
                pos++;
                if (pos >= nReadLen)
                {
                    if (bEOF)
                        break;
                    // Turns pos into an offset from the line start before the refill moves that
                    // start to index 0.
                    pos -= nStartPos;
                    RechargeBuf();
                    if (nReadLen <= pos)
                        break;
                }
            }
            nLineLen = pos - nStartPos;
            if (nLineLen > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Measures two lines at once with a 400-byte margin: nLineLen covers the first line, the
        /// control bytes after it and the second line. For "AB\nCD\n" it gives 5.
        /// </summary>
        public bool Peek2()
        {
            if (nStartPos >= nReadLen - 400)
                RechargeBuf();
            if (nStartPos == nReadLen && bEOF)
                return false;
            // skip blank line
            while (buff[nStartPos] < 20)
            {
                nStartPos++;
                if (nStartPos == nReadLen)
                {
                    if (bEOF)
                        break;
                    RechargeBuf();
                    if (nReadLen == 0)
                        return false;
                }
            }
            // count line length
            int pos = nStartPos;
            while (buff[pos] >= 20)
            {
                pos++;
                if (pos >= nReadLen)
                {
                    if (bEOF)
                        break;
                    pos -= nStartPos;
                    RechargeBuf();
                    if (nReadLen <= pos)
                        break;
                }
            }
            pos++;
            // skip blank line again
            while (buff[pos] < 20)
            {
                pos++;
                if (pos >= nReadLen)
                {
                    if (bEOF)
                        break;
                    pos -= nStartPos;
                    RechargeBuf();
                    if (nReadLen <= pos)
                        break;
                }
            }
            // count line length
            while (buff[pos] >= 20)
            {
                pos++;
                if (pos >= nReadLen)
                {
                    if (bEOF)
                        break;
                    pos -= nStartPos;
                    RechargeBuf();
                    if (nReadLen <= pos)
                        break;
                }
            }
            nLineLen = pos - nStartPos;
            if (nLineLen > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Consumes the next line without copying it, and does nothing at end of input.
        /// </summary>
        protected void AdvanceLine()
        {
            if (!Peek())
            {
                return;
            }
            nStartPos += nLineLen;
        }

        /// <summary>
        /// Plain records carry no header or trailer, so this and ReadSeqAfter return null here.
        /// </summary>
        public virtual byte[] ReadSeqBefore()
        {
            return null;
        }

        public virtual byte[] ReadSeqAfter()
        {
            return null;
        }

        /// <summary>
        /// Returns null at end of input; otherwise it returns a copy of the next non-blank line and
        /// moves the reader past it.
        /// </summary>
        public virtual byte[] ReadSeqLine()
        {
            if (!Peek())
            {
                return null;
            }
            byte[] line = new byte[nLineLen];
            Array.Copy(buff, nStartPos, line, 0, nLineLen);
            nStartPos += nLineLen;
            return line;
        }
    }

    /// <summary>
    /// Treats the input as records of exactly two lines, a header then a sequence.
    /// </summary>
    public class FastaNgsReader : TxtNgsReader
    {
        byte[] before;
        byte[] after;

        public FastaNgsReader(String filename) : base(filename)
        {
        }

        /// <summary>
        /// Keeps the header in before, replacing the previous one, and returns null if either line
        /// is missing.
        /// </summary>
        public override byte[] ReadSeqLine()
        {
            // read header line
            if (!Peek())
            {
                return null;
            }
            before = new byte[nLineLen];
            Array.Copy(buff, nStartPos, before, 0, nLineLen);
            nStartPos += nLineLen;
            // read sequence line
            if (!Peek())
            {
                return null;
            }
            byte[] line = new byte[nLineLen];
            Array.Copy(buff, nStartPos, line, 0, nLineLen);
            nStartPos += nLineLen;
            return line;
        }

        /// <summary>
        /// Returns the stored array itself, so a caller's change to it is visible here, and it
        /// holds only until the next ReadSeqLine.
        /// </summary>
        public override byte[] ReadSeqBefore()
        {
            return before;
        }

        public override byte[] ReadSeqAfter()
        {
            return after;
        }
    }
}
