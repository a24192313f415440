namespace NotIfc.Ifc4;

/// <summary>
/// Boolean set operations as bytes: UNION 1, INTERSECTION 2, DIFFERENCE 3.
/// </summary>
public enum IfcBooleanOperator : byte
{
    NULL = 0,
    UNION,
    INTERSECTION,
    DIFFERENCE
}
