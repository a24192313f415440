using NotIfc.CollectionUtils;
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;
using NotIfc.Ifc4x4;
using NotIfc.Ifc5;

namespace NotIfc.Ifc4x3Add2 {
	/// <summary>
	/// Codes run from NULL 0 to NOTDEFINED 27, well inside a byte's 255.
	/// </summary>
	public enum IfcActionSourceTypeEnum : byte {
		NULL, BRAKES, BUOYANCY, COMPLETION_G1, CREEP, CURRENT, DEAD_LOAD_G, EARTHQUAKE_E, ERECTION, FIRE, ICE, IMPACT, IMPULSE, LACK_OF_FIT, LIVE_LOAD_Q, PRESTRESSING_P, PROPPING, RAIN, SETTLEMENT_U, SHRINKAGE, SNOW_S, SYSTEM_IMPERFECTION, TEMPERATURE_T, TRANSPORT, WAVE, WIND_W, USERDEFINED, NOTDEFINED
	}
}
