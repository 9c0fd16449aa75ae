/*
 * Currencies a price can be given in; store items use Coin.
 */
namespace Game.Enums
{
    public enum TypeMoney
    {
        Coin,
        Diamond,
        Free
    }
}
