/*
 * Each method rebuilds one Ifc2x3 entity as its Ifc4 counterpart by calling the Ifc4 constructor
 * with the target database, the source entity's own IfcId and its attribute values. Most
 * attributes, including references to other entities, are passed through unchanged. Enumeration
 * attributes go through a mapping helper, such as ConvertProfileTypeEnum, a per-type
 * PredefinedType mapper, ConvertBooleanOperator, ConvertTransitionCode or
 * ConvertElementCompositionEnum. Ifc4 attributes with no Ifc2x3 source get an Entry built here in
 * the DataEntry.Null state. The constructed object is neither stored nor returned, so any lasting
 * effect comes from what its constructor does with db4. The methods keep no shared state, and the
 * one helper defined here, ConvertCompositionTypeToProxyType, turns the old composition enum into
 * the proxy's predefined type.
 */
using System.Collections.ObjectModel;
using NotIfc;
using Ifc2x3 = NotIfc.Ifc2x3;
using Ifc4 = NotIfc.Ifc4;
namespace NotIfc.Ifc2x3
{
    public static partial class Conversion
    {
        static void DefaultConvertActionRequest(Ifc4.IfcDatabase db4, Ifc2x3.IfcActionRequest entity2x3)
        {
            // The old RequestID becomes the Identification. The newer predefined type, status and long
            // description have no source and are written as Null.
            new Ifc4.IfcActionRequest(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.RequestID, new Entry<Ifc4.IfcActionRequestTypeEnum>(DataEntry.Null, Ifc4.IfcActionRequestTypeEnum.NULL), new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null));
        }
        /// <summary>
        /// Actor conversion is a straight copy of its seven attributes.
        /// </summary>
        static void DefaultConvertActor(Ifc4.IfcDatabase db4, Ifc2x3.IfcActor entity2x3)
        {
            // TheActor is copied as the stored reference, so the Ifc4 actor points at whatever
            // entity that reference names; the referenced entity is not converted by this call.
            new Ifc4.IfcActor(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.TheActor);
        }
        /// <summary>
        /// Type objects share one shape. The ten values from IfcId through ElementType are copied,
        /// and only PredefinedType passes through a per-type mapper, here ConvertActuatorTypeEnum.
        /// Every other method in this file whose name ends in Type repeats this pattern and differs
        /// only in which mapper it calls.
        /// </summary>
        static void DefaultConvertActuatorType(Ifc4.IfcDatabase db4, Ifc2x3.IfcActuatorType entity2x3)
        {
            new Ifc4.IfcActuatorType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertActuatorTypeEnum(entity2x3.PredefinedType));
        }
        static void DefaultConvertAirTerminalBoxType(Ifc4.IfcDatabase db4, Ifc2x3.IfcAirTerminalBoxType entity2x3)
        {
            new Ifc4.IfcAirTerminalBoxType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertAirTerminalBoxTypeEnum(entity2x3.PredefinedType));
        }
        static void DefaultConvertAirToAirHeatRecoveryType(Ifc4.IfcDatabase db4, Ifc2x3.IfcAirToAirHeatRecoveryType entity2x3)
        {
            new Ifc4.IfcAirToAirHeatRecoveryType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertAirToAirHeatRecoveryTypeEnum(entity2x3.PredefinedType));
        }
        static void DefaultConvertAlarmType(Ifc4.IfcDatabase db4, Ifc2x3.IfcAlarmType entity2x3)
        {
            new Ifc4.IfcAlarmType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertAlarmTypeEnum(entity2x3.PredefinedType));
        }
        /// <summary>
        /// Unlike the beam and column occurrences below, an annotation takes no extra Ifc4-only
        /// argument, so nothing is filled with Null here. Placement and representation are copied
        /// as references.
        /// </summary>
        static void DefaultConvertAnnotation(Ifc4.IfcDatabase db4, Ifc2x3.IfcAnnotation entity2x3)
        {
            new Ifc4.IfcAnnotation(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation);
        }
        /// <summary>
        /// Only the boundaries carry over. InnerBoundaries is handed over as the whole collection,
        /// with no per-item conversion.
        /// </summary>
        static void DefaultConvertAnnotationFillArea(Ifc4.IfcDatabase db4, Ifc2x3.IfcAnnotationFillArea entity2x3)
        {
            new Ifc4.IfcAnnotationFillArea(db4, entity2x3.IfcId, entity2x3.OuterBoundary, entity2x3.InnerBoundaries);
        }
        /// <summary>
        /// The four application attributes are passed in the constructor's positional order.
        /// Reordering them would move values between fields without any translation step to catch
        /// it.
        /// </summary>
        static void DefaultConvertApplication(Ifc4.IfcDatabase db4, Ifc2x3.IfcApplication entity2x3)
        {
            new Ifc4.IfcApplication(db4, entity2x3.IfcId, entity2x3.ApplicationDeveloper, entity2x3.Version, entity2x3.ApplicationFullName, entity2x3.ApplicationIdentifier);
        }
        /// <summary>
        /// In profile definitions the only converted attribute is ProfileType, via
        /// ConvertProfileTypeEnum. The name and curve references are copied. The other profile
        /// methods below follow the same pattern.
        /// </summary>
        static void DefaultConvertArbitraryClosedProfileDef(Ifc4.IfcDatabase db4, Ifc2x3.IfcArbitraryClosedProfileDef entity2x3)
        {
            new Ifc4.IfcArbitraryClosedProfileDef(db4, entity2x3.IfcId, ConvertProfileTypeEnum(entity2x3.ProfileType), entity2x3.ProfileName, entity2x3.OuterCurve);
        }
        static void DefaultConvertArbitraryOpenProfileDef(Ifc4.IfcDatabase db4, Ifc2x3.IfcArbitraryOpenProfileDef entity2x3)
        {
            new Ifc4.IfcArbitraryOpenProfileDef(db4, entity2x3.IfcId, ConvertProfileTypeEnum(entity2x3.ProfileType), entity2x3.ProfileName, entity2x3.Curve);
        }
        /// <summary>
        /// InnerCurves is passed as a collection, so the number and order of voids stay as in the
        /// source.
        /// </summary>
        static void DefaultConvertArbitraryProfileDefWithVoids(Ifc4.IfcDatabase db4, Ifc2x3.IfcArbitraryProfileDefWithVoids entity2x3)
        {
            new Ifc4.IfcArbitraryProfileDefWithVoids(db4, entity2x3.IfcId, ConvertProfileTypeEnum(entity2x3.ProfileType), entity2x3.ProfileName, entity2x3.OuterCurve, entity2x3.InnerCurves);
        }
        /// <summary>
        /// Placements copy only references to their location point and direction entities; no
        /// geometry is recomputed.
        /// </summary>
        static void DefaultConvertAxis1Placement(Ifc4.IfcDatabase db4, Ifc2x3.IfcAxis1Placement entity2x3)
        {
            new Ifc4.IfcAxis1Placement(db4, entity2x3.IfcId, entity2x3.Location, entity2x3.Axis);
        }
        /// <summary>
        /// The 2D placement has Location and RefDirection only, with no Axis argument.
        /// </summary>
        static void DefaultConvertAxis2Placement2D(Ifc4.IfcDatabase db4, Ifc2x3.IfcAxis2Placement2D entity2x3)
        {
            new Ifc4.IfcAxis2Placement2D(db4, entity2x3.IfcId, entity2x3.Location, entity2x3.RefDirection);
        }
        /// <summary>
        /// The arguments are positional: Axis comes before RefDirection. Both are direction
        /// references, so exchanging them would silently swap the placement's axes.
        /// </summary>
        static void DefaultConvertAxis2Placement3D(Ifc4.IfcDatabase db4, Ifc2x3.IfcAxis2Placement3D entity2x3)
        {
            new Ifc4.IfcAxis2Placement3D(db4, entity2x3.IfcId, entity2x3.Location, entity2x3.Axis, entity2x3.RefDirection);
        }
        /// <summary>
        /// The predefined type lives on the type object, which is why this method differs from
        /// DefaultConvertBeamType just below.
        /// </summary>
        static void DefaultConvertBeam(Ifc4.IfcDatabase db4, Ifc2x3.IfcBeam entity2x3)
        {
            // The old beam occurrence has no PredefinedType, so it gets a Null entry; the type object
            // carries the predefined type instead.
            new Ifc4.IfcBeam(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, new Entry<Ifc4.IfcBeamTypeEnum>(DataEntry.Null, Ifc4.IfcBeamTypeEnum.NULL));
        }
        static void DefaultConvertBeamType(Ifc4.IfcDatabase db4, Ifc2x3.IfcBeamType entity2x3)
        {
            new Ifc4.IfcBeamType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertBeamTypeEnum(entity2x3.PredefinedType));
        }
        /// <summary>
        /// The block keeps its Position reference, followed by its X, Y and Z lengths in that
        /// order.
        /// </summary>
        static void DefaultConvertBlock(Ifc4.IfcDatabase db4, Ifc2x3.IfcBlock entity2x3)
        {
            new Ifc4.IfcBlock(db4, entity2x3.IfcId, entity2x3.Position, entity2x3.XLength, entity2x3.YLength, entity2x3.ZLength);
        }
        static void DefaultConvertBoilerType(Ifc4.IfcDatabase db4, Ifc2x3.IfcBoilerType entity2x3)
        {
            new Ifc4.IfcBoilerType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertBoilerTypeEnum(entity2x3.PredefinedType));
        }
        /// <summary>
        /// Same argument shape as DefaultConvertBooleanResult below, with the operator mapped and
        /// both operand references kept.
        /// </summary>
        static void DefaultConvertBooleanClippingResult(Ifc4.IfcDatabase db4, Ifc2x3.IfcBooleanClippingResult entity2x3)
        {
            new Ifc4.IfcBooleanClippingResult(db4, entity2x3.IfcId, ConvertBooleanOperator(entity2x3.Operator), entity2x3.FirstOperand, entity2x3.SecondOperand);
        }
        static void DefaultConvertBooleanResult(Ifc4.IfcDatabase db4, Ifc2x3.IfcBooleanResult entity2x3)
        {
            // The operator goes through the enum mapping; both operands keep their ids.
            new Ifc4.IfcBooleanResult(db4, entity2x3.IfcId, ConvertBooleanOperator(entity2x3.Operator), entity2x3.FirstOperand, entity2x3.SecondOperand);
        }
        /// <summary>
        /// Corner is a point reference, followed by the three extents in X, Y, Z order.
        /// </summary>
        static void DefaultConvertBoundingBox(Ifc4.IfcDatabase db4, Ifc2x3.IfcBoundingBox entity2x3)
        {
            new Ifc4.IfcBoundingBox(db4, entity2x3.IfcId, entity2x3.Corner, entity2x3.XDim, entity2x3.YDim, entity2x3.ZDim);
        }
        /// <summary>
        /// AgreementFlag and the Enclosure reference are copied together with the base surface.
        /// Nothing here checks that the enclosing box is consistent with the surface.
        /// </summary>
        static void DefaultConvertBoxedHalfSpace(Ifc4.IfcDatabase db4, Ifc2x3.IfcBoxedHalfSpace entity2x3)
        {
            new Ifc4.IfcBoxedHalfSpace(db4, entity2x3.IfcId, entity2x3.BaseSurface, entity2x3.AgreementFlag, entity2x3.Enclosure);
        }
        /// <summary>
        /// Building and storey both use ConvertElementCompositionEnum. The proxy element further
        /// down maps the same kind of source value with a different helper because its target enum
        /// differs.
        /// </summary>
        static void DefaultConvertBuilding(Ifc4.IfcDatabase db4, Ifc2x3.IfcBuilding entity2x3)
        {
            // CompositionType goes through the enum mapping; the elevations and address are copied.
            new Ifc4.IfcBuilding(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.LongName, ConvertElementCompositionEnum(entity2x3.CompositionType), entity2x3.ElevationOfRefHeight, entity2x3.ElevationOfTerrain, entity2x3.BuildingAddress);
        }
        /// <summary>
        /// The part therefore loses no source data; Ifc4 simply gains an attribute that starts out
        /// absent.
        /// </summary>
        static void DefaultConvertBuildingElementPart(Ifc4.IfcDatabase db4, Ifc2x3.IfcBuildingElementPart entity2x3)
        {
            // The old part has no PredefinedType, so it gets a Null entry.
            new Ifc4.IfcBuildingElementPart(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, new Entry<Ifc4.IfcBuildingElementPartTypeEnum>(DataEntry.Null, Ifc4.IfcBuildingElementPartTypeEnum.NULL));
        }
        /// <summary>
        /// The conversion uses the local ConvertCompositionTypeToProxyType rather than
        /// ConvertElementCompositionEnum, since the target here is the proxy's predefined type, not
        /// a composition enum.
        /// </summary>
        static void DefaultConvertBuildingElementProxy(Ifc4.IfcDatabase db4, Ifc2x3.IfcBuildingElementProxy entity2x3)
        {
            // The old CompositionType (COMPLEX, ELEMENT, PARTIAL) becomes the PredefinedType, which
            // has members of the same names.
            new Ifc4.IfcBuildingElementProxy(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, ConvertCompositionTypeToProxyType(entity2x3.CompositionType));
        }
        static void DefaultConvertBuildingElementProxyType(Ifc4.IfcDatabase db4, Ifc2x3.IfcBuildingElementProxyType entity2x3)
        {
            new Ifc4.IfcBuildingElementProxyType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertBuildingElementProxyTypeEnum(entity2x3.PredefinedType));
        }
        /// <summary>
        /// Like the building, the storey maps CompositionType and copies Elevation as a plain
        /// value.
        /// </summary>
        static void DefaultConvertBuildingStorey(Ifc4.IfcDatabase db4, Ifc2x3.IfcBuildingStorey entity2x3)
        {
            new Ifc4.IfcBuildingStorey(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.LongName, ConvertElementCompositionEnum(entity2x3.CompositionType), entity2x3.Elevation);
        }
        static void DefaultConvertCableCarrierFittingType(Ifc4.IfcDatabase db4, Ifc2x3.IfcCableCarrierFittingType entity2x3)
        {
            new Ifc4.IfcCableCarrierFittingType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertCableCarrierFittingTypeEnum(entity2x3.PredefinedType));
        }
        static void DefaultConvertCableCarrierSegmentType(Ifc4.IfcDatabase db4, Ifc2x3.IfcCableCarrierSegmentType entity2x3)
        {
            new Ifc4.IfcCableCarrierSegmentType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertCableCarrierSegmentTypeEnum(entity2x3.PredefinedType));
        }
        static void DefaultConvertCableSegmentType(Ifc4.IfcDatabase db4, Ifc2x3.IfcCableSegmentType entity2x3)
        {
            new Ifc4.IfcCableSegmentType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertCableSegmentTypeEnum(entity2x3.PredefinedType));
        }
        /// <summary>
        /// Coordinates is passed as the whole collection, so a 2D point stays 2D and a 3D point
        /// stays 3D.
        /// </summary>
        static void DefaultConvertCartesianPoint(Ifc4.IfcDatabase db4, Ifc2x3.IfcCartesianPoint entity2x3)
        {
            new Ifc4.IfcCartesianPoint(db4, entity2x3.IfcId, entity2x3.Coordinates);
        }
        /// <summary>
        /// Transformation operators copy the axis references, the origin and the scale unchanged.
        /// </summary>
        static void DefaultConvertCartesianTransformationOperator2D(Ifc4.IfcDatabase db4, Ifc2x3.IfcCartesianTransformationOperator2D entity2x3)
        {
            new Ifc4.IfcCartesianTransformationOperator2D(db4, entity2x3.IfcId, entity2x3.Axis1, entity2x3.Axis2, entity2x3.LocalOrigin, entity2x3.Scale);
        }
        /// <summary>
        /// Scale2 is appended after the uniform Scale, matching the order the constructor expects.
        /// </summary>
        static void DefaultConvertCartesianTransformationOperator2DnonUniform(Ifc4.IfcDatabase db4, Ifc2x3.IfcCartesianTransformationOperator2DnonUniform entity2x3)
        {
            new Ifc4.IfcCartesianTransformationOperator2DnonUniform(db4, entity2x3.IfcId, entity2x3.Axis1, entity2x3.Axis2, entity2x3.LocalOrigin, entity2x3.Scale, entity2x3.Scale2);
        }
        /// <summary>
        /// In 3D, Axis3 comes after Scale rather than next to Axis1 and Axis2, so it has to stay in
        /// that position.
        /// </summary>
        static void DefaultConvertCartesianTransformationOperator3D(Ifc4.IfcDatabase db4, Ifc2x3.IfcCartesianTransformationOperator3D entity2x3)
        {
            new Ifc4.IfcCartesianTransformationOperator3D(db4, entity2x3.IfcId, entity2x3.Axis1, entity2x3.Axis2, entity2x3.LocalOrigin, entity2x3.Scale, entity2x3.Axis3);
        }
        /// <summary>
        /// The non-uniform 3D form appends Scale2 and Scale3 after Axis3, extending the 3D argument
        /// list in the same way the 2D non-uniform form extends the 2D one.
        /// </summary>
        static void DefaultConvertCartesianTransformationOperator3DnonUniform(Ifc4.IfcDatabase db4, Ifc2x3.IfcCartesianTransformationOperator3DnonUniform entity2x3)
        {
            new Ifc4.IfcCartesianTransformationOperator3DnonUniform(db4, entity2x3.IfcId, entity2x3.Axis1, entity2x3.Axis2, entity2x3.LocalOrigin, entity2x3.Scale, entity2x3.Axis3, entity2x3.Scale2, entity2x3.Scale3);
        }
        /// <summary>
        /// Thickness follows the centre curve reference and is copied as a plain value.
        /// </summary>
        static void DefaultConvertCenterLineProfileDef(Ifc4.IfcDatabase db4, Ifc2x3.IfcCenterLineProfileDef entity2x3)
        {
            new Ifc4.IfcCenterLineProfileDef(db4, entity2x3.IfcId, ConvertProfileTypeEnum(entity2x3.ProfileType), entity2x3.ProfileName, entity2x3.Curve, entity2x3.Thickness);
        }
        static void DefaultConvertChillerType(Ifc4.IfcDatabase db4, Ifc2x3.IfcChillerType entity2x3)
        {
            new Ifc4.IfcChillerType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertChillerTypeEnum(entity2x3.PredefinedType));
        }
        /// <summary>
        /// A circle keeps its Position reference and Radius.
        /// </summary>
        static void DefaultConvertCircle(Ifc4.IfcDatabase db4, Ifc2x3.IfcCircle entity2x3)
        {
            new Ifc4.IfcCircle(db4, entity2x3.IfcId, entity2x3.Position, entity2x3.Radius);
        }
        /// <summary>
        /// Same as the solid circle profile below, with WallThickness appended after Radius.
        /// </summary>
        static void DefaultConvertCircleHollowProfileDef(Ifc4.IfcDatabase db4, Ifc2x3.IfcCircleHollowProfileDef entity2x3)
        {
            new Ifc4.IfcCircleHollowProfileDef(db4, entity2x3.IfcId, ConvertProfileTypeEnum(entity2x3.ProfileType), entity2x3.ProfileName, entity2x3.Position, entity2x3.Radius, entity2x3.WallThickness);
        }
        static void DefaultConvertCircleProfileDef(Ifc4.IfcDatabase db4, Ifc2x3.IfcCircleProfileDef entity2x3)
        {
            new Ifc4.IfcCircleProfileDef(db4, entity2x3.IfcId, ConvertProfileTypeEnum(entity2x3.ProfileType), entity2x3.ProfileName, entity2x3.Position, entity2x3.Radius);
        }
        /// <summary>
        /// Closed shells and connected face sets, just below, take the same single CfsFaces
        /// collection of face references.
        /// </summary>
        static void DefaultConvertClosedShell(Ifc4.IfcDatabase db4, Ifc2x3.IfcClosedShell entity2x3)
        {
            new Ifc4.IfcClosedShell(db4, entity2x3.IfcId, entity2x3.CfsFaces);
        }
        static void DefaultConvertCoilType(Ifc4.IfcDatabase db4, Ifc2x3.IfcCoilType entity2x3)
        {
            new Ifc4.IfcCoilType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertCoilTypeEnum(entity2x3.PredefinedType));
        }
        /// <summary>
        /// Name comes before the three channel values, which pass in Red, Green, Blue order with no
        /// rescaling.
        /// </summary>
        static void DefaultConvertColourRgb(Ifc4.IfcDatabase db4, Ifc2x3.IfcColourRgb entity2x3)
        {
            new Ifc4.IfcColourRgb(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Red, entity2x3.Green, entity2x3.Blue);
        }
        static void DefaultConvertColumn(Ifc4.IfcDatabase db4, Ifc2x3.IfcColumn entity2x3)
        {
            // As for the beam, the old column occurrence has no PredefinedType.
            new Ifc4.IfcColumn(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag, new Entry<Ifc4.IfcColumnTypeEnum>(DataEntry.Null, Ifc4.IfcColumnTypeEnum.NULL));
        }
        static void DefaultConvertColumnType(Ifc4.IfcDatabase db4, Ifc2x3.IfcColumnType entity2x3)
        {
            new Ifc4.IfcColumnType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertColumnTypeEnum(entity2x3.PredefinedType));
        }
        /// <summary>
        /// HasProperties is copied as a collection of references. The nested properties are not
        /// converted inside this call.
        /// </summary>
        static void DefaultConvertComplexProperty(Ifc4.IfcDatabase db4, Ifc2x3.IfcComplexProperty entity2x3)
        {
            new Ifc4.IfcComplexProperty(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, entity2x3.UsageName, entity2x3.HasProperties);
        }
        /// <summary>
        /// Segments are referenced, not rebuilt here. The segment entities have their own method,
        /// DefaultConvertCompositeCurveSegment.
        /// </summary>
        static void DefaultConvertCompositeCurve(Ifc4.IfcDatabase db4, Ifc2x3.IfcCompositeCurve entity2x3)
        {
            new Ifc4.IfcCompositeCurve(db4, entity2x3.IfcId, entity2x3.Segments, entity2x3.SelfIntersect);
        }
        static void DefaultConvertCompositeCurveSegment(Ifc4.IfcDatabase db4, Ifc2x3.IfcCompositeCurveSegment entity2x3)
        {
            // Only the transition code needs translation.
            new Ifc4.IfcCompositeCurveSegment(db4, entity2x3.IfcId, ConvertTransitionCode(entity2x3.Transition), entity2x3.SameSense, entity2x3.ParentCurve);
        }
        /// <summary>
        /// Label follows the list of profile references. Only ProfileType is mapped.
        /// </summary>
        static void DefaultConvertCompositeProfileDef(Ifc4.IfcDatabase db4, Ifc2x3.IfcCompositeProfileDef entity2x3)
        {
            new Ifc4.IfcCompositeProfileDef(db4, entity2x3.IfcId, ConvertProfileTypeEnum(entity2x3.ProfileType), entity2x3.ProfileName, entity2x3.Profiles, entity2x3.Label);
        }
        static void DefaultConvertCompressorType(Ifc4.IfcDatabase db4, Ifc2x3.IfcCompressorType entity2x3)
        {
            new Ifc4.IfcCompressorType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertCompressorTypeEnum(entity2x3.PredefinedType));
        }
        static void DefaultConvertCondenserType(Ifc4.IfcDatabase db4, Ifc2x3.IfcCondenserType entity2x3)
        {
            new Ifc4.IfcCondenserType(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ApplicableOccurrence, entity2x3.HasPropertySets, entity2x3.RepresentationMaps, entity2x3.Tag, entity2x3.ElementType, ConvertCondenserTypeEnum(entity2x3.PredefinedType));
        }
        static void DefaultConvertConnectedFaceSet(Ifc4.IfcDatabase db4, Ifc2x3.IfcConnectedFaceSet entity2x3)
        {
            new Ifc4.IfcConnectedFaceSet(db4, entity2x3.IfcId, entity2x3.CfsFaces);
        }
        /// <summary>
        /// Both curve references are copied in relating-then-related order.
        /// </summary>
        static void DefaultConvertConnectionCurveGeometry(Ifc4.IfcDatabase db4, Ifc2x3.IfcConnectionCurveGeometry entity2x3)
        {
            new Ifc4.IfcConnectionCurveGeometry(db4, entity2x3.IfcId, entity2x3.CurveOnRelatingElement, entity2x3.CurveOnRelatedElement);
        }
        /// <summary>
        /// Returns an Entry for the proxy's predefined type. The data state is kept as is, except
        /// that a Value entry whose member is not COMPLEX, ELEMENT or PARTIAL falls back to
        /// NOTDEFINED.
        /// </summary>
        static Entry<Ifc4.IfcBuildingElementProxyTypeEnum> ConvertCompositionTypeToProxyType(Entry<IfcElementCompositionEnum> original)
        {
            // Null and inherited entries keep their state; the members map by name.
            if (original.Data != DataEntry.Value) return new Entry<Ifc4.IfcBuildingElementProxyTypeEnum>(original.Data, Ifc4.IfcBuildingElementProxyTypeEnum.NULL);
            // Worked cases: an Entry of (Value, ELEMENT) becomes (Value, ELEMENT); an Entry of
            // (Null, anything) has already returned above as (Null, NULL) without reaching this
            // switch.
            switch (original.Value)
            {
                case IfcElementCompositionEnum.COMPLEX: return new Entry<Ifc4.IfcBuildingElementProxyTypeEnum>(DataEntry.Value, Ifc4.IfcBuildingElementProxyTypeEnum.COMPLEX);
                case IfcElementCompositionEnum.ELEMENT: return new Entry<Ifc4.IfcBuildingElementProxyTypeEnum>(DataEntry.Value, Ifc4.IfcBuildingElementProxyTypeEnum.ELEMENT);
                case IfcElementCompositionEnum.PARTIAL: return new Entry<Ifc4.IfcBuildingElementProxyTypeEnum>(DataEntry.Value, Ifc4.IfcBuildingElementProxyTypeEnum.PARTIAL);
                // Any other member reaching here, still in the Value state, becomes NOTDEFINED
                // rather than Null, so the output always carries a value.
                default: return new Entry<Ifc4.IfcBuildingElementProxyTypeEnum>(DataEntry.Value, Ifc4.IfcBuildingElementProxyTypeEnum.NOTDEFINED);
            }
        }
    }
}
