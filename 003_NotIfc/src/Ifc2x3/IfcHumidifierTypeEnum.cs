/*
 * Gives each humidifier kind a fixed byte code, with the specific kinds at 1 to 13 and the two
 * generic members after them.
 */
namespace NotIfc.Ifc2x3 {
    /// <summary>
    /// Predefined type of an IfcHumidifierType. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcHumidifierTypeEnum : byte {
        NULL = 0,
        STEAMINJECTION = 1,
        ADIABATICAIRWASHER = 2,
        ADIABATICPAN = 3,
        ADIABATICWETTEDELEMENT = 4,
        ADIABATICATOMIZING = 5,
        ADIABATICULTRASONIC = 6,
        ADIABATICRIGIDMEDIA = 7,
        ADIABATICCOMPRESSEDAIRNOZZLE = 8,
        ASSISTEDELECTRIC = 9,
        ASSISTEDNATURALGAS = 10,
        ASSISTEDPROPANE = 11,
        ASSISTEDBUTANE = 12,
        ASSISTEDSTEAM = 13,
        /// <summary>
        /// Codes run without gaps, so the fifteen members after NULL use 1 to 15.
        /// </summary>
        USERDEFINED = 14,
        NOTDEFINED = 15
    }
}
