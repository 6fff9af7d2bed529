/*
 * Checks, without a network, which URL and payload CropRecordsServer posts for three requests and
 * how it turns the reply into its result. Server() builds a server on a Fake ICRDataContext. Its
 * PostRequest and PostRequestAsync record their arguments in posts and answer with whatever reply
 * holds, so each test sets reply, makes one call and inspects the single recorded post. Any other
 * data-context member the server calls throws NotSupportedException, so an unexpected dependency
 * fails the test.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenraTec.Http;
using RenraTec.Logging;
using RenraTec.Models;
using RenraTec.Sync;
using Xunit;

namespace RenraTec.Tests
{
    public class CropRecordsServerTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so posts starts empty and Assert.Single counts
        /// only that test's calls.
        /// </summary>
        private readonly List<object[]> posts = new List<object[]>();
        private object reply;

        private CropRecordsServer Server()
        {
            ICRDataContext dataContext = Fake<ICRDataContext>.Of((method, args) =>
            {
                switch (method.Name)
                {
                    case "get_ICRHttp": return new CRHttp();
                    // The logger fake answers every call with null.
                    case "get_Logger": return Fake<ICRLogger>.Of((m, a) => null);
                    case "PostRequest": posts.Add(args); return new PostRequestResult() { Result = reply };
                    case "PostRequestAsync": posts.Add(args); return Task.FromResult(new PostRequestResult() { Result = reply });
                }
                throw new NotSupportedException(method.Name);
            });
            return new CropRecordsServer(dataContext, new ServerInfo("https://server.test"));
        }

        [Fact]
        public async Task JohnDeereFarmsArePostedForTheOrganizationAndTheServersVerdictIsKept()
        {
            reply = new ServerSync_JohnDeere_GetFarms_Result_V1() { Success = false, ErrorMessage = "No token" };
            Guid companyID = Guid.NewGuid();

            JohnDeere_GetFarms_Result result = await Server().JohnDeereGetFarms("a b", "hash", companyID, "org7");

            object[] post = Assert.Single(posts);
            // The user name is encoded into the query string, so "a b" becomes "a+b".
            Assert.Equal("https://server.test/api1/JohnDeere/Get_JD_Farms?username=a+b&passwordhash=hash", post[0]);
            var payload = Assert.IsType<ServerSync_JohnDeere_GetFarms_Request_V1>(post[1]);
            Assert.Equal(companyID, payload.CompanyID);
            Assert.Equal("org7", payload.JDOrgID);
            // A reply with Success false comes back as Errors true, carrying the server's message.
            Assert.True(result.Errors);
            Assert.Equal("No token", result.ErrorMessage);
        }

        [Fact]
        public void TheShortLogAndCompressFormSendsPlainJsonBothWays()
        {
            reply = new ServerSync_GetClientDeviceQueries_Result_V1();
            Guid device = Guid.NewGuid();

            GetClientDeviceQueryRequestsResult result = Server().GetClientDeviceQueries(Guid.Empty, "hash", device, "1.0");

            object[] post = Assert.Single(posts);
            Assert.StartsWith("https://server.test/api1/Login/GetClientDeviceQueries?", (string)post[0]);
            Assert.Equal(device, ((ServerSync_GetClientDeviceQueries_Request_V1)post[1]).ClientDeviceID);
            // The three PostRequest arguments after the payload must all be false. The range 2..5
            // excludes its end, so it covers elements 2, 3 and 4.
            Assert.Equal(new object[] { false, false, false }, post[2..5]);
            Assert.Same(reply, result.Result);
        }

        [Fact]
        public void WeatherRequestsCarryNoDeveloperToken()
        {
            // Answers PasswordSHA256 with "hash" and every other member with a new instance of its
            // return type.
            IClientDeviceUser user = Fake<IClientDeviceUser>.Of((method, args) => method.Name == "get_PasswordSHA256" ? "hash" : Activator.CreateInstance(method.ReturnType));

            Server().GetWeatherDetailsForField_V1(user, Guid.NewGuid(), DateTime.UtcNow.AddDays(-1), DateTime.UtcNow, 50.1, -101.2, "");

            var request = Assert.IsType<ServerSync_GetWeatherDetailsForField_Request_V1>(Assert.Single(posts)[1]);
            Assert.Equal("", request.TokenIdentifyingADeveloperComputer);
        }
    }
}
