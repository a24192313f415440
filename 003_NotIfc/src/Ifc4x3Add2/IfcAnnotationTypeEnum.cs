/*
 * Annotation kinds such as contour lines and text, stored in a byte, NULL at 0.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4x3Add2 {
	public enum IfcAnnotationTypeEnum : byte {
		NULL, CONTOURLINE, DIMENSION, ISOBAR, ISOLUX, ISOTHERM, LEADER, SURVEY, SYMBOL, TEXT, USERDEFINED, NOTDEFINED
	}
}
