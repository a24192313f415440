namespace NotIfc.Ifc2x3;

/// <summary>
/// Window panel operations as bytes; OTHEROPERATION takes the place of a USERDEFINED member.
/// </summary>
public enum IfcWindowPanelOperationEnum : byte
{
    NULL = 0,
    SIDEHUNGRIGHTHAND,
    SIDEHUNGLEFTHAND,
    TILTANDTURNRIGHTHAND,
    TILTANDTURNLEFTHAND,
    TOPHUNG,
    BOTTOMHUNG,
    PIVOTHORIZONTAL,
    PIVOTVERTICAL,
    SLIDINGHORIZONTAL,
    SLIDINGVERTICAL,
    REMOVABLECASEMENT,
    FIXEDCASEMENT,
    /// <summary>
    /// Counting from SIDEHUNGRIGHTHAND at 1 makes OTHEROPERATION 13 and NOTDEFINED 14.
    /// </summary>
    OTHEROPERATION,
    NOTDEFINED,
}
