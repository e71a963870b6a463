using System;

namespace WGSReadFilter
{
    /// <summary>
    /// 配列ファイルを読み込むFileReaderの共通インターフェース
    /// </summary>
    public interface INgsReader
    {
        /// <summary>
        /// 一行読み込み、配列を返す
        /// </summary>
        Byte[] ReadSeqLine();

        /// <summary>
        /// In FastqNgsReader, the line taken before the sequence in the latest ReadSeqLine call.
        /// </summary>
        Byte[] ReadSeqBefore();

        /// <summary>
        /// Likewise the line taken after it, which may be left over from an earlier call.
        /// </summary>
        Byte[] ReadSeqAfter();

        /// <summary>
        /// 読み込み終了
        /// </summary>
        void Finish();
    }

    /// <summary>
    /// 配列を直列に保存するWriterの共通インターフェース
    /// </summary>
    public interface INgsWriter
    {
        /// <summary>
        /// 一行書き保存
        /// </summary>
        void WriteSeqLine(Byte[] line);

        /// <summary>
        /// Write counterparts of ReadSeqBefore and ReadSeqAfter.
        /// </summary>
        void WriteSeqBefore(Byte[] line);
        void WriteSeqAfter(Byte[] line);

        /// <summary>
        /// 保存終了
        /// </summary>
        void Finish();
    }
}
