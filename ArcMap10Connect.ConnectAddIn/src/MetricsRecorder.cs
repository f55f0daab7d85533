using System.Collections;
using Pictometry;

namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    /// Wraps a Metrics instance so counters are only touched while recording has started and not
    /// been stopped.
    /// </summary>
    public class MetricsRecorder : IMetricsRecorder
    {
        private Metrics _metrics;

        /// <summary>True if the metrics recorder is running.</summary>
        private bool _recording;

        /// <summary>True if metrics recording is enabled.</summary>
        public bool MetricsEnabled { get; set; }

        /// <summary>The product name used for metrics recording.</summary>
        public string ProductName { get; set; }

        /// <summary>The product version used for metrics recording.</summary>
        public string ProductVersion { get; set; }

        public string ClientName { get; set; }
        public string ClientVersion { get; set; }
        public string LicenseFileName { get; set; }

        public void Start()
        {
            // Repeated Start calls while recording do nothing, so only one Metrics instance is
            // started.
            if (this.MetricsEnabled && !_recording)
            {
                _metrics = new Metrics();
                _metrics.Start(ProductName, ProductVersion, ClientName, ClientVersion, LicenseFileName);
                _recording = true;
            }
        }

        /// <summary>Stop the metrics recorder.</summary>
        public void Stop()
        {
            if (_recording && _metrics != null)
            {
                _metrics.Stop();
                _recording = false;
            }
        }

        /// <summary>Sets the values of the Product and Client settings.</summary>
        /// <param name="settings">The Hashtable that contains the settings.</param>
        public void SetSettings(Hashtable settings)
        {
            // Settings are applied to the last created instance even after Stop, but are ignored
            // before the first Start.
            if (_metrics != null)
            {
                _metrics.SetSettings(settings);
            }
        }

        /// <summary>Return the current value of a count.</summary>
        /// <param name="name">The name of the count.</param>
        public int GetCounter(string name)
        {
            if (_recording && _metrics != null)
            {
                return _metrics.GetCounter(name);
            }
            // Unlike the setters, which silently do nothing, reading a counter while not recording
            // is an error.
            throw new System.InvalidOperationException("Metrics recording is not enabled.");
        }

        public void IncrementCounter(string name)
        {
            if (_recording && _metrics != null)
            {
                // Each call adds exactly one to the named counter.
                _metrics.IncrementCounter(name, 1);
            }
        }

        public void SetCounter(string name, int count)
        {
            if (_recording && _metrics != null)
            {
                _metrics.SetCounter(name, count);
            }
        }
    }
}
