using Microsoft.AspNet.SignalR.Client;
using Microsoft.AspNet.SignalR.Client.Transports;
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace SignalRChat.Tests
{
    // Runs against the site that tests/run.sh starts.
    public class ChatTests
    {
        private const string Site = "http://127.0.0.1:8080/";

        [Fact]
        public void ChatPageLoadsItsScripts()
        {
            var web = new WebClient();
            var scripts = Regex.Matches(web.DownloadString(Site), "<script src=\"([^\"]+)\"");
            Assert.Equal(3, scripts.Count);
            foreach (Match script in scripts)
            {
                Assert.NotEmpty(web.DownloadString(Site + script.Groups[1].Value));
            }
        }

        [Fact]
        public void MessageToOneConnectionReachesOnlyItAndToEveryoneReachesAll()
        {
            using (var ann = new Page())
            using (var bob = new Page())
            {
                ann.Send("sendmessto:" + bob.Connection.ConnectionId + ":hi at 10:30");
                ann.Send("unknown:ignored");
                ann.Send("sendmessall:end at 10:31");
                Assert.Equal("ann showmess:hi at 10:30", bob.Next());
                Assert.Equal("ann showmess:end at 10:31", bob.Next());
                Assert.Equal("ann showmess:end at 10:31", ann.Next());
            }
        }

        [Fact]
        public void RegistrationSetsTheCookieForANewAccountOnly()
        {
            var account = Guid.NewGuid().ToString();
            Assert.StartsWith("accountName=" + account, Register("Method=SendClientInfo&Message=first&AccountName=" + account));
            Assert.Null(Register("Method=SendClientInfo&Message=second&AccountName=" + account));
            Assert.Null(Register("AccountName=" + account));
            Assert.NotNull(Register("Method=SendClientInfo&Message=other&AccountName=" + account, "127.0.0.2"));
        }

        private static string Register(string query, string from = "127.0.0.1")
        {
            var request = WebRequest.CreateHttp(Site + "FuncHandler.ashx?" + query);
            request.KeepAlive = false;
            request.ServicePoint.BindIPEndPointDelegate = (point, remote, retries) => new IPEndPoint(IPAddress.Parse(from), 0);
            using (var response = request.GetResponse())
                return response.Headers["Set-Cookie"];
        }

        private class Page : IDisposable
        {
            public readonly HubConnection Connection = new HubConnection(Site);
            private readonly IHubProxy hub;
            private readonly BlockingCollection<string> received = new BlockingCollection<string>();

            public Page()
            {
                hub = Connection.CreateHubProxy("ChatHub");
                hub.On<string, string>("broadcastMessage", (name, message) => received.Add(name + " " + message));
                Connection.Start(new LongPollingTransport()).Wait();
            }

            public void Send(string message) => hub.Invoke("Send", "ann", message).Wait();

            public string Next()
            {
                Assert.True(received.TryTake(out var message, 10000));
                return message;
            }

            public void Dispose() => Connection.Dispose();
        }
    }
}
