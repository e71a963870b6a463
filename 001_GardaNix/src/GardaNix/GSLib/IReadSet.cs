/*
 * Contract for storing read sequences by serial and returning them as SeqRead. WgsSnpMapper stores
 * each canonical coded string through PutRead(int, string) and reads back through the indexer.
 */
namespace GardaNix.GSLib
{
    using GardaNix.CSLib;

    public interface IReadSet
    {
        void PutRead(int SerialNo, CompactString compactString);

        /// <summary>
        /// codedStr的双倍sn对应的readset中的对象序列为计算出的codedstr的双倍sn对应的编码化对象
        /// </summary>
        /// <param name="SerialNo">序列编号</param>
        /// <param name="codedStr">编码化的字符串</param>
        void PutRead(int SerialNo, string codedStr);

        void PutRead(int SerialNo, char[] codedArr);

        void Close();
        void Sync();

        int SerialCount { get; }

        int PairCount { get; set; }

        int SpotCount { get; set; }

        void ToFile(bool useBinaryFormat, string filename);

        /// <summary>
        /// 获取readset中的对象序列的编码化字符串
        /// </summary>
        /// <param name="SerialNo">当前扫描到的条数</param>
        CompactString GetCompactString(int SerialNo);

        /// <summary>
        /// WgsSnpMapper passes full read IDs (serial shifted left plus strand bit) here, whereas
        /// PutRead takes the bare serial.
        /// </summary>
        SeqRead GetRead(int readID);

        SeqRead this[int index] { get; }
    }
}
