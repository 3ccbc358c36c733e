/*
 * Exception whose message DocumentPreviewController shows the user directly, instead of its
 * generic load error.
 */
using System;

namespace PrivoDex.Droid.Exceptions
{
    public class DocumentPreviewControllerException : Exception
    {
        public DocumentPreviewControllerException() : base()
        {

        }

        public DocumentPreviewControllerException(string message) : base(message)
        {
            
        }
    }
}
