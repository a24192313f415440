namespace NotIfc.Ifc4;

/// <summary>
/// Analysis model kinds as bytes; LOADING_3D is 3, NOTDEFINED 5.
/// </summary>
public enum IfcAnalysisModelTypeEnum : byte
{
    NULL = 0,
    IN_PLANE_LOADING_2D,
    OUT_PLANE_LOADING_2D,
    LOADING_3D,
    USERDEFINED,
    NOTDEFINED
}
