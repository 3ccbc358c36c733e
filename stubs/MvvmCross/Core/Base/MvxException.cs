// Stand-in for MvvmCross.Exceptions.MvxException.
using System;

namespace MvvmCross.Exceptions
{
    public class MvxException : Exception
    {
        public MvxException() { }
        public MvxException(string message) : base(message) { }
        /// <summary>
        /// MvvmCross also takes format arguments here.
        /// </summary>
        public MvxException(Exception innerException, string message) : base(message, innerException) { }
    }
}
