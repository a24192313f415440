/*
 * Actuator drive kinds stored in a byte, with NULL at 0 as the default.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4x3Add2 {
	public enum IfcActuatorTypeEnum : byte {
		NULL, ELECTRICACTUATOR, HANDOPERATEDACTUATOR, HYDRAULICACTUATOR, PNEUMATICACTUATOR, THERMOSTATICACTUATOR, USERDEFINED, NOTDEFINED
	}
}
