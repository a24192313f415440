namespace NotIfc.Ifc4 {
    /// <summary>
    /// Predefined type of an IfcHumidifier and its type. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcHumidifierTypeEnum : byte {
        NULL = 0,
        ADIABATICAIRWASHER = 1,
        ADIABATICATOMIZING = 2,
        ADIABATICCOMPRESSEDAIRNOZZLE = 3,
        ADIABATICPAN = 4,
        ADIABATICRIGIDMEDIA = 5,
        ADIABATICULTRASONIC = 6,
        ADIABATICWETTEDELEMENT = 7,
        ASSISTEDBUTANE = 8,
        ASSISTEDELECTRIC = 9,
        ASSISTEDNATURALGAS = 10,
        ASSISTEDPROPANE = 11,
        ASSISTEDSTEAM = 12,
        STEAMINJECTION = 13,
        USERDEFINED = 14,
        NOTDEFINED = 15
    }
}
