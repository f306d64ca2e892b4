// Stand-in for the server framework (CALBEREL.Atlas.Threading): one reader/writer lock per index.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace CALBEREL.Atlas.Threading
{
    public class ATIndexedReaderWriterLockSlim
    {
        private readonly ConcurrentDictionary<string, ReaderWriterLockSlim> m_locks = new ConcurrentDictionary<string, ReaderWriterLockSlim>();

        public void ExecuteInReaderLock(string a_index, Action a_action)
        {
            var l_lock = m_locks.GetOrAdd(a_index, _ => new ReaderWriterLockSlim());
            l_lock.EnterReadLock();
            try { a_action(); }
            finally { l_lock.ExitReadLock(); }
        }

        public void ExecuteInWriterLock(string a_index, Action a_action)
        {
            var l_lock = m_locks.GetOrAdd(a_index, _ => new ReaderWriterLockSlim());
            l_lock.EnterWriteLock();
            try { a_action(); }
            finally { l_lock.ExitWriteLock(); }
        }
    }
}
