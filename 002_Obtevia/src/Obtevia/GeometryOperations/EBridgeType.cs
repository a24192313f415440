/*
 * Names four bridge kinds, valued 0 to 3 in order; eChamferFill is the default.
 */
namespace Obtevia.GeometryOperations
{
    public enum EBridgeType
    {
        eChamferFill,
        eCover,
        eExtrapolation,
        eLine
    };
}
