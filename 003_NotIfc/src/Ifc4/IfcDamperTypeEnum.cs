/*
 * Damper kinds as byte values 0 to 13, with NULL at zero as the default.
 */
namespace NotIfc.Ifc4 {
    public enum IfcDamperTypeEnum : byte {
        NULL = 0,
        BACKDRAFTDAMPER = 1,
        BALANCINGDAMPER = 2,
        BLASTDAMPER = 3,
        CONTROLDAMPER = 4,
        FIREDAMPER = 5,
        FIRESMOKEDAMPER = 6,
        FUMEHOODEXHAUST = 7,
        GRAVITYDAMPER = 8,
        GRAVITYRELIEFDAMPER = 9,
        RELIEFDAMPER = 10,
        SMOKEDAMPER = 11,
        /// <summary>
        /// The two catch-all members sit last, at 12 and 13.
        /// </summary>
        USERDEFINED = 12,
        NOTDEFINED = 13
    }
}
