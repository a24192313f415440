/*
 * Names the two surface parameter directions and adds an in-place extension that flips a value to
 * the other direction.
 */
namespace Teltazo.SolidsSharp.Surface;

// eIwSrfParamType value constants
public enum IwSrfParamType
{
    UDirection,
    VDirection
}

public static class IwSrfParamTypeUtils
{
    public static void Swap(this ref IwSrfParamType srfPrmType)
    {
        srfPrmType = srfPrmType == IwSrfParamType.UDirection
        ? IwSrfParamType.VDirection
        : IwSrfParamType.UDirection;
    }
}
