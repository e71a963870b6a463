/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
using System.Security.Cryptography;
using System.IO.Compression;
using System.Windows.Forms;

namespace WGSReadFilter
{
    class SimpleReadFilter
    {
        public SimpleReadFilter()
        {
        }

    }
}
