/*
 * Checks CropRecordsConnection's sign-in. Connect posts a password grant through the supplied
 * handler, returns the token from the JSON answer, and then tries the hub, whose failure must be
 * reported by event.
 */
using MiveNex.SignalR;
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace MiveNex.Tests
{
    public class CropRecordsConnectionTests
    {
        /// <summary>
        /// Stands in for the HTTP transport: records the last request's URL and form body and
        /// answers every call with the same token.
        /// </summary>
        class TokenEndpoint : HttpMessageHandler
        {
            public string Url, Form;
            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Url = request.RequestUri.ToString();
                Form = await request.Content.ReadAsStringAsync();
                return new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent("{\"access_token\":\"t1\",\"expires_in\":3600}") };
            }
        }

        [Fact]
        public async Task SignInPostsPasswordGrantThenReportsUnreachableHub()
        {
            TokenEndpoint tokenEndpoint = new TokenEndpoint();
            // The failure event sets true and the connected event sets false. Whichever fires
            // first decides the result, because TrySetResult ignores later calls.
            TaskCompletionSource<bool> failed = new TaskCompletionSource<bool>();
            CropRecordsConnection connection = new CropRecordsConnection(Guid.NewGuid(), "grower@example.com", "crWebAppClient", Platform.Android);
            connection.OnHubConnected += user => failed.TrySetResult(false);
            connection.OnHubConnectionFailed += () => failed.TrySetResult(true);

            // Nothing listens on port 1, so the hub's start fails.
            AccessTokenDetails token = await connection.Connect("p&ss", tokenEndpoint, "http://localhost:1", "http://localhost:1/login");

            Assert.Equal("http://localhost:1/login/connect/token", tokenEndpoint.Url);
            // The form is URL-encoded, so "@" becomes %40 and the "&" in the password becomes %26.
            Assert.Equal("grant_type=password&username=grower%40example.com&password=p%26ss&scope=weltetoAPI&client_id=crWebAppClient", tokenEndpoint.Form);
            Assert.Equal("t1", token.Token);
            // WaitAsync throws a TimeoutException if neither event fires within 30 s.
            Assert.True(await failed.Task.WaitAsync(TimeSpan.FromSeconds(30)));
        }
    }
}
