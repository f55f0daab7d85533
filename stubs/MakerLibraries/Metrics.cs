// Stand-in for the maker's usage-metrics library (Metrics, as MetricsRecorder calls it).
// It reports nothing anywhere: between Start and Stop it keeps named counters in memory and
// the settings last handed to SetSettings.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Pictometry
{
    public class Metrics
    {
        private readonly Dictionary<string, int> _counters = new Dictionary<string, int>();
        private bool _started;

        public Hashtable Settings { get; private set; }

        public void Start(string productName, string productVersion, string clientName, string clientVersion, string licenseFileName)
        {
            _counters.Clear();
            _started = true;
        }

        public void Stop()
        {
            _started = false;
        }

        public void SetSettings(Hashtable settings)
        {
            Settings = settings;
        }

        public int GetCounter(string name)
        {
            CheckStarted();
            int count;
            return _counters.TryGetValue(name, out count) ? count : 0;
        }

        public void IncrementCounter(string name, int increment)
        {
            SetCounter(name, GetCounter(name) + increment);
        }

        public void SetCounter(string name, int count)
        {
            CheckStarted();
            _counters[name] = count;
        }

        private void CheckStarted()
        {
            if (!_started)
                throw new InvalidOperationException("Metrics recording has not been started.");
        }
    }
}
