/*
 * Checks that the SOAP client's two operations reach the stub server started by Settings.StartStub
 * and carry code and cont intact, Chinese text included, by matching the reply the stub builds
 * from them.
 */
using WelsaLia.ServiceReference1;
using Xunit;

namespace WelsaLia.Tests
{
    public class EInvSericeClientTests
    {
        [Fact]
        public void CallsReachTheService()
        {
            Settings.StartStub();
            EInvSericeClient client = new EInvSericeClient();
            Assert.Equal("einvCall code=FPKJ cont=<fp>1</fp>", client.einvCall("<fp>1</fp>", "FPKJ"));
            Assert.Equal("einvCall code=FPCX cont=单号2", client.einvCall("单号2", "FPCX"));
            Assert.Equal("einvSafePtCall code=FPKJ cont=<fp>1</fp>", client.einvSafePtCall("<fp>1</fp>", "FPKJ"));
            Assert.Equal("einvSafePtCall code=FPZF cont=单号3", client.einvSafePtCall("单号3", "FPZF"));
            client.Close();
        }
    }
}
