/*
 * Kinds of improvement; Autopilot is the one kind defined.
 */
namespace Game.Enums
{
    public enum TypeImprovement
    {
        Autopilot
    }
}
