/*
 * Declares ushort-backed codes for saved object kinds (scope, selection, query) and for their
 * property paths, each with Null at zero.
 */
namespace Obtevia.MicroIfc
{
    public enum ObteviaObjectDefinitionEnum : ushort
    {
        Null = 0,
        ObteviaSavedScope = 1,
        ObteviaSavedSelection = 2,
        ObteviaSavedQuery = 3,
    }
    public enum ObteviaPropertyPathEnum : ushort
    {
        Null = 0,
        Name = 1,
        QueryString = 2,
    }
}
