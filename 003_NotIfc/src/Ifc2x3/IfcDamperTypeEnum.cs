namespace NotIfc.Ifc2x3 {
    /// <summary>
    /// Predefined type of an IfcDamperType. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcDamperTypeEnum : byte {
        NULL = 0,
        CONTROLDAMPER = 1,
        FIREDAMPER = 2,
        SMOKEDAMPER = 3,
        FIRESMOKEDAMPER = 4,
        BACKDRAFTDAMPER = 5,
        RELIEFDAMPER = 6,
        BLASTDAMPER = 7,
        GRAVITYDAMPER = 8,
        GRAVITYRELIEFDAMPER = 9,
        BALANCINGDAMPER = 10,
        FUMEHOODEXHAUST = 11,
        USERDEFINED = 12,
        NOTDEFINED = 13
    }
}
