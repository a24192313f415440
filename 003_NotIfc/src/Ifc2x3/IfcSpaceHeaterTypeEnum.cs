namespace NotIfc.Ifc2x3 {
    /// <summary>
    /// Predefined type of an IfcSpaceHeaterType. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcSpaceHeaterTypeEnum : byte {
        NULL = 0,
        SECTIONALRADIATOR = 1,
        PANELRADIATOR = 2,
        TUBULARRADIATOR = 3,
        CONVECTOR = 4,
        BASEBOARDHEATER = 5,
        FINNEDTUBEUNIT = 6,
        UNITHEATER = 7,
        USERDEFINED = 8,
        NOTDEFINED = 9
    }
}
