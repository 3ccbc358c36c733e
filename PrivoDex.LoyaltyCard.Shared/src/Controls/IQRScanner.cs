using System;
using PrivoDex.LoyaltyCard.Shared.Events;

namespace PrivoDex.LoyaltyCard.Shared.Controls
{
    /// <summary>
    /// A camera view that reports each QR code it reads while scanning.
    /// </summary>
    public interface IQRScanner
    {
        EventHandler<QRScannerEventArgs> QRCodeFound { get; set; }

        void StartScanning();

        void StopScanning();
    }
}
