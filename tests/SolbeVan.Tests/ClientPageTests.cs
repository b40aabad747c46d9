/*
 * Checks that the client page's stylesheet, scripts, HTML and banner images can be read back
 * through Utils by their resource names, and that the HTML still holds the three brace
 * placeholders.
 */
using Xunit;
using ZalreDor;

namespace SolbeVan.Tests
{
    public class ClientPageTests
    {
        [Theory]
        [InlineData("ZalreDor.ClientUI.Source.css.site.css")]
        [InlineData("ZalreDor.ClientUI.Source.js.QuadeRiaControl.min.js")]
        [InlineData("ZalreDor.ClientUI.Source.js.jquery-3-3-1-min.js")]
        public void ThePagesPartsAreEmbedded(string resource)
        {
            // NotEmpty fails on a text that was read but has no content, not just on a missing
            // resource.
            Assert.NotEmpty(Utils.ReadTextResource(resource));
        }

        [Fact]
        public void ThePageHoldsItsPlaceholders()
        {
            string page = Utils.ReadTextResource("ZalreDor.ClientUI.Source.HtmlContent.html");

            // Each token must appear verbatim, braces included, and the match is case-sensitive,
            // so "{SiteCss}" would fail here.
            Assert.Contains("{sitecss}", page);
            Assert.Contains("{QuadeRiaControlJS}", page);
            Assert.Contains("{JqueryJS}", page);
        }

        [Fact]
        public void TheBannerImagesAreEmbedded()
        {
            // Each image read must give a non-empty result.
            Assert.NotEmpty(Utils.ReadImageResource("ZalreDor.Images.menu-icon.png"));
            Assert.NotEmpty(Utils.ReadImageResource("ZalreDor.Images.business-user.png"));
            Assert.NotEmpty(Utils.ReadImageResource("ZalreDor.Images.bluetooth-icon.png"));
        }
    }
}
