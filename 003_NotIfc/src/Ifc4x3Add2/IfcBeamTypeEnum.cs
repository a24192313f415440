/*
 * Beam kinds, including bridge parts like girder segments and pier caps, in a byte with NULL at 0.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4x3Add2 {
	public enum IfcBeamTypeEnum : byte {
		NULL, BEAM, CORNICE, DIAPHRAGM, EDGEBEAM, GIRDER_SEGMENT, HATSTONE, HOLLOWCORE, JOIST, LINTEL, PIERCAP, SPANDREL, T_BEAM, USERDEFINED, NOTDEFINED
	}
}
