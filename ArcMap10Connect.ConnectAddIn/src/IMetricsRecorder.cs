using System.Collections;

namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    /// Holds named usage counters together with the product, client and license identity reported
    /// with them. Start and Stop mark the span during which recording happens.
    /// </summary>
    public interface IMetricsRecorder
    {
        /// <summary>
        /// Gets or sets whether metrics are enabled.
        /// </summary>
        bool MetricsEnabled { get; set; }

        /// <summary>
        /// Gets or sets the product name.
        /// </summary>
        string ProductName { get; set; }

        /// <summary>
        /// Gets or sets the product version.
        /// </summary>
        string ProductVersion { get; set; }

        /// <summary>
        /// Gets or sets the client name.
        /// </summary>
        string ClientName { get; set; }

        /// <summary>
        /// Gets or sets the client version.
        /// </summary>
        string ClientVersion { get; set; }

        /// <summary>
        /// Gets or sets the license file name.
        /// </summary>
        string LicenseFileName { get; set; }

        /// <summary>
        /// Starts recording using MetricsReporter instance.
        /// </summary>
        void Start();

        /// <summary>
        /// Stops record using MetricsReporter instance.
        /// </summary>
        void Stop();

        void SetSettings(Hashtable settings);

        /// <summary>
        /// Counters are looked up by name. GetCounter, IncrementCounter and SetCounter must use the
        /// same name string to reach the same counter.
        /// </summary>
        int GetCounter(string name);

        void IncrementCounter(string name);

        void SetCounter(string name, int count);
    }
}
