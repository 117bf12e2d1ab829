/*
 * Holds no state; its constructor and Dispose both do nothing.
 */
using System;

namespace BeldeRix
{
    internal class XLWorkbook : IDisposable
    {
        public XLWorkbook()
        {
        }

        public void Dispose()
        {
        }
    }
}
