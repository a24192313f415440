/*
 * Byte-backed surface feature kinds; NULL is 0 and values follow member order, so TREATMENT is 11.
 */
namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcSurfaceFeatureTypeEnum : byte
	{
		NULL,
		DEFECT,
		HATCHMARKING,
		LINEMARKING,
		MARK,
		NONSKIDSURFACING,
		PAVEMENTSURFACEMARKING,
		RUMBLESTRIP,
		SYMBOLMARKING,
		TAG,
		TRANSVERSERUMBLESTRIP,
		TREATMENT,
		USERDEFINED,
		NOTDEFINED,
	}
}
