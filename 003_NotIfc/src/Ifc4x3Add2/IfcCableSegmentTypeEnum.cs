using NotIfc.CollectionUtils;
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;
using NotIfc.Ifc4x4;
using NotIfc.Ifc5;

namespace NotIfc.Ifc4x3Add2 {
	/// <summary>
	/// BUSBARSEGMENT is 1 through WIREPAIRSEGMENT at 10, then USERDEFINED 11 and NOTDEFINED 12.
	/// </summary>
	public enum IfcCableSegmentTypeEnum : byte {
		NULL, BUSBARSEGMENT, CABLESEGMENT, CONDUCTORSEGMENT, CONTACTWIRESEGMENT, CORESEGMENT, FIBERSEGMENT, FIBERTUBE, OPTICALCABLESEGMENT, STITCHWIRE, WIREPAIRSEGMENT, USERDEFINED, NOTDEFINED
	}
}
