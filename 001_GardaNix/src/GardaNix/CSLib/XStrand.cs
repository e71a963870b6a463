namespace GardaNix.CSLib
{
    /// <summary>
    /// 定义核酸序列的正反向状态
    /// </summary>
    public enum XStrand
    {
        /// <summary>
        /// 中性
        /// </summary>
        Neutral = 0,

        /// <summary>
        /// 小于 / 正向
        /// </summary>
        Lesser = 1,

        /// <summary>
        /// 大于 / 反向
        /// </summary>
        Greater = 2,
    }
}
