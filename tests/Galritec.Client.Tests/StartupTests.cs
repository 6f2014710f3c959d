/*
 * Starts the program and calls the local API on two ports: the reply must carry an open CORS
 * header, port 2010 must turn `Program.Staging` on, and a later request on 2009 must turn it off
 * again.
 */
using System.Linq;
using Xunit;

namespace Galritec.Client.Tests
{
    public class StartupTests
    {
        [Fact]
        public void LocalApiAnswersThroughTheHandlersAndThePortPicksTheEnvironment()
        {
            TestHost.StartProgram();

            using (var api = TestHost.Api(2010))
            {
                var response = api.GetAsync("api/Client/GetClientStatus").Result;

                Assert.Equal("*", response.Headers.GetValues("Access-Control-Allow-Origin").Single());
                Assert.True(Program.Staging);
            }

            using (var api = TestHost.Api(2009))
            {
                api.GetAsync("api/Client/GetClientStatus").Wait();

                Assert.False(Program.Staging);
            }
        }
    }
}
