/*
 * Kinds of game unit; a Box is made from the crate prefab.
 */
namespace Game.Enums
{
    public enum TypeGameUnit
    {
        Shuttle,
        Box
    }
}
