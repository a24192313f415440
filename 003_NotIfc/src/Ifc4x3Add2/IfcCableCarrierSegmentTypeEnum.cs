/*
 * Cable carrier segment kinds, from trays to catenary wire and droppers, stored in a byte with
 * NULL at 0.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4x3Add2 {
	public enum IfcCableCarrierSegmentTypeEnum : byte {
		NULL, CABLEBRACKET, CABLELADDERSEGMENT, CABLETRAYSEGMENT, CABLETRUNKINGSEGMENT, CATENARYWIRE, CONDUITSEGMENT, DROPPER, USERDEFINED, NOTDEFINED
	}
}
