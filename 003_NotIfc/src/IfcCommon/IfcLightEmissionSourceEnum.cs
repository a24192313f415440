/*
 * Byte-backed light emission source kinds numbered by member order from NULL at 0.
 */
namespace NotIfc.IfcCommon
{
	// NotIfc2 Codegen for type definitions
	public enum IfcLightEmissionSourceEnum : byte
	{
		NULL,
		COMPACTFLUORESCENT,
		FLUORESCENT,
		HIGHPRESSUREMERCURY,
		HIGHPRESSURESODIUM,
		LIGHTEMITTINGDIODE,
		LOWPRESSURESODIUM,
		LOWVOLTAGEHALOGEN,
		MAINVOLTAGEHALOGEN,
		METALHALIDE,
		/// <summary>
		/// NOTDEFINED is 10, not the last value; TUNGSTENFILAMENT follows at 11.
		/// </summary>
		NOTDEFINED,
		TUNGSTENFILAMENT,
	}
}
