namespace NotIfc.Ifc4;

/// <summary>
/// Arithmetic operators as bytes: ADD 1, DIVIDE 2, MULTIPLY 3, SUBTRACT 4.
/// </summary>
public enum IfcArithmeticOperatorEnum : byte
{
    NULL = 0,
    ADD,
    DIVIDE,
    MULTIPLY,
    SUBTRACT
}
