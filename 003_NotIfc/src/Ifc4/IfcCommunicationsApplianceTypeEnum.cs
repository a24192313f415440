/*
 * Names communications appliance kinds as byte values 0 to 14, where zero is NULL, the value
 * default gives.
 */
namespace NotIfc.Ifc4 {
    public enum IfcCommunicationsApplianceTypeEnum : byte {
        NULL = 0,
        ANTENNA = 1,
        COMPUTER = 2,
        FAX = 3,
        GATEWAY = 4,
        MODEM = 5,
        NETWORKAPPLIANCE = 6,
        NETWORKBRIDGE = 7,
        NETWORKHUB = 8,
        PRINTER = 9,
        REPEATER = 10,
        ROUTER = 11,
        SCANNER = 12,
        USERDEFINED = 13,
        NOTDEFINED = 14
    }
}
