/*
 * Reads a sequence file as line triples on top of TxtNgsReader's buffer. ReadSeqLine copies one
 * line into before and returns the next line. When Peek2 succeeds it also copies a third line into
 * after, so ReadSeqBefore and ReadSeqAfter give the lines around the one just returned.
 * NgsReaderFactory picks a reader class from substrings of the file name.
 */
using System;

namespace WGSReadFilter
{
    public class FastqNgsReader : TxtNgsReader
    {
        byte[] before = null;
        byte[] after = null;

        public FastqNgsReader(String filename) : base(filename) {}

        /// <summary>
        /// Each copy takes nLineLen bytes at nStartPos and then moves nStartPos past them. If the
        /// second Peek fails, before already holds the new line while null is returned.
        /// </summary>
        public override byte[] ReadSeqLine()
        {
            if(!Peek()) return null;

            before = new byte[nLineLen];
            Array.Copy(buff,nStartPos,before,0,nLineLen);
            nStartPos += nLineLen;

            if(!Peek()) return null;

            byte[] ret = new byte[nLineLen];
            Array.Copy(buff,nStartPos,ret,0,nLineLen);
            nStartPos += nLineLen;

            // after is cleared first, so a failed Peek2 leaves no line of an earlier record.
            after = null;
            if(Peek2()) {

                after = new byte[nLineLen];
                Array.Copy(buff,nStartPos,after,0,nLineLen);
                nStartPos += nLineLen;

            }

            return ret;
        }

        public override byte[] ReadSeqBefore()
        {
            return before;
        }

        public override byte[] ReadSeqAfter()
        {
            return after;
        }
    }

    /// <summary>
    /// 配列ファイルリーダのクラスを生成するファクトリ
    /// </summary>
    public static class NgsReaderFactory
    {

        /// <summary>
        /// ファイル名から、適切なFileReaderを生成して返す。
        /// </summary>
        /// <param name="filename">ファイル名</param>
        /// <returns>配列ファイルを読み込むINgsReader</returns>
        public static INgsReader OpenSeqFile(String filename)
        {
            //常にTXTファイルの1行ずつ読み取る
            return new TxtNgsReader(filename);
        }

        public static INgsReader OpenFile(String filename)
        {
            // Substrings match anywhere in the name and are tested in this order, so
            // data.fasta.txt opens as FastqNgsReader while data.fasta falls to the second branch.
            if(filename.IndexOf(".fastq") >= 0 || filename.IndexOf(".fq") >= 0 || filename.IndexOf(".txt") >= 0) {
                return new FastqNgsReader(filename);

            } else if(filename.IndexOf(".fasta") >= 0 || filename.IndexOf(".fa") >= 0 ) {

                return new FastaNgsReader(filename);

            } else {
                return new TxtNgsReader(filename);
            }
        }
    }
}
