using NotIfc.CollectionUtils;
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;
using NotIfc.Ifc4x4;
using NotIfc.Ifc5;

namespace NotIfc.Ifc4 {
	/// <summary>
	/// Codes follow declaration order (NULL 0, WINDOW 1, NOTDEFINED 5), so reordering changes the
	/// stored bytes.
	/// </summary>
	public enum IfcWindowTypeEnum : byte {
		NULL, WINDOW, SKYLIGHT, LIGHTDOME, USERDEFINED, NOTDEFINED
	}
}
