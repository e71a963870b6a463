/*
 * Writes FASTA records: a caption line, then the bases in lines of at most 60.
 */
using System.IO;


namespace GardaNix.GSLib
{
    public class FastaSeqWriter
    {
        StreamWriter sw;

        public FastaSeqWriter(string filename)
        {
            sw = new StreamWriter(filename);
        }

        public void OutputSequence(Sequence seq)
        {
            sw.WriteLine(seq.caption);
            int a = 0;
            // Stopping at Length - 60 leaves the last 1 to 60 bases for the final write: 120 bases
            // give two lines of 60, and empty bases give one empty line.
            for (; a < seq.bases.Length - 60; a += 60)
            {
                sw.WriteLine(seq.bases.Substring(a, 60));
            }
            sw.WriteLine(seq.bases.Substring(a));
        }

        public void Close()
        {
            // Output is flushed only here, so Close must be called.
            sw.Flush();
            sw.Close();
        }
    }
}
