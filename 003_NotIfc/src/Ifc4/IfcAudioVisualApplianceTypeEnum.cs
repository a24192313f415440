namespace NotIfc.Ifc4;

/// <summary>
/// Audio-visual appliance kinds stored as byte positions from NULL at 0.
/// </summary>
public enum IfcAudioVisualApplianceTypeEnum : byte
{
    NULL = 0,
    AMPLIFIER,
    CAMERA,
    DISPLAY,
    MICROPHONE,
    PLAYER,
    PROJECTOR,
    RECEIVER,
    SPEAKER,
    SWITCHER,
    TELEPHONE,
    /// <summary>
    /// TUNER is 11, leaving USERDEFINED at 12 and NOTDEFINED at 13.
    /// </summary>
    TUNER,
    USERDEFINED,
    NOTDEFINED
}
