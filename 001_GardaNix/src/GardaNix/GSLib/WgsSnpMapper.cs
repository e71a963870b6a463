/*
 * Builds an in-memory read store and k-mer index from one sequence file, then grows a contig from
 * a seed string using them. The constructor makes two full passes over the file in a fixed order.
 * BuildMap assigns a serial to every distinct strand-canonical read, and the arrays are sized from
 * that count. BuildIndices then re-reads the same reads, stores each serial, counts copies and
 * indexes the leading indexLen bases of both strands. ExtendMap walks the seed to the right and
 * then to the left, adding reads whose k-mer matches and whose remaining bases agree within the
 * error tolerance.
 */
namespace GardaNix.GSLib
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// wgs 比对SNP
    /// </summary>
    public class WgsSnpMapper
    {
        //最大容错率
        public int errorTol = 10;
        /// <summary>
        /// BuildMap and BuildIndices both trim reads with this length before computing coded
        /// strings, so it must not change between them. ExtendMap also cuts its query k-mers at
        /// this length, and they must match the length that was indexed.
        /// </summary>
        public int indexLen = 15;  //索引长度

        private IReadMap readMap;
        private IReadSet readSet;
        private IReadIndex readIndex;
        /// <summary>
        /// Indexed by serial (readID &gt;&gt; 1 in GetReadCopies); each slot counts how many input
        /// reads collapsed to that serial. Slot 0 stays unused because serials start at 1.
        /// </summary>
        private int[] readCopies;  //记录reads的重复数，编号按readID/2独立编号，每一条都为原始记录数的两倍
        
        //为了减少索引条数，添加一重过滤器，去掉冗余的索引信息：
        //因为会有许多reads被多个正反向的索引表达，实际上这种情形需要随机快速访问时，只用一个表达就可以建立关联
        //对于每一个唯一的read记录，记录一个标志位，反映这个read是否被添加过索引关联项
        //只要添加了正向或反向索引，就认为已经将这个read添加了关联，不在添加第二个关联            
        private bool[] bIndex;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="filename"></param>
        public WgsSnpMapper(string filename)
        {
            // BuildMap must run first: it creates readMap, and the serial count it produces sizes
            // readCopies, bIndex and the read set.
            int spotCnt = BuildMap(filename);
            int recordCount = readMap.GetIDCount();
            // Two read IDs per serial, one per strand; this count is passed to CodeIntIndexMulti.
            int indexCnt = recordCount * 2;
            //记录reads的重复数，编号按readID/2独立编号，每一条都为原始记录数的两倍
            readCopies = new int[recordCount + 1];
            // The arrays have recordCount + 1 slots because serials run from 1 to recordCount and
            // are used directly as indices.
            bIndex = new bool[recordCount + 1];

            readSet = new ReadSetMem(recordCount, 0, spotCnt, new ReadRCManage());

            //建立索引
            readIndex = new CodeIntIndexMulti(indexCnt);
            // Re-reads the file from the start and relies on readMap already holding every
            // canonical string that this pass computes.
            BuildIndices(filename);
        }

        /// <summary>
        /// 找到kmer起始位置，有可能会有多个，取第一个
        /// </summary>
        /// <param name="keyLen"></param>
        /// <param name="rawRead"></param>
        /// <returns></returns>
        private int FindKeyPosition(int keyLen, byte[] rawRead)
        {
            // Returns the start of the first run of keyLen consecutive bytes that are not 'N', or
            // -1. Example with keyLen 3 and "ANACGT": the N at index 1 resets the count, then A, C
            // and G finish a run at index 4, giving 4 - 3 + 1 = 2. Only uppercase 'N' resets the
            // count.
            int matchCount = 0;
            
            for(int i = 0; i < rawRead.Length; i++)
            {
                if(rawRead[i] != (byte)'N')
                {
                    matchCount ++;
                    if(matchCount >= keyLen)
                    {
                        return i - keyLen + 1;
                    }
                }
                else
                {
                    matchCount = 0;
                }
            }
            return -1;
        }

        /// <summary>
        /// 重新排列序列
        /// </summary>
        /// <param name="shift">多少个位置</param>
        /// <param name="rawRead"></param>
        /// <returns></returns>
        private byte[] KeyShiftAndTrim(int shift, byte[] rawRead)
        {
            // Drops the first shift bytes into a new array. The tail is kept whole, so any later N
            // bases stay in the read.
            byte[] rStr = new byte[rawRead.Length - shift];
            Array.Copy(rawRead, shift, rStr, 0, rStr.Length);
            return rStr;
        }

        /// <summary>
        /// 建立SPOTs到read唯一记录的编号
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        private int BuildMap(string filename)
        {
            int SpotCount = 0; //spot总数
            // readMap is created here, so BuildMap must run before any other use of it.
            readMap = new ReadMapMulti();
            INgsReader reader = NgsReaderFactory.OpenFile(filename);
            GardaNix.CSLib.CompactString cStr;
            byte[] rawRead;
            rawRead = reader.ReadSeqLine();
            while (rawRead != null)
            {
                // Reads without an N-free run of indexLen bases are skipped but still count as
                // spots. The others are cut so they begin at that run, which keeps N out of the
                // forward head k-mer.
                int keyPos = FindKeyPosition(indexLen, rawRead);
                if (keyPos >= 0)
                {
                    if (keyPos > 0)
                    {
                        rawRead = KeyShiftAndTrim(keyPos, rawRead);
                    }
                    cStr = new GardaNix.CSLib.CompactString(rawRead);
                    //给readMap类添加读序列信息
                    readMap.BuildMapping(cStr);
                }
                // The counter is raised before the comparison, so 20000001 reads are processed
                // before the break. BuildIndices applies the same cap, so both passes see the same
                // reads.
                if ((SpotCount = SpotCount + 1) > 20000000)
                {
                    break;
                }
                //读取下一条序列
                rawRead = reader.ReadSeqLine();
            }
            reader.Finish();
            readMap.PutSpotCount(SpotCount);
            return SpotCount;
        }

        /// <summary>
        /// 为read建立索引
        /// </summary>
        /// <param name="filename"></param>
        private void BuildIndices(string filename)
        {
            INgsReader reader;
            int SpotCount = 0;
            reader = NgsReaderFactory.OpenFile(filename);
            GardaNix.CSLib.CompactString cStr, rCStr;
            string codeStr;
            int forwardReadID, reverseCompReadID, readID;
            long indexCode;
            byte[] rawRead;
            rawRead = reader.ReadSeqLine();

            while (rawRead != null)
            {
                //按照readID/2 为对应位置的pair编号，每一条都为原始记录数的两倍
                int keyPos = FindKeyPosition(indexLen, rawRead);
                // Filtering and trimming repeat BuildMap step for step, so for the same file
                // contents GetSerialNo below finds a serial for every coded string.
                if (keyPos >= 0)
                {
                    if (keyPos > 0)
                    {
                        rawRead = KeyShiftAndTrim(keyPos, rawRead);
                    }

                    //将输入的测序序列，构建CompactString，以及其反向互补的compactString
                    cStr = new GardaNix.CSLib.CompactString(rawRead);
                    rCStr = cStr.ReverseComplement();

                    //比较字符序列，根据字典序比较大小
                    int compValue = cStr.CompareTo(rCStr);

                    // compValue <= 0 means the read itself is canonical, so its even ID is the
                    // forward read and the odd ID its reverse complement. Otherwise the reverse
                    // complement is canonical, the roles swap, and the read itself gets the odd
                    // ID.
                    if (compValue <= 0)
                    {
                        //对正向的coded字符串，每条每对read按照以0的正向实际顺序编号
                        codeStr = cStr.CodedString();
                        // readID holds the serial here; the strand bit is added only when
                        // forwardReadID or reverseCompReadID is formed.
                        readID = readMap.GetSerialNo(codeStr);

                        //正向readID是读序列counter的双倍数
                        forwardReadID = readID << 1;

                        // A read equal to its own reverse complement gets one ID for both strands.
                        // The inequality test before indexing then leaves it out of the index.
                        if (compValue == 0)
                        {
                            //forwardReadID是偶数，因此对自身RC配对索引方式为+0，前一条
                            reverseCompReadID = forwardReadID;
                        }
                        else
                        {
                            reverseCompReadID = forwardReadID + 1;
                        }
                    }
                    else
                    {
                        //对应负方向的编号
                        //反向reads的正序列编号重复出现，但序列内粒保存一次即可
                        //因此先把序列转为正向的直接串，再获取readID
                        //readID都是从0开始按照次序排列的，按照readID/2为独立对应编号的pair，每一条都为原始记录数的两倍
                        codeStr = rCStr.CodedString();
                        readID = readMap.GetSerialNo(codeStr);
                        //逆向互补ID是偶数，因此正向ID是奇数    
                        reverseCompReadID = readID << 1;
                        forwardReadID = reverseCompReadID + 1;
                    }
                    // Every accepted read raises the count for its serial. PutRead is called again
                    // for each duplicate with the same canonical string.
                    readCopies[readID]++;
                    readSet.PutRead(readID, codeStr);

                    //索引筛选过程：
                    if (forwardReadID != reverseCompReadID && !bIndex[readID])
                    {
                        //未添加过索引       
                        bIndex[readID] = true;
                        //正向试验读序索引
                        indexCode = cStr.HeadCode(indexLen);
                        // Only non-negative codes are added. Each serial is indexed once, under
                        // both strands: the read's own head k-mer points to forwardReadID and the
                        // reverse complement's head k-mer points to reverseCompReadID. The reverse
                        // complement's head comes from the read's tail, which the trimming did not
                        // check for N.
                        if (indexCode >= 0)
                        {
                            //传入正向readID
                            readIndex.AddRead(indexCode, forwardReadID);
                        }

                        //生成反向互补序列的索引
                        indexCode = rCStr.HeadCode(indexLen);
                        if (indexCode >= 0)
                        {
                            //存储逆向互补的序列ID
                            readIndex.AddRead(indexCode, reverseCompReadID);
                        }
                    }
                }
                // Same cap as in BuildMap, so both passes stop after the same read.
                if ((SpotCount = SpotCount + 1) > 20000000) 
                {
                    break;
                }
                //读取下一组序列
                rawRead = reader.ReadSeqLine();
            }
            reader.Finish();
        }

        /// <summary>
        /// 向右链接
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public List<int> GetRightFollowers(long code)
        {
            //返回已编号的readID
            return readIndex.GetReadList(code);
        }

        /// <summary>
        /// 向左链接
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public List<int> GetLeftFollowers(long code)
        {
            // Queried with a code built as IndexStringToCode(false, ...) in the leftward pass of
            // ExtendMap.
            return readIndex.GetReadListRC(code);
        }

        /// <summary>
        /// 所获序列的copy数
        /// </summary>
        /// <param name="readID"></param>
        /// <returns></returns>
        public int GetReadCopies(int readID)
        {
            // The strand bit is shifted away, so both IDs of a serial report the same count.
            if (readCopies != null)
            {
                return readCopies[readID >> 1];
            }
            //默认返回为0
            return 0;
        }

        /// <summary>
        /// 获取read
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public GardaNix.CSLib.SeqRead GetRead(int id)
        {
            // ExtendMap treats the string returned for an ID as starting with the k-mer that ID
            // was indexed under.
            return readSet[id];
        }

        /// <summary>
        /// 得到 read 的字符串
        /// </summary>
        /// <param name="readID"></param>
        /// <returns></returns>
        public string ReadString(int readID)
        {
            return readSet[readID].ToString();
        }

        /// <summary>
        /// Rightward pass: for each offset i, the k-mer starting at i is looked up. Each matching
        /// read not yet placed is compared with the current sequence beyond the k-mer and, if
        /// within tolerance, added at offset i weighted by its copy count. Leftward pass: the k-mer
        /// ending j bases before the end of the extended string is looked up in the
        /// reverse-complement list, and matching reads are placed so they end there. dictReadID
        /// ensures each read ID is placed at most once across both passes.
        /// </summary>
        public SimpleContigAce ExtendMap(string iniStr)
        {
            SimpleContigAce rContig = new SimpleContigAce();

            OverlapString orlSeq = new OverlapString(iniStr);

            Dictionary<int, int> dictReadID = new Dictionary<int, int>();
            rContig.listReadLocation = new List<ReadLocation>();

            //确保顺利索引（即不越界）
            int loop_cnt = iniStr.Length - indexLen;
            // The bound comes from the seed length, not the growing OverlapString, so k-mers only
            // start inside the seed. For example, a 20-base seed with indexLen 15 tries offsets 0
            // to 5.
            for (int i = 0; i <= loop_cnt; i++)
            {
                //反复拿出seq字符串的末端部分进行扩增
                string extendStr = orlSeq.Substring(i);
                if (extendStr.Length < indexLen)
                {
                    break;
                }

                //方向保持一致，取seq的左侧的indexLen长度的索引字符，为右方向链接做索引
                string seqIndex = extendStr.Substring(0, indexLen);
                //建立这条索引的编码
                long indexCode = IntCoding.IndexStringToCode(true, seqIndex);

                //按照右侧的索引，搜索左侧的匹配，获取索引对应的readIDs多条索引
                List<int> listMatched = GetRightFollowers(indexCode);
                //判断是否有已索引相同的序列
                if (listMatched != null)
                {
                    // These are the bases after the k-mer at offset i; they are compared against
                    // the read's bases after its own k-mer.
                    string extendStrLeft = extendStr.Substring(indexLen);
                    //遍历获取到的坐标集合
                    foreach (int readID in listMatched)
                    {
                        //判断是否已经扩增拼接过了
                        if (!dictReadID.ContainsKey(readID))
                        {
                            //实际拷贝数
                            int iReadCopy = GetReadCopies(readID);
                            string rightMatchStr = GetRead(readID).ToString();
                            string rightExtendStr = rightMatchStr.Substring(indexLen);
                            //两条不相同的索引，使用Hamming距离，求相似性，
                            int matchError = Matching.MatchChildRight(extendStrLeft, rightExtendStr);
                            int tolerateError = Matching.ToleranceErrors(extendStrLeft.Length, rightExtendStr.Length, errorTol);
                            if (matchError <= tolerateError)
                            {
                                //第i个位置上整合序列
                                orlSeq.AddBasesFromHead(i, rightMatchStr, iReadCopy);
                                //这个实际上是判断该read是否已经扩增进序列了
                                dictReadID.Add(readID, i);
                                // The stored offset is the read's start position in the
                                // OverlapString; totalReadCount counts copies, not distinct reads.
                                rContig.listReadLocation.Add(new ReadLocation(readID, iReadCopy, i));
                                rContig.totalReadCount += iReadCopy;
                            }
                        }
                    }
                }
            }

            //获取扩展过后最大长度
            string orlSeqStr = orlSeq.ToString();
            // orlSeqStr is a snapshot taken once, so reads added during the leftward pass do not
            // change the text searched here.
            loop_cnt = orlSeq.Length - indexLen;//确保能顺序提取索引
            //方向向左
            for (int j = 0; j <= loop_cnt; j++)
            {
                //使用部分序列
                string refStrLeft = orlSeqStr.Substring(0, orlSeqStr.Length - j);
                // The k-mer is the last indexLen bases of the prefix that ends j bases before the
                // end of the snapshot.
                string seqIndex = refStrLeft.Substring(refStrLeft.Length - indexLen);

                //建立索引，方向重定义
                long indexCode = IntCoding.IndexStringToCode(false, seqIndex);

                //根据左侧的索引，搜索右侧的匹配，获取索引对应的readIDs多条索引
                List<int> listMatched = GetLeftFollowers(indexCode);
                if (listMatched != null)
                {
                    //讲左侧索引从字符串中剔除
                    string extendStrRight = refStrLeft.Substring(0, refStrLeft.Length - indexLen);

                    //遍历获取到的坐标集合
                    foreach (int readID in listMatched)
                    {
                        //这个实际上是判断该read是否已经扩增进序列了
                        if (!dictReadID.ContainsKey(readID))
                        {
                            //实际拷贝数
                            int iReadCopy = GetReadCopies(readID);
                            // j_out is where the read must start so that it ends at
                            // orlSeqStr.Length - j. For example, a 100-base string, j = 10 and a
                            // 40-base read give 100 - 10 - 40 = 50. A negative value means the
                            // read would begin before position 0, and it is skipped.
                            string leftMatchStr = GetRead(readID).ToString();
                            //参照上面的readseq.Length-position ，以当前长度为依据
                            int j_out = orlSeqStr.Length - j - leftMatchStr.Length;

                            //小于0说明右端超出了
                            if (j_out >= 0)
                            {
                                //以下是向比较靠右方向扩码，评估误配率的方法与上面的正向一样的措施与办法
                                string leftExtendStr = leftMatchStr.Substring(0, leftMatchStr.Length - indexLen);
                                //获得右侧延伸序列的最长序列，讲短的与长的对齐，判断不符的碱基数目
                                int matchError = Matching.MatchChildLeft(extendStrRight, leftExtendStr);
                                int tolerateError = Matching.ToleranceErrors(extendStrRight.Length, leftExtendStr.Length, errorTol);

                                if (matchError <= tolerateError)
                                {
                                    //在序列首端添加前缀
                                    orlSeq.AddBasesFromHead(j_out, leftMatchStr, iReadCopy);
                                    //这个实际上是判断该read是否已经扩增进序列了
                                    dictReadID.Add(readID, j_out);
                                    rContig.listReadLocation.Add(new ReadLocation(readID, iReadCopy, j_out));
                                    rContig.totalReadCount += iReadCopy;
                                }
                            }
                        }

                    }//foreach 遍历获取到的坐标集合

                }//if 存在匹配序列

            }

            // Removes the weight of 1 that the OverlapString constructor gave the start sequence,
            // so only read support remains.
            orlSeq.SubstractBasesFromHead(0, iniStr, 1);
            rContig.listReadLocation.Sort(new ReadLocationComparer());
            // Both the OverlapString and its string form are taken after the seed's weight has
            // been removed, so they reflect read support only.
            rContig.overSeq = orlSeq;
            rContig.strSeq = orlSeq.ToString();
            return rContig;
        }



    }
}
