/*
 * Converts Ifc2x3 entities into Ifc4 entities, with one static method per source type. Each method
 * takes the target Ifc4.IfcDatabase and the source entity and returns nothing. Every method passes
 * db4 and the source IfcId as the first two constructor arguments, so the Ifc4 entity is built
 * under the same instance id, and then forwards the source attributes positionally. Enumeration
 * attributes go through Convert*Enum helpers instead of being copied. Ifc4 attributes that take
 * nothing from the source get an Entry marked DataEntry.Null. Where Ifc4 needs a value the source
 * lacks, an error is reported through Obtevia.Messages.Handle before the constructor call.
 */
using NotIfc.Ifc2x3;

namespace NotIfc.Ifc2x3{

    public static partial class Conversion {

        /// <summary>
        /// Default conversion of entity <see cref="IfcRelConnectsStructuralMember"/>.
        /// </summary>
        static void DefaultConvertRelConnectsStructuralMember(Ifc4.IfcDatabase db4, IfcRelConnectsStructuralMember entity2x3) {
            // Arguments are positional and must follow the Ifc4 constructor's parameter order. The
            // structural-connection attributes AppliedCondition, AdditionalConditions,
            // SupportedLength and ConditionCoordinateSystem are forwarded unchanged after the
            // relating member and related connection references.
            var entity4 = new Ifc4.IfcRelConnectsStructuralMember(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatingStructuralMember, entity2x3.RelatedStructuralConnection, entity2x3.AppliedCondition, entity2x3.AdditionalConditions, entity2x3.SupportedLength, entity2x3.ConditionCoordinateSystem
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcRelConnectsWithEccentricity"/>.
        /// </summary>
        static void DefaultConvertRelConnectsWithEccentricity(Ifc4.IfcDatabase db4, IfcRelConnectsWithEccentricity entity2x3) {
            // Its first twelve arguments match the IfcRelConnectsStructuralMember conversion
            // exactly, and ConnectionConstraint is appended last. A change to one list usually
            // needs the same change in the other.
            var entity4 = new Ifc4.IfcRelConnectsWithEccentricity(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatingStructuralMember, entity2x3.RelatedStructuralConnection, entity2x3.AppliedCondition, entity2x3.AdditionalConditions, entity2x3.SupportedLength, entity2x3.ConditionCoordinateSystem, entity2x3.ConnectionConstraint
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcRelConnectsWithRealizingElements"/>.
        /// </summary>
        static void DefaultConvertRelConnectsWithRealizingElements(Ifc4.IfcDatabase db4, IfcRelConnectsWithRealizingElements entity2x3) {
            // ConnectionGeometry comes before RelatingElement and RelatedElement, and the
            // RealizingElements collection and ConnectionType follow. All five are copied as they
            // are, with no enum conversion even for ConnectionType.
            var entity4 = new Ifc4.IfcRelConnectsWithRealizingElements(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ConnectionGeometry, entity2x3.RelatingElement, entity2x3.RelatedElement, entity2x3.RealizingElements, entity2x3.ConnectionType
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcRelContainedInSpatialStructure"/>.
        /// </summary>
        static void DefaultConvertRelContainedInSpatialStructure(Ifc4.IfcDatabase db4, IfcRelContainedInSpatialStructure entity2x3) {
            // RelatedElements is passed before RelatingStructure, the reverse of the
            // relating-then-related order used by several neighbouring methods. Because the
            // arguments are positional, swapping them would bind each value to the other parameter
            // wherever the types allow it.
            var entity4 = new Ifc4.IfcRelContainedInSpatialStructure(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatedElements, entity2x3.RelatingStructure
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcRelCoversBldgElements"/>.
        /// </summary>
        static void DefaultConvertRelCoversBldgElements(Ifc4.IfcDatabase db4, IfcRelCoversBldgElements entity2x3) {
            // RelatingBuildingElement comes first and the RelatedCoverings collection second, both
            // forwarded without change.
            var entity4 = new Ifc4.IfcRelCoversBldgElements(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatingBuildingElement, entity2x3.RelatedCoverings
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcRelCoversSpaces"/>.
        /// </summary>
        static void DefaultConvertRelCoversSpaces(Ifc4.IfcDatabase db4, IfcRelCoversSpaces entity2x3) {
            // The source's RelatedSpace reference is passed as the first relationship argument,
            // ahead of RelatedCoverings.
            var entity4 = new Ifc4.IfcRelCoversSpaces(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatedSpace, entity2x3.RelatedCoverings
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcRelDefinesByProperties"/>.
        /// </summary>
        static void DefaultConvertRelDefinesByProperties(Ifc4.IfcDatabase db4, IfcRelDefinesByProperties entity2x3) {
            // RelatedObjects comes before RelatingPropertyDefinition. The property definition
            // reference is handed over as is, with no check on what kind of definition it points
            // to.
            var entity4 = new Ifc4.IfcRelDefinesByProperties(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatedObjects, entity2x3.RelatingPropertyDefinition
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcRelDefinesByType"/>.
        /// </summary>
        static void DefaultConvertRelDefinesByType(Ifc4.IfcDatabase db4, IfcRelDefinesByType entity2x3) {
            // Uses the same order as the property-definition case: RelatedObjects first, then the
            // RelatingType reference.
            var entity4 = new Ifc4.IfcRelDefinesByType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatedObjects, entity2x3.RelatingType
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcRelFillsElement"/>.
        /// </summary>
        static void DefaultConvertRelFillsElement(Ifc4.IfcDatabase db4, IfcRelFillsElement entity2x3) {
            // RelatingOpeningElement comes first and RelatedBuildingElement second; both are
            // single references copied unchanged.
            var entity4 = new Ifc4.IfcRelFillsElement(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatingOpeningElement, entity2x3.RelatedBuildingElement
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcRelFlowControlElements"/>.
        /// </summary>
        static void DefaultConvertRelFlowControlElements(Ifc4.IfcDatabase db4, IfcRelFlowControlElements entity2x3) {
            // The related control elements come before the relating flow element in the argument
            // list.
            var entity4 = new Ifc4.IfcRelFlowControlElements(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatedControlElements, entity2x3.RelatingFlowElement
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcRelNests"/>.
        /// </summary>
        static void DefaultConvertRelNests(Ifc4.IfcDatabase db4, IfcRelNests entity2x3) {
            // RelatingObject comes first, then the RelatedObjects collection.
            var entity4 = new Ifc4.IfcRelNests(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatingObject, entity2x3.RelatedObjects
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcRelProjectsElement"/>.
        /// </summary>
        static void DefaultConvertRelProjectsElement(Ifc4.IfcDatabase db4, IfcRelProjectsElement entity2x3) {
            // The relating element and the related feature element are forwarded in that order.
            // They follow the six leading arguments (db4, IfcId, GlobalId, OwnerHistory, Name,
            // Description) that every relationship conversion here shares.
            var entity4 = new Ifc4.IfcRelProjectsElement(
                db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatingElement, entity2x3.RelatedFeatureElement
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcRelReferencedInSpatialStructure"/>.
        /// </summary>
        static void DefaultConvertRelReferencedInSpatialStructure(Ifc4.IfcDatabase db4, IfcRelReferencedInSpatialStructure entity2x3) {
            // Uses the same order as the contained-in-spatial-structure conversion:
            // RelatedElements before RelatingStructure.
            var entity4 = new Ifc4.IfcRelReferencedInSpatialStructure(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatedElements, entity2x3.RelatingStructure
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcRelServicesBuildings"/>.
        /// </summary>
        static void DefaultConvertRelServicesBuildings(Ifc4.IfcDatabase db4, IfcRelServicesBuildings entity2x3) {
            // RelatingSystem comes first, then RelatedBuildings, both copied unchanged.
            var entity4 = new Ifc4.IfcRelServicesBuildings(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatingSystem, entity2x3.RelatedBuildings
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcRelSpaceBoundary"/>.
        /// </summary>
        static void DefaultConvertRelSpaceBoundary(Ifc4.IfcDatabase db4, IfcRelSpaceBoundary entity2x3) {

            // An entry whose Data flag equals DataEntry.Null is reported as an error, because Ifc4
            // requires RelatedBuildingElement. The message names the source instance through
            // ImportIO.ToIfcString. This method substitutes nothing, and the constructor below
            // receives the same entry.
            if ( entity2x3.RelatedBuildingElement.Data == DataEntry.Null ) 
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "Ifc4.IfcRelSpaceBoundary.RelatedBuildingElement is NOT optional, while Ifc2x3.IfcRelSpaceBoundary " + ImportIO.ToIfcString(entity2x3.IfcId) + " RelatedBuildingElement is NIL.");
            // Besides the copied references, the two boundary flags are mapped through
            // ConvertPhysicalOrVirtualEnum and ConvertInternalOrExternalEnum rather than passed
            // directly as Ifc2x3 enum values.
            var entity4 = new Ifc4.IfcRelSpaceBoundary(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatingSpace, entity2x3.RelatedBuildingElement, entity2x3.ConnectionGeometry, ConvertPhysicalOrVirtualEnum(entity2x3.PhysicalOrVirtualBoundary), ConvertInternalOrExternalEnum(entity2x3.InternalOrExternalBoundary));
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcRelVoidsElement"/>.
        /// </summary>
        static void DefaultConvertRelVoidsElement(Ifc4.IfcDatabase db4, IfcRelVoidsElement entity2x3) {
            // RelatingBuildingElement comes first and RelatedOpeningElement second, both copied
            // unchanged.
            var entity4 = new Ifc4.IfcRelVoidsElement(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatingBuildingElement, entity2x3.RelatedOpeningElement
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcRepresentationMap"/>.
        /// </summary>
        static void DefaultConvertRepresentationMap(Ifc4.IfcDatabase db4, IfcRepresentationMap entity2x3) {
            // Only db4, the IfcId, MappingOrigin and MappedRepresentation are passed, with no
            // GlobalId or owner history. The geometric, profile and load conversions further down
            // follow the same pattern.
            var entity4 = new Ifc4.IfcRepresentationMap(db4, entity2x3.IfcId, entity2x3.MappingOrigin, entity2x3.MappedRepresentation);
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcRevolvedAreaSolid"/>.
        /// </summary>
        static void DefaultConvertRevolvedAreaSolid(Ifc4.IfcDatabase db4, IfcRevolvedAreaSolid entity2x3) {
            // SweptArea, Position, Axis and Angle are forwarded unchanged. Angle is copied as is,
            // with no unit conversion in this method.
            var entity4 = new Ifc4.IfcRevolvedAreaSolid(db4, entity2x3.IfcId, entity2x3.SweptArea, entity2x3.Position, entity2x3.Axis, entity2x3.Angle
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcRightCircularCone"/>.
        /// </summary>
        static void DefaultConvertRightCircularCone(Ifc4.IfcDatabase db4, IfcRightCircularCone entity2x3) {
            // Position, Height and BottomRadius pass through unchanged, with no check here that
            // the dimensions are positive.
            var entity4 = new Ifc4.IfcRightCircularCone(db4, entity2x3.IfcId, entity2x3.Position, entity2x3.Height, entity2x3.BottomRadius
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcRightCircularCylinder"/>.
        /// </summary>
        static void DefaultConvertRightCircularCylinder(Ifc4.IfcDatabase db4, IfcRightCircularCylinder entity2x3) {
            // Built the same way as the cone conversion, with Radius in place of BottomRadius.
            var entity4 = new Ifc4.IfcRightCircularCylinder(db4, entity2x3.IfcId, entity2x3.Position, entity2x3.Height, entity2x3.Radius
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcRoof"/>.
        /// </summary>
        static void DefaultConvertRoof(Ifc4.IfcDatabase db4, IfcRoof entity2x3) {
            // The source ShapeType becomes the final argument after mapping by
            // ConvertRoofTypeEnum. The ten arguments before it, from db4 through Tag, are direct
            // copies.
            var entity4 = new Ifc4.IfcRoof(
                db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, ConvertRoofTypeEnum(entity2x3.ShapeType)
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcRoundedRectangleProfileDef"/>.
        /// </summary>
        static void DefaultConvertRoundedRectangleProfileDef(Ifc4.IfcDatabase db4, IfcRoundedRectangleProfileDef entity2x3) {
            // ProfileType is the only converted value and comes before ProfileName. XDim, YDim and
            // RoundingRadius are copied without any check relating the radius to the dimensions.
            var entity4 = new Ifc4.IfcRoundedRectangleProfileDef(
                db4, entity2x3.IfcId, ConvertProfileTypeEnum(entity2x3.ProfileType), entity2x3.ProfileName, entity2x3.Position, entity2x3.XDim, entity2x3.YDim, entity2x3.RoundingRadius
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcSanitaryTerminalType"/>.
        /// </summary>
        static void DefaultConvertSanitaryTerminalType(Ifc4.IfcDatabase db4, IfcSanitaryTerminalType entity2x3) {
            // Type-object conversions share a fixed prefix: the six leading arguments, then
            // ApplicableOccurrence, HasPropertySets, RepresentationMaps, Tag and ElementType. Only
            // PredefinedType is mapped, here by ConvertSanitaryTerminalTypeEnum.
            var entity4 = new Ifc4.IfcSanitaryTerminalType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertSanitaryTerminalTypeEnum(entity2x3.PredefinedType)
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcSectionedSpine"/>.
        /// </summary>
        static void DefaultConvertSectionedSpine(Ifc4.IfcDatabase db4, IfcSectionedSpine entity2x3) {
            // SpineCurve, CrossSections and CrossSectionPositions are passed as is. The two lists
            // are not checked for equal length here.
            var entity4 = new Ifc4.IfcSectionedSpine(db4, entity2x3.IfcId, entity2x3.SpineCurve, entity2x3.CrossSections, entity2x3.CrossSectionPositions
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcSectionProperties"/>.
        /// </summary>
        static void DefaultConvertSectionProperties(Ifc4.IfcDatabase db4, IfcSectionProperties entity2x3) {
            // SectionType goes through ConvertSectionTypeEnum and comes before the StartProfile
            // and EndProfile references.
            var entity4 = new Ifc4.IfcSectionProperties(db4, entity2x3.IfcId, ConvertSectionTypeEnum(entity2x3.SectionType), entity2x3.StartProfile, entity2x3.EndProfile);
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcSectionReinforcementProperties"/>.
        /// </summary>
        static void DefaultConvertSectionReinforcementProperties(Ifc4.IfcDatabase db4, IfcSectionReinforcementProperties entity2x3) {
            // Of the six attributes, only ReinforcementRole is converted, via
            // ConvertReinforcingBarRoleEnum. The three positions, the section definition and the
            // reinforcement definitions list are copied.
            var entity4 = new Ifc4.IfcSectionReinforcementProperties(db4, entity2x3.IfcId, entity2x3.LongitudinalStartPosition, entity2x3.LongitudinalEndPosition, entity2x3.TransversePosition, ConvertReinforcingBarRoleEnum(entity2x3.ReinforcementRole), entity2x3.SectionDefinition, entity2x3.CrossSectionReinforcementDefinitions
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcSensorType"/>.
        /// </summary>
        static void DefaultConvertSensorType(Ifc4.IfcDatabase db4, IfcSensorType entity2x3) {
            // Follows the type-object pattern, with PredefinedType mapped by
            // ConvertSensorTypeEnum.
            var entity4 = new Ifc4.IfcSensorType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertSensorTypeEnum(entity2x3.PredefinedType)
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcShapeAspect"/>.
        /// </summary>
        static void DefaultConvertShapeAspect(Ifc4.IfcDatabase db4, IfcShapeAspect entity2x3) {
            // ShapeRepresentations comes before Name and Description here. In the entities that
            // carry a GlobalId, Name instead follows OwnerHistory. ProductDefinitional and
            // PartOfProductDefinitionShape follow.
            var entity4 = new Ifc4.IfcShapeAspect(db4, entity2x3.IfcId, entity2x3.ShapeRepresentations, entity2x3.Name, entity2x3.Description, entity2x3.ProductDefinitional, entity2x3.PartOfProductDefinitionShape
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcShapeRepresentation"/>.
        /// </summary>
        static void DefaultConvertShapeRepresentation(Ifc4.IfcDatabase db4, IfcShapeRepresentation entity2x3) {
            // ContextOfItems, RepresentationIdentifier, RepresentationType and the Items list are
            // forwarded in that order.
            var entity4 = new Ifc4.IfcShapeRepresentation(db4, entity2x3.IfcId, entity2x3.ContextOfItems, entity2x3.RepresentationIdentifier, entity2x3.RepresentationType, entity2x3.Items);
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcShellBasedSurfaceModel"/>.
        /// </summary>
        static void DefaultConvertShellBasedSurfaceModel(Ifc4.IfcDatabase db4, IfcShellBasedSurfaceModel entity2x3) {
            // SbsmBoundary is the only attribute carried over besides db4 and the IfcId.
            var entity4 = new Ifc4.IfcShellBasedSurfaceModel(db4, entity2x3.IfcId, entity2x3.SbsmBoundary);
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcSite"/>.
        /// </summary>
        static void DefaultConvertSite(Ifc4.IfcDatabase db4, IfcSite entity2x3) {
            // CompositionType is mapped by ConvertElementCompositionEnum and placed between
            // LongName and the reference latitude, longitude and elevation. LandTitleNumber and
            // SiteAddress close the list.
            var entity4 = new Ifc4.IfcSite(
                db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.LongName, ConvertElementCompositionEnum(entity2x3.CompositionType), entity2x3.RefLatitude, entity2x3.RefLongitude, entity2x3.RefElevation, entity2x3.LandTitleNumber, entity2x3.SiteAddress
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcSIUnit"/>.
        /// </summary>
        static void DefaultConvertSIUnit(Ifc4.IfcDatabase db4, IfcSIUnit entity2x3) {
            // Three of the unit's four attributes are mapped: UnitType by ConvertUnitEnum, Prefix
            // by ConvertSIPrefix and Name by ConvertSIUnitName. Dimensions is the only direct
            // copy.
            var entity4 = new Ifc4.IfcSIUnit(db4, entity2x3.IfcId, entity2x3.Dimensions, ConvertUnitEnum(entity2x3.UnitType), ConvertSIPrefix(entity2x3.Prefix), ConvertSIUnitName(entity2x3.Name));
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcSlab"/>.
        /// </summary>
        static void DefaultConvertSlab(Ifc4.IfcDatabase db4, IfcSlab entity2x3) {
            // PredefinedType is mapped by ConvertSlabTypeEnum, the same helper the slab type
            // conversion uses.
            var entity4 = new Ifc4.IfcSlab(
                db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, ConvertSlabTypeEnum(entity2x3.PredefinedType)
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcSlabType"/>.
        /// </summary>
        static void DefaultConvertSlabType(Ifc4.IfcDatabase db4, IfcSlabType entity2x3) {
            // Follows the type-object pattern and shares ConvertSlabTypeEnum with the slab
            // occurrence conversion above.
            var entity4 = new Ifc4.IfcSlabType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertSlabTypeEnum(entity2x3.PredefinedType)
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcSlippageConnectionCondition"/>.
        /// </summary>
        static void DefaultConvertSlippageConnectionCondition(Ifc4.IfcDatabase db4, IfcSlippageConnectionCondition entity2x3) {
            // Name and the three slippage components are copied unchanged.
            var entity4 = new Ifc4.IfcSlippageConnectionCondition(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.SlippageX, entity2x3.SlippageY, entity2x3.SlippageZ
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcSpace"/>.
        /// </summary>
        static void DefaultConvertSpace(Ifc4.IfcDatabase db4, IfcSpace entity2x3) {
            // Two enum mappings happen here: CompositionType by ConvertElementCompositionEnum, and
            // InteriorOrExteriorSpace by ConvertSpaceTypeEnum. ElevationWithFlooring is copied
            // after them.
            var entity4 = new Ifc4.IfcSpace(
                db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.LongName, ConvertElementCompositionEnum(entity2x3.CompositionType), ConvertSpaceTypeEnum(entity2x3.InteriorOrExteriorSpace), entity2x3.ElevationWithFlooring
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcSpaceType"/>.
        /// </summary>
        static void DefaultConvertSpaceType(Ifc4.IfcDatabase db4, IfcSpaceType entity2x3) {
            // PredefinedType is mapped by ConvertSpaceTypeEnum. The final argument is a new Entry
            // marked DataEntry.Null with IfcId.Null, so that Ifc4 reference takes nothing from the
            // source.
            var entity4 = new Ifc4.IfcSpaceType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertSpaceTypeEnum(entity2x3.PredefinedType), new Entry<IfcId>(DataEntry.Null, IfcId.Null));
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcSphere"/>.
        /// </summary>
        static void DefaultConvertSphere(Ifc4.IfcDatabase db4, IfcSphere entity2x3) {
            // Position and Radius are the only attributes besides the IfcId.
            var entity4 = new Ifc4.IfcSphere(db4, entity2x3.IfcId, entity2x3.Position, entity2x3.Radius);
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcStackTerminalType"/>.
        /// </summary>
        static void DefaultConvertStackTerminalType(Ifc4.IfcDatabase db4, IfcStackTerminalType entity2x3) {
            // Follows the type-object pattern, with PredefinedType mapped by
            // ConvertStackTerminalTypeEnum.
            var entity4 = new Ifc4.IfcStackTerminalType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertStackTerminalTypeEnum(entity2x3.PredefinedType)
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcStair"/>.
        /// </summary>
        static void DefaultConvertStair(Ifc4.IfcDatabase db4, IfcStair entity2x3) {
            // ShapeType is mapped by ConvertStairTypeEnum into the stair's final argument.
            var entity4 = new Ifc4.IfcStair(
                db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, ConvertStairTypeEnum(entity2x3.ShapeType)
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcStairFlight"/>.
        /// </summary>
        static void DefaultConvertStairFlight(Ifc4.IfcDatabase db4, IfcStairFlight entity2x3) {
            // The riser and tread counts and dimensions are copied. The trailing slot gets an
            // Entry of Ifc4.IfcStairFlightTypeEnum marked DataEntry.Null with value NULL, so this
            // occurrence gets no predefined type. The flight type conversion below does map one.
            var entity4 = new Ifc4.IfcStairFlight(
                db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, entity2x3.NumberOfRiser, entity2x3.NumberOfTreads, entity2x3.RiserHeight, entity2x3.TreadLength, new Entry<Ifc4.IfcStairFlightTypeEnum>(DataEntry.Null, Ifc4.IfcStairFlightTypeEnum.NULL)
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcStairFlightType"/>.
        /// </summary>
        static void DefaultConvertStairFlightType(Ifc4.IfcDatabase db4, IfcStairFlightType entity2x3) {
            // Follows the type-object pattern, with PredefinedType mapped by
            // ConvertStairFlightTypeEnum.
            var entity4 = new Ifc4.IfcStairFlightType(
                db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertStairFlightTypeEnum(entity2x3.PredefinedType)
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcStructuralAnalysisModel"/>.
        /// </summary>
        static void DefaultConvertStructuralAnalysisModel(Ifc4.IfcDatabase db4, IfcStructuralAnalysisModel entity2x3) {
            // PredefinedType goes through ConvertAnalysisModelTypeEnum, and OrientationOf2DPlane,
            // LoadedBy and HasResults are copied. A null IfcId entry is appended as the last
            // argument, with no message reported.
            var entity4 = new Ifc4.IfcStructuralAnalysisModel(
                db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, ConvertAnalysisModelTypeEnum(entity2x3.PredefinedType), entity2x3.OrientationOf2DPlane, entity2x3.LoadedBy, entity2x3.HasResults, new Entry<IfcId>(DataEntry.Null, IfcId.Null)
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcStructuralCurveConnection"/>.
        /// </summary>
        static void DefaultConvertStructuralCurveConnection(Ifc4.IfcDatabase db4, IfcStructuralCurveConnection entity2x3) {
            // This error is reported for every IfcStructuralCurveConnection with no condition,
            // because Ifc4 requires Axis and nothing in the source is read for it. The message
            // identifies the source instance by its IfcId string.
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "Ifc4.IfcStructuralCurveConnection.Axis is NOT optional, while Ifc2x3.IfcStructuralCurveConnection " + ImportIO.ToIfcString(entity2x3.IfcId) + " does not provide a corresponding variable.");
            // The Axis argument is the null Entry at the end, so the entity is built with exactly
            // the value the preceding message reports as missing.
            var entity4 = new Ifc4.IfcStructuralCurveConnection(
                db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.AppliedCondition, new Entry<IfcId>(DataEntry.Null, IfcId.Null)
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcStructuralCurveMember"/>.
        /// </summary>
        static void DefaultConvertStructuralCurveMember(Ifc4.IfcDatabase db4, IfcStructuralCurveMember entity2x3) {
            // Reports the same unconditional error as the curve connection, since Axis is required
            // by Ifc4 and nothing in the source is read for it.
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "Ifc4.IfcStructuralCurveMember.Axis is NOT optional, while Ifc2x3.IfcStructuralCurveMember " + ImportIO.ToIfcString(entity2x3.IfcId) + " does not provide a corresponding variable.");
            // PredefinedType is mapped by ConvertStructuralCurveMemberTypeEnum, and Axis is
            // supplied last as a null Entry.
            var entity4 = new Ifc4.IfcStructuralCurveMember(
                db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, ConvertStructuralCurveMemberTypeEnum(entity2x3.PredefinedType), new Entry<IfcId>(DataEntry.Null, IfcId.Null)
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcStructuralCurveMemberVarying"/>.
        /// </summary>
        static void DefaultConvertStructuralCurveMemberVarying(Ifc4.IfcDatabase db4, IfcStructuralCurveMemberVarying entity2x3) {
            // Reports the same way as IfcStructuralCurveMember, with the varying member's type
            // name in the text.
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "Ifc4.IfcStructuralCurveMemberVarying.Axis is NOT optional, while Ifc2x3.IfcStructuralCurveMemberVarying " + ImportIO.ToIfcString(entity2x3.IfcId) + " does not provide a corresponding variable.");
            // Uses the same ConvertStructuralCurveMemberTypeEnum helper and null Axis entry as the
            // plain curve member.
            var entity4 = new Ifc4.IfcStructuralCurveMemberVarying(
                db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, ConvertStructuralCurveMemberTypeEnum(entity2x3.PredefinedType), new Entry<IfcId>(DataEntry.Null, IfcId.Null)
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcStructuralLoadLinearForce"/>.
        /// </summary>
        static void DefaultConvertStructuralLoadLinearForce(Ifc4.IfcDatabase db4, IfcStructuralLoadLinearForce entity2x3) {
            // Three linear forces and three linear moments follow Name, each copied in X, Y, Z
            // order.
            var entity4 = new Ifc4.IfcStructuralLoadLinearForce(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.LinearForceX, entity2x3.LinearForceY, entity2x3.LinearForceZ, entity2x3.LinearMomentX, entity2x3.LinearMomentY, entity2x3.LinearMomentZ
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcStructuralLoadPlanarForce"/>.
        /// </summary>
        static void DefaultConvertStructuralLoadPlanarForce(Ifc4.IfcDatabase db4, IfcStructuralLoadPlanarForce entity2x3) {
            // Only the three planar force components follow Name; no moments are involved.
            var entity4 = new Ifc4.IfcStructuralLoadPlanarForce(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.PlanarForceX, entity2x3.PlanarForceY, entity2x3.PlanarForceZ
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcStructuralLoadSingleDisplacement"/>.
        /// </summary>
        static void DefaultConvertStructuralLoadSingleDisplacement(Ifc4.IfcDatabase db4, IfcStructuralLoadSingleDisplacement entity2x3) {
            // The translational displacements X, Y, Z come before the rotational RX, RY, RZ, and
            // all six are copied.
            var entity4 = new Ifc4.IfcStructuralLoadSingleDisplacement(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.DisplacementX, entity2x3.DisplacementY, entity2x3.DisplacementZ, entity2x3.RotationalDisplacementRX, entity2x3.RotationalDisplacementRY, entity2x3.RotationalDisplacementRZ
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcStructuralLoadSingleDisplacementDistortion"/>.
        /// </summary>
        static void DefaultConvertStructuralLoadSingleDisplacementDistortion(Ifc4.IfcDatabase db4, IfcStructuralLoadSingleDisplacementDistortion entity2x3) {
            // Extends the single-displacement argument list with Distortion at the end.
            var entity4 = new Ifc4.IfcStructuralLoadSingleDisplacementDistortion(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.DisplacementX, entity2x3.DisplacementY, entity2x3.DisplacementZ, entity2x3.RotationalDisplacementRX, entity2x3.RotationalDisplacementRY, entity2x3.RotationalDisplacementRZ, entity2x3.Distortion
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcStructuralLoadSingleForce"/>.
        /// </summary>
        static void DefaultConvertStructuralLoadSingleForce(Ifc4.IfcDatabase db4, IfcStructuralLoadSingleForce entity2x3) {
            // Forces X, Y, Z come first, then moments X, Y, Z, all copied unchanged.
            var entity4 = new Ifc4.IfcStructuralLoadSingleForce(
                db4, entity2x3.IfcId, entity2x3.Name, entity2x3.ForceX, entity2x3.ForceY, entity2x3.ForceZ, entity2x3.MomentX, entity2x3.MomentY, entity2x3.MomentZ
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcStructuralLoadSingleForceWarping"/>.
        /// </summary>
        static void DefaultConvertStructuralLoadSingleForceWarping(Ifc4.IfcDatabase db4, IfcStructuralLoadSingleForceWarping entity2x3) {
            // Uses the single-force argument list with WarpingMoment appended last.
            var entity4 = new Ifc4.IfcStructuralLoadSingleForceWarping(
                db4, entity2x3.IfcId, entity2x3.Name, entity2x3.ForceX, entity2x3.ForceY, entity2x3.ForceZ, entity2x3.MomentX, entity2x3.MomentY, entity2x3.MomentZ, entity2x3.WarpingMoment
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcStructuralLoadTemperature"/>.
        /// </summary>
        static void DefaultConvertStructuralLoadTemperature(Ifc4.IfcDatabase db4, IfcStructuralLoadTemperature entity2x3) {
            // DeltaT_Constant, DeltaT_Y and DeltaT_Z follow Name unchanged.
            var entity4 = new Ifc4.IfcStructuralLoadTemperature(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.DeltaT_Constant, entity2x3.DeltaT_Y, entity2x3.DeltaT_Z
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcStructuralPointConnection"/>.
        /// </summary>
        static void DefaultConvertStructuralPointConnection(Ifc4.IfcDatabase db4, IfcStructuralPointConnection entity2x3) {
            // A null IfcId entry is appended after AppliedCondition. Unlike the curve connection,
            // no error message accompanies it.
            var entity4 = new Ifc4.IfcStructuralPointConnection(
                db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.AppliedCondition, new Entry<IfcId>(DataEntry.Null, IfcId.Null)
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcStructuralPointReaction"/>.
        /// </summary>
        static void DefaultConvertStructuralPointReaction(Ifc4.IfcDatabase db4, IfcStructuralPointReaction entity2x3) {
            // AppliedLoad is copied, and GlobalOrLocal is mapped by ConvertGlobalOrLocalEnum as
            // the final argument.
            var entity4 = new Ifc4.IfcStructuralPointReaction(
                db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.AppliedLoad, ConvertGlobalOrLocalEnum(entity2x3.GlobalOrLocal)
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcStructuralResultGroup"/>.
        /// </summary>
        static void DefaultConvertStructuralResultGroup(Ifc4.IfcDatabase db4, IfcStructuralResultGroup entity2x3) {
            // TheoryType is mapped by ConvertAnalysisTheoryTypeEnum, and ResultForLoadGroup and
            // IsLinear follow unchanged.
            var entity4 = new Ifc4.IfcStructuralResultGroup(
                db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, ConvertAnalysisTheoryTypeEnum(entity2x3.TheoryType), entity2x3.ResultForLoadGroup, entity2x3.IsLinear
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcStructuralSurfaceConnection"/>.
        /// </summary>
        static void DefaultConvertStructuralSurfaceConnection(Ifc4.IfcDatabase db4, IfcStructuralSurfaceConnection entity2x3) {
            // The list ends at AppliedCondition with no appended null entry, unlike the point and
            // curve connection conversions.
            var entity4 = new Ifc4.IfcStructuralSurfaceConnection(
                db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.AppliedCondition
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcStructuralSurfaceMember"/>.
        /// </summary>
        static void DefaultConvertStructuralSurfaceMember(Ifc4.IfcDatabase db4, IfcStructuralSurfaceMember entity2x3) {
            // PredefinedType is mapped by ConvertStructuralSurfaceMemberTypeEnum, and Thickness is
            // copied after it.
            var entity4 = new Ifc4.IfcStructuralSurfaceMember(
                db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, ConvertStructuralSurfaceMemberTypeEnum(entity2x3.PredefinedType), entity2x3.Thickness
            );
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcStyledItem"/>.
        /// </summary>
        static void DefaultConvertStyledItem(Ifc4.IfcDatabase db4, IfcStyledItem entity2x3) {
            // The order is Item, Styles, then Name, so Name comes last here rather than near the
            // start.
            var entity4 = new Ifc4.IfcStyledItem(db4, entity2x3.IfcId, entity2x3.Item, entity2x3.Styles, entity2x3.Name);
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcStyledRepresentation"/>.
        /// </summary>
        static void DefaultConvertStyledRepresentation(Ifc4.IfcDatabase db4, IfcStyledRepresentation entity2x3) {
            // Uses the same argument list as IfcShapeRepresentation: context, identifier, type and
            // items.
            var entity4 = new Ifc4.IfcStyledRepresentation(db4, entity2x3.IfcId, entity2x3.ContextOfItems, entity2x3.RepresentationIdentifier, entity2x3.RepresentationType, entity2x3.Items);
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcSubedge"/>.
        /// </summary>
        static void DefaultConvertSubedge(Ifc4.IfcDatabase db4, IfcSubedge entity2x3) {
            // EdgeStart, EdgeEnd and ParentEdge are forwarded as references without change.
            var entity4 = new Ifc4.IfcSubedge(db4, entity2x3.IfcId, entity2x3.EdgeStart, entity2x3.EdgeEnd, entity2x3.ParentEdge);
        }

        /// <summary>
        /// Default conversion of entity <see cref="IfcSurfaceCurveSweptAreaSolid"/>.
        /// </summary>
        static void DefaultConvertSurfaceCurveSweptAreaSolid(Ifc4.IfcDatabase db4, IfcSurfaceCurveSweptAreaSolid entity2x3) {
            // SweptArea, Position and Directrix are followed by the StartParam and EndParam values
            // and the ReferenceSurface, all unchanged.
            var entity4 = new Ifc4.IfcSurfaceCurveSweptAreaSolid(
                db4, entity2x3.IfcId, entity2x3.SweptArea, entity2x3.Position, entity2x3.Directrix, entity2x3.StartParam, entity2x3.EndParam, entity2x3.ReferenceSurface
            );
        }

    }

}
