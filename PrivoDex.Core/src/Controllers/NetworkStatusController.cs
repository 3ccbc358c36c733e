/*
 * Decides whether the device is Offline, Slow or Online and raises NetworkStatusChanged when that
 * verdict changes. The constructor runs a first check and then asks the platform timer to repeat
 * UpdateNetworkStatus every five seconds. If the platform reports no internet access, the status
 * goes to Offline straight away. Otherwise the speed test needs a known object in S3. On the first
 * ticks that object is checked or uploaded in the background, and later ticks download it twice
 * and time the transfer. The status is set from a task continuation, so the event can fire on a
 * thread other than the timer's.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Events;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Network;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Services;
using Xamarin.Essentials;

namespace PrivoDex.Core.Controllers
{
    public class NetworkStatusController : INetworkStatusController
    {
        /// <summary>
        /// Raised only from the CurrentStatus setter, and only when the new value differs from the
        /// stored one.
        /// </summary>
        public event EventHandler<NetworkStatusEventArgs> NetworkStatusChanged;
        public NetworkStatus CurrentStatus
        {
            get { return _currentStatus; }
            set
            {
                if (_currentStatus == value)
                {
                    return;
                }

                var oldStatus = _currentStatus;
                _currentStatus = value;
                OnNetworkStatusChanged(oldStatus, _currentStatus);
            }
        }

        /// <summary>
        /// Sets both the timer period and the cancel timeout of each speed test, so a test can
        /// never run past the next tick.
        /// </summary>
        readonly TimeSpan NetworkStatusCheckInterval = TimeSpan.FromSeconds(5);
        const string S3ConnectionTestObject = "public/ConnectivityTest/connectivity.test";
        /// <summary>
        /// With two downloads of a 100,000-byte object, 1,600,000 bits must arrive inside the
        /// 5-second timeout. The slowest rate that can still finish is 320,000 bps, which is above
        /// the 250,000 bps floor.
        /// </summary>
        const int ConnectionTestDownloadCount = 2;
        const long MinRequiredConnectionBps = 250000; // 250Kbps
        const long TestFileSizeInBytes = 100000; //100KB
        readonly string _localConnectionTestFilePath;
        readonly IAwsS3Client _awsS3Client;
        readonly ILogger _logger;
        NetworkStatus _currentStatus;
        /// <summary>
        /// Becomes true once the S3 object is known to exist. It is never reset, so the object is
        /// checked or uploaded at most once after a success.
        /// </summary>
        bool _isS3ConnectionTestObjectReady = false;
        /// <summary>
        /// Set while InitDownloadTestFile runs, so that ticks arriving meanwhile skip the test
        /// instead of starting a second upload.
        /// </summary>
        volatile bool _initialisingS3ConnectionTestObject = false;

        public NetworkStatusController(IPlatformServices platformServices, IAwsS3Client awsS3Client, ILogManager logManager)
        {
            _awsS3Client = awsS3Client;
            _logger = logManager.GetLog();
            _localConnectionTestFilePath = System.IO.Path.Combine(FileSystem.CacheDirectory, "connectivity.test");
            // No handler can be attached yet inside the constructor, so this starting value is
            // never announced to subscribers.
            CurrentStatus = NetworkStatus.Online;
            UpdateNetworkStatus();
            platformServices.StartTimer(NetworkStatusCheckInterval, UpdateNetworkStatus);
        }

        void OnNetworkStatusChanged(NetworkStatus oldStatus, NetworkStatus newStatus)
        {
            _logger.Debug($"Network status changed from {oldStatus} to {newStatus}");
            NetworkStatusChanged?.Invoke(this, new NetworkStatusEventArgs(oldStatus, newStatus));
        }

        /// <summary>
        /// Returns true on every path and starts its async work without awaiting it, so the timer
        /// tick itself stays short.
        /// </summary>
        bool UpdateNetworkStatus()
        {
            _logger.Debug("Detecting network connection speed");
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                // platform thinks the network is down, so shortcircuit the speed test
                _logger.Debug("Network connection speed 0 Bps");
                CurrentStatus = NetworkStatus.Offline;
                return true;
            }

            if (!_isS3ConnectionTestObjectReady)
            {
                if (_initialisingS3ConnectionTestObject)
                {
                    _logger.Debug("Skip connection test - test object is still initialising");
                    return true;
                }
                _initialisingS3ConnectionTestObject = true;
                // If initialisation fails, the ready flag stays false and the busy flag is
                // cleared, so the next tick tries again.
                InitDownloadTestFile().ContinueWith(task =>
                {
                    _isS3ConnectionTestObjectReady = task.Result;
                    _initialisingS3ConnectionTestObject = false;
                });
                return true;
            }

            // A fresh token per tick, cancelled after 5 s; a cancelled download makes
            // TestConnectionBPS report long.MinValue.
            var cts = new CancellationTokenSource();
            cts.CancelAfter(NetworkStatusCheckInterval);
            TestConnectionBPS(cts.Token).ContinueWith(task =>
            {
                _logger.Debug($"Network connection speed {task.Result} Bps");
                // long.MinValue from a failed or timed-out test falls below the floor, so any
                // error counts as Slow rather than Offline.
                if (task.Result < MinRequiredConnectionBps)
                {
                    CurrentStatus = NetworkStatus.Slow;
                }
                else
                {
                    CurrentStatus = NetworkStatus.Online;
                }
            }); // do not need to wait for the test to finish
            return true;
        }

        /// <summary>
        /// Times the download loop as a whole and returns bits per second. For example, 200,000
        /// bytes in 4 s gives 1,600,000 / 4 = 400,000 bps, which counts as Online.
        /// </summary>
        async Task<long> TestConnectionBPS(CancellationToken cancellationToken)
        {
            var stopwatch = new Stopwatch();
            long totalBytes = 0;
            stopwatch.Start();
            try
            {
                for (var attempt = 0; attempt < ConnectionTestDownloadCount; attempt++)
                {
                    var bytes = await DownloadTestFile(cancellationToken);
                    totalBytes += bytes;
                }
            }
            catch
            {
                stopwatch.Stop();
                return long.MinValue;
            }

            stopwatch.Stop();

            return (long)(totalBytes * 8d / stopwatch.Elapsed.TotalSeconds);
        }

        async Task<long> DownloadTestFile(CancellationToken cancellationToken)
        {
            // Each download overwrites the same cache file. The byte count is then read back from
            // disk, not from the response.
            await _awsS3Client.Get(S3ConnectionTestObject, _localConnectionTestFilePath, null, null, cancellationToken);
            var fileInfo = new FileInfo(_localConnectionTestFilePath);
            return fileInfo.Length;
        }

        async Task<bool> InitDownloadTestFile()
        {
            try
            {
                _logger.Debug("Initialising download test file");
                // If the object already exists it is used as it is, whatever its size, and nothing
                // is uploaded.
                if (await _awsS3Client.CheckExists(S3ConnectionTestObject, null))
                {
                    return true;
                }

                // A zero-filled local file of TestFileSizeInBytes is written and then uploaded to
                // become the shared test object.
                File.WriteAllBytes(_localConnectionTestFilePath, new Byte[TestFileSizeInBytes]);
                await _awsS3Client.Put(S3ConnectionTestObject, _localConnectionTestFilePath, null, null);
                return true;
            }
            catch (Exception ex)
            {
                _logger.Debug("Failed to initialise download test file: " + ex.Message);
                return false;
            }
        }
    }
}
