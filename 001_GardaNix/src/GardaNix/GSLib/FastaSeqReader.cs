using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Collections.Generic;

namespace GardaNix.GSLib
{
    public class Sequence
    {
        public string caption;
        public string bases;
    }

    public class FastaSeqReader
    {
        Stream stream;
        StreamReader sr;
        string nextCaption;

        ///<summary>
        /// Opens the <paramref name="filename"/> for reading a FASTA file.
        ///</summary>
        public FastaSeqReader(string filename)
        {
            FileStream fs = File.OpenRead(filename);
            // Any name containing ".gz" after its first character is read through gzip
            // decompression.
            if (filename.IndexOf(".gz") > 0)
            {
                stream = new GZipStream(fs, CompressionMode.Decompress);
            }
            else
                stream = fs;

            sr = new StreamReader(stream, Encoding.ASCII);
            // The first line is read ahead as the pending caption; on an empty file it is null and
            // GetSequence returns null at once.
            nextCaption = sr.ReadLine();
        }

        ///<summary>
        /// Get a sequence with caption from FASTA file. A sequence is ended
        /// when another sequence begins.
        ///</summary>
        public Sequence GetSequence()
        {
            if (nextCaption == null)
                return null;
            StringBuilder sb = new StringBuilder();
            Sequence seq = new Sequence();
            seq.caption = nextCaption;
            string line = sr.ReadLine();
            // A record ends at end of file or at a line starting with '>', which is kept as the
            // next caption; empty lines are skipped.
            while (line != null && (line.Length == 0 || line[0] != '>'))
            {
                sb.Append(line);
                line = sr.ReadLine();
            }
            nextCaption = line;
            seq.bases = sb.ToString();
            return seq;
        }

        ///<summary>
        /// Get all sequence from FASTA file.
        ///</summary>
        public List<Sequence> GetAllSequence()
        {
            List<Sequence> seqs = new List<Sequence>();
            Sequence seq = GetSequence();
            while (seq != null)
            {
                seqs.Add(seq);
                seq = GetSequence();
            }
            return seqs;
        }

        ///<summary>
        /// close opened file
        ///</summary>
        public void Close()
        {
            // Closing the StreamReader also closes the file or gzip stream under it.
            sr.Close();
        }
    }
}
