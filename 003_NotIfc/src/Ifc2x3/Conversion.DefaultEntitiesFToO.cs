/*
 * Builds the Ifc4 counterpart of 2x3 entities, one private static method per entity type, for
 * types named alphabetically from FacetedBrepWithVoids to OutletType. Every method takes the
 * target database and a 2x3 entity, then calls the matching Ifc4 constructor with db4 and the same
 * IfcId. Because ids are reused and reference attributes are copied unchanged, a copied reference
 * names whatever entity is converted under that id. Attributes shared by both schemas pass
 * straight through, and enum attributes go through Convert...Enum helpers. Attributes that only
 * the Ifc4 constructor asks for get Entry values flagged DataEntry.Null. The constructed object is
 * discarded, so whatever the constructor records in db4 is the only result.
 */
using NotIfc.Ifc4;

namespace NotIfc.Ifc2x3
{
    public static partial class Conversion
    {
        /// <summary>
        /// Outer and Voids are copied as ids, not converted here, so they resolve only once the
        /// shell entities with those ids exist in db4.
        /// </summary>
        private static void DefaultConvertFacetedBrepWithVoids(Ifc4.IfcDatabase db4, IfcFacetedBrepWithVoids entity2x3) { _ =  new Ifc4.IfcFacetedBrepWithVoids(db4, entity2x3.IfcId, entity2x3.Outer, entity2x3.Voids); }
        /// <summary>
        /// The six failure values go in X, Y, Z order, tension first and then compression. The
        /// constructor is positional, so only the argument order decides which Ifc4 attribute
        /// receives each value.
        /// </summary>
        private static void DefaultConvertFailureConnectionCondition(Ifc4.IfcDatabase db4, IfcFailureConnectionCondition entity2x3) { _ =  new Ifc4.IfcFailureConnectionCondition(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.TensionFailureX, entity2x3.TensionFailureY, entity2x3.TensionFailureZ, entity2x3.CompressionFailureX, entity2x3.CompressionFailureY, entity2x3.CompressionFailureZ); }
        /// <summary>
        /// Type objects like this pass nine shared attributes, GlobalId through ElementType, after
        /// the id. They then map PredefinedType through ConvertFanTypeEnum, because the constructor
        /// takes the Ifc4 enum rather than the 2x3 one.
        /// </summary>
        private static void DefaultConvertFanType(Ifc4.IfcDatabase db4, IfcFanType entity2x3) { _ =  new Ifc4.IfcFanType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertFanTypeEnum(entity2x3.PredefinedType)); }
        /// <summary>
        /// The occurrence's predefined type is not read from the 2x3 entity. It is given as
        /// DataEntry.Null paired with the NULL member, so the attribute stays unset.
        /// </summary>
        private static void DefaultConvertFastener(Ifc4.IfcDatabase db4, IfcFastener entity2x3) { _ =  new Ifc4.IfcFastener(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, new Entry<Ifc4.IfcFastenerTypeEnum>(DataEntry.Null, Ifc4.IfcFastenerTypeEnum.NULL)); }
        /// <summary>
        /// The type is handled differently from the occurrence above. Its predefined type is
        /// flagged DataEntry.Value with NOTDEFINED, so the attribute holds an explicit value
        /// instead of being empty.
        /// </summary>
        private static void DefaultConvertFastenerType(Ifc4.IfcDatabase db4, IfcFastenerType entity2x3) { _ =  new Ifc4.IfcFastenerType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, new Entry<Ifc4.IfcFastenerTypeEnum>(DataEntry.Value, Ifc4.IfcFastenerTypeEnum.NOTDEFINED)); }
        /// <summary>
        /// The trailing bool has no 2x3 source and starts as DataEntry.Null. The false beside it
        /// only accompanies the Null flag and does not represent a chosen false.
        /// </summary>
        private static void DefaultConvertFillAreaStyle(Ifc4.IfcDatabase db4, IfcFillAreaStyle entity2x3) { _ =  new Ifc4.IfcFillAreaStyle(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.FillStyles, new Entry<bool>(DataEntry.Null, false)); }
        /// <summary>
        /// Same pattern as the fan type: nine shared attributes, then ConvertFilterTypeEnum applied
        /// to PredefinedType.
        /// </summary>
        private static void DefaultConvertFilterType(Ifc4.IfcDatabase db4, IfcFilterType entity2x3) { _ =  new Ifc4.IfcFilterType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertFilterTypeEnum(entity2x3.PredefinedType)); }
        /// <summary>
        /// The predefined type passes through ConvertFireSuppressionTerminalTypeEnum; everything
        /// else is copied as read.
        /// </summary>
        private static void DefaultConvertFireSuppressionTerminalType(Ifc4.IfcDatabase db4, IfcFireSuppressionTerminalType entity2x3) { _ =  new Ifc4.IfcFireSuppressionTerminalType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertFireSuppressionTerminalTypeEnum(entity2x3.PredefinedType)); }
        /// <summary>
        /// Flow occurrences like this pass eight shared attributes, GlobalId through Tag, and
        /// nothing more. They have no predefined type to set, Null or otherwise.
        /// </summary>
        private static void DefaultConvertFlowController(Ifc4.IfcDatabase db4, IfcFlowController entity2x3) { _ =  new Ifc4.IfcFlowController(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag); }
        /// <summary>
        /// Copies the same eight occurrence attributes as the flow controller, in the same order.
        /// </summary>
        private static void DefaultConvertFlowFitting(Ifc4.IfcDatabase db4, IfcFlowFitting entity2x3) { _ =  new Ifc4.IfcFlowFitting(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag); }
        /// <summary>
        /// The instrument's predefined type is remapped by ConvertFlowInstrumentTypeEnum; the other
        /// nine attributes pass unchanged.
        /// </summary>
        private static void DefaultConvertFlowInstrumentType(Ifc4.IfcDatabase db4, IfcFlowInstrumentType entity2x3) { _ =  new Ifc4.IfcFlowInstrumentType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertFlowInstrumentTypeEnum(entity2x3.PredefinedType)); }
        /// <summary>
        /// No extra attributes beyond the eight shared occurrence ones.
        /// </summary>
        private static void DefaultConvertFlowMovingDevice(Ifc4.IfcDatabase db4, IfcFlowMovingDevice entity2x3) { _ =  new Ifc4.IfcFlowMovingDevice(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag); }
        private static void DefaultConvertFlowSegment(Ifc4.IfcDatabase db4, IfcFlowSegment entity2x3) { _ =  new Ifc4.IfcFlowSegment(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag); }
        /// <summary>
        /// Like the other flow occurrences, the storage device gets no enum argument.
        /// </summary>
        private static void DefaultConvertFlowStorageDevice(Ifc4.IfcDatabase db4, IfcFlowStorageDevice entity2x3) { _ =  new Ifc4.IfcFlowStorageDevice(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag); }
        private static void DefaultConvertFlowTerminal(Ifc4.IfcDatabase db4, IfcFlowTerminal entity2x3) { _ =  new Ifc4.IfcFlowTerminal(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag); }
        /// <summary>
        /// Same eight attributes again. Any new Ifc4 parameter on this constructor would need its
        /// own Entry added here.
        /// </summary>
        private static void DefaultConvertFlowTreatmentDevice(Ifc4.IfcDatabase db4, IfcFlowTreatmentDevice entity2x3) { _ =  new Ifc4.IfcFlowTreatmentDevice(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag); }
        /// <summary>
        /// Footing differs from Member and Fastener: this occurrence does read PredefinedType from
        /// the 2x3 entity and converts it, so the 2x3 value carries over.
        /// </summary>
        private static void DefaultConvertFooting(Ifc4.IfcDatabase db4, IfcFooting entity2x3) { _ =  new Ifc4.IfcFooting(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, ConvertFootingTypeEnum(entity2x3.PredefinedType)); }
        /// <summary>
        /// Furnishing occurrences take only the eight shared attributes.
        /// </summary>
        private static void DefaultConvertFurnishingElement(Ifc4.IfcDatabase db4, IfcFurnishingElement entity2x3) { _ =  new Ifc4.IfcFurnishingElement(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag); }
        /// <summary>
        /// The element type stops at ElementType, with no enum argument after it.
        /// </summary>
        private static void DefaultConvertFurnishingElementType(Ifc4.IfcDatabase db4, IfcFurnishingElementType entity2x3) { _ =  new Ifc4.IfcFurnishingElementType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType); }
        /// <summary>
        /// AssemblyPlace is converted through ConvertAssemblyPlaceEnum. The trailing predefined
        /// type starts Null with the NULL member, so the result keeps its assembly place but has no
        /// predefined type.
        /// </summary>
        private static void DefaultConvertFurnitureType(Ifc4.IfcDatabase db4, IfcFurnitureType entity2x3) { _ =  new Ifc4.IfcFurnitureType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertAssemblyPlaceEnum(entity2x3.AssemblyPlace), new Entry<Ifc4.IfcFurnitureTypeEnum>(DataEntry.Null, Ifc4.IfcFurnitureTypeEnum.NULL)); }
        /// <summary>
        /// Elements is copied as a whole; its members are not visited or converted here.
        /// </summary>
        private static void DefaultConvertGeometricCurveSet(Ifc4.IfcDatabase db4, IfcGeometricCurveSet entity2x3) { _ =  new Ifc4.IfcGeometricCurveSet(db4, entity2x3.IfcId, entity2x3.Elements); }
        /// <summary>
        /// CoordinateSpaceDimension, Precision, WorldCoordinateSystem and TrueNorth keep their 2x3
        /// values. The two reference attributes still point at the same ids.
        /// </summary>
        private static void DefaultConvertGeometricRepresentationContext(Ifc4.IfcDatabase db4, IfcGeometricRepresentationContext entity2x3) { _ =  new Ifc4.IfcGeometricRepresentationContext(db4, entity2x3.IfcId, entity2x3.ContextIdentifier, entity2x3.ContextType, entity2x3.CoordinateSpaceDimension, entity2x3.Precision, entity2x3.WorldCoordinateSystem, entity2x3.TrueNorth); }
        /// <summary>
        /// Repeats the six context attributes, then adds ParentContext, TargetScale, the converted
        /// TargetView and UserDefinedTargetView, in the constructor's parameter order.
        /// </summary>
        private static void DefaultConvertGeometricRepresentationSubContext(Ifc4.IfcDatabase db4, IfcGeometricRepresentationSubContext entity2x3) { _ =  new Ifc4.IfcGeometricRepresentationSubContext(db4, entity2x3.IfcId, entity2x3.ContextIdentifier, entity2x3.ContextType, entity2x3.CoordinateSpaceDimension, entity2x3.Precision, entity2x3.WorldCoordinateSystem, entity2x3.TrueNorth, entity2x3.ParentContext, entity2x3.TargetScale, ConvertGeometricProjectionEnum(entity2x3.TargetView), entity2x3.UserDefinedTargetView); }
        /// <summary>
        /// Same shape as the curve set: only the id and Elements are passed.
        /// </summary>
        private static void DefaultConvertGeometricSet(Ifc4.IfcDatabase db4, IfcGeometricSet entity2x3) { _ =  new Ifc4.IfcGeometricSet(db4, entity2x3.IfcId, entity2x3.Elements); }
        /// <summary>
        /// The three axis lists are copied and the grid type enum is set Null. Unlike the element
        /// occurrences, no Tag is passed between Representation and UAxes.
        /// </summary>
        private static void DefaultConvertGrid(Ifc4.IfcDatabase db4, IfcGrid entity2x3) { _ =  new Ifc4.IfcGrid(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.UAxes, entity2x3.VAxes, entity2x3.WAxes, new Entry<Ifc4.IfcGridTypeEnum>(DataEntry.Null, Ifc4.IfcGridTypeEnum.NULL)); }
        /// <summary>
        /// SameSense is passed as read; AxisCurve stays a reference to the same curve id.
        /// </summary>
        private static void DefaultConvertGridAxis(Ifc4.IfcDatabase db4, IfcGridAxis entity2x3) { _ =  new Ifc4.IfcGridAxis(db4, entity2x3.IfcId, entity2x3.AxisTag, entity2x3.AxisCurve, entity2x3.SameSense); }
        /// <summary>
        /// Both placement attributes are references copied by id.
        /// </summary>
        private static void DefaultConvertGridPlacement(Ifc4.IfcDatabase db4, IfcGridPlacement entity2x3) { _ =  new Ifc4.IfcGridPlacement(db4, entity2x3.IfcId, entity2x3.PlacementLocation, entity2x3.PlacementRefDirection); }
        /// <summary>
        /// Only the six object attributes are passed. No group members are read here, since this
        /// constructor takes none.
        /// </summary>
        private static void DefaultConvertGroup(Ifc4.IfcDatabase db4, IfcGroup entity2x3) { _ =  new Ifc4.IfcGroup(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType); }
        /// <summary>
        /// AgreementFlag is copied together with the reference to BaseSurface.
        /// </summary>
        private static void DefaultConvertHalfSpaceSolid(Ifc4.IfcDatabase db4, IfcHalfSpaceSolid entity2x3) { _ =  new Ifc4.IfcHalfSpaceSolid(db4, entity2x3.IfcId, entity2x3.BaseSurface, entity2x3.AgreementFlag); }
        /// <summary>
        /// PredefinedType goes through ConvertHeatExchangerTypeEnum; the rest is copied.
        /// </summary>
        private static void DefaultConvertHeatExchangerType(Ifc4.IfcDatabase db4, IfcHeatExchangerType entity2x3) { _ =  new Ifc4.IfcHeatExchangerType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertHeatExchangerTypeEnum(entity2x3.PredefinedType)); }
        /// <summary>
        /// Same pattern as the other type objects, with ConvertHumidifierTypeEnum.
        /// </summary>
        private static void DefaultConvertHumidifierType(Ifc4.IfcDatabase db4, IfcHumidifierType entity2x3) { _ =  new Ifc4.IfcHumidifierType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertHumidifierTypeEnum(entity2x3.PredefinedType)); }
        /// <summary>
        /// ProfileType is converted and placed first after the id, ahead of ProfileName. The two
        /// trailing doubles have no 2x3 source and start as DataEntry.Null; their 0 only
        /// accompanies the Null flag and is not a zero measurement.
        /// </summary>
        private static void DefaultConvertIShapeProfileDef(Ifc4.IfcDatabase db4, IfcIShapeProfileDef entity2x3) { _ =  new Ifc4.IfcIShapeProfileDef(db4, entity2x3.IfcId, ConvertProfileTypeEnum(entity2x3.ProfileType), entity2x3.ProfileName, entity2x3.Position, entity2x3.OverallWidth, entity2x3.OverallDepth, entity2x3.WebThickness, entity2x3.FlangeThickness, entity2x3.FilletRadius, new Entry<double>(DataEntry.Null, 0), new Entry<double>(DataEntry.Null, 0)); }
        /// <summary>
        /// The junction box type's enum is mapped; the nine shared attributes pass unchanged.
        /// </summary>
        private static void DefaultConvertJunctionBoxType(Ifc4.IfcDatabase db4, IfcJunctionBoxType entity2x3) { _ =  new Ifc4.IfcJunctionBoxType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertJunctionBoxTypeEnum(entity2x3.PredefinedType)); }
        /// <summary>
        /// Lamp types follow the same type-object pattern with ConvertLampTypeEnum.
        /// </summary>
        private static void DefaultConvertLampType(Ifc4.IfcDatabase db4, IfcLampType entity2x3) { _ =  new Ifc4.IfcLampType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertLampTypeEnum(entity2x3.PredefinedType)); }
        /// <summary>
        /// The three trailing references are new and start null. No older field is moved into them.
        /// </summary>
        // ReferencedLibrary is the library information whose LibraryReference lists this reference
        // in the older schema; description and language are new and null.
        private static void DefaultConvertLibraryReference(Ifc4.IfcDatabase db4, IfcLibraryReference entity2x3) { _ =  new Ifc4.IfcLibraryReference(db4, entity2x3.IfcId, entity2x3.Location, entity2x3.ItemReference, entity2x3.Name, new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null), FirstOwner(entity2x3.ReferenceIntoLibrary)); }
        /// <summary>
        /// All three distribution attributes pass through unchanged.
        /// </summary>
        private static void DefaultConvertLightDistributionData(Ifc4.IfcDatabase db4, IfcLightDistributionData entity2x3) { _ =  new Ifc4.IfcLightDistributionData(db4, entity2x3.IfcId, entity2x3.MainPlaneAngle, entity2x3.SecondaryPlaneAngle, entity2x3.LuminousIntensity); }
        /// <summary>
        /// PredefinedType goes through ConvertLightFixtureTypeEnum.
        /// </summary>
        private static void DefaultConvertLightFixtureType(Ifc4.IfcDatabase db4, IfcLightFixtureType entity2x3) { _ =  new Ifc4.IfcLightFixtureType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertLightFixtureTypeEnum(entity2x3.PredefinedType)); }
        /// <summary>
        /// The converted curve enum comes before DistributionData, which is copied as read.
        /// </summary>
        private static void DefaultConvertLightIntensityDistribution(Ifc4.IfcDatabase db4, IfcLightIntensityDistribution entity2x3) { _ =  new Ifc4.IfcLightIntensityDistribution(db4, entity2x3.IfcId, ConvertLightDistributionCurveEnum(entity2x3.LightDistributionCurve), entity2x3.DistributionData); }
        /// <summary>
        /// The ambient source takes only the four attributes shared by the light sources below.
        /// </summary>
        private static void DefaultConvertLightSourceAmbient(Ifc4.IfcDatabase db4, IfcLightSourceAmbient entity2x3) { _ =  new Ifc4.IfcLightSourceAmbient(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.LightColour, entity2x3.AmbientIntensity, entity2x3.Intensity); }
        /// <summary>
        /// Adds Orientation after the four shared light-source attributes.
        /// </summary>
        private static void DefaultConvertLightSourceDirectional(Ifc4.IfcDatabase db4, IfcLightSourceDirectional entity2x3) { _ =  new Ifc4.IfcLightSourceDirectional(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.LightColour, entity2x3.AmbientIntensity, entity2x3.Intensity, entity2x3.Orientation); }
        /// <summary>
        /// After the shared four come Position, Radius and the three attenuation factors, in
        /// constant, distance, quadric order.
        /// </summary>
        private static void DefaultConvertLightSourcePositional(Ifc4.IfcDatabase db4, IfcLightSourcePositional entity2x3) { _ =  new Ifc4.IfcLightSourcePositional(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.LightColour, entity2x3.AmbientIntensity, entity2x3.Intensity, entity2x3.Position, entity2x3.Radius, entity2x3.ConstantAttenuation, entity2x3.DistanceAttenuation, entity2x3.QuadricAttenuation); }
        /// <summary>
        /// Spot passes everything the positional source does, then Orientation,
        /// ConcentrationExponent, SpreadAngle and BeamWidthAngle.
        /// </summary>
        private static void DefaultConvertLightSourceSpot(Ifc4.IfcDatabase db4, IfcLightSourceSpot entity2x3) { _ =  new Ifc4.IfcLightSourceSpot(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.LightColour, entity2x3.AmbientIntensity, entity2x3.Intensity, entity2x3.Position, entity2x3.Radius, entity2x3.ConstantAttenuation, entity2x3.DistanceAttenuation, entity2x3.QuadricAttenuation, entity2x3.Orientation, entity2x3.ConcentrationExponent, entity2x3.SpreadAngle, entity2x3.BeamWidthAngle); }
        /// <summary>
        /// Pnt and Dir are references copied by id.
        /// </summary>
        private static void DefaultConvertLine(Ifc4.IfcDatabase db4, IfcLine entity2x3) { _ =  new Ifc4.IfcLine(db4, entity2x3.IfcId, entity2x3.Pnt, entity2x3.Dir); }
        /// <summary>
        /// PlacementRelTo is copied by id, so a chain of relative placements links the same ids
        /// after conversion.
        /// </summary>
        private static void DefaultConvertLocalPlacement(Ifc4.IfcDatabase db4, IfcLocalPlacement entity2x3) { _ =  new Ifc4.IfcLocalPlacement(db4, entity2x3.IfcId, entity2x3.PlacementRelTo, entity2x3.RelativePlacement); }
        /// <summary>
        /// Loop has no attributes of its own here. Only db4 and the id are passed, which still
        /// gives the entity its place in db4 under the 2x3 id.
        /// </summary>
        private static void DefaultConvertLoop(Ifc4.IfcDatabase db4, IfcLoop entity2x3) { _ =  new Ifc4.IfcLoop(db4, entity2x3.IfcId); }
        /// <summary>
        /// MappingSource and MappingTarget keep their ids.
        /// </summary>
        private static void DefaultConvertMappedItem(Ifc4.IfcDatabase db4, IfcMappedItem entity2x3) { _ =  new Ifc4.IfcMappedItem(db4, entity2x3.IfcId, entity2x3.MappingSource, entity2x3.MappingTarget); }
        /// <summary>
        /// Only Name is read from the 2x3 material. The two trailing references start as
        /// DataEntry.Null with IfcId.Null.
        /// </summary>
        private static void DefaultConvertMaterial(Ifc4.IfcDatabase db4, IfcMaterial entity2x3) { _ =  new Ifc4.IfcMaterial(db4, entity2x3.IfcId, entity2x3.Name, new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null)); }
        /// <summary>
        /// RepresentedMaterial is copied by id, after the three representation attributes.
        /// </summary>
        private static void DefaultConvertMaterialDefinitionRepresentation(Ifc4.IfcDatabase db4, IfcMaterialDefinitionRepresentation entity2x3) { _ =  new Ifc4.IfcMaterialDefinitionRepresentation(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, entity2x3.Representations, entity2x3.RepresentedMaterial); }
        /// <summary>
        /// Material, LayerThickness and IsVentilated are copied. Three references and an int with
        /// no 2x3 source start Null, the int carrying 0 with its Null flag.
        /// </summary>
        private static void DefaultConvertMaterialLayer(Ifc4.IfcDatabase db4, IfcMaterialLayer entity2x3) { _ =  new Ifc4.IfcMaterialLayer(db4, entity2x3.IfcId, entity2x3.Material, entity2x3.LayerThickness, entity2x3.IsVentilated, new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<int>(DataEntry.Null, 0)); }
        /// <summary>
        /// MaterialLayers comes before LayerSetName in this constructor. The trailing reference
        /// starts Null.
        /// </summary>
        private static void DefaultConvertMaterialLayerSet(Ifc4.IfcDatabase db4, IfcMaterialLayerSet entity2x3) { _ =  new Ifc4.IfcMaterialLayerSet(db4, entity2x3.IfcId, entity2x3.MaterialLayers, entity2x3.LayerSetName, new Entry<IfcId>(DataEntry.Null, IfcId.Null)); }
        /// <summary>
        /// Two enums are converted, layer-set direction first and then direction sense.
        /// OffsetFromReferenceLine is copied, and the trailing double starts as DataEntry.Null with
        /// 0.
        /// </summary>
        private static void DefaultConvertMaterialLayerSetUsage(Ifc4.IfcDatabase db4, IfcMaterialLayerSetUsage entity2x3) { _ =  new Ifc4.IfcMaterialLayerSetUsage(db4, entity2x3.IfcId, entity2x3.ForLayerSet, ConvertLayerSetDirectionEnum(entity2x3.LayerSetDirection), ConvertDirectionSenseEnum(entity2x3.DirectionSense), entity2x3.OffsetFromReferenceLine, new Entry<double>(DataEntry.Null, 0)); }
        /// <summary>
        /// Materials is copied as one list attribute.
        /// </summary>
        private static void DefaultConvertMaterialList(Ifc4.IfcDatabase db4, IfcMaterialList entity2x3) { _ =  new Ifc4.IfcMaterialList(db4, entity2x3.IfcId, entity2x3.Materials); }
        /// <summary>
        /// ValueComponent and UnitComponent pass through unchanged.
        /// </summary>
        private static void DefaultConvertMeasureWithUnit(Ifc4.IfcDatabase db4, IfcMeasureWithUnit entity2x3) { _ =  new Ifc4.IfcMeasureWithUnit(db4, entity2x3.IfcId, entity2x3.ValueComponent, entity2x3.UnitComponent); }
        /// <summary>
        /// NominalDiameter and NominalLength are copied. The predefined type starts Null with the
        /// NULL member, as with the plain fastener.
        /// </summary>
        private static void DefaultConvertMechanicalFastener(Ifc4.IfcDatabase db4, IfcMechanicalFastener entity2x3) { _ =  new Ifc4.IfcMechanicalFastener(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, entity2x3.NominalDiameter, entity2x3.NominalLength, new Entry<Ifc4.IfcMechanicalFastenerTypeEnum>(DataEntry.Null, Ifc4.IfcMechanicalFastenerTypeEnum.NULL)); }
        /// <summary>
        /// The type gets NOTDEFINED flagged as a value. The two trailing doubles start Null, so the
        /// type carries no nominal sizes.
        /// </summary>
        private static void DefaultConvertMechanicalFastenerType(Ifc4.IfcDatabase db4, IfcMechanicalFastenerType entity2x3) { _ =  new Ifc4.IfcMechanicalFastenerType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, new Entry<Ifc4.IfcMechanicalFastenerTypeEnum>(DataEntry.Value, Ifc4.IfcMechanicalFastenerTypeEnum.NOTDEFINED), new Entry<double>(DataEntry.Null, 0), new Entry<double>(DataEntry.Null, 0)); }
        /// <summary>
        /// The member occurrence's predefined type is Null with NULL, not read from the 2x3 entity.
        /// </summary>
        private static void DefaultConvertMember(Ifc4.IfcDatabase db4, IfcMember entity2x3) { _ =  new Ifc4.IfcMember(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, new Entry<Ifc4.IfcMemberTypeEnum>(DataEntry.Null, Ifc4.IfcMemberTypeEnum.NULL)); }
        /// <summary>
        /// Unlike the occurrence above, the member type converts its 2x3 PredefinedType.
        /// </summary>
        private static void DefaultConvertMemberType(Ifc4.IfcDatabase db4, IfcMemberType entity2x3) { _ =  new Ifc4.IfcMemberType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertMemberTypeEnum(entity2x3.PredefinedType)); }
        /// <summary>
        /// PredefinedType goes through ConvertMotorConnectionTypeEnum.
        /// </summary>
        private static void DefaultConvertMotorConnectionType(Ifc4.IfcDatabase db4, IfcMotorConnectionType entity2x3) { _ =  new Ifc4.IfcMotorConnectionType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertMotorConnectionTypeEnum(entity2x3.PredefinedType)); }
        /// <summary>
        /// No placement, representation or tag is passed. TheActor and the converted PredefinedType
        /// follow the five object attributes.
        /// </summary>
        private static void DefaultConvertOccupant(Ifc4.IfcDatabase db4, IfcOccupant entity2x3) { _ =  new Ifc4.IfcOccupant(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.TheActor, ConvertOccupantTypeEnum(entity2x3.PredefinedType)); }
        /// <summary>
        /// BasisCurve, Distance and SelfIntersect pass through in that order.
        /// </summary>
        private static void DefaultConvertOffsetCurve2D(Ifc4.IfcDatabase db4, IfcOffsetCurve2D entity2x3) { _ =  new Ifc4.IfcOffsetCurve2D(db4, entity2x3.IfcId, entity2x3.BasisCurve, entity2x3.Distance, entity2x3.SelfIntersect); }
        /// <summary>
        /// Same as the 2D offset curve, plus RefDirection at the end.
        /// </summary>
        private static void DefaultConvertOffsetCurve3D(Ifc4.IfcDatabase db4, IfcOffsetCurve3D entity2x3) { _ =  new Ifc4.IfcOffsetCurve3D(db4, entity2x3.IfcId, entity2x3.BasisCurve, entity2x3.Distance, entity2x3.SelfIntersect, entity2x3.RefDirection); }
        /// <summary>
        /// The opening's predefined type starts Null with NULL.
        /// </summary>
        private static void DefaultConvertOpeningElement(Ifc4.IfcDatabase db4, IfcOpeningElement entity2x3) { _ =  new Ifc4.IfcOpeningElement(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, new Entry<Ifc4.IfcOpeningElementTypeEnum>(DataEntry.Null, Ifc4.IfcOpeningElementTypeEnum.NULL)); }
        /// <summary>
        /// CfsFaces is copied by id as the shell's faces.
        /// </summary>
        private static void DefaultConvertOpenShell(Ifc4.IfcDatabase db4, IfcOpenShell entity2x3) { _ =  new Ifc4.IfcOpenShell(db4, entity2x3.IfcId, entity2x3.CfsFaces); }
        /// <summary>
        /// Id is the organization's own 2x3 attribute, passed separately from IfcId. Roles and
        /// Addresses are copied as read.
        /// </summary>
        private static void DefaultConvertOrganization(Ifc4.IfcDatabase db4, IfcOrganization entity2x3) { _ =  new Ifc4.IfcOrganization(db4, entity2x3.IfcId, entity2x3.Id, entity2x3.Name, entity2x3.Description, entity2x3.Roles, entity2x3.Addresses); }
        /// <summary>
        /// RelatingOrganization and RelatedOrganizations keep their ids, so the relationship links
        /// the same organizations.
        /// </summary>
        private static void DefaultConvertOrganizationRelationship(Ifc4.IfcDatabase db4, IfcOrganizationRelationship entity2x3) { _ =  new Ifc4.IfcOrganizationRelationship(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, entity2x3.RelatingOrganization, entity2x3.RelatedOrganizations); }
        /// <summary>
        /// EdgeStart and EdgeEnd are passed alongside EdgeElement and Orientation.
        /// </summary>
        private static void DefaultConvertOrientedEdge(Ifc4.IfcDatabase db4, IfcOrientedEdge entity2x3) { _ =  new Ifc4.IfcOrientedEdge(db4, entity2x3.IfcId, entity2x3.EdgeStart, entity2x3.EdgeEnd, entity2x3.EdgeElement, entity2x3.Orientation); }
        /// <summary>
        /// The outlet type follows the type-object pattern with ConvertOutletTypeEnum.
        /// </summary>
        private static void DefaultConvertOutletType(Ifc4.IfcDatabase db4, IfcOutletType entity2x3) { _ =  new Ifc4.IfcOutletType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertOutletTypeEnum(entity2x3.PredefinedType)); }

    }

}
