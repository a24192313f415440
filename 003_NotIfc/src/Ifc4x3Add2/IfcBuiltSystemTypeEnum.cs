/*
 * Built system kinds, covering building, railway and marine systems, stored in a byte; NULL at 0
 * is the default.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4x3Add2 {
	public enum IfcBuiltSystemTypeEnum : byte {
		NULL, EROSIONPREVENTION, FENESTRATION, FOUNDATION, LOADBEARING, MOORING, OUTERSHELL, PRESTRESSING, RAILWAYLINE, RAILWAYTRACK, REINFORCING, SHADING, TRACKCIRCUIT, TRANSPORT, USERDEFINED, NOTDEFINED
	}
}
