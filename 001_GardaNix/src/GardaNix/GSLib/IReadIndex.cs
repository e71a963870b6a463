/*
 * Contract for an index from long k-mer codes to lists of integer read IDs. WgsSnpMapper fills it
 * through AddRead and queries it through GetReadList and GetReadListRC while extending a contig.
 */
using System.Collections.Generic;

namespace GardaNix.GSLib
{
    public interface IReadIndex
    {
        void SetIndexLen(int bits);

        int GetIndexLen();
        
        int FromFile(string filename);

        void ToFile(string filename);

        bool HasIndex(long code);

        int CountIndexNumber();

        /// <summary>
        /// WgsSnpMapper treats a null result as no reads indexed under that code.
        /// </summary>
        List<int> GetReadList(long indexCode);
        
        List<int> GetReadListRC(long indexCode);

        int GetKeyReadCount(long indexCode);
        
        void AddRead(long indexCode, int readID);

        void PutReadList(long indexCode, List<int> listRead);

        void Close();
        void Sync();

        List<int> this[long index] { get; }
    }
}
