// A plain stand-in for the control processor's runtime, written from what the module calls. It is
// not the processor's runtime: it lets the module build and run on this machine.
using System;
using System.Threading;

namespace Crestron.SimplSharp
{
    public class CCriticalSection
    {
    }

    /// <summary>
    /// An event that a thread can wait on, backed by a .NET wait handle that resets itself after
    /// one wait is released.
    /// </summary>
    public class CEvent
    {
        EventWaitHandle handle = new EventWaitHandle( false, EventResetMode.AutoReset );

        public void Close() { handle.Close(); }
        public bool Reset() { return handle.Reset(); }
        public bool Set() { return handle.Set(); }
        public bool Wait( int timeOutInMs ) { return handle.WaitOne( timeOutInMs ); }
    }

    /// <summary>
    /// A mutex, backed by a .NET Mutex.
    /// </summary>
    public class CMutex
    {
        Mutex mutex = new Mutex();

        public void Close() { mutex.Close(); }
        public void ReleaseMutex() { mutex.ReleaseMutex(); }
        public bool WaitForMutex() { return mutex.WaitOne(); }
    }
}
