/*
 * Sensor kinds stored as byte positions, beginning at NULL (0).
 */
namespace NotIfc.Ifc2x3;

public enum IfcSensorTypeEnum : byte
{
    NULL = 0,
    CO2SENSOR,
    FIRESENSOR,
    FLOWSENSOR,
    GASSENSOR,
    HEATSENSOR,
    HUMIDITYSENSOR,
    LIGHTSENSOR,
    MOISTURESENSOR,
    MOVEMENTSENSOR,
    PRESSURESENSOR,
    SMOKESENSOR,
    SOUNDSENSOR,
    /// <summary>
    /// TEMPERATURESENSOR is 13, which leaves USERDEFINED at 14 and NOTDEFINED at 15; reordering the
    /// list would change every stored number.
    /// </summary>
    TEMPERATURESENSOR,
    USERDEFINED,
    NOTDEFINED,
}
