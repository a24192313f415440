namespace NotIfc.Ifc4;

/// <summary>
/// Analysis theory orders in one byte; FULL_NONLINEAR_THEORY is 4.
/// </summary>
public enum IfcAnalysisTheoryTypeEnum : byte
{
    NULL = 0,
    FIRST_ORDER_THEORY,
    SECOND_ORDER_THEORY,
    THIRD_ORDER_THEORY,
    FULL_NONLINEAR_THEORY,
    USERDEFINED,
    NOTDEFINED
}
