using CoreScripts;
using CoreScripts.PlayerData;
using Game.Enums;
using Xunit;

namespace Game.Tests
{
    public class ShipyardTests
    {
        [Fact]
        public void BuyingAPlaceSpendsItsPriceAndTooFewCoinsChangeNothing()
        {
            using var scene = new GameScene();
            var resources = PlayerData.DataResources;
            double price = Balance.GetPriceOfShipyardPlace(3);

            Assert.False(resources.TryBuyShipyardPlace(3));
            Assert.Equal(0, resources.Coins);
            Assert.Equal(TypeStateOfTavernPlace.Price, resources.GetTavernPlaceData(3).State);

            resources.AddMoney(price + 5, TypeMoney.Coin);
            Assert.True(resources.TryBuyShipyardPlace(3));
            Assert.Equal(5, resources.Coins);
            Assert.Equal(TypeStateOfTavernPlace.Bought, resources.GetTavernPlaceData(3).State);
        }
    }
}
