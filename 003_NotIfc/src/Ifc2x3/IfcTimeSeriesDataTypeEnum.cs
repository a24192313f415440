namespace NotIfc.Ifc2x3;

/// <summary>
/// Time series interpolation kinds as bytes; NOTDEFINED is 7.
/// </summary>
public enum IfcTimeSeriesDataTypeEnum : byte
{
    NULL = 0,
    CONTINUOUS,
    DISCRETE,
    DISCRETEBINARY,
    PIECEWISEBINARY,
    PIECEWISECONSTANT,
    PIECEWISECONTINUOUS,
    NOTDEFINED,
}
