/*
 * Reads FASTA records as caption and base strings, and packs base sequences into CompactString.
 * CompactString stores six bases per char as base-5 digits (A=0, C=1, G=2, T=3, N=4, weights 3125
 * down to 1) plus an offset of 31. The decoders, slicers and code methods read those digits back,
 * mapping them to letters or, in the R variants, to complemented letters in reverse order.
 * CodedChars appends RawLength and NCount so the char[] constructor can rebuild an instance.
 * CompactComparer and CompactEqualityComparer order and match instances by their packed chars.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace WGSReadFilter {
    /// <summary>
    /// Streams records from a FASTA file, optionally gzip-compressed; nextCaption holds the header
    /// line already read ahead, and null there marks the end of input.
    /// </summary>
    public class FastaSeqReader {
        Stream stream;
        StreamReader sr;
        String nextCaption;

        public FastaSeqReader(String filename) {
            FileStream fs = File.OpenRead(filename);
            // Decompression is chosen when .gz appears anywhere after the first character of the
            // name.
            if(filename.IndexOf(".gz") > 0) {
                stream = new GZipStream(fs,CompressionMode.Decompress);
            } else {
                stream = fs;
            }
            sr = new StreamReader(stream,Encoding.ASCII);
            // The first line is read at once so GetSequence starts from a read-ahead caption; a
            // first line without a leading '>' still becomes the first caption.
            nextCaption = sr.ReadLine();
        }

        /// <summary>
        /// fastaファイルから配列を1つ取得する。
        /// </summary>
        /// <returns>配列</returns>
        public Sequence GetSequence() {
            // An empty file leaves nextCaption null from the constructor, so the first call
            // already returns null.
            if(nextCaption == null) return null;
            StringBuilder sb = new StringBuilder();
            Sequence seq = new Sequence();
            // The caption keeps the leading '>' exactly as it was read.
            seq.caption = nextCaption;
            String s = sr.ReadLine();
            // Bases end at a '>' line or at end of file; empty lines are skipped.
            while(s != null && (s.Length == 0 || s[0] != '>')) {
                sb.Append(s);
                s = sr.ReadLine();
            }
            // The '>' line that ended this record is kept for the next call; at end of file it is
            // null, which makes the next call return null.
            nextCaption = s;
            // Lines are joined without separators, so a record split over lines ACG and TT yields
            // bases ACGTT.
            seq.bases = sb.ToString();
            return seq;
        }

        /// <summary>
        /// fastaファイルから、全ての配列を返す。
        /// </summary>
        /// <returns>配列のリスト</returns>
        public List<Sequence> GetAllSequence() {
            List<Sequence> ret = new List<Sequence>();
            // Loops until GetSequence returns null, so a second call after the end has been
            // reached returns an empty list.
            for(Sequence seq = GetSequence();seq!=null;seq=GetSequence()) {
                ret.Add(seq);
            }
            return ret;
        }
    }

    /// <summary>
    /// Plain holder filled by FastaSeqReader.GetSequence; neither field is checked.
    /// </summary>
    public class Sequence {
        /// <summary>
        /// 塩基列情報
        /// </summary>
        public String caption;
        /// <summary>
        /// 塩基列
        /// </summary>
        public String bases;
    }

    /// <summary>
    /// 圧縮された配列を保持するクラス
    /// </summary>
    public class CompactString {
        /// <summary>
        /// Packed bases. Each char is 31 plus six base-5 digits weighted 3125, 625, 125, 25, 5 and
        /// 1, with the first base of the group in the highest place. A final partial group keeps
        /// zero digits, which read as A, in its unused low places.
        /// </summary>
        public char[] Chars;
        /// <summary>
        /// Number of bases actually stored; it tells the decoders where the zero padding of the
        /// last char begins, and it is held in a short.
        /// </summary>
        public short RawLength;
        /// <summary>
        /// Count of N digits (code 4) among the stored bases.
        /// </summary>
        public short NCount;
 
        /// <summary>
        /// チャア配列からクラスを生成して返す。
        /// </summary>
        /// <param name="arr">チャア配列</param>
        public CompactString(char[] arr) {
            // Rebuilds an instance from CodedChars output: all but the last two entries are the
            // packed chars, and those two hold RawLength and NCount.
            Chars = new char[arr.Length - 2];
            Array.Copy(arr,Chars,Chars.Length);
            RawLength = Convert.ToInt16(arr[Chars.Length]);
            NCount = Convert.ToInt16(arr[Chars.Length + 1]);

        }

        /// <summary>
        /// チャア配列のとlengthから生成する
        /// </summary>
        public CompactString(char[] arr,Int16 len) {
            // The array is kept by reference rather than copied, and NCount is recounted from its
            // digits; CompactHead, CompactTail, Reverse and ReverseComplement build their results
            // this way.
            RawLength = len;
            Chars = arr;
            ComputeNCount();
        }

        /// <summary>
        /// 配列からCompactStringを生成して返す
        /// </summary>
        /// <param name="sequence">配列</param>
        public CompactString(String sequence) {
            RawLength = (short)sequence.Length;
            // The char count is the length divided by six, rounded up: 13 bases need (13 + 5) / 6
            // = 3 chars.
            int nLen = (RawLength + 5) / 6;

            Chars = new char[nLen];
            NCount = 0;
            int i = 0;
            for(int j=0;j<nLen;j++) {
                // Each group starts at the offset 31, and k steps through 3125, 625, 125, 25, 5
                // and 1 while i runs over the input. The last group therefore stops early and its
                // low digits stay zero.
                int r = 31;
                for(int k=3125;k>=1 && i<RawLength;k/=5,i++) {

                    // Example: ACGTNA gives 0*3125 + 1*625 + 2*125 + 3*25 + 4*5 + 0*1 = 970,
                    // stored as char 1001 with NCount 1. Lowercase letters code like uppercase,
                    // and any other character adds nothing, so it codes the same as A.
                    switch(sequence[i]) {
                        case 'C':
                            r += k;
                            break;
                        case 'G':
                            r += 2*k;
                            break;
                        case 'T':
                            r += 3*k;
                            break;
                        case 'N':
                            r += 4*k;
                            NCount++;
                            break;
                        case 'c':
                            r += k;
                            break;
                        case 'g':
                            r += 2*k;
                            break;
                        case 't':
                            r += 3*k;
                            break;
                        case 'n':
                            r += 4*k;
                            NCount++;
                            break;
                        default:
                            break;
                    }
                }
                Chars[j] = (char)r;
            }
        }

        /// <summary>
        /// 配列からCompactStringを生成して返す
        /// </summary>
        /// <param name="buff">配列</param>
        public CompactString(Byte[] buff) {
            // Same packing as the string constructor, reading ASCII bytes from the buffer instead.
            RawLength = (short)buff.Length;
            int nLen = (RawLength + 5) / 6;

            Chars = new char[nLen];
            NCount = 0;
            int i = 0;
            for(int j=0;j<nLen;j++) {
                int r = 31;
                for(int k=3125;k>=1 && i<RawLength;k/=5,i++) {

                    switch(buff[i]) {
                        case (Byte)'C':
                            r += k;
                            break;
                        case (Byte)'G':
                            r += 2*k;
                            break;
                        case (Byte)'T':
                            r += 3*k;
                            break;
                        case (Byte)'N':
                            r += 4*k;
                            NCount++;
                            break;
                        case (Byte)'c':
                            r += k;
                            break;
                        case (Byte)'g':
                            r += 2*k;
                            break;
                        case (Byte)'t':
                            r += 3*k;
                            break;
                        case (Byte)'n':
                            r += 4*k;
                            NCount++;
                            break;
                        default:
                            break;
                    }
                }
                Chars[j] = (char)r;
            }
        }

        public override int GetHashCode() {
            // Only the last one or two packed chars feed the hash, so it depends on at most the
            // final two groups of bases. A single char is scaled by 12223; otherwise the result is
            // the last char times 11139, plus the one before it, minus 31.
            if(Chars.Length < 2) return 12223 * Chars[0];
            return (Chars[Chars.Length - 1] * 11139) + Chars[Chars.Length-2] - 31;
        }

        /// <summary>
        /// mer番目の塩基をint値に変換して返す。
        /// </summary>
        /// <param name="mer"></param>
        public int GetBasecode(int mer) {
            // Base mer sits in char mer / 6 at digit mer % 6; the modulus strips the higher digits
            // and the division picks this one, so mer 8 reads char 1 and returns (value % 625) /
            // 125.
            int arrPos = mer / 6;
            int mod = mer % 6;
            int val = Chars[arrPos] - 31;
            switch(mod) {
                case 0:
                    return val / 3125;
                case 1:
                    val %= 3125;
                    return val / 625;
                case 2:
                    val %= 625;
                    return val / 125;
                case 3:
                    val %= 125;
                    return val / 25;
                case 4:
                    val %= 25;
                    return val / 5;
                case 5:
                    val %= 5;
                    return val;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Byte配列に変換して返す
        /// </summary>
        public Byte[] ToByteArray() {
            // Decodes digit by digit from weight 3125 down, subtracting each digit before the
            // next, so value 970 yields A, C, G, T, N, A. Pos stops at RawLength, so padding
            // digits of the last char are not emitted.
            Byte[] ret = new Byte[RawLength];
            int Pos = 0;
            for(int i=0;i<Chars.Length;i++) {
                int v = Chars[i] - 31;
                for(int k=3125;k>=1 && Pos<RawLength;k/=5,Pos++) {
                    int c = v / k;
                    switch(c) {
                        case 1:
                            ret[Pos] = (Byte)'C';
                            break;
                        case 2:
                            ret[Pos] = (Byte)'G';
                            break;
                        case 3:
                            ret[Pos] = (Byte)'T';
                            break;
                        case 4:
                            ret[Pos] = (Byte)'N';
                            break;
                        case 0:
                            ret[Pos] = (Byte)'A';
                            break;
                    }
                    v -= c * k;
                }
            }
            return ret;
        }

        /// <summary>
        /// char配列に変換して返す
        /// </summary>
        public char[] ToCharArray() {
            // Same decoding as ToByteArray, written into chars.
            char[] ret = new char[RawLength];
            int Pos = 0;
            for(int i=0;i<Chars.Length;i++) {
                int v = Chars[i] - 31;
                for(int k=3125;k>=1 && Pos<RawLength;k/=5,Pos++) {
                    int c = v / k;
                    switch(c) {
                        case 1:
                            ret[Pos] = 'C';
                            break;
                        case 2:
                            ret[Pos] = 'G';
                            break;
                        case 3:
                            ret[Pos] = 'T';
                            break;
                        case 4:
                            ret[Pos] = 'N';
                            break;
                        case 0:
                            ret[Pos] = 'A';
                            break;
                    }
                    v -= c * k;
                }
            }
            return ret;
        }

        /// <summary>
        /// 塩基配列を逆に、相補的に、char配列に変換して返す
        /// </summary>
        /// <returns>塩基配列を逆に、相補的に変換したchar配列</returns>
        public char[] ToCharArrayR() {
            // Decodes like ToCharArray but fills from the end and swaps A with T and C with G,
            // giving the reverse complement: ACGN comes out as NCGT.
            char[] ret = new char[RawLength];
            int Pos = RawLength - 1;
            for(int i=0;i<Chars.Length;i++) {
                int v = Chars[i] - 31;
                for(int k=3125;k>=1 && Pos>=0;k/=5,Pos--) {
                    int c = v / k;
                    switch(c) {
                        case 1:
                            ret[Pos] = 'G';
                            break;
                        case 2:
                            ret[Pos] = 'C';
                            break;
                        case 3:
                            ret[Pos] = 'A';
                            break;
                        case 4:
                            ret[Pos] = 'N';
                            break;
                        case 0:
                            ret[Pos] = 'T';
                            break;
                    }
                    v -= c * k;
                }
            }
            return ret;
        }

        public string CodedString() {
            return new string(CodedChars());
        }

        public char[] CodedChars() {
            // Appends RawLength and NCount as two extra chars, the layout the char[] constructor
            // reads back; CodedString wraps these same chars in a string.
            char[] ret = new char[Chars.Length + 2];
            Array.Copy(Chars,ret,Chars.Length);
            ret[Chars.Length] = Convert.ToChar(RawLength);
            ret[Chars.Length+1] = Convert.ToChar(NCount);
            return ret;
        }
        
        public override string ToString() {
            return new string(ToCharArray());
        }

        public CompactString CompactHead(int nLength) {

            // Copies the whole chars before the last needed group, then rebuilds that group from
            // GetBasecode so digits beyond nLength become zero. With nLength 8, Chars[0] is copied
            // and the second char holds only bases 6 and 7.
            int nLen = (nLength + 5) / 6;

            char[] cs = new char[nLen];

            {
                //前
                if(nLen > 1) {
                    for(int i=0;i<nLen-1;i++) {
                        cs[i] = Chars[i];
                    }
                }

                int k=(nLen - 1) * 6;

                int val = 31;

                int temp = 3125;
                for(;temp >= 1 && k < nLength; temp/=5,k++) {
                    int basecode = GetBasecode(k);
                    val += basecode*temp;
                }

                cs[nLen-1] = (char)val;

            }


            return new CompactString(cs,(short)nLength);

        }

        public CompactString CompactTail(int nLength) {

            // Repacks the last nLength bases from the top of each group, because base RawLength -
            // nLength need not start a group. With RawLength 10 and nLength 4, bases 6 to 9 become
            // the four high digits of a single char.
            int nLen = (nLength + 5) / 6;

            char[] cs = new char[nLen];

            {
                int n=0;

                int k=RawLength - nLength;

                for(int i=0;i<nLen;i++) {

                    int val = 31;

                    int temp = 3125;
                    // n counts copied bases and k is the source position; both advance together,
                    // and the last group ends once n reaches nLength.
                    for(;temp >= 1 && n < nLength; temp/=5,n++,k++) {
                        int basecode = GetBasecode(k);
                        val += basecode*temp;
                    }

                    cs[i] = (char)val;
                }


            }


            return new CompactString(cs,(short)nLength);

        }

        /// <summary>
        /// Packs the first nCodeLen bases two bits each, first base in the highest bits, A=0 to
        /// T=3, so ACGT gives binary 00011011 = 27. Any N in range returns -1, and at two bits per
        /// base at most 31 bases fit in a positive long.
        /// </summary>
        public long HeadCode(int nCodeLen) {
            long code = 0;
            int n=0;

            // k is the index of the char holding the last wanted base, so only chars 0 to k are
            // read.
            int k = (nCodeLen - 1) / 6;
            for(int j=0;j<=k;j++) {
                int value = Chars[j] - 31;
                for(int i=3125;i>=1 && n<nCodeLen;i/=5,n++) {
                    int nCode = value / i;
                    code <<= 2;
                    if(nCode == 4) return -1;
                    code += nCode;
                    value -= i * nCode;
                }
            }
            return code;
        }

        /// <summary>
        /// Takes the last nCodeLen bases, complements each (3 - code swaps A with T and C with G)
        /// and puts the first of them in the lowest bits. This equals HeadCode of the reverse
        /// complement of that tail: ACGT gives 3 + 2*4 + 1*16 + 0*64 = 27. An N returns -1.
        /// </summary>
        public long HeadCodeR(int nCodeLen) {
            long code = 0;
            long b = 1;

            int n = RawLength - nCodeLen;

            // Decoding starts at the group holding base n. Digits before n are still subtracted so
            // later digits decode correctly, but only positions k >= n enter the code.
            int begin = n / 6;

            int k = begin * 6;
            for(int j=begin;j<Chars.Length;j++) {
                int value = Chars[j] - 31;
                for(int i=3125;i>=1 && k<RawLength;i/=5,k++) {
                    int nCode = value / i;
                    value -= nCode * i;
                    if(k >= n) {
                        if(nCode == 4) return -1;
                        code += (3-nCode) * b;
                        b <<= 2;
                    }
                }
            }
            return code;
        }

        /// <summary>
        /// Computes the same value as HeadCodeR for the same nCodeLen.
        /// </summary>
        public long TailCode(int nCodeLen) {
            long code = 0;
            long b = 1;

            int n = RawLength - nCodeLen;

            int begin = n / 6;

            int k = begin * 6;
            for(int j=begin;j<Chars.Length;j++) {
                int value = Chars[j] - 31;
                for(int i=3125;i>=1 && k<RawLength;i/=5,k++) {
                    int nCode = value / i;
                    value -= nCode * i;
                    if(k >= n) {
                        if(nCode == 4) return -1;
                        code += (3-nCode) * b;
                        b <<= 2;
                    }
                }
            }
            return code;
        }

        /// <summary>
        /// Computes the same value as HeadCode for the same nCodeLen.
        /// </summary>
        public long TailCodeR(int nCodeLen) {
            long code = 0;
            int n=0;

            int k = (nCodeLen - 1) / 6;
            for(int j=0;j<=k;j++) {
                int value = Chars[j] - 31;
                for(int i=3125;i>=1 && n<nCodeLen;i/=5,n++) {
                    int nCode = value / i;
                    code <<= 2;
                    if(nCode == 4) return -1;
                    code += nCode;
                    value -= i * nCode;
                }
            }
            return code;
        }

        /// <summary>
        /// Decodes the first nLength bases into letters, reading chars 0 through (nLength - 1) / 6.
        /// </summary>
        public char[] HeadArray(int nLength) {
            char[] ret = new char[nLength];
            int pos = 0;
            int k = (nLength - 1) / 6;
            for(int j=0;j<=k;j++) {
                int val = Chars[j] - 31;
                for(int i=3125;i>=1 && pos<nLength;i/=5,pos++) {
                    int co = val / i;
                    switch(co) {
                        case 1:
                            ret[pos] = 'C';
                            break;
                        case 2:
                            ret[pos] = 'G';
                            break;
                        case 3:
                            ret[pos] = 'T';
                            break;
                        case 4:
                            ret[pos] = 'N';
                            break;
                        case 0:
                            ret[pos] = 'A';
                            break;
                    }
                    val -= co * i;
                }
            }

            return ret;
        }

        /// <summary>
        /// Decodes the first nLength bases, complements them and writes them from the end
        /// backwards, giving the reverse complement of the head: head ACG becomes CGT.
        /// </summary>
        public char[] TailArrayR(int nLength) {
            char[] ret = new char[nLength];
            int pos = 0;

            int n = (nLength - 1) / 6;

            int m = nLength - 1;
            
            for(int j=0;j<=n;j++) {
                int val = Chars[j] - 31;
                for(int i=3125;i>=1 && pos<nLength;i/=5,pos++) {
                    int co = val / i;

                    switch(co) {
                        case 1:
                            ret[m - pos] = 'G';
                            break;
                        case 2:
                            ret[m - pos] = 'C';
                            break;
                        case 3:
                            ret[m - pos] = 'A';
                            break;
                        case 4:
                            ret[m - pos] = 'N';
                            break;
                        case 0:
                            ret[m - pos] = 'T';
                            break;
                    }
                    
                    val -= co * i;
                }
            }

            return ret;
        }

        public string Head(int nLength) {
            return new string(HeadArray(nLength));
        }

        /// <summary>
        /// HeadR delegates to HeadArrayR, which reads bases from the end of the sequence.
        /// </summary>
        public string HeadR(int nLength) {
            return new string(HeadArrayR(nLength));
        }

        /// <summary>
        /// Starts at the group holding base RawLength - nLength and skips earlier digits, so with
        /// RawLength 10 and nLength 3 it returns bases 7 to 9.
        /// </summary>
        public char[] TailArray(int nLength) {
            char[] ret = new char[nLength];

            int n = RawLength - nLength;

            int k = n / 6;
            int p = k * 6;
            int j = 0;
            for(int l=k;l<Chars.Length;l++) {
                int val = Chars[l] - 31;
                for(int i=3125;i>=1 && p<RawLength;i/=5,p++) {
                    int co = val / i;
                    val -= co * i;

                    if(p < n) continue;
                    switch(co) {
                        case 1:
                            ret[j++] = 'C';
                            break;
                        case 2:
                            ret[j++] = 'G';
                            break;
                        case 3:
                            ret[j++] = 'T';
                            break;
                        case 4:
                            ret[j++] = 'N';
                            break;
                        case 0:
                            ret[j++] = 'A';
                            break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Takes the last nLength bases like TailArray, but complements each one and fills from the
        /// end, returning the reverse complement of the tail: tail ACC becomes GGT.
        /// </summary>
        public char[] HeadArrayR(int nLength) {
            char[] ret = new char[nLength];

            int n = RawLength - nLength;

            int k = n / 6;
            int p = k * 6;
            int j = nLength - 1;
            for(int l=k;l<Chars.Length;l++) {
                int val = Chars[l] - 31;
                for(int i=3125;i>=1 && p<RawLength;i/=5,p++) {
                    int co = val / i;
                    val -= co * i;

                    if(p < n) continue;
                    switch(co) {
                        case 1:
                            ret[j--] = 'G';
                            break;
                        case 2:
                            ret[j--] = 'C';
                            break;
                        case 3:
                            ret[j--] = 'A';
                            break;
                        case 4:
                            ret[j--] = 'N';
                            break;
                        case 0:
                            ret[j--] = 'T';
                            break;
                    }
                }
            }
            return ret;
        }

        public string Tail(int nLength) {
            return new string(TailArray(nLength));
        }

        /// <summary>
        /// TailR delegates to TailArrayR, which reads bases from the start of the sequence.
        /// </summary>
        public string TailR(int nLength) {
            return new string(TailArrayR(nLength));
        }

        /// <summary>
        /// A negative nStart drops that many bases from the end instead. On 10 bases, Substring(-2)
        /// returns bases 0 to 7 and Substring(3) returns bases 3 to 9.
        /// </summary>
        public string Substring(int nStart) {
            if(nStart >= 0) {
                return Substring(nStart,RawLength - nStart);
            } else {
                return Substring(0,RawLength + nStart);
            }
        }

        /// <summary>
        /// Same rule as Substring(int), applied to the reverse-complement reading done by
        /// SubstringR(int,int).
        /// </summary>
        public string SubstringR(int nStart) {
            if(nStart >= 0) {
                return SubstringR(nStart,RawLength - nStart);
            } else {
                return SubstringR(0,RawLength + nStart);
            }
        }

        /// <summary>
        /// nLen is clipped so the slice ends at the last base. Only chars nStart / 6 to n / 6 are
        /// decoded: o tracks the position, positions before nStart are decoded but skipped, and the
        /// loop breaks past n. Example: nStart 4 and nLen 5 emit positions 4 and 5 from char 0 and
        /// 6 to 8 from char 1.
        /// </summary>
        public string Substring(int nStart,int nLen) {
            if(nStart + nLen > RawLength) {
                nLen = RawLength - nStart;
            }
            char[] ret = new char[nLen];

            int n = nStart + nLen - 1;

            int k = nStart / 6;
            int p = n / 6;

            int o = k * 6;
            int j = 0;
            for(int l=k;l<=p;l++) {
                int val = Chars[l] - 31;
                for(int i=3125;i>=1;i/=5,o++) {
                    if(o > n) break;

                    int co = val / i;
                    val -= co * i;

                    if(o < nStart) continue;
                    switch(co) {
                        case 1:
                            ret[j++] = 'C';
                            break;
                        case 2:
                            ret[j++] = 'G';
                            break;
                        case 3:
                            ret[j++] = 'T';
                            break;
                        case 4:
                            ret[j++] = 'N';
                            break;
                        case 0:
                            ret[j++] = 'A';
                            break;
                    }
                }
            }

            return new string(ret);
        }

        /// <summary>
        /// Returns nLen bases starting at nStart of the reverse complement, that is, original
        /// positions RawLength - nStart - 1 down to n, each complemented. Digits are read from the
        /// lowest weight upward with % 5 and / 5, so positions run backwards within each char.
        /// </summary>
        public string SubstringR(int nStart,int nLen) {
            if(nStart + nLen > RawLength) {
                nLen = RawLength - nStart;
            }
            char[] ret = new char[nLen];

            int n = RawLength - nStart - nLen;

            int k = n / 6;
            int p = (RawLength - nStart - 1) / 6;

            // o begins at the position of the lowest digit of char p. Positions above RawLength -
            // nStart - 1, including padding past RawLength, are skipped, and val /= 5 sits in the
            // loop header so a skipped digit still shifts out. Example: RawLength 10, nStart 0 and
            // nLen 3 give n = 7 and p = 1; o 11 and 10 are skipped, 9, 8 and 7 are emitted, and
            // the loop stops at o = 6.
            int o = p * 6 + 5;
            int j = 0;
            int val = Chars[p] - 31;
            for(int i=5;i >= 0 && o >= n;val/=5,i--,o--) {
                if(o > RawLength - nStart - 1) continue;

                int co = val % 5;

                switch(co) {
                    case 1:
                        ret[j++] = 'G';
                        break;
                    case 2:
                        ret[j++] = 'C';
                        break;
                    case 3:
                        ret[j++] = 'A';
                        break;
                    case 4:
                        ret[j++] = 'N';
                        break;
                    case 0:
                        ret[j++] = 'T';
                        break;
                }
            }
            // Earlier chars are read whole, lowest digit first, until o drops below n; when all
            // wanted bases sit in char p this loop does not run.
            for(int l = p - 1;l >= k;l--) {
                val = Chars[l] - 31;
                for(int i=5;i >= 0 && o >= n;i--,o--) {
                    int co = val % 5;

                    switch(co) {
                        case 1:
                            ret[j++] = 'G';
                            break;
                        case 2:
                            ret[j++] = 'C';
                            break;
                        case 3:
                            ret[j++] = 'A';
                            break;
                        case 4:
                            ret[j++] = 'N';
                            break;
                        case 0:
                            ret[j++] = 'T';
                            break;

                    }
                    val /= 5;
                }
            }
            return new string(ret);
        }

        /// <summary>
        /// Fills each new group from GetBasecode at Pos, counting down from the last base, so base
        /// order is reversed without complementing; the result keeps RawLength and recounts N.
        /// </summary>
        public CompactString Reverse() {
            char[] ret = new char[Chars.Length];

            int Pos = RawLength - 1;
            int c = 0;
            for(int i=0;i<Chars.Length;i++) {
                int value = 31;
                for(int j=3125;j>=1 && c<RawLength;j/=5,c++) {
                    int basecode = GetBasecode(Pos);
                    value += basecode * j;
                    Pos--;
                }
                ret[i] = (char)value;
            }

            return new CompactString(ret,RawLength);
        }

        /// <summary>
        /// Same walk as Reverse, but maps code 0 to 3, 1 to 2 and 2 to 1 and keeps 4. Code 3 falls
        /// to default and adds nothing, which is code 0, so T becomes A.
        /// </summary>
        public CompactString ReverseComplement() {
            char[] ret = new char[Chars.Length];

            int Pos = RawLength - 1;
            int c = 0;
            for(int i=0;i<Chars.Length;i++) {
                int value = 31;
                for(int j=3125;j>=1 && c<RawLength;j/=5,c++) {
                    int basecode = GetBasecode(Pos);

                    switch(basecode) {
                        case 0:
                            value += 3 * j;
                            break;
                        case 1:
                            value += 2 * j;
                            break;
                        case 2:
                            value += j;
                            break;
                        case 4:
                            value += 4 * j;
                            break;
                        default:
                            break;
                    }

                    Pos--;

                }
                ret[i] = (char)value;
            }

            return new CompactString(ret,RawLength);
        }

        public int Length {
            get {
                return RawLength;
            }
        }

        /// <summary>
        /// 独自の関数で、NCountを数える。
        /// </summary>
        private void ComputeNCount() {
            // Only the first RawLength digits are checked for the N code 4.
            NCount = 0;

            int RawPos = 0;
            for(int i=0;i<Chars.Length;i++) {
                int val = Chars[i] - 31;
                for(int k=3125;k>=1 && RawPos<RawLength;k/=5,RawPos++) {
                    int c = val / k;
                    if(c == 4) NCount++;
                    val -= c * k;
                }
            }
        }

        /// <summary>
        /// Chars配列全体で大小を比較する
        /// </summary>
        public int CompareTo(CompactString y) {
            // Chars compare as numbers, and because the first base of a group has the highest
            // weight, this gives base-wise order A < C < G < T < N. Only this instance's Chars
            // length is walked and RawLength is not compared, so ACG and ACGA, which pack to the
            // same char, compare equal.
            for(int i=0;i<Chars.Length;i++) {
                if(Chars[i] > y.Chars[i]) return 1;
                if(Chars[i] < y.Chars[i]) return -1;
            }
            return 0;
        }

    }

    /// <summary>
    /// Treats two instances as equal when each char of x matches y at the same index, walking x's
    /// length only. Hashing uses CompactString.GetHashCode, which reads only the last one or two
    /// chars.
    /// </summary>
    public class CompactEqualityComparer: IEqualityComparer<CompactString> {

        #region IEqualityComparer<CompactString> メンバ

        public bool Equals(CompactString x,CompactString y) {
            for(int i=0;i<x.Chars.Length;i++) {
                if(x.Chars[i] != y.Chars[i]) return false;
            }

            return true;
        }

        public int GetHashCode(CompactString x) {
            return x.GetHashCode();
        }

        #endregion
    }

    /// <summary>
    /// Orders by the packed chars in the same way as CompactString.CompareTo.
    /// </summary>
    public class CompactComparer: IComparer<CompactString> {

        #region IComparer<CompactString> メンバ

        public int Compare(CompactString x,CompactString y) {
            for(int i=0;i<x.Chars.Length;i++) {
                if(x.Chars[i] < y.Chars[i]) return -1;
                if(x.Chars[i] > y.Chars[i]) return 1;
            }

            return 0;
        }

        #endregion
    }
}
