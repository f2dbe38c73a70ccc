using System.Net.Http;
using Xunit;

namespace DazzleUI2.Demo.Tests
{
    [Collection("Server")]
    public class SetupTests
    {
        private readonly StandInServer _server;

        public SetupTests(StandInServer server)
        {
            _server = server;
        }

        [Fact]
        public void StandInServerAnswersUnknownPathsWithNotFound()
        {
            using (var client = new HttpClient())
            {
                var response = client.GetAsync(_server.BaseUrl + "/nothing").Result;
                Assert.Equal(404, (int)response.StatusCode);
            }
        }
    }
}
