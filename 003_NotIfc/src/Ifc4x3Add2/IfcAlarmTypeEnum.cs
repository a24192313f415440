/*
 * Alarm device kinds, including railway ones, in a byte with NULL at 0.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4x3Add2 {
	public enum IfcAlarmTypeEnum : byte {
		NULL, BELL, BREAKGLASSBUTTON, LIGHT, MANUALPULLBOX, RAILWAYCROCODILE, RAILWAYDETONATOR, SIREN, WHISTLE, USERDEFINED, NOTDEFINED
	}
}
