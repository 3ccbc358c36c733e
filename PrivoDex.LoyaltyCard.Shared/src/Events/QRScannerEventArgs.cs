/*
 * Carries the text of one QR code that the scanner read.
 */
using System;

namespace PrivoDex.LoyaltyCard.Shared.Events
{
    public class QRScannerEventArgs : EventArgs
    {
        public QRScannerEventArgs(string qrCode)
        {
            QRCode = qrCode;
        }

        public string QRCode { get; }
    }
}
