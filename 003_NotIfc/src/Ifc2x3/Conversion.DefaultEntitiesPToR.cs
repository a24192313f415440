/*
 * Converts IFC2x3 entities whose type names run from Path to RelConnectsPorts into their Ifc4
 * counterparts, building each Ifc4 object directly from the source's attributes. Every method
 * takes the target database db4 and one In2 entity, then calls the matching In4 constructor with
 * db4 first and the source's IfcId second. A converted entity therefore keeps its identifier, and
 * reference attributes copied as they stand still point at the same ids. Enumeration attributes
 * pass through Convert...Enum helpers, and Ifc4 attributes with no 2x3 source are filled with null
 * entries. The methods return nothing and do not keep the constructed object.
 */
using In4 = NotIfc.Ifc4;
using In2 = NotIfc.Ifc2x3;

namespace NotIfc.Ifc2x3
{
    public static partial class Conversion
    {
		/// <summary>
		/// EdgeList is passed unchanged, so it names the edges by their 2x3 ids; in db4 these
		/// resolve to whatever entities were converted under those same ids.
		/// </summary>
		private static void DefaultConvertPath(In4.IfcDatabase db4, In2.IfcPath entity2x3)
		{
			var target = new In4.IfcPath(db4, entity2x3.IfcId, entity2x3.EdgeList);
		}

		/// <summary>
		/// Two enumerations are remapped: OperationType through the permeable-covering operation
		/// helper and PanelPosition through the window panel position helper. FrameDepth,
		/// FrameThickness and ShapeAspectStyle are then copied in the constructor's positional
		/// order.
		/// </summary>
		private static void DefaultConvertPermeableCoveringProperties(In4.IfcDatabase db4, In2.IfcPermeableCoveringProperties entity2x3)
		{
			var target = new In4.IfcPermeableCoveringProperties(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, ConvertPermeableCoveringOperationEnum(entity2x3.OperationType), ConvertWindowPanelPositionEnum(entity2x3.PanelPosition), entity2x3.FrameDepth, entity2x3.FrameThickness, entity2x3.ShapeAspectStyle);
		}

		/// <summary>
		/// PermitID fills the identifier slot. The three trailing arguments have no 2x3 source, so
		/// they are written as null entries: one of the Ifc4 permit type enumeration holding its
		/// NULL member, and two id entries holding IfcId.Null.
		/// </summary>
		private static void DefaultConvertPermit(In4.IfcDatabase db4, In2.IfcPermit entity2x3)
		{
			var target = new In4.IfcPermit(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.PermitID, new Entry<In4.IfcPermitTypeEnum>(DataEntry.Null, In4.IfcPermitTypeEnum.NULL), new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null));
		}

		/// <summary>
		/// Id, the name parts and the Roles and Addresses lists are forwarded as they stand, and no
		/// attribute goes through a helper.
		/// </summary>
		private static void DefaultConvertPerson(In4.IfcDatabase db4, In2.IfcPerson entity2x3)
		{
			var target = new In4.IfcPerson(db4, entity2x3.IfcId, entity2x3.Id, entity2x3.FamilyName, entity2x3.GivenName, entity2x3.MiddleNames, entity2x3.PrefixTitles, entity2x3.SuffixTitles, entity2x3.Roles, entity2x3.Addresses);
		}

		private static void DefaultConvertPersonAndOrganization(In4.IfcDatabase db4, In2.IfcPersonAndOrganization entity2x3)
		{
			var target = new In4.IfcPersonAndOrganization(db4, entity2x3.IfcId, entity2x3.ThePerson, entity2x3.TheOrganization, entity2x3.Roles);
		}

		/// <summary>
		/// Discrimination, Quality and Usage follow HasQuantities in that order, matching the
		/// constructor's positions.
		/// </summary>
		private static void DefaultConvertPhysicalComplexQuantity(In4.IfcDatabase db4, In2.IfcPhysicalComplexQuantity entity2x3)
		{
			var target = new In4.IfcPhysicalComplexQuantity(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, entity2x3.HasQuantities, entity2x3.Discrimination, entity2x3.Quality, entity2x3.Usage);
		}

		/// <summary>
		/// Each enumeration is converted separately: PredefinedType goes through the pile type
		/// helper, and ConstructionType goes through the pile construction helper into the final
		/// argument.
		/// </summary>
		private static void DefaultConvertPile(In4.IfcDatabase db4, In2.IfcPile entity2x3)
		{
			var target = new In4.IfcPile(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, ConvertPileTypeEnum(entity2x3.PredefinedType), ConvertPileConstructionEnum(entity2x3.ConstructionType));
		}

		/// <summary>
		/// The nine shared type attributes, GlobalId through ElementType, are copied, and only
		/// PredefinedType goes through a helper. PipeSegmentType, PlateType, PumpType, RailingType
		/// and RampFlightType below follow the same shape, each with its own helper.
		/// </summary>
		private static void DefaultConvertPipeFittingType(In4.IfcDatabase db4, In2.IfcPipeFittingType entity2x3)
		{
			var target = new In4.IfcPipeFittingType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertPipeFittingTypeEnum(entity2x3.PredefinedType));
		}

		private static void DefaultConvertPipeSegmentType(In4.IfcDatabase db4, In2.IfcPipeSegmentType entity2x3)
		{
			var target = new In4.IfcPipeSegmentType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertPipeSegmentTypeEnum(entity2x3.PredefinedType));
		}

		private static void DefaultConvertPlanarBox(In4.IfcDatabase db4, In2.IfcPlanarBox entity2x3)
		{
			// SizeInX and SizeInY come before Placement. PlanarExtent below takes the same two
			// sizes without a placement.
			var target = new In4.IfcPlanarBox(db4, entity2x3.IfcId, entity2x3.SizeInX, entity2x3.SizeInY, entity2x3.Placement);
		}

		private static void DefaultConvertPlanarExtent(In4.IfcDatabase db4, In2.IfcPlanarExtent entity2x3)
		{
			var target = new In4.IfcPlanarExtent(db4, entity2x3.IfcId, entity2x3.SizeInX, entity2x3.SizeInY);
		}

		private static void DefaultConvertPlane(In4.IfcDatabase db4, In2.IfcPlane entity2x3)
		{
			// Only Position is carried over beside the id.
			var target = new In4.IfcPlane(db4, entity2x3.IfcId, entity2x3.Position);
		}

		private static void DefaultConvertPlate(In4.IfcDatabase db4, In2.IfcPlate entity2x3)
		{
			// The 2x3 plate supplies no predefined type here, so the last argument is a null entry
			// holding the Ifc4 plate type NULL member. PlateType below, by contrast, converts its
			// PredefinedType.
			var target = new In4.IfcPlate(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, new Entry<In4.IfcPlateTypeEnum>(DataEntry.Null, In4.IfcPlateTypeEnum.NULL));
		}

		private static void DefaultConvertPlateType(In4.IfcDatabase db4, In2.IfcPlateType entity2x3)
		{
			var target = new In4.IfcPlateType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertPlateTypeEnum(entity2x3.PredefinedType));
		}

		private static void DefaultConvertPointOnCurve(In4.IfcDatabase db4, In2.IfcPointOnCurve entity2x3)
		{
			var target = new In4.IfcPointOnCurve(db4, entity2x3.IfcId, entity2x3.BasisCurve, entity2x3.PointParameter);
		}

		private static void DefaultConvertPointOnSurface(In4.IfcDatabase db4, In2.IfcPointOnSurface entity2x3)
		{
			// The two surface parameters stay in U-then-V order.
			var target = new In4.IfcPointOnSurface(db4, entity2x3.IfcId, entity2x3.BasisSurface, entity2x3.PointParameterU, entity2x3.PointParameterV);
		}

		private static void DefaultConvertPolygonalBoundedHalfSpace(In4.IfcDatabase db4, In2.IfcPolygonalBoundedHalfSpace entity2x3)
		{
			// AgreementFlag sits between BaseSurface and Position, and PolygonalBoundary comes
			// last.
			var target = new In4.IfcPolygonalBoundedHalfSpace(db4, entity2x3.IfcId, entity2x3.BaseSurface, entity2x3.AgreementFlag, entity2x3.Position, entity2x3.PolygonalBoundary);
		}

		private static void DefaultConvertPolyline(In4.IfcDatabase db4, In2.IfcPolyline entity2x3)
		{
			var target = new In4.IfcPolyline(db4, entity2x3.IfcId, entity2x3.Points);
		}

		private static void DefaultConvertPolyLoop(In4.IfcDatabase db4, In2.IfcPolyLoop entity2x3)
		{
			var target = new In4.IfcPolyLoop(db4, entity2x3.IfcId, entity2x3.Polygon);
		}

		private static void DefaultConvertPostalAddress(In4.IfcDatabase db4, In2.IfcPostalAddress entity2x3)
		{
			// Purpose is remapped through the address type helper and placed ahead of Description.
			// The remaining fields, from UserDefinedPurpose to Country, are copied in order.
			var target = new In4.IfcPostalAddress(db4, entity2x3.IfcId, ConvertAddressTypeEnum(entity2x3.Purpose), entity2x3.Description, entity2x3.UserDefinedPurpose, entity2x3.InternalLocation, entity2x3.AddressLines, entity2x3.PostalBox, entity2x3.Town, entity2x3.Region, entity2x3.PostalCode, entity2x3.Country);
		}

		private static void DefaultConvertProductDefinitionShape(In4.IfcDatabase db4, In2.IfcProductDefinitionShape entity2x3)
		{
			var target = new In4.IfcProductDefinitionShape(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, entity2x3.Representations);
		}

		private static void DefaultConvertProject(In4.IfcDatabase db4, In2.IfcProject entity2x3)
		{
			// LongName, Phase, RepresentationContexts and UnitsInContext are forwarded after the
			// object header fields.
			var target = new In4.IfcProject(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.LongName, entity2x3.Phase, entity2x3.RepresentationContexts, entity2x3.UnitsInContext);
		}

		private static void DefaultConvertProjectionElement(In4.IfcDatabase db4, In2.IfcProjectionElement entity2x3)
		{
			// The source has no projection element type, so the final argument is a null entry
			// holding that enumeration's NULL member.
			var target = new In4.IfcProjectionElement(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, new Entry<In4.IfcProjectionElementTypeEnum>(DataEntry.Null, In4.IfcProjectionElementTypeEnum.NULL));
		}

		private static void DefaultConvertProjectOrder(In4.IfcDatabase db4, In2.IfcProjectOrder entity2x3)
		{
			// ID and Status surround the converted PredefinedType. A trailing id entry set to
			// IfcId.Null fills an Ifc4 reference that has no 2x3 value.
			var target = new In4.IfcProjectOrder(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ID, ConvertProjectOrderTypeEnum(entity2x3.PredefinedType), entity2x3.Status, new Entry<IfcId>(DataEntry.Null, IfcId.Null));
		}

		private static void DefaultConvertPropertyBoundedValue(In4.IfcDatabase db4, In2.IfcPropertyBoundedValue entity2x3)
		{
			// UpperBoundValue is passed before LowerBoundValue. The constructor receives them by
			// position, so exchanging these two arguments would exchange the bounds without any
			// error. A trailing null id entry closes the list.
			var target = new In4.IfcPropertyBoundedValue(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, entity2x3.UpperBoundValue, entity2x3.LowerBoundValue, entity2x3.Unit, new Entry<IfcId>(DataEntry.Null, IfcId.Null));
		}

		private static void DefaultConvertPropertyEnumeratedValue(In4.IfcDatabase db4, In2.IfcPropertyEnumeratedValue entity2x3)
		{
			var target = new In4.IfcPropertyEnumeratedValue(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, entity2x3.EnumerationValues, entity2x3.EnumerationReference);
		}

		private static void DefaultConvertPropertyEnumeration(In4.IfcDatabase db4, In2.IfcPropertyEnumeration entity2x3)
		{
			// This constructor takes Name, EnumerationValues and Unit, with no Description slot.
			var target = new In4.IfcPropertyEnumeration(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.EnumerationValues, entity2x3.Unit);
		}

		private static void DefaultConvertPropertyListValue(In4.IfcDatabase db4, In2.IfcPropertyListValue entity2x3)
		{
			var target = new In4.IfcPropertyListValue(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, entity2x3.ListValues, entity2x3.Unit);
		}

		private static void DefaultConvertPropertySet(In4.IfcDatabase db4, In2.IfcPropertySet entity2x3)
		{
			// The HasProperties list is forwarded together with the property set's header fields.
			var target = new In4.IfcPropertySet(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.HasProperties);
		}

		private static void DefaultConvertPropertySingleValue(In4.IfcDatabase db4, In2.IfcPropertySingleValue entity2x3)
		{
			var target = new In4.IfcPropertySingleValue(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, entity2x3.NominalValue, entity2x3.Unit);
		}

		private static void DefaultConvertPropertyTableValue(In4.IfcDatabase db4, In2.IfcPropertyTableValue entity2x3)
		{
			// DefiningValues come before DefinedValues, and DefiningUnit before DefinedUnit. The
			// last argument is a curve interpolation enumeration with no 2x3 source, so it is a
			// null entry holding its NULL member.
			var target = new In4.IfcPropertyTableValue(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, entity2x3.DefiningValues, entity2x3.DefinedValues, entity2x3.Expression, entity2x3.DefiningUnit, entity2x3.DefinedUnit, new Entry<In4.IfcCurveInterpolationEnum>(DataEntry.Null, In4.IfcCurveInterpolationEnum.NULL));
		}

		private static void DefaultConvertProxy(In4.IfcDatabase db4, In2.IfcProxy entity2x3)
		{
			// ProxyType is remapped through the object type helper. Unlike the element conversions
			// here, it sits before Tag rather than after it.
			var target = new In4.IfcProxy(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, ConvertObjectTypeEnum(entity2x3.ProxyType), entity2x3.Tag);
		}

		private static void DefaultConvertPumpType(In4.IfcDatabase db4, In2.IfcPumpType entity2x3)
		{
			var target = new In4.IfcPumpType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertPumpTypeEnum(entity2x3.PredefinedType));
		}

		private static void DefaultConvertQuantityArea(In4.IfcDatabase db4, In2.IfcQuantityArea entity2x3)
		{
			// Unit is passed ahead of the measured value, followed by a trailing id entry set to
			// IfcId.Null. Count, length, time, volume and weight below repeat this pattern with
			// their own value field. For example, an area with AreaValue 12.5 keeps 12.5 and its
			// Unit, and its trailing reference becomes null.
			var target = new In4.IfcQuantityArea(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, entity2x3.Unit, entity2x3.AreaValue, new Entry<IfcId>(DataEntry.Null, IfcId.Null));
		}

		private static void DefaultConvertQuantityCount(In4.IfcDatabase db4, In2.IfcQuantityCount entity2x3)
		{
			var target = new In4.IfcQuantityCount(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, entity2x3.Unit, entity2x3.CountValue, new Entry<IfcId>(DataEntry.Null, IfcId.Null));
		}

		private static void DefaultConvertQuantityLength(In4.IfcDatabase db4, In2.IfcQuantityLength entity2x3)
		{
			var target = new In4.IfcQuantityLength(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, entity2x3.Unit, entity2x3.LengthValue, new Entry<IfcId>(DataEntry.Null, IfcId.Null));
		}

		private static void DefaultConvertQuantityTime(In4.IfcDatabase db4, In2.IfcQuantityTime entity2x3)
		{
			var target = new In4.IfcQuantityTime(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, entity2x3.Unit, entity2x3.TimeValue, new Entry<IfcId>(DataEntry.Null, IfcId.Null));
		}

		private static void DefaultConvertQuantityVolume(In4.IfcDatabase db4, In2.IfcQuantityVolume entity2x3)
		{
			var target = new In4.IfcQuantityVolume(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, entity2x3.Unit, entity2x3.VolumeValue, new Entry<IfcId>(DataEntry.Null, IfcId.Null));
		}

		private static void DefaultConvertQuantityWeight(In4.IfcDatabase db4, In2.IfcQuantityWeight entity2x3)
		{
			var target = new In4.IfcQuantityWeight(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, entity2x3.Unit, entity2x3.WeightValue, new Entry<IfcId>(DataEntry.Null, IfcId.Null));
		}

		private static void DefaultConvertRailing(In4.IfcDatabase db4, In2.IfcRailing entity2x3)
		{
			// Railing and RailingType below share the same railing type helper for PredefinedType.
			var target = new In4.IfcRailing(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, ConvertRailingTypeEnum(entity2x3.PredefinedType));
		}

		private static void DefaultConvertRailingType(In4.IfcDatabase db4, In2.IfcRailingType entity2x3)
		{
			var target = new In4.IfcRailingType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertRailingTypeEnum(entity2x3.PredefinedType));
		}

		private static void DefaultConvertRamp(In4.IfcDatabase db4, In2.IfcRamp entity2x3)
		{
			// The ramp's ShapeType, not a PredefinedType, is what the ramp type helper converts
			// for the final argument.
			var target = new In4.IfcRamp(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, ConvertRampTypeEnum(entity2x3.ShapeType));
		}

		private static void DefaultConvertRampFlight(In4.IfcDatabase db4, In2.IfcRampFlight entity2x3)
		{
			// The source has no flight type, so the last argument is a null entry holding the Ifc4
			// ramp flight type NULL member.
			var target = new In4.IfcRampFlight(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, new Entry<In4.IfcRampFlightTypeEnum>(DataEntry.Null, In4.IfcRampFlightTypeEnum.NULL));
		}

		private static void DefaultConvertRampFlightType(In4.IfcDatabase db4, In2.IfcRampFlightType entity2x3)
		{
			var target = new In4.IfcRampFlightType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertRampFlightTypeEnum(entity2x3.PredefinedType));
		}

		private static void DefaultConvertRectangleHollowProfileDef(In4.IfcDatabase db4, In2.IfcRectangleHollowProfileDef entity2x3)
		{
			// ProfileType is converted first. After Position come XDim, YDim, WallThickness, and
			// then the inner and outer fillet radii in that order. RectangleProfileDef below stops
			// after YDim.
			var target = new In4.IfcRectangleHollowProfileDef(db4, entity2x3.IfcId, ConvertProfileTypeEnum(entity2x3.ProfileType), entity2x3.ProfileName, entity2x3.Position, entity2x3.XDim, entity2x3.YDim, entity2x3.WallThickness, entity2x3.InnerFilletRadius, entity2x3.OuterFilletRadius);
		}

		private static void DefaultConvertRectangleProfileDef(In4.IfcDatabase db4, In2.IfcRectangleProfileDef entity2x3)
		{
			var target = new In4.IfcRectangleProfileDef(db4, entity2x3.IfcId, ConvertProfileTypeEnum(entity2x3.ProfileType), entity2x3.ProfileName, entity2x3.Position, entity2x3.XDim, entity2x3.YDim);
		}

		private static void DefaultConvertRectangularPyramid(In4.IfcDatabase db4, In2.IfcRectangularPyramid entity2x3)
		{
			// Position comes first, then XLength, YLength and Height.
			var target = new In4.IfcRectangularPyramid(db4, entity2x3.IfcId, entity2x3.Position, entity2x3.XLength, entity2x3.YLength, entity2x3.Height);
		}

		private static void DefaultConvertRectangularTrimmedSurface(In4.IfcDatabase db4, In2.IfcRectangularTrimmedSurface entity2x3)
		{
			// Trim parameters are passed as U1, V1, U2, V2, followed by the two sense flags,
			// Usense before Vsense.
			var target = new In4.IfcRectangularTrimmedSurface(db4, entity2x3.IfcId, entity2x3.BasisSurface, entity2x3.U1, entity2x3.V1, entity2x3.U2, entity2x3.V2, entity2x3.Usense, entity2x3.Vsense);
		}

		private static void DefaultConvertReinforcementBarProperties(In4.IfcDatabase db4, In2.IfcReinforcementBarProperties entity2x3)
		{
			// BarSurface goes through the same surface helper that ReinforcingBar below uses.
			var target = new In4.IfcReinforcementBarProperties(db4, entity2x3.IfcId, entity2x3.TotalCrossSectionArea, entity2x3.SteelGrade, ConvertReinforcingBarSurfaceEnum(entity2x3.BarSurface), entity2x3.EffectiveDepth, entity2x3.NominalBarDiameter, entity2x3.BarCount);
		}

		private static void DefaultConvertReinforcementDefinitionProperties(In4.IfcDatabase db4, In2.IfcReinforcementDefinitionProperties entity2x3)
		{
			// DefinitionType and ReinforcementSectionDefinitions are forwarded after the header
			// fields.
			var target = new In4.IfcReinforcementDefinitionProperties(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.DefinitionType, entity2x3.ReinforcementSectionDefinitions);
		}

		private static void DefaultConvertReinforcingBar(In4.IfcDatabase db4, In2.IfcReinforcingBar entity2x3)
		{
			// SteelGrade, NominalDiameter, CrossSectionArea and BarLength are copied. Then BarRole
			// is mapped through the reinforcing bar type helper and BarSurface through the surface
			// helper, in that order.
			var target = new In4.IfcReinforcingBar(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, entity2x3.SteelGrade, entity2x3.NominalDiameter, entity2x3.CrossSectionArea, entity2x3.BarLength, ConvertReinforcingBarTypeEnum(entity2x3.BarRole), ConvertReinforcingBarSurfaceEnum(entity2x3.BarSurface));
		}

		private static void DefaultConvertReinforcingMesh(In4.IfcDatabase db4, In2.IfcReinforcingMesh entity2x3)
		{
			// The eight mesh measurements are copied as MeshLength and MeshWidth, followed by
			// three pairs, each with its longitudinal value before its transverse value. The last
			// argument is a null entry holding the Ifc4 mesh type NULL member.
			var target = new In4.IfcReinforcingMesh(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, entity2x3.SteelGrade, entity2x3.MeshLength, entity2x3.MeshWidth, entity2x3.LongitudinalBarNominalDiameter, entity2x3.TransverseBarNominalDiameter, entity2x3.LongitudinalBarCrossSectionArea, entity2x3.TransverseBarCrossSectionArea, entity2x3.LongitudinalBarSpacing, entity2x3.TransverseBarSpacing, new Entry<In4.IfcReinforcingMeshTypeEnum>(DataEntry.Null, In4.IfcReinforcingMeshTypeEnum.NULL));
		}

		private static void DefaultConvertRelAggregates(In4.IfcDatabase db4, In2.IfcRelAggregates entity2x3)
		{
			// RelatingObject is passed before RelatedObjects.
			var target = new In4.IfcRelAggregates(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatingObject, entity2x3.RelatedObjects);
		}

		private static void DefaultConvertRelAssignsToActor(In4.IfcDatabase db4, In2.IfcRelAssignsToActor entity2x3)
		{
			// Each RelAssignsTo conversion passes RelatedObjects, then RelatedObjectsType remapped
			// through the object type helper, then its relating target. The actor version also
			// appends ActingRole, and the process version appends QuantityInProcess.
			var target = new In4.IfcRelAssignsToActor(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatedObjects, ConvertObjectTypeEnum(entity2x3.RelatedObjectsType), entity2x3.RelatingActor, entity2x3.ActingRole);
		}

		private static void DefaultConvertRelAssignsToControl(In4.IfcDatabase db4, In2.IfcRelAssignsToControl entity2x3)
		{
			var target = new In4.IfcRelAssignsToControl(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatedObjects, ConvertObjectTypeEnum(entity2x3.RelatedObjectsType), entity2x3.RelatingControl);
		}

		private static void DefaultConvertRelAssignsToGroup(In4.IfcDatabase db4, In2.IfcRelAssignsToGroup entity2x3)
		{
			var target = new In4.IfcRelAssignsToGroup(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatedObjects, ConvertObjectTypeEnum(entity2x3.RelatedObjectsType), entity2x3.RelatingGroup);
		}

		private static void DefaultConvertRelAssignsToProcess(In4.IfcDatabase db4, In2.IfcRelAssignsToProcess entity2x3)
		{
			var target = new In4.IfcRelAssignsToProcess(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatedObjects, ConvertObjectTypeEnum(entity2x3.RelatedObjectsType), entity2x3.RelatingProcess, entity2x3.QuantityInProcess);
		}

		private static void DefaultConvertRelAssignsToProduct(In4.IfcDatabase db4, In2.IfcRelAssignsToProduct entity2x3)
		{
			var target = new In4.IfcRelAssignsToProduct(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatedObjects, ConvertObjectTypeEnum(entity2x3.RelatedObjectsType), entity2x3.RelatingProduct);
		}

		private static void DefaultConvertRelAssignsToResource(In4.IfcDatabase db4, In2.IfcRelAssignsToResource entity2x3)
		{
			var target = new In4.IfcRelAssignsToResource(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatedObjects, ConvertObjectTypeEnum(entity2x3.RelatedObjectsType), entity2x3.RelatingResource);
		}

		private static void DefaultConvertRelAssociatesApproval(In4.IfcDatabase db4, In2.IfcRelAssociatesApproval entity2x3)
		{
			// Each associates relation passes RelatedObjects and then its relating entity. The
			// constraint version below inserts Intent between them.
			var target = new In4.IfcRelAssociatesApproval(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatedObjects, entity2x3.RelatingApproval);
		}

		private static void DefaultConvertRelAssociatesConstraint(In4.IfcDatabase db4, In2.IfcRelAssociatesConstraint entity2x3)
		{
			var target = new In4.IfcRelAssociatesConstraint(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatedObjects, entity2x3.Intent, entity2x3.RelatingConstraint);
		}

		private static void DefaultConvertRelAssociatesDocument(In4.IfcDatabase db4, In2.IfcRelAssociatesDocument entity2x3)
		{
			var target = new In4.IfcRelAssociatesDocument(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatedObjects, entity2x3.RelatingDocument);
		}

		private static void DefaultConvertRelAssociatesLibrary(In4.IfcDatabase db4, In2.IfcRelAssociatesLibrary entity2x3)
		{
			var target = new In4.IfcRelAssociatesLibrary(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatedObjects, entity2x3.RelatingLibrary);
		}

		private static void DefaultConvertRelAssociatesMaterial(In4.IfcDatabase db4, In2.IfcRelAssociatesMaterial entity2x3)
		{
			var target = new In4.IfcRelAssociatesMaterial(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatedObjects, entity2x3.RelatingMaterial);
		}

		private static void DefaultConvertRelConnectsElements(In4.IfcDatabase db4, In2.IfcRelConnectsElements entity2x3)
		{
			// ConnectionGeometry comes first, followed by RelatingElement and then RelatedElement.
			var target = new In4.IfcRelConnectsElements(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ConnectionGeometry, entity2x3.RelatingElement, entity2x3.RelatedElement);
		}

		private static void DefaultConvertRelConnectsPathElements(In4.IfcDatabase db4, In2.IfcRelConnectsPathElements entity2x3)
		{
			// The priority lists go relating-then-related, but the connection types go
			// related-then-relating. Each value lands in the constructor slot at its position, so
			// reordering them changes which end each value describes.
			var target = new In4.IfcRelConnectsPathElements(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ConnectionGeometry, entity2x3.RelatingElement, entity2x3.RelatedElement, entity2x3.RelatingPriorities, entity2x3.RelatedPriorities, ConvertConnectionTypeEnum(entity2x3.RelatedConnectionType), ConvertConnectionTypeEnum(entity2x3.RelatingConnectionType));
		}

		private static void DefaultConvertRelConnectsPorts(In4.IfcDatabase db4, In2.IfcRelConnectsPorts entity2x3)
		{
			// RelatingPort and RelatedPort come first, and RealizingElement is last.
			var target = new In4.IfcRelConnectsPorts(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatingPort, entity2x3.RelatedPort, entity2x3.RealizingElement);
		}

	}
}
