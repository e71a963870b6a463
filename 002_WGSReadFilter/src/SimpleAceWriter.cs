/*
 * Declares SimpleAceWriter as an internal class with no members.
 */
namespace WGSReadFilter
{
    internal class SimpleAceWriter
    {
    }
}
