/*
 * Where an assembly is put together, as a byte; it has no USERDEFINED.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4x3Add2 {
	public enum IfcAssemblyPlaceEnum : byte {
		NULL, FACTORY, SITE, NOTDEFINED
	}
}
