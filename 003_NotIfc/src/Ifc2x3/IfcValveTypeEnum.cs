/*
 * Valve kinds stored as byte positions, with NULL as the zero default.
 */
namespace NotIfc.Ifc2x3;

public enum IfcValveTypeEnum : byte
{
    NULL = 0,
    AIRRELEASE,
    ANTIVACUUM,
    CHANGEOVER,
    CHECK,
    COMMISSIONING,
    DIVERTING,
    DRAWOFFCOCK,
    DOUBLECHECK,
    DOUBLEREGULATING,
    FAUCET,
    FLUSHING,
    GASCOCK,
    GASTAP,
    ISOLATING,
    MIXING,
    PRESSUREREDUCING,
    /// <summary>
    /// PRESSURERELIEF is 17; counting on gives STOPCOCK 21, USERDEFINED 22 and NOTDEFINED 23, so
    /// adding a valve earlier in the list renumbers these.
    /// </summary>
    PRESSURERELIEF,
    REGULATING,
    SAFETYCUTOFF,
    STEAMTRAP,
    STOPCOCK,
    USERDEFINED,
    NOTDEFINED,
}
