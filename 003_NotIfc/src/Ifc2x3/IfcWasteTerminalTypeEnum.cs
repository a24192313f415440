/*
 * Waste terminal kinds as byte positions, with NULL at 0.
 */
namespace NotIfc.Ifc2x3;

public enum IfcWasteTerminalTypeEnum : byte
{
    NULL = 0,
    FLOORTRAP,
    FLOORWASTE,
    GULLYSUMP,
    GULLYTRAP,
    GREASEINTERCEPTOR,
    OILINTERCEPTOR,
    PETROLINTERCEPTOR,
    ROOFDRAIN,
    WASTEDISPOSALUNIT,
    /// <summary>
    /// WASTETRAP is 10, so USERDEFINED takes 11 and NOTDEFINED 12.
    /// </summary>
    WASTETRAP,
    USERDEFINED,
    NOTDEFINED,
}
