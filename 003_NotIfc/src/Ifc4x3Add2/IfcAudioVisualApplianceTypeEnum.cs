using NotIfc.CollectionUtils;
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;
using NotIfc.Ifc4x4;
using NotIfc.Ifc5;

namespace NotIfc.Ifc4x3Add2 {
	/// <summary>
	/// AMPLIFIER is 1 through TUNER at 13, then USERDEFINED 14 and NOTDEFINED 15.
	/// </summary>
	public enum IfcAudioVisualApplianceTypeEnum : byte {
		NULL, AMPLIFIER, CAMERA, COMMUNICATIONTERMINAL, DISPLAY, MICROPHONE, PLAYER, PROJECTOR, RECEIVER, RECORDINGEQUIPMENT, SPEAKER, SWITCHER, TELEPHONE, TUNER, USERDEFINED, NOTDEFINED
	}
}
