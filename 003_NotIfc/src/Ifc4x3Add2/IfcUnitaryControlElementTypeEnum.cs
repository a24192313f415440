/*
 * Byte-backed unitary control element kinds with values 0 through 12 taken from member order.
 */
namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcUnitaryControlElementTypeEnum : byte
	{
		/// <summary>
		/// NULL takes 0, the default value of the type.
		/// </summary>
		NULL,
		ALARMPANEL,
		BASESTATIONCONTROLLER,
		COMBINED,
		CONTROLPANEL,
		GASDETECTIONPANEL,
		HUMIDISTAT,
		INDICATORPANEL,
		MIMICPANEL,
		THERMOSTAT,
		WEATHERSTATION,
		USERDEFINED,
		NOTDEFINED,
	}
}
