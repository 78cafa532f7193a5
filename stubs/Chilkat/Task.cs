// Stand-in for Chilkat.Task of the Chilkat native library (not in this project): only what the
// vendor wrappers in src/Chilkat call. The native library itself is not rebuilt.
using System;

namespace Chilkat
{
    public class Task
    {
        private readonly IntPtr m_impl;

        public Task(IntPtr impl)
        {
            m_impl = impl;
        }

        public IntPtr getImpl()
        {
            return m_impl;
        }
    }
}
