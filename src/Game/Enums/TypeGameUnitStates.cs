/*
 * States of a game unit; a merge needs both shuttles Free.
 */
namespace Game.Enums
{
    public enum TypeGameUnitStates
    {
        Free,
        Busy,
        Working,
        Autopilot
    }
}
