/*
 * Reads sequence lines from a text or gzip-compressed file through a fixed-size byte buffer, 4096
 * bytes by default. TxtNgsReader treats any run of bytes with value 20 or more as a line and every
 * smaller byte, such as CR or LF, as a separator; Peek locates the next line as nStartPos and
 * nLineLen, and callers consume it by adding nLineLen to nStartPos. FastaNgsReader and
 * FastqNgsReader build on Peek to skip header and quality lines, and NgsReaderFactory picks a
 * reader from substrings of the file name.
 */
using System.IO;
using System.IO.Compression;

namespace GardaNix.GSLib
{
    public class TxtNgsReader : INgsReader
    {
        private Stream stream;
        /// <summary>
        /// Set once a fill returns fewer bytes than the buffer holds, meaning the stream is
        /// drained.
        /// </summary>
        public bool bEOF;
        public byte[] buff;
        /// <summary>
        /// Number of valid bytes in buff; nStartPos is the cursor into them.
        /// </summary>
        public int nReadLen;
        public int nStartPos;
        public int nLineLen;
        public int bufSize = 4096;

        public TxtNgsReader(string filename)
        {
            FileStream fileStream = File.OpenRead(filename);
            // The name test matches the substring anywhere after the first character, so
            // reads.fq.gz is decompressed too; names containing .rar are also opened as gzip.
            if (filename.IndexOf(".gz") > 0 || filename.IndexOf(".rar") > 0)
            {
                stream = new GZipStream(fileStream, CompressionMode.Decompress);
            }
            else
            {
                stream = fileStream;
            }
            buff = new byte[bufSize];
            nReadLen = ReadFull(buff, 0, bufSize);

            if (nReadLen < bufSize) bEOF = true;
            else bEOF = false;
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
        /// Moves the unread tail of the buffer to the front of a new array and fills the rest, so a
        /// line split across a fill stays contiguous. Example: with 4096 valid bytes and nStartPos
        /// 4000, the 96 leftover bytes become offsets 0 to 95. nStartPos always returns to 0, which
        /// callers holding offsets must account for.
        /// </summary>
        private void RechargeBuf()
        {
            int partLen = nReadLen - nStartPos;
            if (partLen > 0)
            {
                byte[] temp = new byte[bufSize];
                System.Array.Copy(buff, nStartPos, temp, 0, partLen);
                nReadLen = partLen + ReadFull(temp, partLen, bufSize - partLen);
                buff = temp;
            }
            else
            {
                nReadLen = ReadFull(buff, 0, bufSize);
            }
            if (nReadLen < bufSize) bEOF = true;
            nStartPos = 0;
        }

        public void Finish()
        {
            stream.Close();
        }

        /// <summary>
        /// prepare next read sequence, get important information(start pos and length) about current sequence
        /// </summary>
        /// <returns>
        /// true : get a read sequence
        /// false: no read sequence available
        /// </returns>
        public bool Peek()
        {
            if (nStartPos == nReadLen && bEOF) //read finish
                return false;
            if (nStartPos == nReadLen)
                RechargeBuf();
            // Skips separator bytes; each refill resets nStartPos to 0.
            while (buff[nStartPos] < 20 && nStartPos < nReadLen) //find next sequence flag
            {
                ++nStartPos;
                if (nStartPos == nReadLen)
                {
                    if (bEOF)
                        break;
                    RechargeBuf();
                    if (nReadLen == 0)
                        return false;
                }
            }
            int nEndPos = nStartPos;
            while (buff[nEndPos] >= 20 && nEndPos < nReadLen) // find end of sequence
            {
                ++nEndPos;
                if (nEndPos >= nReadLen)
                {
                    if (bEOF) break;
                    // RechargeBuf moves the line start to offset 0, so the end position is made
                    // relative to the line start before the refill.
                    nEndPos -= nStartPos;
                    RechargeBuf();
                    // No new bytes arrived past the partial line, so the line ends at the buffer
                    // end.
                    if (nReadLen <= nEndPos)
                        break;
                }
            }
            nLineLen = nEndPos - nStartPos;
            if (nLineLen > 0) return true;
            return false;
        }
        /// <summary>
        /// Skips the next line without copying it, and does nothing when no line is left.
        /// </summary>
        protected void AdvanceLine()
        {
            if (!Peek())
                return;
            nStartPos += nLineLen;
        }

        /// <summary>
        /// Returns a copy of the next line and moves past it, or null once no line remains.
        /// </summary>
        public virtual byte[] ReadSeqLine()
        {
            if (!Peek()) return null;
            byte[] line = new byte[nLineLen];
            System.Array.Copy(buff, nStartPos, line, 0, nLineLen);
            nStartPos += nLineLen;
            return line;
        }
    }

    public class FastaNgsReader : TxtNgsReader
    {
        public FastaNgsReader(string filename) : base(filename)
        {
        }

        /// <summary>
        /// Skips lines starting with &gt; or ;, then returns the next line as it stands, so a
        /// sequence wrapped over several lines comes back one line per call.
        /// </summary>
        public override byte[] ReadSeqLine()
        {
            while (Peek() && (buff[nStartPos] == '>' || buff[nStartPos] == ';'))
            {
                nStartPos += nLineLen;
            }
            if (!Peek())
                return null;
            byte[] line = new byte[nLineLen];
            System.Array.Copy(buff, nStartPos, line, 0, nLineLen);
            nStartPos += nLineLen;
            return line;
        }
    }

    public class FastqNgsReader : TxtNgsReader
    {
        public FastqNgsReader(string filename) : base(filename)
        {
        }

        /// <summary>
        /// Skips to a line starting with @, steps over it, returns the line after it, then skips
        /// two more lines, reading a four-line FASTQ record as header, sequence, separator and
        /// quality.
        /// </summary>
        public override byte[] ReadSeqLine()
        {
            while (Peek() && buff[nStartPos] != '@')
            {
                nStartPos += nLineLen;
            }
            if (!Peek())
                return null;
            nStartPos += nLineLen;
            if (!Peek())
                return null;
            byte[] line = new byte[nLineLen];
            System.Array.Copy(buff, nStartPos, line, 0, nLineLen);
            nStartPos += nLineLen;
            AdvanceLine();
            AdvanceLine();

            return line;
        }

    }

    public static class NgsReaderFactory
    {
        /// <summary>
        /// Always a plain line reader, whatever the file name.
        /// </summary>
        public static INgsReader OpenSeqFile(string filename)
        {
            return new TxtNgsReader(filename);
        }
        /// <summary>
        /// Tests are substring matches in this order, so reads.fastq takes the first branch before
        /// its .fa could select FASTA, and sample.fa.gz gives a gzip FASTA reader. Names containing
        /// .txt are read as FASTQ.
        /// </summary>
        public static INgsReader OpenFile(string filename)
        {
            if (filename.IndexOf(".fastq")>=0 ||
                filename.IndexOf(".fq")  >=0 ||
                filename.IndexOf(".txt") >=0)
            {
                return new FastqNgsReader(filename);
            }
            else if (filename.IndexOf(".fasta")>=0 ||
                filename.IndexOf(".fa")>=0)
            {
                return new FastaNgsReader(filename);
            }
            else
            {
                return new TxtNgsReader(filename);
            }
        }
    }
}
