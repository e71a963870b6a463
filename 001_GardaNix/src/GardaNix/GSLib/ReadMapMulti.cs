/*
 * Deduplicates reads by strand-canonical form: each read is compared with its reverse complement,
 * and the smaller one's coded string is looked up in one of 32 hash-sharded dictionaries. A new
 * serial, starting at 1, is handed out the first time a string is seen. BuildMapping does this
 * work, and FromFiles walks paired files in lockstep, feeding both mates through it. The counters
 * Spots, UsedPairs and Serial are shared by FromFiles, BuildMapping and the Put/Get accessors.
 * Release empties the dictionaries but keeps the counters.
 */
namespace GardaNix.GSLib
{
    using GardaNix.CSLib;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 该类将一对pair（forward+reverse）序列信息转为字符串编码格式
    /// 存储至mapReadSerial中
    /// keystring为coded字符串，value为pair的编号
    /// </summary>
    public class ReadMapMulti : IReadMap
    {
        /// <summary>
        /// binary的总条数
        /// </summary>
        private int Spots = 0;
        /// <summary>
        /// 使用的pair数
        /// </summary>
        private int UsedPairs = 0;
        /// <summary>
        /// 遍历当前输入序列
        /// </summary>
        private int Serial = 0;
        
        /// <summary>
        /// Number of dictionary shards; the constructor sets it to 32, and GetClusterNo reduces
        /// hash codes modulo this value.
        /// </summary>
        private int Cluster = 1;

        //按字符串的hashcode分到多个Dictionary中

        //实际上用来做重复片段的判断，判断是否已经在前面的reads中发现，并添加过
        private Dictionary<string, int>[] mapReadSerial;

        /// <summary>
        /// Every shard must be allocated here, because GetSerialNo and PutSerialNo index into the
        /// array directly.
        /// </summary>
        public ReadMapMulti()
        {
            Cluster = 32;
            mapReadSerial = new Dictionary<string, int>[Cluster];
            for (int i = 0; i < Cluster; i++)
            {
                mapReadSerial[i] = new Dictionary<string, int>();
            }
        }

        /// <summary>
        /// 由序列文件，构建Spots的最小唯一编码表示
        /// </summary>
        /// <param name="listFiles"></param> 
        /// <returns></returns>
        public int FromFiles(List<string> listFiles)
        {
            // Serial restarts at 0, but Spots and UsedPairs are not reset, so a second call keeps
            // adding to them.
            Serial = 0;

            //列表数量不同指示正反向不同
            INgsReader irFwd, irRvs;
            CompactString cStr, cRvsStr;

            //两两为一对
            for (int i = 0; i < listFiles.Count; i += 2)
            {
                // listFiles must hold an even number of paths: for each pair, the forward file
                // comes first and the reverse file second.
                irFwd = NgsReaderFactory.OpenFile(listFiles[i]);
                irRvs = NgsReaderFactory.OpenFile(listFiles[i + 1]);
                // The loop stops as soon as either file returns null, so records left over in the
                // longer file of a pair are not read.
                byte[] rawFwd = irFwd.ReadSeqLine();//一条序列
                byte[] rawRvs = irRvs.ReadSeqLine();//一条序列

                //由此可见，是对两个文件同时进行读写
                while (rawFwd != null && rawRvs != null)
                {
                    // Every pair read counts as a spot, including pairs later rejected for their N
                    // content.
                    Spots++;

                    //把之前记录的编码表转换为串
                    cStr = new CompactString(rawFwd);
                    //把之前记录的编码表转换为串
                    cRvsStr = new CompactString(rawRvs);
                    //判断是否允许的N数量
                    if (cStr.NCount <= 2 && cRvsStr.NCount <= 2)
                    {
                        // A pair is used only when both mates have at most two N bases; otherwise
                        // neither mate is mapped. The IDs that BuildMapping returns are discarded
                        // here.
                        UsedPairs++;
                        //建立映射
                        //构建了read的编码和SerialNo的映射关系
                        BuildMapping(cStr);
                        //构建了read反方向的编码和SerialNo的映射关系
                        BuildMapping(cRvsStr);
                    }
                    rawFwd = irFwd.ReadSeqLine();
                    rawRvs = irRvs.ReadSeqLine();
                }
                // Both readers are finished before the next pair of files is opened.
                irFwd.Finish();
                irRvs.Finish();
            }

            // Equals the highest serial assigned in this call, which is the number of distinct
            // canonical strings seen.
            return Serial;
        }

        public void ToFile()
        {
        }



        /// <summary>
        /// 添加序列的编码，为每一组序列， 正向和逆向，分别添加coded字符串的映射关系
        /// </summary>
        /// <param name="compactString"></param>
        /// <returns></returns>
        public int BuildMapping(CompactString compactString)
        {
            // Example: if serials 1 to 4 are taken and the read sorts before its reverse
            // complement and is new, it gets serial 5 and the method returns 10. Had the reverse
            // complement been the smaller one, the method would return 11.
            int SerialNo;
            //序列与反向序列        
            CompactString rCompactString = compactString.ReverseComplement();
            CompactString cStr;
            bool bCompact;
            //比较正向逆向的编码，选择较小者，为其他选择另一方向的编码，最终存储coded序列的大小序，字典排序
            //因此为一个序列挑选出的字符串期待尽可能两两组合往相反的方向，但并不能完全实现
            if (compactString.CompareTo(rCompactString) <= 0)
            {
                bCompact = true;
                cStr = compactString;
            }
            else
            {
                bCompact = false;
                cStr = rCompactString;
            }
            //生成较小序列或者较大序列的编码
            string codedStr = cStr.CodedString();
            SerialNo = GetSerialNo(codedStr);
            // -1 means the canonical string is new. Serial is incremented before use, so serials
            // start at 1 and 0 is never assigned.
            if (SerialNo == -1)
            {
                //最终serial大小就等于read的数目
                //先serial+1，然后赋值给serialno
                SerialNo = Serial = Serial + 1;//遍历当前序列，同时添加SerialNo
                PutSerialNo(codedStr, SerialNo);//编码和位置存储到map中

            }
            // The low bit records orientation: 0 when the input itself was canonical, 1 when its
            // reverse complement was.
            if (bCompact)
            {
                //ID = SerialNumber*2
                //由奇数偶数来指示位置
                return SerialNo << 1;
            }
            else
            {
                return (SerialNo << 1) + 1;
            }
        }

        /// <summary>
        /// 获取唯一编号
        /// </summary>
        /// <param name="compactString"></param>
        /// <returns></returns>
        public int GetSerialNo(CompactString compactString)
        {
            string codedStr = compactString.CodedString();

            return GetSerialNo(codedStr);
        }

        /// <summary>
        /// 获取分布簇编号
        /// </summary>
        /// <param name="codedStr"></param>
        /// <returns></returns>
        private int GetClusterNo(string codedStr)
        {
            // The C# remainder keeps the sign of the dividend, so a negative hash yields -31 to
            // -1. Adding Cluster maps, for example, -5 to 27.
            int hashValue = codedStr.GetHashCode();
            int clusterNo = hashValue % Cluster;
            if (clusterNo < 0)
            {
                //余数为负数时加上模数
                clusterNo += Cluster;
            }
            return clusterNo;
        }

        /// <summary>
        /// 获取唯一编号
        /// </summary>
        /// <param name="codedStr"></param>
        /// <returns></returns>
        public int GetSerialNo(string codedStr)
        {
            int clusterNo = GetClusterNo(codedStr);
            // Lookup and insert both go through GetClusterNo, so the same string always reaches
            // the same shard.
            if (mapReadSerial[clusterNo].ContainsKey(codedStr))
            {
                return mapReadSerial[clusterNo][codedStr];
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// 获取唯一编号
        /// </summary>
        /// <param name="codedArr"></param>
        /// <returns></returns>
        public int GetSerialNo(char[] codedArr)
        {
            // The array is turned into a string so the key is hashed and compared by content.
            String key = new String(codedArr);
            return GetSerialNo(key);
        }

        public void PutSerialNo(CompactString compactString, int serialNo)
        {
            string codedStr = compactString.CodedString();
            PutSerialNo(codedStr, serialNo);
        }

        public void PutSerialNo(string codedStr, int serialNo)
        {
            int clusterNo = GetClusterNo(codedStr);
            // Dictionary.Add throws ArgumentException on a duplicate key, so callers must check
            // GetSerialNo first, as BuildMapping does.
            mapReadSerial[clusterNo].Add(codedStr, serialNo);
        }

        /// <summary>
        /// This overwrites Serial and UsedPairs; a later BuildMapping continues numbering from the
        /// Serial set here.
        /// </summary>
        public void PutStatistics(int Serial, int Number)
        {
            PutIDCount(Serial);
            PutPairCount(Number);
        }

        public int GetIDCount()
        {
            return Serial;
        }

        public void PutIDCount(int s)
        {
            Serial = s;
        }

        public int GetPairCount()
        {
            return UsedPairs;
        }

        public void PutPairCount(int Number)
        {
            UsedPairs = Number;
        }

        public int GetSpotCount()
        {
            return Spots;
        }

        public void PutSpotCount(int Number)
        {
            Spots = Number;
        }

        public void Close()
        {
        }

        public void Sync()
        {
        }

        public void Release()
        {
            // Only the shards are cleared; the counters keep their values, so GetIDCount still
            // reports the old total.
            for (int i = 0; i < Cluster; i++)
            {
                mapReadSerial[i].Clear();
            }
        }
    }

}
