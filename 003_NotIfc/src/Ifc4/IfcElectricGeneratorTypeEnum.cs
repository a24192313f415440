/*
 * Generator kinds as byte values, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcElectricGeneratorTypeEnum : byte {
        NULL = 0,
        CHP = 1,
        ENGINEGENERATOR = 2,
        STANDALONE = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5
    }
}
