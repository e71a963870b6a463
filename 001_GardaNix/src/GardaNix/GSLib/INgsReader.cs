/*
 * Reader contract: callers loop ReadSeqLine until null, then call Finish.
 */
namespace GardaNix.GSLib
{
    public interface INgsReader
    {
        byte[] ReadSeqLine();

        void Finish();
    }
}
