/*
 * Writes plain-text lines about SNP positions, with per-base counts and percentages, to one file
 * that stays open until Close is called.
 */
using System.IO;

namespace WgsHnaTyping
{
    class SimpleSnpWriter
    {
        private StreamWriter sw;

        public SimpleSnpWriter(string filename)
        {
            sw = new StreamWriter(filename);
        }
        public void WriteHeadRecord(string headStr)
        {
            sw.WriteLine("{0}", headStr);
        }
        /// <summary>
        /// A zero total is turned into 1 so the percentages come out 0 instead of dividing by zero,
        /// though Coverage then prints 1. Example: A=3, C=1 gives 75.00 and 25.00; counts are
        /// padded to width 3 and percentages to width 6.
        /// </summary>
        public void WriteSnpRecord(string Snp, int A, int C, int G, int T)
        {
            int total = A + C + G + T;
            if (total == 0) total = 1;
            double aa = (A * 100.0) / total;
            double cc = (C * 100.0) / total;
            double gg = (G * 100.0) / total;
            double tt = (T * 100.0) / total;

            sw.WriteLine("{0}:Coverage={1}: A{2,3}({3,6:0.00}) C{4,3}({5,6:0.00}) G{6,3}({7,6:0.00}) T{8,3}({9,6:0.00})", Snp, total, A, aa, C, cc, G, gg, T, tt);
        }

        public void WriteBiomarkerRecord(string antigen)
        {
            sw.WriteLine("Recognized antigen->{0}", antigen);
        }

        public void WriteLine() { sw.WriteLine(); }

        public void Close()
        {
            sw.Close();
        }
    }
}
