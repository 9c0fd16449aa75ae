/*
 * Shop quantity modes, numbered by position, so x1 is 0 and is the default.
 */
namespace UI.Elements
{
    public enum ShopMode
    {
        x1,
        x10,
        x100,
        Max
    }
}
