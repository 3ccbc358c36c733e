/*
 * Remembers the main thread's managed id so code can check where it runs; until Initialize is
 * called MainThreadId is 0.
 */
using System;

namespace PrivoDex.Core.ApiLib.Utilities
{
    public static class ThreadHelper
    {
        public static int MainThreadId { get; private set; }
        
        public static void Initialize(int mainThreadId)
        {
            MainThreadId = mainThreadId;
        }
        
        public static bool IsOnMainThread
        {
            get { return Environment.CurrentManagedThreadId == MainThreadId; }
        }
    }
}
