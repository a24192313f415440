/*
 * Converts Ifc2x3 enum values, each wrapped in an Entry<T> that pairs a DataEntry marker with a
 * value, into the matching Ifc4 enum wrapped the same way. Every method follows one pattern. An
 * entry whose marker is anything other than DataEntry.Value keeps its marker and gets the Ifc4
 * NULL member. Otherwise a switch maps each source member to the target member of the same name.
 * NULL and any member without a case fall to default and come out as the Ifc4 NULL member, still
 * marked DataEntry.Value. The methods share no state and can be called in any order, but only from
 * inside Conversion, because they carry no access modifier and so default to private.
 */
using IIfc4 = NotIfc.Ifc4;

namespace NotIfc.Ifc2x3
{
  public static partial class Conversion
  {
		/// <summary>
		/// Maps a beam type entry. For example, an entry marked DataEntry.Value holding JOIST
		/// returns a new entry marked DataEntry.Value holding the Ifc4 JOIST member.
		/// </summary>
		static Entry<IIfc4.IfcBeamTypeEnum> ConvertBeamTypeEnum(Entry<IfcBeamTypeEnum> original)
		{
			// This guard runs before the switch so that a non-value marker passes through
			// unchanged instead of being rewritten to DataEntry.Value. In that case the Value
			// field is ignored, and NULL fills the slot only because Entry needs a value.
			if (original.Data != DataEntry.Value) return new Entry<IIfc4.IfcBeamTypeEnum>(original.Data, IIfc4.IfcBeamTypeEnum.NULL);
			switch (original.Value)
			{
				// Each member is mapped by an explicit case rather than an enum cast, so the
				// result doesn't depend on the two enums sharing underlying numbers. A source
				// member added later without a case here falls through to default.
				case IfcBeamTypeEnum.BEAM: return new Entry<IIfc4.IfcBeamTypeEnum>(DataEntry.Value, IIfc4.IfcBeamTypeEnum.BEAM);
				case IfcBeamTypeEnum.JOIST: return new Entry<IIfc4.IfcBeamTypeEnum>(DataEntry.Value, IIfc4.IfcBeamTypeEnum.JOIST);
				case IfcBeamTypeEnum.LINTEL: return new Entry<IIfc4.IfcBeamTypeEnum>(DataEntry.Value, IIfc4.IfcBeamTypeEnum.LINTEL);
				case IfcBeamTypeEnum.T_BEAM: return new Entry<IIfc4.IfcBeamTypeEnum>(DataEntry.Value, IIfc4.IfcBeamTypeEnum.T_BEAM);
				case IfcBeamTypeEnum.USERDEFINED: return new Entry<IIfc4.IfcBeamTypeEnum>(DataEntry.Value, IIfc4.IfcBeamTypeEnum.USERDEFINED);
				case IfcBeamTypeEnum.NOTDEFINED: return new Entry<IIfc4.IfcBeamTypeEnum>(DataEntry.Value, IIfc4.IfcBeamTypeEnum.NOTDEFINED);
				// The explicit NULL case and default share one result. That result is NULL with
				// the DataEntry.Value marker, not the original marker, so it differs from the
				// guard's output above.
				case IfcBeamTypeEnum.NULL:
				default:
					return new Entry<IIfc4.IfcBeamTypeEnum>(DataEntry.Value, IIfc4.IfcBeamTypeEnum.NULL);
			}
		}
		/// <summary>
		/// Maps the comparison operators of the benchmark enum one for one; all six named members
		/// have a case. For example, LESSTHANOREQUALTO becomes the Ifc4 LESSTHANOREQUALTO member,
		/// marked DataEntry.Value.
		/// </summary>
		static Entry<IIfc4.IfcBenchmarkEnum> ConvertBenchmarkEnum(Entry<IfcBenchmarkEnum> original)
		{
			if (original.Data != DataEntry.Value) return new Entry<IIfc4.IfcBenchmarkEnum>(original.Data, IIfc4.IfcBenchmarkEnum.NULL);
			switch (original.Value)
			{
				case IfcBenchmarkEnum.GREATERTHAN: return new Entry<IIfc4.IfcBenchmarkEnum>(DataEntry.Value, IIfc4.IfcBenchmarkEnum.GREATERTHAN);
				case IfcBenchmarkEnum.GREATERTHANOREQUALTO: return new Entry<IIfc4.IfcBenchmarkEnum>(DataEntry.Value, IIfc4.IfcBenchmarkEnum.GREATERTHANOREQUALTO);
				case IfcBenchmarkEnum.LESSTHAN: return new Entry<IIfc4.IfcBenchmarkEnum>(DataEntry.Value, IIfc4.IfcBenchmarkEnum.LESSTHAN);
				case IfcBenchmarkEnum.LESSTHANOREQUALTO: return new Entry<IIfc4.IfcBenchmarkEnum>(DataEntry.Value, IIfc4.IfcBenchmarkEnum.LESSTHANOREQUALTO);
				case IfcBenchmarkEnum.EQUALTO: return new Entry<IIfc4.IfcBenchmarkEnum>(DataEntry.Value, IIfc4.IfcBenchmarkEnum.EQUALTO);
				case IfcBenchmarkEnum.NOTEQUALTO: return new Entry<IIfc4.IfcBenchmarkEnum>(DataEntry.Value, IIfc4.IfcBenchmarkEnum.NOTEQUALTO);
				case IfcBenchmarkEnum.NULL:
				default:
					return new Entry<IIfc4.IfcBenchmarkEnum>(DataEntry.Value, IIfc4.IfcBenchmarkEnum.NULL);
			}
		}
		/// <summary>
		/// Maps boiler types: WATER and STEAM, plus USERDEFINED and NOTDEFINED. Only a
		/// DataEntry.Value marker reaches the switch. Any other marker is copied as it is, paired
		/// with the Ifc4 NULL member.
		/// </summary>
		static Entry<IIfc4.IfcBoilerTypeEnum> ConvertBoilerTypeEnum(Entry<IfcBoilerTypeEnum> original)
		{
			if (original.Data != DataEntry.Value) return new Entry<IIfc4.IfcBoilerTypeEnum>(original.Data, IIfc4.IfcBoilerTypeEnum.NULL);
			switch (original.Value)
			{
				case IfcBoilerTypeEnum.WATER: return new Entry<IIfc4.IfcBoilerTypeEnum>(DataEntry.Value, IIfc4.IfcBoilerTypeEnum.WATER);
				case IfcBoilerTypeEnum.STEAM: return new Entry<IIfc4.IfcBoilerTypeEnum>(DataEntry.Value, IIfc4.IfcBoilerTypeEnum.STEAM);
				case IfcBoilerTypeEnum.USERDEFINED: return new Entry<IIfc4.IfcBoilerTypeEnum>(DataEntry.Value, IIfc4.IfcBoilerTypeEnum.USERDEFINED);
				case IfcBoilerTypeEnum.NOTDEFINED: return new Entry<IIfc4.IfcBoilerTypeEnum>(DataEntry.Value, IIfc4.IfcBoilerTypeEnum.NOTDEFINED);
				case IfcBoilerTypeEnum.NULL: 
				default:
					return new Entry<IIfc4.IfcBoilerTypeEnum>(DataEntry.Value, IIfc4.IfcBoilerTypeEnum.NULL);
			}
		}
		/// <summary>
		/// Maps the three set operations UNION, INTERSECTION and DIFFERENCE to the Ifc4 operators
		/// of the same name. This enum has no USERDEFINED or NOTDEFINED member, so every other
		/// input, including NULL, ends in the default branch.
		/// </summary>
		static Entry<IIfc4.IfcBooleanOperator> ConvertBooleanOperator(Entry<IfcBooleanOperator> original)
		{
			if (original.Data != DataEntry.Value) return new Entry<IIfc4.IfcBooleanOperator>(original.Data, IIfc4.IfcBooleanOperator.NULL);
			switch (original.Value)
			{
				case IfcBooleanOperator.UNION: return new Entry<IIfc4.IfcBooleanOperator>(DataEntry.Value, IIfc4.IfcBooleanOperator.UNION);
				case IfcBooleanOperator.INTERSECTION: return new Entry<IIfc4.IfcBooleanOperator>(DataEntry.Value, IIfc4.IfcBooleanOperator.INTERSECTION);
				case IfcBooleanOperator.DIFFERENCE: return new Entry<IIfc4.IfcBooleanOperator>(DataEntry.Value, IIfc4.IfcBooleanOperator.DIFFERENCE);
				case IfcBooleanOperator.NULL: 
				default:
					return new Entry<IIfc4.IfcBooleanOperator>(DataEntry.Value, IIfc4.IfcBooleanOperator.NULL);
			}
		}
		/// <summary>
		/// Maps curve form members, including UNSPECIFIED, which gets its own case and stays
		/// distinct from NULL in the output. For example, CIRCULAR_ARC becomes the Ifc4
		/// CIRCULAR_ARC member, marked DataEntry.Value.
		/// </summary>
		static Entry<IIfc4.IfcBSplineCurveForm> ConvertBSplineCurveForm(Entry<IfcBSplineCurveForm> original)
		{
			if (original.Data != DataEntry.Value) return new Entry<IIfc4.IfcBSplineCurveForm>(original.Data, IIfc4.IfcBSplineCurveForm.NULL);
			switch (original.Value)
			{
				case IfcBSplineCurveForm.POLYLINE_FORM: return new Entry<IIfc4.IfcBSplineCurveForm>(DataEntry.Value, IIfc4.IfcBSplineCurveForm.POLYLINE_FORM);
				case IfcBSplineCurveForm.CIRCULAR_ARC: return new Entry<IIfc4.IfcBSplineCurveForm>(DataEntry.Value, IIfc4.IfcBSplineCurveForm.CIRCULAR_ARC);
				case IfcBSplineCurveForm.ELLIPTIC_ARC: return new Entry<IIfc4.IfcBSplineCurveForm>(DataEntry.Value, IIfc4.IfcBSplineCurveForm.ELLIPTIC_ARC);
				case IfcBSplineCurveForm.PARABOLIC_ARC: return new Entry<IIfc4.IfcBSplineCurveForm>(DataEntry.Value, IIfc4.IfcBSplineCurveForm.PARABOLIC_ARC);
				case IfcBSplineCurveForm.HYPERBOLIC_ARC: return new Entry<IIfc4.IfcBSplineCurveForm>(DataEntry.Value, IIfc4.IfcBSplineCurveForm.HYPERBOLIC_ARC);
				case IfcBSplineCurveForm.UNSPECIFIED: return new Entry<IIfc4.IfcBSplineCurveForm>(DataEntry.Value, IIfc4.IfcBSplineCurveForm.UNSPECIFIED);
				case IfcBSplineCurveForm.NULL: 
				default:
					return new Entry<IIfc4.IfcBSplineCurveForm>(DataEntry.Value, IIfc4.IfcBSplineCurveForm.NULL);
			}
		}
		/// <summary>
		/// This overload takes an element composition enum, not a proxy type enum, and returns an
		/// Ifc4 proxy type entry. C# picks between it and the next overload by the argument's
		/// static type, so a caller holding Entry&lt;IfcElementCompositionEnum&gt; lands here.
		/// </summary>
		static Entry<IIfc4.IfcBuildingElementProxyTypeEnum> ConvertBuildingElementProxyTypeEnum(Entry<IfcElementCompositionEnum> original)
		{
			if (original.Data != DataEntry.Value) return new Entry<IIfc4.IfcBuildingElementProxyTypeEnum>(original.Data, IIfc4.IfcBuildingElementProxyTypeEnum.NULL);
			switch (original.Value)
			{
				// COMPLEX, ELEMENT and PARTIAL carry over by name into the Ifc4 proxy type enum.
				// For example, PARTIAL marked DataEntry.Value returns the Ifc4 proxy type PARTIAL,
				// marked DataEntry.Value.
				case IfcElementCompositionEnum.COMPLEX: return new Entry<IIfc4.IfcBuildingElementProxyTypeEnum>(DataEntry.Value, IIfc4.IfcBuildingElementProxyTypeEnum.COMPLEX);
				case IfcElementCompositionEnum.ELEMENT: return new Entry<IIfc4.IfcBuildingElementProxyTypeEnum>(DataEntry.Value, IIfc4.IfcBuildingElementProxyTypeEnum.ELEMENT);
				case IfcElementCompositionEnum.PARTIAL: return new Entry<IIfc4.IfcBuildingElementProxyTypeEnum>(DataEntry.Value, IIfc4.IfcBuildingElementProxyTypeEnum.PARTIAL);
				case IfcElementCompositionEnum.NULL: 
				default:
					return new Entry<IIfc4.IfcBuildingElementProxyTypeEnum>(DataEntry.Value, IIfc4.IfcBuildingElementProxyTypeEnum.NULL);
			}
		}
		/// <summary>
		/// This overload takes the Ifc2x3 proxy type enum itself. Only USERDEFINED and NOTDEFINED
		/// have cases, so any other member of the source enum becomes the Ifc4 NULL member, still
		/// marked DataEntry.Value.
		/// </summary>
		static Entry<IIfc4.IfcBuildingElementProxyTypeEnum> ConvertBuildingElementProxyTypeEnum(Entry<IfcBuildingElementProxyTypeEnum> original)
		{
			if (original.Data != DataEntry.Value) return new Entry<IIfc4.IfcBuildingElementProxyTypeEnum>(original.Data, IIfc4.IfcBuildingElementProxyTypeEnum.NULL);
			switch (original.Value)
			{
				case IfcBuildingElementProxyTypeEnum.USERDEFINED: return new Entry<IIfc4.IfcBuildingElementProxyTypeEnum>(DataEntry.Value, IIfc4.IfcBuildingElementProxyTypeEnum.USERDEFINED);
				case IfcBuildingElementProxyTypeEnum.NOTDEFINED: return new Entry<IIfc4.IfcBuildingElementProxyTypeEnum>(DataEntry.Value, IIfc4.IfcBuildingElementProxyTypeEnum.NOTDEFINED);
				case IfcBuildingElementProxyTypeEnum.NULL: 
				default:
					return new Entry<IIfc4.IfcBuildingElementProxyTypeEnum>(DataEntry.Value, IIfc4.IfcBuildingElementProxyTypeEnum.NULL);
			}
		}
		/// <summary>
		/// Maps cable carrier fitting types (BEND, CROSS, REDUCER, TEE) plus USERDEFINED and
		/// NOTDEFINED. The guard first copies any marker other than DataEntry.Value, so NULL
		/// appears in the result either way for entries without a value.
		/// </summary>
		static Entry<IIfc4.IfcCableCarrierFittingTypeEnum> ConvertCableCarrierFittingTypeEnum(Entry<IfcCableCarrierFittingTypeEnum> original)
		{
			if (original.Data != DataEntry.Value) return new Entry<IIfc4.IfcCableCarrierFittingTypeEnum>(original.Data, IIfc4.IfcCableCarrierFittingTypeEnum.NULL);
			switch (original.Value)
			{
				case IfcCableCarrierFittingTypeEnum.BEND: return new Entry<IIfc4.IfcCableCarrierFittingTypeEnum>(DataEntry.Value, IIfc4.IfcCableCarrierFittingTypeEnum.BEND);
				case IfcCableCarrierFittingTypeEnum.CROSS: return new Entry<IIfc4.IfcCableCarrierFittingTypeEnum>(DataEntry.Value, IIfc4.IfcCableCarrierFittingTypeEnum.CROSS);
				case IfcCableCarrierFittingTypeEnum.REDUCER: return new Entry<IIfc4.IfcCableCarrierFittingTypeEnum>(DataEntry.Value, IIfc4.IfcCableCarrierFittingTypeEnum.REDUCER);
				case IfcCableCarrierFittingTypeEnum.TEE: return new Entry<IIfc4.IfcCableCarrierFittingTypeEnum>(DataEntry.Value, IIfc4.IfcCableCarrierFittingTypeEnum.TEE);
				case IfcCableCarrierFittingTypeEnum.USERDEFINED: return new Entry<IIfc4.IfcCableCarrierFittingTypeEnum>(DataEntry.Value, IIfc4.IfcCableCarrierFittingTypeEnum.USERDEFINED);
				case IfcCableCarrierFittingTypeEnum.NOTDEFINED: return new Entry<IIfc4.IfcCableCarrierFittingTypeEnum>(DataEntry.Value, IIfc4.IfcCableCarrierFittingTypeEnum.NOTDEFINED);
				case IfcCableCarrierFittingTypeEnum.NULL: 
				default:
					return new Entry<IIfc4.IfcCableCarrierFittingTypeEnum>(DataEntry.Value, IIfc4.IfcCableCarrierFittingTypeEnum.NULL);
			}
		}
		/// <summary>
		/// Maps the four carrier segment kinds, ladder, tray, trunking and conduit, plus
		/// USERDEFINED and NOTDEFINED, member by member. For example, CONDUITSEGMENT becomes the
		/// Ifc4 CONDUITSEGMENT member, marked DataEntry.Value.
		/// </summary>
		static Entry<IIfc4.IfcCableCarrierSegmentTypeEnum> ConvertCableCarrierSegmentTypeEnum(Entry<IfcCableCarrierSegmentTypeEnum> original)
		{
			if (original.Data != DataEntry.Value) return new Entry<IIfc4.IfcCableCarrierSegmentTypeEnum>(original.Data, IIfc4.IfcCableCarrierSegmentTypeEnum.NULL);
			switch (original.Value)
			{
				case IfcCableCarrierSegmentTypeEnum.CABLELADDERSEGMENT: return new Entry<IIfc4.IfcCableCarrierSegmentTypeEnum>(DataEntry.Value, IIfc4.IfcCableCarrierSegmentTypeEnum.CABLELADDERSEGMENT);
				case IfcCableCarrierSegmentTypeEnum.CABLETRAYSEGMENT: return new Entry<IIfc4.IfcCableCarrierSegmentTypeEnum>(DataEntry.Value, IIfc4.IfcCableCarrierSegmentTypeEnum.CABLETRAYSEGMENT);
				case IfcCableCarrierSegmentTypeEnum.CABLETRUNKINGSEGMENT: return new Entry<IIfc4.IfcCableCarrierSegmentTypeEnum>(DataEntry.Value, IIfc4.IfcCableCarrierSegmentTypeEnum.CABLETRUNKINGSEGMENT);
				case IfcCableCarrierSegmentTypeEnum.CONDUITSEGMENT: return new Entry<IIfc4.IfcCableCarrierSegmentTypeEnum>(DataEntry.Value, IIfc4.IfcCableCarrierSegmentTypeEnum.CONDUITSEGMENT);
				case IfcCableCarrierSegmentTypeEnum.USERDEFINED: return new Entry<IIfc4.IfcCableCarrierSegmentTypeEnum>(DataEntry.Value, IIfc4.IfcCableCarrierSegmentTypeEnum.USERDEFINED);
				case IfcCableCarrierSegmentTypeEnum.NOTDEFINED: return new Entry<IIfc4.IfcCableCarrierSegmentTypeEnum>(DataEntry.Value, IIfc4.IfcCableCarrierSegmentTypeEnum.NOTDEFINED);
				case IfcCableCarrierSegmentTypeEnum.NULL: 
				default:
					return new Entry<IIfc4.IfcCableCarrierSegmentTypeEnum>(DataEntry.Value, IIfc4.IfcCableCarrierSegmentTypeEnum.NULL);
			}
		}
		/// <summary>
		/// Maps cable segment types. CABLESEGMENT and CONDUCTORSEGMENT have cases, and so do
		/// USERDEFINED and NOTDEFINED. Anything else, including NULL, becomes the Ifc4 NULL member
		/// marked DataEntry.Value.
		/// </summary>
		static Entry<IIfc4.IfcCableSegmentTypeEnum> ConvertCableSegmentTypeEnum(Entry<IfcCableSegmentTypeEnum> original)
		{
			if (original.Data != DataEntry.Value) return new Entry<IIfc4.IfcCableSegmentTypeEnum>(original.Data, IIfc4.IfcCableSegmentTypeEnum.NULL);
			switch (original.Value)
			{
				case IfcCableSegmentTypeEnum.CABLESEGMENT: return new Entry<IIfc4.IfcCableSegmentTypeEnum>(DataEntry.Value, IIfc4.IfcCableSegmentTypeEnum.CABLESEGMENT);
				case IfcCableSegmentTypeEnum.CONDUCTORSEGMENT: return new Entry<IIfc4.IfcCableSegmentTypeEnum>(DataEntry.Value, IIfc4.IfcCableSegmentTypeEnum.CONDUCTORSEGMENT);
				case IfcCableSegmentTypeEnum.USERDEFINED: return new Entry<IIfc4.IfcCableSegmentTypeEnum>(DataEntry.Value, IIfc4.IfcCableSegmentTypeEnum.USERDEFINED);
				case IfcCableSegmentTypeEnum.NOTDEFINED: return new Entry<IIfc4.IfcCableSegmentTypeEnum>(DataEntry.Value, IIfc4.IfcCableSegmentTypeEnum.NOTDEFINED);
				case IfcCableSegmentTypeEnum.NULL: 
				default:
					return new Entry<IIfc4.IfcCableSegmentTypeEnum>(DataEntry.Value, IIfc4.IfcCableSegmentTypeEnum.NULL);
			}
		}
		/// <summary>
		/// Maps chiller types AIRCOOLED, WATERCOOLED and HEATRECOVERY, plus USERDEFINED and
		/// NOTDEFINED. The output always has a fresh Entry, built from the input's marker in the
		/// guard branch and from DataEntry.Value in every switch branch.
		/// </summary>
		static Entry<IIfc4.IfcChillerTypeEnum> ConvertChillerTypeEnum(Entry<IfcChillerTypeEnum> original)
		{
			if (original.Data != DataEntry.Value) return new Entry<IIfc4.IfcChillerTypeEnum>(original.Data, IIfc4.IfcChillerTypeEnum.NULL);
			switch (original.Value)
			{
				case IfcChillerTypeEnum.AIRCOOLED: return new Entry<IIfc4.IfcChillerTypeEnum>(DataEntry.Value, IIfc4.IfcChillerTypeEnum.AIRCOOLED);
				case IfcChillerTypeEnum.WATERCOOLED: return new Entry<IIfc4.IfcChillerTypeEnum>(DataEntry.Value, IIfc4.IfcChillerTypeEnum.WATERCOOLED);
				case IfcChillerTypeEnum.HEATRECOVERY: return new Entry<IIfc4.IfcChillerTypeEnum>(DataEntry.Value, IIfc4.IfcChillerTypeEnum.HEATRECOVERY);
				case IfcChillerTypeEnum.USERDEFINED: return new Entry<IIfc4.IfcChillerTypeEnum>(DataEntry.Value, IIfc4.IfcChillerTypeEnum.USERDEFINED);
				case IfcChillerTypeEnum.NOTDEFINED: return new Entry<IIfc4.IfcChillerTypeEnum>(DataEntry.Value, IIfc4.IfcChillerTypeEnum.NOTDEFINED);
				case IfcChillerTypeEnum.NULL: 
				default:
					return new Entry<IIfc4.IfcChillerTypeEnum>(DataEntry.Value, IIfc4.IfcChillerTypeEnum.NULL);
			}
		}
		/// <summary>
		/// Maps the six coil kinds (DX cooling, water cooling, steam heating, water heating,
		/// electric heating, gas heating) plus USERDEFINED and NOTDEFINED, keeping each member's
		/// name.
		/// </summary>
		static Entry<IIfc4.IfcCoilTypeEnum> ConvertCoilTypeEnum(Entry<IfcCoilTypeEnum> original)
		{
			if (original.Data != DataEntry.Value) return new Entry<IIfc4.IfcCoilTypeEnum>(original.Data, IIfc4.IfcCoilTypeEnum.NULL);
			switch (original.Value)
			{
				case IfcCoilTypeEnum.DXCOOLINGCOIL: return new Entry<IIfc4.IfcCoilTypeEnum>(DataEntry.Value, IIfc4.IfcCoilTypeEnum.DXCOOLINGCOIL);
				case IfcCoilTypeEnum.WATERCOOLINGCOIL: return new Entry<IIfc4.IfcCoilTypeEnum>(DataEntry.Value, IIfc4.IfcCoilTypeEnum.WATERCOOLINGCOIL);
				case IfcCoilTypeEnum.STEAMHEATINGCOIL: return new Entry<IIfc4.IfcCoilTypeEnum>(DataEntry.Value, IIfc4.IfcCoilTypeEnum.STEAMHEATINGCOIL);
				case IfcCoilTypeEnum.WATERHEATINGCOIL: return new Entry<IIfc4.IfcCoilTypeEnum>(DataEntry.Value, IIfc4.IfcCoilTypeEnum.WATERHEATINGCOIL);
				case IfcCoilTypeEnum.ELECTRICHEATINGCOIL: return new Entry<IIfc4.IfcCoilTypeEnum>(DataEntry.Value, IIfc4.IfcCoilTypeEnum.ELECTRICHEATINGCOIL);
				case IfcCoilTypeEnum.GASHEATINGCOIL: return new Entry<IIfc4.IfcCoilTypeEnum>(DataEntry.Value, IIfc4.IfcCoilTypeEnum.GASHEATINGCOIL);
				case IfcCoilTypeEnum.USERDEFINED: return new Entry<IIfc4.IfcCoilTypeEnum>(DataEntry.Value, IIfc4.IfcCoilTypeEnum.USERDEFINED);
				case IfcCoilTypeEnum.NOTDEFINED: return new Entry<IIfc4.IfcCoilTypeEnum>(DataEntry.Value, IIfc4.IfcCoilTypeEnum.NOTDEFINED);
				case IfcCoilTypeEnum.NULL: 
				default:
					return new Entry<IIfc4.IfcCoilTypeEnum>(DataEntry.Value, IIfc4.IfcCoilTypeEnum.NULL);
			}
		}
		/// <summary>
		/// Maps column types. Only COLUMN, USERDEFINED and NOTDEFINED have cases, so any other
		/// source member ends in default and yields NULL with the DataEntry.Value marker.
		/// </summary>
		static Entry<IIfc4.IfcColumnTypeEnum> ConvertColumnTypeEnum(Entry<IfcColumnTypeEnum> original)
		{
			if (original.Data != DataEntry.Value) return new Entry<IIfc4.IfcColumnTypeEnum>(original.Data, IIfc4.IfcColumnTypeEnum.NULL);
			switch (original.Value)
			{
				case IfcColumnTypeEnum.COLUMN: return new Entry<IIfc4.IfcColumnTypeEnum>(DataEntry.Value, IIfc4.IfcColumnTypeEnum.COLUMN);
				case IfcColumnTypeEnum.USERDEFINED: return new Entry<IIfc4.IfcColumnTypeEnum>(DataEntry.Value, IIfc4.IfcColumnTypeEnum.USERDEFINED);
				case IfcColumnTypeEnum.NOTDEFINED: return new Entry<IIfc4.IfcColumnTypeEnum>(DataEntry.Value, IIfc4.IfcColumnTypeEnum.NOTDEFINED);
				case IfcColumnTypeEnum.NULL: 
				default:
					return new Entry<IIfc4.IfcColumnTypeEnum>(DataEntry.Value, IIfc4.IfcColumnTypeEnum.NULL);
			}
		}
		/// <summary>
		/// Maps compressor types. This is the longest switch: fifteen named kinds plus USERDEFINED
		/// and NOTDEFINED. Each case pairs a source member with the Ifc4 member of the same name.
		/// For example, TWINSCREW marked DataEntry.Value returns the Ifc4 TWINSCREW member, marked
		/// DataEntry.Value.
		/// </summary>
		static Entry<IIfc4.IfcCompressorTypeEnum> ConvertCompressorTypeEnum(Entry<IfcCompressorTypeEnum> original)
		{
			if (original.Data != DataEntry.Value) return new Entry<IIfc4.IfcCompressorTypeEnum>(original.Data, IIfc4.IfcCompressorTypeEnum.NULL);
			switch (original.Value)
			{
				case IfcCompressorTypeEnum.DYNAMIC: return new Entry<IIfc4.IfcCompressorTypeEnum>(DataEntry.Value, IIfc4.IfcCompressorTypeEnum.DYNAMIC);
				case IfcCompressorTypeEnum.RECIPROCATING: return new Entry<IIfc4.IfcCompressorTypeEnum>(DataEntry.Value, IIfc4.IfcCompressorTypeEnum.RECIPROCATING);
				case IfcCompressorTypeEnum.ROTARY: return new Entry<IIfc4.IfcCompressorTypeEnum>(DataEntry.Value, IIfc4.IfcCompressorTypeEnum.ROTARY);
				case IfcCompressorTypeEnum.SCROLL: return new Entry<IIfc4.IfcCompressorTypeEnum>(DataEntry.Value, IIfc4.IfcCompressorTypeEnum.SCROLL);
				case IfcCompressorTypeEnum.TROCHOIDAL: return new Entry<IIfc4.IfcCompressorTypeEnum>(DataEntry.Value, IIfc4.IfcCompressorTypeEnum.TROCHOIDAL);
				case IfcCompressorTypeEnum.SINGLESTAGE: return new Entry<IIfc4.IfcCompressorTypeEnum>(DataEntry.Value, IIfc4.IfcCompressorTypeEnum.SINGLESTAGE);
				case IfcCompressorTypeEnum.BOOSTER: return new Entry<IIfc4.IfcCompressorTypeEnum>(DataEntry.Value, IIfc4.IfcCompressorTypeEnum.BOOSTER);
				case IfcCompressorTypeEnum.OPENTYPE: return new Entry<IIfc4.IfcCompressorTypeEnum>(DataEntry.Value, IIfc4.IfcCompressorTypeEnum.OPENTYPE);
				case IfcCompressorTypeEnum.HERMETIC: return new Entry<IIfc4.IfcCompressorTypeEnum>(DataEntry.Value, IIfc4.IfcCompressorTypeEnum.HERMETIC);
				case IfcCompressorTypeEnum.SEMIHERMETIC: return new Entry<IIfc4.IfcCompressorTypeEnum>(DataEntry.Value, IIfc4.IfcCompressorTypeEnum.SEMIHERMETIC);
				case IfcCompressorTypeEnum.WELDEDSHELLHERMETIC: return new Entry<IIfc4.IfcCompressorTypeEnum>(DataEntry.Value, IIfc4.IfcCompressorTypeEnum.WELDEDSHELLHERMETIC);
				case IfcCompressorTypeEnum.ROLLINGPISTON: return new Entry<IIfc4.IfcCompressorTypeEnum>(DataEntry.Value, IIfc4.IfcCompressorTypeEnum.ROLLINGPISTON);
				case IfcCompressorTypeEnum.ROTARYVANE: return new Entry<IIfc4.IfcCompressorTypeEnum>(DataEntry.Value, IIfc4.IfcCompressorTypeEnum.ROTARYVANE);
				case IfcCompressorTypeEnum.SINGLESCREW: return new Entry<IIfc4.IfcCompressorTypeEnum>(DataEntry.Value, IIfc4.IfcCompressorTypeEnum.SINGLESCREW);
				case IfcCompressorTypeEnum.TWINSCREW: return new Entry<IIfc4.IfcCompressorTypeEnum>(DataEntry.Value, IIfc4.IfcCompressorTypeEnum.TWINSCREW);
				case IfcCompressorTypeEnum.USERDEFINED: return new Entry<IIfc4.IfcCompressorTypeEnum>(DataEntry.Value, IIfc4.IfcCompressorTypeEnum.USERDEFINED);
				case IfcCompressorTypeEnum.NOTDEFINED: return new Entry<IIfc4.IfcCompressorTypeEnum>(DataEntry.Value, IIfc4.IfcCompressorTypeEnum.NOTDEFINED);
				// As in every method here, an entry marked DataEntry.Value that holds NULL or an
				// uncased member leaves with NULL and the DataEntry.Value marker, not the input's
				// marker.
				case IfcCompressorTypeEnum.NULL: 
				default:
					return new Entry<IIfc4.IfcCompressorTypeEnum>(DataEntry.Value, IIfc4.IfcCompressorTypeEnum.NULL);
			}
		}
	}
}
