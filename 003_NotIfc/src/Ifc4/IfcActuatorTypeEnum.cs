namespace NotIfc.Ifc4;

/// <summary>
/// Actuator kinds as bytes; THERMOSTATICACTUATOR is 5, USERDEFINED 6, NOTDEFINED 7.
/// </summary>
public enum IfcActuatorTypeEnum : byte
{
    NULL = 0,
    ELECTRICACTUATOR,
    HANDOPERATEDACTUATOR,
    HYDRAULICACTUATOR,
    PNEUMATICACTUATOR,
    THERMOSTATICACTUATOR,
    USERDEFINED,
    NOTDEFINED
}
