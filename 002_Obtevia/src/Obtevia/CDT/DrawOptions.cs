/*
 * Enumerates three draw options, AllTriangles, WithoutSuper and Inner, valued 0 to 2.
 */
namespace Obtevia.CDT
{
    public enum DrawOptions
    {
        AllTriangles,
        WithoutSuper,
        Inner
    }
}
