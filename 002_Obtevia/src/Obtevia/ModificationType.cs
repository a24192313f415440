/*
 * Kinds of data change: Add is 0 and the default, Remove 1, Change 2.
 */
namespace Obtevia
{
    public enum ModificationType
    {
        Add,
        Remove,
        Change
    }
}
