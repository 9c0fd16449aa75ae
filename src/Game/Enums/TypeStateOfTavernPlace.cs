/*
 * The state a shipyard (tavern) place can be in.
 */
namespace Game.Enums
{
    public enum TypeStateOfTavernPlace
    {
        Block,
        Price,
        Bought
    }
}
