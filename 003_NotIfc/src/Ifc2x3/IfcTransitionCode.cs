/*
 * Curve segment continuity as a byte, running from DISCONTINUOUS (1) to
 * CONTSAMEGRADIENTSAMECURVATURE (4).
 */
namespace NotIfc.Ifc2x3;

public enum IfcTransitionCode : byte
{
    NULL = 0,
    DISCONTINUOUS,
    CONTINUOUS,
    CONTSAMEGRADIENT,
    CONTSAMEGRADIENTSAMECURVATURE,
}
