using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DAFlow.Tests
{
    public class CollectInfoTests
    {
        [Theory]
        // The header names no charset, so the GBK page is read again in the charset it declares.
        [InlineData("item.taobao.com/item.htm", "纯棉白色短袖T恤 男款", "青石小铺")]
        // The seller marker holding ".*" reaches over the line between label and link.
        [InlineData("detail.tmall.com/item.htm", "不锈钢保温杯 500毫升", "远山家居旗舰店")]
        // No ">掌柜：" marker: the seller comes from data-nick and the title is not taken. The page
        // names its charset GBK in a quoted meta charset.
        [InlineData("shop.taobao.com/index.htm", null, "青石小铺")]
        public void CollectsTitleAndSellerByHost(string page, string shopKey, string bossName)
        {
            using (MarketServer server = new MarketServer(page))
            {
                CollectInfo info = new CollectInfo(server.Url + page);
                Assert.Equal(shopKey, info.ShopKey);
                Assert.Equal(bossName, info.BossName);
            }
        }

        [Theory]
        [InlineData("text/html", "青石小铺")]
        // An unknown charset in the header fails the collect, whose answer must still be closed.
        [InlineData("text/html; charset=nonesuch", "")]
        public void CollectsFromOneHostAgainAndAgain(string contentType, string bossName)
        {
            // Each collect of the GBK page fetches twice; an answer left open would hold one of
            // the host's two connections until the request times out after 100 s.
            using (MarketServer server = new MarketServer("item.taobao.com/item.htm", contentType))
            {
                for (int i = 0; i < 3; i++)
                {
                    Assert.True(Task.Run(() => Assert.Equal(bossName, new CollectInfo(server.Url + "item.taobao.com/item.htm").BossName)).Wait(30000));
                }
            }
        }

        [Fact]
        public void AnswerThatIsNotHtmlGivesEmptyResults()
        {
            using (MarketServer server = new MarketServer("item.taobao.com/item.htm", "application/octet-stream"))
            {
                CollectInfo info = new CollectInfo(server.Url + "item.taobao.com/item.htm");
                Assert.Equal("", info.WebContent);
                Assert.Equal("", info.ShopKey);
                Assert.Equal("", info.BossName);
            }
        }

        [Fact]
        public void AddressNamingNeitherSiteGivesNoSeller()
        {
            using (MarketServer server = new MarketServer("item.taobao.com/item.htm"))
            {
                CollectInfo info = new CollectInfo(server.Url + "item.htm");
                Assert.Contains("青石小铺", info.WebContent);
                Assert.Equal("", info.BossName);
            }
        }
    }
}
