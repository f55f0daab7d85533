/*
 * Tests UpdateChecker's parsing and comparing of version strings and its fetch-and-keep behaviour.
 * It uses a FakeHttp that logs every URL and returns or throws its queued answers in order, and an
 * application info that reports version 10.3.1.0. A last test runs HttpWrapper against a local
 * HttpListener to check the real request and the returned body.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using ArcMap10Connect.ConnectAddIn;
using Xunit;

namespace ArcMap10Connect.Tests
{
    public class UpdateCheckerTests
    {
        private const string CurrentVersionUrl = "http://updates.example/Update/ArcMap103NAVVer.txt";

        /// <summary>
        /// Each Get consumes one queued answer, and Queue.Dequeue throws InvalidOperationException
        /// when the queue is empty, so each test enqueues as many answers as the fetches it
        /// expects.
        /// </summary>
        private readonly FakeHttp _http = new FakeHttp();
        private readonly UpdateChecker _checker;

        public UpdateCheckerTests()
        {
            _checker = new UpdateChecker(new FakeApplicationInfo { Version = "10.3.1.0" }, _http);
        }

        [Fact]
        public void VersionUrlIsBuiltFromMajorAndMinorFields()
        {
            Assert.Equal(CurrentVersionUrl, _checker.GetVersionUrl("10.3.1.0"));
            Assert.Throws<FormatException>(() => _checker.GetVersionUrl("10"));
        }

        [Fact]
        public void VersionNumberIsTheFirstCommaFieldTrimmed()
        {
            Assert.Equal("10.3.2.0", _checker.GetVersionNumber(" 10.3.2.0 ,Release notes, 2015\r\n"));
            Assert.Throws<ArgumentNullException>(() => _checker.GetVersionNumber(null));
            // The first field, 10.3.2 here, is rejected even though a full version follows the
            // comma; a field with text before the number is rejected as well.
            Assert.Throws<FormatException>(() => _checker.GetVersionNumber("10.3.2,10.3.2.0"));
            Assert.Throws<FormatException>(() => _checker.GetVersionNumber("Version 10.3.2.0"));
        }

        /// <summary>
        /// Compared as text, 10.10 against 10.9 would order wrongly; compared as numbers, 10 &gt; 9
        /// gives 1, and 9 against 10 in the first field gives -1.
        /// </summary>
        [Theory]
        [InlineData("10.3.1.0", "10.3.2.0", -1)]
        [InlineData("10.3.1.0", "10.3.1.0", 0)]
        [InlineData("10.4.0.0", "10.3.9.9", 1)]
        [InlineData("10.10.0.0", "10.9.0.0", 1)]
        [InlineData("9.3.1.0", "10.0.0.0", -1)]
        public void VersionsCompareFieldByFieldAsNumbers(string version1, string version2, int expected)
        {
            Assert.Equal(expected, _checker.CompareVersions(version1, version2));
        }

        /// <summary>
        /// Comparing needs the same number of fields, each of them numeric; otherwise it throws
        /// ArgumentException.
        /// </summary>
        [Theory]
        [InlineData("10.3", "10.3.1.0")]
        [InlineData("10.3.1.0", "10.x.1.0")]
        public void VersionsOfDifferentLengthOrNotNumericCannotBeCompared(string version1, string version2)
        {
            Assert.Throws<ArgumentException>(() => _checker.CompareVersions(version1, version2));
        }

        [Theory]
        [InlineData("10.3.2.0,Connect 10.3.2", true)]
        [InlineData("10.3.1.0", false)]
        [InlineData("10.2.9.9", false)]
        public void NewVersionIsAvailableOnlyWhenTheServedOneIsNewer(string served, bool expected)
        {
            _http.Answers.Enqueue(served);

            Assert.Equal(expected, _checker.IsNewVersionAvailable());
            // The second call uses the kept answer: only one URL is logged, and one queued answer
            // is enough for both calls.
            Assert.Equal(expected, _checker.IsNewVersionAvailable());
            Assert.Equal(new[] { CurrentVersionUrl }, _http.Urls);
        }

        [Fact]
        public void FailedFetchIsNotCachedAndIsTriedAgain()
        {
            _http.Answers.Enqueue(new WebException("offline"));
            _http.Answers.Enqueue("10.3.2.0");

            // The WebException propagates, and because nothing was kept, the next call fetches
            // again and gets 10.3.2.0.
            Assert.Throws<WebException>(() => _checker.IsNewVersionAvailable());
            Assert.True(_checker.IsNewVersionAvailable());
            Assert.Equal(2, _http.Urls.Count);
        }

        [Fact]
        public void HttpWrapperGetsTheBodyServedAtTheUrl()
        {
            // Binding to port 0 lets the system pick a free port, which is then released so that
            // HttpListener can take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            try
            {
                string request = null;
                // Serves exactly one request and records its method and path before replying, so
                // request is set by the time the client has the body.
                Task.Run(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    request = context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath;
                    byte[] body = Encoding.UTF8.GetBytes("10.3.2.0,Connect 10.3.2");
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                });
                Task<string> get = Task.Run(() => new HttpWrapper().Get("http://127.0.0.1:" + port + "/Update/ArcMap103NAVVer.txt"));

                // The client runs on its own task, so a request that never answers fails the test
                // after ten seconds instead of blocking it.
                Assert.True(get.Wait(TimeSpan.FromSeconds(10)), "No answer within 10 s.");
                Assert.Equal("10.3.2.0,Connect 10.3.2", get.Result);
                Assert.Equal("GET /Update/ArcMap103NAVVer.txt", request);
            }
            finally
            {
                listener.Close();
            }
        }

        private class FakeHttp : IHttpWrapper
        {
            public readonly List<string> Urls = new List<string>();
            public readonly Queue<object> Answers = new Queue<object>();

            public string Get(string url)
            {
                Urls.Add(url);
                object answer = Answers.Dequeue();
                if (answer is Exception exception)
                    throw exception;
                return (string)answer;
            }
        }

        private class FakeApplicationInfo : IApplicationInfo
        {
            public string Version;
            public string GetInstallationPath() => null;
            public string GetJallenexAppDataPath() => null;
            public string GetCurrentProductVersion() => Version;
        }
    }
}
