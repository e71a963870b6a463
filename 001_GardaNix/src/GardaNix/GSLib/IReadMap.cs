/*
 * Contract for giving each distinct coded read string a serial number and keeping counts of IDs,
 * pairs and spots. ReadMapMulti implements it in memory, and WgsSnpMapper calls BuildMapping once
 * per read and later GetSerialNo on the canonical coded string to recover the serial.
 */
namespace GardaNix.GSLib
{
    using System.Collections.Generic;
    using GardaNix.CSLib;

    public interface IReadMap
    {
        int FromFiles(List<string> listFiles);

        /// <summary>
        ///从CompactString获取唯一编号
        /// </summary>
        /// <param name="compactString"></param>
        /// <returns></returns>
        int GetSerialNo(CompactString compactString);

        /// <summary>
        ///从String获取唯一编号
        /// </summary>
        /// <param name="codedStr"></param>
        /// <returns></returns>
        int GetSerialNo(string codedStr);

        /// <summary>
        /// 从char数组获取唯一编号
        /// </summary>
        /// <param name="codedArr"></param>
        /// <returns></returns>
        int GetSerialNo(char[] codedArr);

        /// <summary>
        /// 保存序列的ID编号映射
        /// </summary>
        /// <param name="compactString"></param>
        /// <param name="serialNo"></param>
        void PutSerialNo(CompactString compactString, int serialNo);

        void PutStatistics(int Serial, int Number);

        int GetIDCount();

        void PutIDCount(int Serial);

        int GetPairCount();

        void PutPairCount(int Number);

        int GetSpotCount();

        void PutSpotCount(int Number);

        void Close();

        void Sync();

        /// <summary>
        /// In ReadMapMulti the result is the serial shifted left by one, plus 1 when the reverse
        /// complement was the canonical strand.
        /// </summary>
        int BuildMapping(CompactString compactString);

        void Release();
    }
}
