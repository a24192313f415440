/*
 * Builds IFC4 counterparts of IFC2x3 entities, one method per entity type, each of which calls the
 * matching Ifc4 constructor with the target database db4 and the source entity's own IfcId. The
 * new object is not stored by these methods, so linking it to db4 rests on the constructor that
 * receives db4. Attributes that exist in both schemas are passed through unchanged, including
 * those that refer to other entities, so those references only line up if the referred entities
 * are converted under the same ids. Enumerated attributes go through a Convert…Enum helper for
 * their type. Attributes the source is not asked for are filled with an Entry flagged
 * DataEntry.Null plus a default value of the right C# type.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using NotIfc;
using Ifc2x3 = NotIfc.Ifc2x3;
using Ifc4 = NotIfc.Ifc4;
namespace NotIfc.Ifc2x3
{
    public static partial class Conversion
    {
        /// <summary>
        /// Both points and the three eccentricity components are copied in the order the Ifc4
        /// constructor takes them; the three eccentricities share a type, so swapping any two would
        /// still compile but would move the offset onto the wrong axis.
        /// </summary>
        static void DefaultConvertConnectionPointEccentricity(Ifc4.IfcDatabase db4, Ifc2x3.IfcConnectionPointEccentricity entity2x3)
        {
            new Ifc4.IfcConnectionPointEccentricity(db4, entity2x3.IfcId, entity2x3.PointOnRelatingElement, entity2x3.PointOnRelatedElement, entity2x3.EccentricityInX, entity2x3.EccentricityInY, entity2x3.EccentricityInZ);
        }
        static void DefaultConvertConnectionPointGeometry(Ifc4.IfcDatabase db4, Ifc2x3.IfcConnectionPointGeometry entity2x3)
        {
            new Ifc4.IfcConnectionPointGeometry(db4, entity2x3.IfcId, entity2x3.PointOnRelatingElement, entity2x3.PointOnRelatedElement);
        }
        static void DefaultConvertConnectionSurfaceGeometry(Ifc4.IfcDatabase db4, Ifc2x3.IfcConnectionSurfaceGeometry entity2x3)
        {
            new Ifc4.IfcConnectionSurfaceGeometry(db4, entity2x3.IfcId, entity2x3.SurfaceOnRelatingElement, entity2x3.SurfaceOnRelatedElement);
        }
        /// <summary>
        /// Only the unit type is remapped, through ConvertUnitEnum; Dimensions and Name are copied
        /// as they stand.
        /// </summary>
        static void DefaultConvertContextDependentUnit(Ifc4.IfcDatabase db4, Ifc2x3.IfcContextDependentUnit entity2x3)
        {
            new Ifc4.IfcContextDependentUnit(db4, entity2x3.IfcId, entity2x3.Dimensions, ConvertUnitEnum(entity2x3.UnitType), entity2x3.Name);
        }
        /// <summary>
        /// Uses the same ConvertUnitEnum helper as the context-dependent unit, and adds
        /// ConversionFactor, which is passed on without change.
        /// </summary>
        static void DefaultConvertConversionBasedUnit(Ifc4.IfcDatabase db4, Ifc2x3.IfcConversionBasedUnit entity2x3)
        {
            new Ifc4.IfcConversionBasedUnit(db4, entity2x3.IfcId, entity2x3.Dimensions, ConvertUnitEnum(entity2x3.UnitType), entity2x3.Name, entity2x3.ConversionFactor);
        }
        /// <summary>
        /// Template for every type-object method that follows: the ten attributes from GlobalId
        /// through ElementType are copied in order, and only PredefinedType is remapped, through
        /// the enum helper named after the entity.
        /// </summary>
        static void DefaultConvertCooledBeamType(Ifc4.IfcDatabase db4, Ifc2x3.IfcCooledBeamType entity2x3)
        {
            new Ifc4.IfcCooledBeamType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertCooledBeamTypeEnum(entity2x3.PredefinedType));
        }
        static void DefaultConvertCoolingTowerType(Ifc4.IfcDatabase db4, Ifc2x3.IfcCoolingTowerType entity2x3)
        {
            new Ifc4.IfcCoolingTowerType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertCoolingTowerTypeEnum(entity2x3.PredefinedType));
        }
        /// <summary>
        /// Nothing past ObjectType is read from the source: one IfcId, the cost item type (with its
        /// NULL member) and two id lists backed by ImportIO.EmptyIfcIdCollection are all flagged
        /// DataEntry.Null, so the converted cost item carries only its rooted attributes.
        /// </summary>
        static void DefaultConvertCostItem(Ifc4.IfcDatabase db4, Ifc2x3.IfcCostItem entity2x3)
        {
            new Ifc4.IfcCostItem(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<Ifc4.IfcCostItemTypeEnum>(DataEntry.Null, Ifc4.IfcCostItemTypeEnum.NULL), new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection), new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection));
        }
        /// <summary>
        /// The occurrence reads its own PredefinedType and maps it through ConvertCoveringTypeEnum,
        /// the same helper the covering type below uses, so both sides of the type/occurrence pair
        /// get values from one mapping.
        /// </summary>
        static void DefaultConvertCovering(Ifc4.IfcDatabase db4, Ifc2x3.IfcCovering entity2x3)
        {
            new Ifc4.IfcCovering(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, ConvertCoveringTypeEnum(entity2x3.PredefinedType));
        }
        static void DefaultConvertCoveringType(Ifc4.IfcDatabase db4, Ifc2x3.IfcCoveringType entity2x3)
        {
            new Ifc4.IfcCoveringType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertCoveringTypeEnum(entity2x3.PredefinedType));
        }
        static void DefaultConvertCsgSolid(Ifc4.IfcDatabase db4, Ifc2x3.IfcCsgSolid entity2x3)
        {
            // The CSG solid carries a single attribute, its tree root expression, which is passed
            // through untouched.
            new Ifc4.IfcCsgSolid(db4, entity2x3.IfcId, entity2x3.TreeRootExpression);
        }
        /// <summary>
        /// The curtain wall's predefined type is not read from the source; it is flagged Null with
        /// IfcCurtainWallTypeEnum.NULL, whereas the curtain wall type below maps its own
        /// PredefinedType.
        /// </summary>
        static void DefaultConvertCurtainWall(Ifc4.IfcDatabase db4, Ifc2x3.IfcCurtainWall entity2x3)
        {
            new Ifc4.IfcCurtainWall(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, new Entry<Ifc4.IfcCurtainWallTypeEnum>(DataEntry.Null, Ifc4.IfcCurtainWallTypeEnum.NULL));
        }
        static void DefaultConvertCurtainWallType(Ifc4.IfcDatabase db4, Ifc2x3.IfcCurtainWallType entity2x3)
        {
            new Ifc4.IfcCurtainWallType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertCurtainWallTypeEnum(entity2x3.PredefinedType));
        }
        static void DefaultConvertCurveBoundedPlane(Ifc4.IfcDatabase db4, Ifc2x3.IfcCurveBoundedPlane entity2x3)
        {
            // InnerBoundaries is handed over as the whole collection, so an empty set of inner
            // boundaries stays empty rather than being flagged Null.
            new Ifc4.IfcCurveBoundedPlane(db4, entity2x3.IfcId, entity2x3.BasisSurface, entity2x3.OuterBoundary, entity2x3.InnerBoundaries);
        }
        static void DefaultConvertCurveStyle(Ifc4.IfcDatabase db4, Ifc2x3.IfcCurveStyle entity2x3)
        {
            // The last argument, a boolean not taken from the source, is flagged Null and carries
            // false as its value.
            new Ifc4.IfcCurveStyle(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.CurveFont, entity2x3.CurveWidth, entity2x3.CurveColour, new Entry<bool>(DataEntry.Null, false));
        }
        static void DefaultConvertCurveStyleFont(Ifc4.IfcDatabase db4, Ifc2x3.IfcCurveStyleFont entity2x3)
        {
            new Ifc4.IfcCurveStyleFont(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.PatternList);
        }
        static void DefaultConvertCurveStyleFontAndScaling(Ifc4.IfcDatabase db4, Ifc2x3.IfcCurveStyleFontAndScaling entity2x3)
        {
            new Ifc4.IfcCurveStyleFontAndScaling(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.CurveFont, entity2x3.CurveFontScaling);
        }
        static void DefaultConvertCurveStyleFontPattern(Ifc4.IfcDatabase db4, Ifc2x3.IfcCurveStyleFontPattern entity2x3)
        {
            // Visible and invisible segment lengths share a type; the order shown is what keeps a
            // dash from being read as a gap.
            new Ifc4.IfcCurveStyleFontPattern(db4, entity2x3.IfcId, entity2x3.VisibleSegmentLength, entity2x3.InvisibleSegmentLength);
        }
        static void DefaultConvertDamperType(Ifc4.IfcDatabase db4, Ifc2x3.IfcDamperType entity2x3)
        {
            new Ifc4.IfcDamperType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertDamperTypeEnum(entity2x3.PredefinedType));
        }
        static void DefaultConvertDerivedProfileDef(Ifc4.IfcDatabase db4, Ifc2x3.IfcDerivedProfileDef entity2x3)
        {
            // ProfileType goes through ConvertProfileTypeEnum, the same helper the ellipse profile
            // uses; ParentProfile, Operator and Label are copied.
            new Ifc4.IfcDerivedProfileDef(db4, entity2x3.IfcId, ConvertProfileTypeEnum(entity2x3.ProfileType), entity2x3.ProfileName, entity2x3.ParentProfile, entity2x3.Operator, entity2x3.Label);
        }
        static void DefaultConvertDerivedUnit(Ifc4.IfcDatabase db4, Ifc2x3.IfcDerivedUnit entity2x3)
        {
            // UnitType here uses ConvertDerivedUnitEnum, not ConvertUnitEnum, because it belongs
            // to a different enumeration; UserDefinedType is still copied next to it.
            new Ifc4.IfcDerivedUnit(db4, entity2x3.IfcId, entity2x3.Elements, ConvertDerivedUnitEnum(entity2x3.UnitType), entity2x3.UserDefinedType);
        }
        static void DefaultConvertDerivedUnitElement(Ifc4.IfcDatabase db4, Ifc2x3.IfcDerivedUnitElement entity2x3)
        {
            new Ifc4.IfcDerivedUnitElement(db4, entity2x3.IfcId, entity2x3.Unit, entity2x3.Exponent);
        }
        static void DefaultConvertDimensionalExponents(Ifc4.IfcDatabase db4, Ifc2x3.IfcDimensionalExponents entity2x3)
        {
            // The seven exponents are all passed in one fixed order, from length to luminous
            // intensity; since they have the same type, a reordering would not be caught at
            // compile time and would silently change the unit's dimensions.
            new Ifc4.IfcDimensionalExponents(db4, entity2x3.IfcId, entity2x3.LengthExponent, entity2x3.MassExponent, entity2x3.TimeExponent, entity2x3.ElectricCurrentExponent, entity2x3.ThermodynamicTemperatureExponent, entity2x3.AmountOfSubstanceExponent, entity2x3.LuminousIntensityExponent);
        }
        static void DefaultConvertDirection(Ifc4.IfcDatabase db4, Ifc2x3.IfcDirection entity2x3)
        {
            new Ifc4.IfcDirection(db4, entity2x3.IfcId, entity2x3.DirectionRatios);
        }
        static void DefaultConvertDiscreteAccessory(Ifc4.IfcDatabase db4, Ifc2x3.IfcDiscreteAccessory entity2x3)
        {
            // The occurrence's predefined type is flagged Null with the NULL member, so no value
            // is set on it.
            new Ifc4.IfcDiscreteAccessory(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, new Entry<Ifc4.IfcDiscreteAccessoryTypeEnum>(DataEntry.Null, Ifc4.IfcDiscreteAccessoryTypeEnum.NULL));
        }
        static void DefaultConvertDiscreteAccessoryType(Ifc4.IfcDatabase db4, Ifc2x3.IfcDiscreteAccessoryType entity2x3)
        {
            // The type object, by contrast, receives DataEntry.Value with NOTDEFINED, so it always
            // has a set predefined type; the source PredefinedType is not read.
            new Ifc4.IfcDiscreteAccessoryType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, new Entry<Ifc4.IfcDiscreteAccessoryTypeEnum>(DataEntry.Value, Ifc4.IfcDiscreteAccessoryTypeEnum.NOTDEFINED));
        }
        static void DefaultConvertDistributionChamberElement(Ifc4.IfcDatabase db4, Ifc2x3.IfcDistributionChamberElement entity2x3)
        {
            // Like the discrete accessory, the chamber occurrence gets a Null predefined type,
            // while its type object below maps the source PredefinedType through
            // ConvertDistributionChamberElementTypeEnum.
            new Ifc4.IfcDistributionChamberElement(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, new Entry<Ifc4.IfcDistributionChamberElementTypeEnum>(DataEntry.Null, Ifc4.IfcDistributionChamberElementTypeEnum.NULL));
        }
        static void DefaultConvertDistributionChamberElementType(Ifc4.IfcDatabase db4, Ifc2x3.IfcDistributionChamberElementType entity2x3)
        {
            new Ifc4.IfcDistributionChamberElementType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertDistributionChamberElementTypeEnum(entity2x3.PredefinedType));
        }
        static void DefaultConvertDistributionElement(Ifc4.IfcDatabase db4, Ifc2x3.IfcDistributionElement entity2x3)
        {
            // Plain element: the nine product attributes through Tag are copied and no enum is
            // involved.
            new Ifc4.IfcDistributionElement(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag);
        }
        static void DefaultConvertDistributionElementType(Ifc4.IfcDatabase db4, Ifc2x3.IfcDistributionElementType entity2x3)
        {
            // Plain type object with no predefined type, so nothing needs remapping.
            new Ifc4.IfcDistributionElementType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType);
        }
        static void DefaultConvertDistributionFlowElement(Ifc4.IfcDatabase db4, Ifc2x3.IfcDistributionFlowElement entity2x3)
        {
            // Same product attributes as the distribution element; no predefined type is passed.
            new Ifc4.IfcDistributionFlowElement(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag);
        }
        static void DefaultConvertDistributionPort(Ifc4.IfcDatabase db4, Ifc2x3.IfcDistributionPort entity2x3)
        {
            // A port passes no Tag; FlowDirection is remapped through ConvertFlowDirectionEnum,
            // and the two further enums (port type and distribution system) are flagged Null with
            // their NULL members.
            new Ifc4.IfcDistributionPort(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, ConvertFlowDirectionEnum(entity2x3.FlowDirection), new Entry<Ifc4.IfcDistributionPortTypeEnum>(DataEntry.Null, Ifc4.IfcDistributionPortTypeEnum.NULL), new Entry<Ifc4.IfcDistributionSystemEnum>(DataEntry.Null, Ifc4.IfcDistributionSystemEnum.NULL));
        }
        static void DefaultConvertDocumentReference(Ifc4.IfcDatabase db4, Ifc2x3.IfcDocumentReference entity2x3)
        {
            // The description is new and marked Null. ReferencedDocument is the document
            // information whose DocumentReferences lists this reference in the older schema.
            new Ifc4.IfcDocumentReference(db4, entity2x3.IfcId, entity2x3.Location, entity2x3.ItemReference, entity2x3.Name, new Entry<IfcId>(DataEntry.Null, IfcId.Null), FirstOwner(entity2x3.ReferenceToDocument));
        }
        static void DefaultConvertDoor(Ifc4.IfcDatabase db4, Ifc2x3.IfcDoor entity2x3)
        {
            // OverallHeight and OverallWidth are copied; the trailing door type, operation type
            // and one IfcId are all flagged Null, so those values are not taken from the source.
            new Ifc4.IfcDoor(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, entity2x3.OverallHeight, entity2x3.OverallWidth, new Entry<Ifc4.IfcDoorTypeEnum>(DataEntry.Null, Ifc4.IfcDoorTypeEnum.NULL), new Entry<Ifc4.IfcDoorTypeOperationEnum>(DataEntry.Null, Ifc4.IfcDoorTypeOperationEnum.NULL), new Entry<IfcId>(DataEntry.Null, IfcId.Null));
        }
        static void DefaultConvertDoorLiningProperties(Ifc4.IfcDatabase db4, Ifc2x3.IfcDoorLiningProperties entity2x3)
        {
            // The ten lining and threshold measures plus ShapeAspectStyle are copied in order; the
            // two trailing doubles are flagged Null with 0. All measures share one type, so their
            // order alone decides which value lands in which slot.
            new Ifc4.IfcDoorLiningProperties(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.LiningDepth, entity2x3.LiningThickness, entity2x3.ThresholdDepth, entity2x3.ThresholdThickness, entity2x3.TransomThickness, entity2x3.TransomOffset, entity2x3.LiningOffset, entity2x3.ThresholdOffset, entity2x3.CasingThickness, entity2x3.CasingDepth, entity2x3.ShapeAspectStyle, new Entry<double>(DataEntry.Null, 0), new Entry<double>(DataEntry.Null, 0));
        }
        static void DefaultConvertDoorPanelProperties(Ifc4.IfcDatabase db4, Ifc2x3.IfcDoorPanelProperties entity2x3)
        {
            // Two enums are remapped here, panel operation and panel position, each placed between
            // the copied PanelDepth and PanelWidth measures to match the constructor's order.
            new Ifc4.IfcDoorPanelProperties(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.PanelDepth, ConvertDoorPanelOperationEnum(entity2x3.PanelOperation), entity2x3.PanelWidth, ConvertDoorPanelPositionEnum(entity2x3.PanelPosition), entity2x3.ShapeAspectStyle);
        }
        static void DefaultConvertDoorStyle(Ifc4.IfcDatabase db4, Ifc2x3.IfcDoorStyle entity2x3)
        {
            // The door style ends at Tag with no ElementType, unlike the type objects above; its
            // two enums go through separate operation and construction helpers, and both flags are
            // copied.
            new Ifc4.IfcDoorStyle(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, ConvertDoorStyleOperationEnum(entity2x3.OperationType), ConvertDoorStyleConstructionEnum(entity2x3.ConstructionType), entity2x3.ParameterTakesPrecedence, entity2x3.Sizeable);
        }
        static void DefaultConvertDraughtingPreDefinedColour(Ifc4.IfcDatabase db4, Ifc2x3.IfcDraughtingPreDefinedColour entity2x3)
        {
            // The predefined colour is identified only by its Name, so that is the only attribute
            // copied.
            new Ifc4.IfcDraughtingPreDefinedColour(db4, entity2x3.IfcId, entity2x3.Name);
        }
        static void DefaultConvertDraughtingPreDefinedCurveFont(Ifc4.IfcDatabase db4, Ifc2x3.IfcDraughtingPreDefinedCurveFont entity2x3)
        {
            // The curve font is rebuilt the same way as the colour above, from its Name only.
            new Ifc4.IfcDraughtingPreDefinedCurveFont(db4, entity2x3.IfcId, entity2x3.Name);
        }
        static void DefaultConvertDuctFittingType(Ifc4.IfcDatabase db4, Ifc2x3.IfcDuctFittingType entity2x3)
        {
            // Duct fitting, segment and silencer types follow the type-object template, each with
            // its own enum helper.
            new Ifc4.IfcDuctFittingType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertDuctFittingTypeEnum(entity2x3.PredefinedType));
        }
        static void DefaultConvertDuctSegmentType(Ifc4.IfcDatabase db4, Ifc2x3.IfcDuctSegmentType entity2x3)
        {
            new Ifc4.IfcDuctSegmentType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertDuctSegmentTypeEnum(entity2x3.PredefinedType));
        }
        static void DefaultConvertDuctSilencerType(Ifc4.IfcDatabase db4, Ifc2x3.IfcDuctSilencerType entity2x3)
        {
            new Ifc4.IfcDuctSilencerType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertDuctSilencerTypeEnum(entity2x3.PredefinedType));
        }
        static void DefaultConvertEdge(Ifc4.IfcDatabase db4, Ifc2x3.IfcEdge entity2x3)
        {
            // The start and end vertices are copied in the order given; passing them the other way
            // round would reverse the edge.
            new Ifc4.IfcEdge(db4, entity2x3.IfcId, entity2x3.EdgeStart, entity2x3.EdgeEnd);
        }
        static void DefaultConvertEdgeCurve(Ifc4.IfcDatabase db4, Ifc2x3.IfcEdgeCurve entity2x3)
        {
            // Adds the edge geometry and SameSense, which tells whether the edge runs the same way
            // as its curve.
            new Ifc4.IfcEdgeCurve(db4, entity2x3.IfcId, entity2x3.EdgeStart, entity2x3.EdgeEnd, entity2x3.EdgeGeometry, entity2x3.SameSense);
        }
        static void DefaultConvertEdgeLoop(Ifc4.IfcDatabase db4, Ifc2x3.IfcEdgeLoop entity2x3)
        {
            // The edge list is passed whole, so its order, which sets the loop's path, is kept.
            new Ifc4.IfcEdgeLoop(db4, entity2x3.IfcId, entity2x3.EdgeList);
        }
        static void DefaultConvertElectricFlowStorageDeviceType(Ifc4.IfcDatabase db4, Ifc2x3.IfcElectricFlowStorageDeviceType entity2x3)
        {
            // The four electric types below repeat the type-object template, differing only in the
            // enum helper.
            new Ifc4.IfcElectricFlowStorageDeviceType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertElectricFlowStorageDeviceTypeEnum(entity2x3.PredefinedType));
        }
        static void DefaultConvertElectricGeneratorType(Ifc4.IfcDatabase db4, Ifc2x3.IfcElectricGeneratorType entity2x3)
        {
            new Ifc4.IfcElectricGeneratorType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertElectricGeneratorTypeEnum(entity2x3.PredefinedType));
        }
        static void DefaultConvertElectricMotorType(Ifc4.IfcDatabase db4, Ifc2x3.IfcElectricMotorType entity2x3)
        {
            new Ifc4.IfcElectricMotorType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertElectricMotorTypeEnum(entity2x3.PredefinedType));
        }
        static void DefaultConvertElectricTimeControlType(Ifc4.IfcDatabase db4, Ifc2x3.IfcElectricTimeControlType entity2x3)
        {
            new Ifc4.IfcElectricTimeControlType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertElectricTimeControlTypeEnum(entity2x3.PredefinedType));
        }
        static void DefaultConvertElementAssembly(Ifc4.IfcDatabase db4, Ifc2x3.IfcElementAssembly entity2x3)
        {
            // Both AssemblyPlace and PredefinedType are remapped, each through its own helper,
            // after the copied product attributes.
            new Ifc4.IfcElementAssembly(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, ConvertAssemblyPlaceEnum(entity2x3.AssemblyPlace), ConvertElementAssemblyTypeEnum(entity2x3.PredefinedType));
        }
        static void DefaultConvertElementQuantity(Ifc4.IfcDatabase db4, Ifc2x3.IfcElementQuantity entity2x3)
        {
            // MethodOfMeasurement and the Quantities list are copied; the quantities keep their
            // ids, so they must be converted under the same ids for the set to resolve.
            new Ifc4.IfcElementQuantity(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.MethodOfMeasurement, entity2x3.Quantities);
        }
        static void DefaultConvertEllipse(Ifc4.IfcDatabase db4, Ifc2x3.IfcEllipse entity2x3)
        {
            // SemiAxis1 and SemiAxis2 share a type, and keeping their order keeps each axis length
            // with the right direction of Position.
            new Ifc4.IfcEllipse(db4, entity2x3.IfcId, entity2x3.Position, entity2x3.SemiAxis1, entity2x3.SemiAxis2);
        }
        static void DefaultConvertEllipseProfileDef(Ifc4.IfcDatabase db4, Ifc2x3.IfcEllipseProfileDef entity2x3)
        {
            // Same profile-type mapping as the derived profile, followed by the copied position
            // and semi-axes.
            new Ifc4.IfcEllipseProfileDef(db4, entity2x3.IfcId, ConvertProfileTypeEnum(entity2x3.ProfileType), entity2x3.ProfileName, entity2x3.Position, entity2x3.SemiAxis1, entity2x3.SemiAxis2);
        }
        static void DefaultConvertEnergyConversionDevice(Ifc4.IfcDatabase db4, Ifc2x3.IfcEnergyConversionDevice entity2x3)
        {
            // No predefined type is passed for this device, so only the product attributes are
            // copied.
            new Ifc4.IfcEnergyConversionDevice(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag);
        }
        static void DefaultConvertEvaporativeCoolerType(Ifc4.IfcDatabase db4, Ifc2x3.IfcEvaporativeCoolerType entity2x3)
        {
            // Evaporative cooler and evaporator types follow the type-object template with their
            // own helpers.
            new Ifc4.IfcEvaporativeCoolerType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertEvaporativeCoolerTypeEnum(entity2x3.PredefinedType));
        }
        static void DefaultConvertEvaporatorType(Ifc4.IfcDatabase db4, Ifc2x3.IfcEvaporatorType entity2x3)
        {
            new Ifc4.IfcEvaporatorType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertEvaporatorTypeEnum(entity2x3.PredefinedType));
        }
        static void DefaultConvertExternallyDefinedHatchStyle(Ifc4.IfcDatabase db4, Ifc2x3.IfcExternallyDefinedHatchStyle entity2x3)
        {
            // The three externally defined styles and font below take Location, ItemReference and
            // Name in the same order.
            new Ifc4.IfcExternallyDefinedHatchStyle(db4, entity2x3.IfcId, entity2x3.Location, entity2x3.ItemReference, entity2x3.Name);
        }
        static void DefaultConvertExternallyDefinedSurfaceStyle(Ifc4.IfcDatabase db4, Ifc2x3.IfcExternallyDefinedSurfaceStyle entity2x3)
        {
            new Ifc4.IfcExternallyDefinedSurfaceStyle(db4, entity2x3.IfcId, entity2x3.Location, entity2x3.ItemReference, entity2x3.Name);
        }
        static void DefaultConvertExternallyDefinedTextFont(Ifc4.IfcDatabase db4, Ifc2x3.IfcExternallyDefinedTextFont entity2x3)
        {
            new Ifc4.IfcExternallyDefinedTextFont(db4, entity2x3.IfcId, entity2x3.Location, entity2x3.ItemReference, entity2x3.Name);
        }
        static void DefaultConvertExtrudedAreaSolid(Ifc4.IfcDatabase db4, Ifc2x3.IfcExtrudedAreaSolid entity2x3)
        {
            // Swept area, position, extrusion direction and depth are copied; Depth is the only
            // plain number.
            new Ifc4.IfcExtrudedAreaSolid(db4, entity2x3.IfcId, entity2x3.SweptArea, entity2x3.Position, entity2x3.ExtrudedDirection, entity2x3.Depth);
        }
        static void DefaultConvertFace(Ifc4.IfcDatabase db4, Ifc2x3.IfcFace entity2x3)
        {
            // The face is built from its Bounds collection alone.
            new Ifc4.IfcFace(db4, entity2x3.IfcId, entity2x3.Bounds);
        }
        static void DefaultConvertFaceBasedSurfaceModel(Ifc4.IfcDatabase db4, Ifc2x3.IfcFaceBasedSurfaceModel entity2x3)
        {
            new Ifc4.IfcFaceBasedSurfaceModel(db4, entity2x3.IfcId, entity2x3.FbsmFaces);
        }
        static void DefaultConvertFaceBound(Ifc4.IfcDatabase db4, Ifc2x3.IfcFaceBound entity2x3)
        {
            // The bound and plain face bound share arguments; only the constructor chosen decides
            // which bound is outer, so the source class must match the target class.
            new Ifc4.IfcFaceBound(db4, entity2x3.IfcId, entity2x3.Bound, entity2x3.Orientation);
        }
        static void DefaultConvertFaceOuterBound(Ifc4.IfcDatabase db4, Ifc2x3.IfcFaceOuterBound entity2x3)
        {
            new Ifc4.IfcFaceOuterBound(db4, entity2x3.IfcId, entity2x3.Bound, entity2x3.Orientation);
        }
        static void DefaultConvertFaceSurface(Ifc4.IfcDatabase db4, Ifc2x3.IfcFaceSurface entity2x3)
        {
            // Extends the face with its surface reference and the SameSense flag, copied from the
            // source.
            new Ifc4.IfcFaceSurface(db4, entity2x3.IfcId, entity2x3.Bounds, entity2x3.FaceSurface, entity2x3.SameSense);
        }
        static void DefaultConvertFacetedBrep(Ifc4.IfcDatabase db4, Ifc2x3.IfcFacetedBrep entity2x3)
        {
            // The faceted brep carries only its Outer shell reference, passed through as it
            // stands.
            new Ifc4.IfcFacetedBrep(db4, entity2x3.IfcId, entity2x3.Outer);
        }
    }
}
