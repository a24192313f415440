/*
 * Byte-backed wall kinds numbered by order: NULL 0, STANDARD 10, USERDEFINED 12, NOTDEFINED 13.
 */
namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcWallTypeEnum : byte
	{
		NULL,
		ELEMENTEDWALL,
		MOVABLE,
		PARAPET,
		PARTITIONING,
		PLUMBINGWALL,
		POLYGONAL,
		RETAININGWALL,
		SHEAR,
		SOLIDWALL,
		STANDARD,
		WAVEWALL,
		USERDEFINED,
		NOTDEFINED,
	}
}
