/*
 * Material resource kinds as byte values, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcConstructionMaterialResourceTypeEnum : byte {
        NULL = 0,
        AGGREGATES = 1,
        CONCRETE = 2,
        DRYWALL = 3,
        FUEL = 4,
        GYPSUM = 5,
        MASONRY = 6,
        METAL = 7,
        PLASTIC = 8,
        WOOD = 9,
        /// <summary>
        /// NOTDEFINED comes before USERDEFINED here, so USERDEFINED is 11 rather than 10.
        /// </summary>
        NOTDEFINED = 10,
        USERDEFINED = 11
    }
}
