/*
 * Distribution board kinds as byte values 0 to 6, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcElectricDistributionBoardTypeEnum : byte {
        NULL = 0,
        CONSUMERUNIT = 1,
        DISTRIBUTIONBOARD = 2,
        MOTORCONTROLCENTRE = 3,
        SWITCHBOARD = 4,
        USERDEFINED = 5,
        NOTDEFINED = 6
    }
}
