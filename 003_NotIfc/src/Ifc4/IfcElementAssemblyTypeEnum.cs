namespace NotIfc.Ifc4 {
    /// <summary>
    /// Predefined type of an IfcElementAssembly and its type. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcElementAssemblyTypeEnum : byte {
        NULL = 0,
        ACCESSORY_ASSEMBLY = 1,
        ARCH = 2,
        BEAM_GRID = 3,
        BRACED_FRAME = 4,
        GIRDER = 5,
        REINFORCEMENT_UNIT = 6,
        RIGID_FRAME = 7,
        SLAB_FIELD = 8,
        TRUSS = 9,
        USERDEFINED = 10,
        NOTDEFINED = 11
    }
}
