/*
 * Checks how the module's request and response models become hub Messages, and how command text
 * maps to QuadeRiaMessage values. A serializer resolved from a Ninject kernel builds each message.
 * The request test decodes Data as UTF-8 JSON and reads MessageProperty back through FromString.
 * The response test only checks that its DataType differs from the request's 1. The last tests pin
 * FromString's exact, case-sensitive matching and the numeric command codes.
 */
using Intel.Unite.Common.Command;
using Intel.Unite.Common.Command.Serialize;
using Newtonsoft.Json;
using Ninject;
using System.Text;
using Xunit;
using ZalreDor.Models;
using ZalreDor.Static;

namespace SolbeVan.Tests
{
    public class MessageTests
    {
        /// <summary>
        /// xUnit makes a new class instance for every test, so each test resolves its own
        /// serializer from a freshly initialized kernel.
        /// </summary>
        private readonly ICommandSerializer _serializer = NinjectConfig.Initialize().Get<ICommandSerializer>();

        [Fact]
        public void ARequestIsReadBackAsIncomingMessageReadsIt()
        {
            Message message = new QuadeRiaRequest(_serializer) { MessageProperty = "zoomIn" }.ToMessage();

            // DataType 1 marks a request, and the next test expects a response to carry a
            // different value, so the two can be told apart.
            Assert.Equal(1u, message.DataType);
            var json = JsonConvert.DeserializeObject<JsonMessageObject>(Encoding.UTF8.GetString(message.Data));
            // "zoomIn" makes the round trip: it is serialized into Data, decoded from UTF-8 JSON
            // and mapped by FromString to ZoomIn.
            Assert.Equal(QuadeRiaMessage.ZoomIn, QuadeRiaMessage.FromString(json.MessageProperty));
        }

        [Fact]
        public void TheModulesOwnResponseIsNotTakenForACommand()
        {
            Message message = new QuadeRiaResponse(_serializer) { MessageProperty = "open" }.ToMessage();

            Assert.NotEqual(1u, message.DataType);
        }

        /// <summary>
        /// "snapShot" matches but "snapshot" and "ZoomIn" do not, so the mapping is exact and
        /// case-sensitive. Null gives Unknown instead of throwing.
        /// </summary>
        [Theory]
        [InlineData("snapShot", QuadeRiaMessage.RemoteMessage.Takesnapshot)]
        [InlineData("close", QuadeRiaMessage.RemoteMessage.Close)]
        [InlineData("ZoomIn", QuadeRiaMessage.RemoteMessage.Unknown)]
        [InlineData("snapshot", QuadeRiaMessage.RemoteMessage.Unknown)]
        [InlineData(null, QuadeRiaMessage.RemoteMessage.Unknown)]
        public void CommandTextMapsExactly(string text, QuadeRiaMessage.RemoteMessage expected)
        {
            Assert.Equal(expected, QuadeRiaMessage.FromString(text));
        }

        [Fact]
        public void CommandCodesAreWindowMessagesFromWmUserPlus100()
        {
            // 0x400 is WM_USER (1024), so Open is 1124 and Stop is 1134.
            Assert.Equal(0x400 + 100, (int)QuadeRiaMessage.Open);
            Assert.Equal(0x400 + 110, (int)QuadeRiaMessage.Stop);
        }
    }
}
