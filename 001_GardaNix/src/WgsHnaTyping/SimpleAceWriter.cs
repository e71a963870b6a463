/*
 * Writes an ACE-format assembly file line by line through one StreamWriter: AS header, CO contig
 * bases, BQ qualities, AF read placements, and RD read sequences followed by QA lines. The writer
 * does no ordering or counting itself, so callers must emit records in the order the format
 * expects. They must also call Close to flush and release the file.
 */
namespace WgsHnaTyping
{
    using System.IO;

    /// <summary>
    /// ace输出结果
    /// </summary>
    class SimpleAceWriter
    {
        private StreamWriter sw;
        public SimpleAceWriter(string filename)
        {
            sw = new StreamWriter(filename);
        }

        /// <summary>
        /// Assembled from Record
        /// </summary>
        /// <param name="contigNum"></param>
        /// <param name="readNum"></param>
        public void WriteRecordAS(int contigNum, int readNum)
        {
            sw.WriteLine("AS {0} {1}", contigNum, readNum);
        }

        /// <summary>
        /// 描述contig的Reads的总数
        /// </summary>
        /// <param name="contigName"></param>
        /// <param name="sequenceBases"></param>
        public void WriteRecordCO(string contigName, string sequenceBases, int readCount)
        {
            // Bases wrap at 100 per line, and the loop stops while more than 100 remain, so the
            // last line holds 1 to 100 bases. For example, 250 bases give lines of 100, 100 and
            // 50, and 200 bases give two full lines with no empty line after them.
            sw.WriteLine("CO Contig{0} {1} {2} 1 U", contigName, sequenceBases.Length, readCount);

            int i = 0;
            for (; i < sequenceBases.Length - 100; i += 100)
            {
                sw.WriteLine(sequenceBases.Substring(i, 100));
            }
            sw.WriteLine(sequenceBases.Substring(i));
            sw.WriteLine();
        }

        /// <summary>
        /// 碱基置信质量
        /// </summary>
        /// <param name="seqCount"></param>
        public void WriteRecordBQ(int seqCount) //碱基质量
        {
            // Every base gets a fixed quality of 40, written 33 values per line with the same
            // last-line rule as the bases. For example, 66 bases give two lines of 33.
            sw.WriteLine("BQ");

            int i = 0;
            for (; i < seqCount - 33; i += 33)
            {
                for (int j = 0; j < 33; j++)
                {
                    sw.Write("40 ");
                }
                sw.WriteLine();
            }
            for (int j = i; j < seqCount; j++)
            {
                sw.Write("40 ");
            }
            sw.WriteLine();
        }

        /// <summary>
        /// 定位排序
        /// </summary>
        /// <param name="contigID"></param>
        /// <param name="readID"></param>
        /// <param name="copies"></param>
        /// <param name="readPos"></param>
        public void WriteRecordAF(int contigID, int readID, int copies, int readPos) //readPos是左侧0坐标的
        {
            readPos++; //ace的第一个位置是1，所以+1
            // Each copy gets its own AF line with a .c suffix from 0 to copies - 1, so a read with
            // 3 copies appears as three reads.
            for (int i = 0; i < copies; i++)
            {
                sw.WriteLine("AF {0}.{1}.c{2} U {3}", contigID, readID, i, readPos);
            }
        }

        public void WriteRecordAF(int contigID, int readID, int readPos)
        {
            readPos++;
            sw.WriteLine("AF {0}.{1}.c{2} U {3}", contigID, readID, 0, readPos);
        }

        public void WriteRecordRD(int contigID, int readID, int copies, string readStr)
        {
            for (int i = 0; i < copies; i++)
            {
                // Each copy repeats the whole RD block under the same name used by the matching AF
                // overload, so AF and RD entries pair up one to one.
                sw.WriteLine("RD {0}.{1}.c{2} {3} 0 0", contigID, readID, i, readStr.Length);
                int j = 0;
                for (; j < readStr.Length - 100; j += 100)
                {
                    sw.WriteLine(readStr.Substring(j, 100));
                }
                sw.WriteLine(readStr.Substring(j));
                // The QA clip range spans the whole read, from 1 to its length.
                sw.WriteLine("QA 1 {0} 1 {0}", readStr.Length);
                sw.WriteLine();
            }
        }

        public void WriteRecordRD(int contigID, int readID, string readStr)
        {
            // Single-copy form that always uses suffix c0, matching the three-argument
            // WriteRecordAF.
            sw.WriteLine("RD {0}.{1}.c{2} {3} 0 0", contigID, readID, 0, readStr.Length);
            int j = 0;
            for (; j < readStr.Length - 100; j += 100)
            {
                sw.WriteLine(readStr.Substring(j, 100));
            }
            sw.WriteLine(readStr.Substring(j));
            sw.WriteLine();

            sw.WriteLine("QA 1 {0} 1 {0}", readStr.Length);
            sw.WriteLine();
            
        }

        public void WriteLine()
        {
            sw.WriteLine();
        }

        public void Close()
        {
            sw.Close();
        }
    }
}
