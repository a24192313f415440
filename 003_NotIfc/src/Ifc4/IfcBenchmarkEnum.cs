namespace NotIfc.Ifc4;

/// <summary>
/// Comparison kinds as bytes from GREATERTHAN (1) to NOTINCLUDEDIN (10); there is no NOTDEFINED
/// member, so only NULL marks an unset value.
/// </summary>
public enum IfcBenchmarkEnum : byte
{
    NULL = 0,
    GREATERTHAN,
    GREATERTHANOREQUALTO,
    LESSTHAN,
    LESSTHANOREQUALTO,
    EQUALTO,
    NOTEQUALTO,
    INCLUDES,
    NOTINCLUDES,
    INCLUDEDIN,
    NOTINCLUDEDIN
}
