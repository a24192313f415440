/*
 * Byte-backed switching device kinds numbered by member order from NULL at 0.
 */
namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcSwitchingDeviceTypeEnum : byte
	{
		NULL,
		CONTACTOR,
		DIMMERSWITCH,
		EMERGENCYSTOP,
		KEYPAD,
		MOMENTARYSWITCH,
		RELAY,
		SELECTORSWITCH,
		STARTER,
		/// <summary>
		/// Implicitly 9, one after STARTER.
		/// </summary>
		START_AND_STOP_EQUIPMENT,
		SWITCHDISCONNECTOR,
		TOGGLESWITCH,
		USERDEFINED,
		NOTDEFINED,
	}
}
