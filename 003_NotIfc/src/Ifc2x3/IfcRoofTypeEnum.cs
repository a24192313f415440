/*
 * Roof shapes stored as bytes, numbered by position from NULL at 0.
 */
namespace NotIfc.Ifc2x3;

public enum IfcRoofTypeEnum : byte
{
    NULL = 0,
    FLAT_ROOF,
    SHED_ROOF,
    GABLE_ROOF,
    HIP_ROOF,
    HIPPED_GABLE_ROOF,
    GAMBREL_ROOF,
    MANSARD_ROOF,
    BARREL_ROOF,
    RAINBOW_ROOF,
    BUTTERFLY_ROOF,
    PAVILION_ROOF,
    DOME_ROOF,
    /// <summary>
    /// FREEFORM is 13 and NOTDEFINED 14; there is no USERDEFINED member here.
    /// </summary>
    FREEFORM,
    NOTDEFINED,
}
