/*
 * A class with no members, for a response body that carries no data.
 */
namespace Obtevia
{
    public class EmptyView
    {
    }
}
