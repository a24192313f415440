/*
 * Turns the list of string fields of one IFC 2x3 entity into an entity object, picking the parser
 * by the entity's class id. Read converts the class id into a position in one static table of
 * reader delegates, calls the delegate at that position and hands back its success flag and entity
 * unchanged. Every table entry takes the same four inputs: the database, the entity id, the QGuid
 * and the list of field strings. Class ids outside the table, and abstract classes that have a
 * slot in it, are rejected the same way: an ERROR goes to Obtevia.Messages.Handle and the result
 * is (false, null).
 */
using System;
using System.Collections.Generic;
using NotIfc.Ifc2x3;
using NotIfc;
using Obtevia;

namespace NotIfc.Ifc2x3 {

  /// <summary>
  /// Holds no instance state, only the shared table and the single lookup method that uses it, so
  /// callers go straight through Read. The table is built once when the type is first used and is
  /// then only read, never written.
  /// </summary>
  public static class EntityStringReaders {

    /// <summary>
    /// Lookup table whose position is the class id minus the offset used in Read, so entry order is
    /// the whole mapping. Adding, removing or reordering an entry shifts every later class onto the
    /// wrong parser. The abstract-class lambdas are there so their slots keep that alignment.
    /// Called for such an id, one of them reports an ERROR naming the class and returns (false,
    /// null) without looking at its arguments. Each method-group entry is converted to the Func
    /// type from its static Try…FromIfcString method. All of these entries must therefore share
    /// this exact signature and tuple shape.
    /// </summary>
    private static readonly Func<IfcDatabase, IfcId, QGuid, List<string>, (bool Success, IfcBase Entity)>[] _ifcEntityReaders = {
        IfcActorRole.TryActorRoleFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcAddress is ABSTRACT."); return (false, null); }
      , IfcPostalAddress.TryPostalAddressFromIfcString
      , IfcTelecomAddress.TryTelecomAddressFromIfcString
      , IfcApplication.TryApplicationFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcAppliedValue is ABSTRACT."); return (false, null); }
      , IfcCostValue.TryCostValueFromIfcString
      , IfcEnvironmentalImpactValue.TryEnvironmentalImpactValueFromIfcString
      , IfcAppliedValueRelationship.TryAppliedValueRelationshipFromIfcString
      , IfcApproval.TryApprovalFromIfcString
      , IfcApprovalActorRelationship.TryApprovalActorRelationshipFromIfcString
      , IfcApprovalPropertyRelationship.TryApprovalPropertyRelationshipFromIfcString
      , IfcApprovalRelationship.TryApprovalRelationshipFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcBoundaryCondition is ABSTRACT."); return (false, null); }
      , IfcBoundaryEdgeCondition.TryBoundaryEdgeConditionFromIfcString
      , IfcBoundaryFaceCondition.TryBoundaryFaceConditionFromIfcString
      , IfcBoundaryNodeCondition.TryBoundaryNodeConditionFromIfcString
      , IfcBoundaryNodeConditionWarping.TryBoundaryNodeConditionWarpingFromIfcString
      , IfcCalendarDate.TryCalendarDateFromIfcString
      , IfcClassification.TryClassificationFromIfcString
      , IfcClassificationItem.TryClassificationItemFromIfcString
      , IfcClassificationItemRelationship.TryClassificationItemRelationshipFromIfcString
      , IfcClassificationNotation.TryClassificationNotationFromIfcString
      , IfcClassificationNotationFacet.TryClassificationNotationFacetFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcColourSpecification is ABSTRACT."); return (false, null); }
      , IfcColourRgb.TryColourRgbFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcConnectionGeometry is ABSTRACT."); return (false, null); }
      , IfcConnectionCurveGeometry.TryConnectionCurveGeometryFromIfcString
      , IfcConnectionPointGeometry.TryConnectionPointGeometryFromIfcString
      , IfcConnectionPointEccentricity.TryConnectionPointEccentricityFromIfcString
      , IfcConnectionPortGeometry.TryConnectionPortGeometryFromIfcString
      , IfcConnectionSurfaceGeometry.TryConnectionSurfaceGeometryFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcConstraint is ABSTRACT."); return (false, null); }
      , IfcMetric.TryMetricFromIfcString
      , IfcObjective.TryObjectiveFromIfcString
      , IfcConstraintAggregationRelationship.TryConstraintAggregationRelationshipFromIfcString
      , IfcConstraintClassificationRelationship.TryConstraintClassificationRelationshipFromIfcString
      , IfcConstraintRelationship.TryConstraintRelationshipFromIfcString
      , IfcCoordinatedUniversalTimeOffset.TryCoordinatedUniversalTimeOffsetFromIfcString
      , IfcCurrencyRelationship.TryCurrencyRelationshipFromIfcString
      , IfcCurveStyleFont.TryCurveStyleFontFromIfcString
      , IfcCurveStyleFontAndScaling.TryCurveStyleFontAndScalingFromIfcString
      , IfcCurveStyleFontPattern.TryCurveStyleFontPatternFromIfcString
      , IfcDateAndTime.TryDateAndTimeFromIfcString
      , IfcDerivedUnit.TryDerivedUnitFromIfcString
      , IfcDerivedUnitElement.TryDerivedUnitElementFromIfcString
      , IfcDimensionalExponents.TryDimensionalExponentsFromIfcString
      , IfcDocumentElectronicFormat.TryDocumentElectronicFormatFromIfcString
      , IfcDocumentInformation.TryDocumentInformationFromIfcString
      , IfcDocumentInformationRelationship.TryDocumentInformationRelationshipFromIfcString
      , IfcDraughtingCalloutRelationship.TryDraughtingCalloutRelationshipFromIfcString
      , IfcDimensionCalloutRelationship.TryDimensionCalloutRelationshipFromIfcString
      , IfcDimensionPair.TryDimensionPairFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcExternalReference is ABSTRACT."); return (false, null); }
      , IfcClassificationReference.TryClassificationReferenceFromIfcString
      , IfcDocumentReference.TryDocumentReferenceFromIfcString
      , IfcExternallyDefinedHatchStyle.TryExternallyDefinedHatchStyleFromIfcString
      , IfcExternallyDefinedSurfaceStyle.TryExternallyDefinedSurfaceStyleFromIfcString
      , IfcExternallyDefinedSymbol.TryExternallyDefinedSymbolFromIfcString
      , IfcExternallyDefinedTextFont.TryExternallyDefinedTextFontFromIfcString
      , IfcLibraryReference.TryLibraryReferenceFromIfcString
      , IfcGridAxis.TryGridAxisFromIfcString
      , IfcIrregularTimeSeriesValue.TryIrregularTimeSeriesValueFromIfcString
      , IfcLibraryInformation.TryLibraryInformationFromIfcString
      , IfcLightDistributionData.TryLightDistributionDataFromIfcString
      , IfcLightIntensityDistribution.TryLightIntensityDistributionFromIfcString
      , IfcLocalTime.TryLocalTimeFromIfcString
      , IfcMaterial.TryMaterialFromIfcString
      , IfcMaterialClassificationRelationship.TryMaterialClassificationRelationshipFromIfcString
      , IfcMaterialLayer.TryMaterialLayerFromIfcString
      , IfcMaterialLayerSet.TryMaterialLayerSetFromIfcString
      , IfcMaterialLayerSetUsage.TryMaterialLayerSetUsageFromIfcString
      , IfcMaterialList.TryMaterialListFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcMaterialProperties is ABSTRACT."); return (false, null); }
      , IfcExtendedMaterialProperties.TryExtendedMaterialPropertiesFromIfcString
      , IfcFuelProperties.TryFuelPropertiesFromIfcString
      , IfcGeneralMaterialProperties.TryGeneralMaterialPropertiesFromIfcString
      , IfcHygroscopicMaterialProperties.TryHygroscopicMaterialPropertiesFromIfcString
      , IfcMechanicalMaterialProperties.TryMechanicalMaterialPropertiesFromIfcString
      , IfcMechanicalConcreteMaterialProperties.TryMechanicalConcreteMaterialPropertiesFromIfcString
      , IfcMechanicalSteelMaterialProperties.TryMechanicalSteelMaterialPropertiesFromIfcString
      , IfcOpticalMaterialProperties.TryOpticalMaterialPropertiesFromIfcString
      , IfcProductsOfCombustionProperties.TryProductsOfCombustionPropertiesFromIfcString
      , IfcThermalMaterialProperties.TryThermalMaterialPropertiesFromIfcString
      , IfcWaterProperties.TryWaterPropertiesFromIfcString
      , IfcMeasureWithUnit.TryMeasureWithUnitFromIfcString
      , IfcMonetaryUnit.TryMonetaryUnitFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcNamedUnit is ABSTRACT."); return (false, null); }
      , IfcContextDependentUnit.TryContextDependentUnitFromIfcString
      , IfcConversionBasedUnit.TryConversionBasedUnitFromIfcString
      , IfcSIUnit.TrySIUnitFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcObjectPlacement is ABSTRACT."); return (false, null); }
      , IfcGridPlacement.TryGridPlacementFromIfcString
      , IfcLocalPlacement.TryLocalPlacementFromIfcString
      , IfcOrganization.TryOrganizationFromIfcString
      , IfcOrganizationRelationship.TryOrganizationRelationshipFromIfcString
      , IfcOwnerHistory.TryOwnerHistoryFromIfcString
      , IfcPerson.TryPersonFromIfcString
      , IfcPersonAndOrganization.TryPersonAndOrganizationFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcPhysicalQuantity is ABSTRACT."); return (false, null); }
      , IfcPhysicalComplexQuantity.TryPhysicalComplexQuantityFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcPhysicalSimpleQuantity is ABSTRACT."); return (false, null); }
      , IfcQuantityArea.TryQuantityAreaFromIfcString
      , IfcQuantityCount.TryQuantityCountFromIfcString
      , IfcQuantityLength.TryQuantityLengthFromIfcString
      , IfcQuantityTime.TryQuantityTimeFromIfcString
      , IfcQuantityVolume.TryQuantityVolumeFromIfcString
      , IfcQuantityWeight.TryQuantityWeightFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcPreDefinedItem is ABSTRACT."); return (false, null); }
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcPreDefinedColour is ABSTRACT."); return (false, null); }
      , IfcDraughtingPreDefinedColour.TryDraughtingPreDefinedColourFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcPreDefinedCurveFont is ABSTRACT."); return (false, null); }
      , IfcDraughtingPreDefinedCurveFont.TryDraughtingPreDefinedCurveFontFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcPreDefinedSymbol is ABSTRACT."); return (false, null); }
      , IfcPreDefinedDimensionSymbol.TryPreDefinedDimensionSymbolFromIfcString
      , IfcPreDefinedPointMarkerSymbol.TryPreDefinedPointMarkerSymbolFromIfcString
      , IfcPreDefinedTerminatorSymbol.TryPreDefinedTerminatorSymbolFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcPreDefinedTextFont is ABSTRACT."); return (false, null); }
      , IfcDraughtingPreDefinedTextFont.TryDraughtingPreDefinedTextFontFromIfcString
      , IfcTextStyleFontModel.TryTextStyleFontModelFromIfcString
      , IfcPresentationLayerAssignment.TryPresentationLayerAssignmentFromIfcString
      , IfcPresentationLayerWithStyle.TryPresentationLayerWithStyleFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcPresentationStyle is ABSTRACT."); return (false, null); }
      , IfcCurveStyle.TryCurveStyleFromIfcString
      , IfcFillAreaStyle.TryFillAreaStyleFromIfcString
      , IfcSurfaceStyle.TrySurfaceStyleFromIfcString
      , IfcSymbolStyle.TrySymbolStyleFromIfcString
      , IfcTextStyle.TryTextStyleFromIfcString
      , IfcPresentationStyleAssignment.TryPresentationStyleAssignmentFromIfcString
      , IfcProductRepresentation.TryProductRepresentationFromIfcString
      , IfcMaterialDefinitionRepresentation.TryMaterialDefinitionRepresentationFromIfcString
      , IfcProductDefinitionShape.TryProductDefinitionShapeFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcProfileDef is ABSTRACT."); return (false, null); }
      , IfcArbitraryClosedProfileDef.TryArbitraryClosedProfileDefFromIfcString
      , IfcArbitraryProfileDefWithVoids.TryArbitraryProfileDefWithVoidsFromIfcString
      , IfcArbitraryOpenProfileDef.TryArbitraryOpenProfileDefFromIfcString
      , IfcCenterLineProfileDef.TryCenterLineProfileDefFromIfcString
      , IfcCompositeProfileDef.TryCompositeProfileDefFromIfcString
      , IfcDerivedProfileDef.TryDerivedProfileDefFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcParameterizedProfileDef is ABSTRACT."); return (false, null); }
      , IfcCircleProfileDef.TryCircleProfileDefFromIfcString
      , IfcCircleHollowProfileDef.TryCircleHollowProfileDefFromIfcString
      , IfcCraneRailAShapeProfileDef.TryCraneRailAShapeProfileDefFromIfcString
      , IfcCraneRailFShapeProfileDef.TryCraneRailFShapeProfileDefFromIfcString
      , IfcCShapeProfileDef.TryCShapeProfileDefFromIfcString
      , IfcEllipseProfileDef.TryEllipseProfileDefFromIfcString
      , IfcIShapeProfileDef.TryIShapeProfileDefFromIfcString
      , IfcAsymmetricIShapeProfileDef.TryAsymmetricIShapeProfileDefFromIfcString
      , IfcLShapeProfileDef.TryLShapeProfileDefFromIfcString
      , IfcRectangleProfileDef.TryRectangleProfileDefFromIfcString
      , IfcRectangleHollowProfileDef.TryRectangleHollowProfileDefFromIfcString
      , IfcRoundedRectangleProfileDef.TryRoundedRectangleProfileDefFromIfcString
      , IfcTrapeziumProfileDef.TryTrapeziumProfileDefFromIfcString
      , IfcTShapeProfileDef.TryTShapeProfileDefFromIfcString
      , IfcUShapeProfileDef.TryUShapeProfileDefFromIfcString
      , IfcZShapeProfileDef.TryZShapeProfileDefFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcProfileProperties is ABSTRACT."); return (false, null); }
      , IfcGeneralProfileProperties.TryGeneralProfilePropertiesFromIfcString
      , IfcStructuralProfileProperties.TryStructuralProfilePropertiesFromIfcString
      , IfcStructuralSteelProfileProperties.TryStructuralSteelProfilePropertiesFromIfcString
      , IfcRibPlateProfileProperties.TryRibPlateProfilePropertiesFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcProperty is ABSTRACT."); return (false, null); }
      , IfcComplexProperty.TryComplexPropertyFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcSimpleProperty is ABSTRACT."); return (false, null); }
      , IfcPropertyBoundedValue.TryPropertyBoundedValueFromIfcString
      , IfcPropertyEnumeratedValue.TryPropertyEnumeratedValueFromIfcString
      , IfcPropertyListValue.TryPropertyListValueFromIfcString
      , IfcPropertyReferenceValue.TryPropertyReferenceValueFromIfcString
      , IfcPropertySingleValue.TryPropertySingleValueFromIfcString
      , IfcPropertyTableValue.TryPropertyTableValueFromIfcString
      , IfcPropertyConstraintRelationship.TryPropertyConstraintRelationshipFromIfcString
      , IfcPropertyDependencyRelationship.TryPropertyDependencyRelationshipFromIfcString
      , IfcPropertyEnumeration.TryPropertyEnumerationFromIfcString
      , IfcReferencesValueDocument.TryReferencesValueDocumentFromIfcString
      , IfcReinforcementBarProperties.TryReinforcementBarPropertiesFromIfcString
      , IfcRelaxation.TryRelaxationFromIfcString
      , IfcRepresentation.TryRepresentationFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcShapeModel is ABSTRACT."); return (false, null); }
      , IfcShapeRepresentation.TryShapeRepresentationFromIfcString
      , IfcTopologyRepresentation.TryTopologyRepresentationFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcStyleModel is ABSTRACT."); return (false, null); }
      , IfcStyledRepresentation.TryStyledRepresentationFromIfcString
      , IfcRepresentationContext.TryRepresentationContextFromIfcString
      , IfcGeometricRepresentationContext.TryGeometricRepresentationContextFromIfcString
      , IfcGeometricRepresentationSubContext.TryGeometricRepresentationSubContextFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcRepresentationItem is ABSTRACT."); return (false, null); }
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcGeometricRepresentationItem is ABSTRACT."); return (false, null); }
      , IfcAnnotationFillArea.TryAnnotationFillAreaFromIfcString
      , IfcAnnotationSurface.TryAnnotationSurfaceFromIfcString
      , IfcBooleanResult.TryBooleanResultFromIfcString
      , IfcBooleanClippingResult.TryBooleanClippingResultFromIfcString
      , IfcBoundingBox.TryBoundingBoxFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcCartesianTransformationOperator is ABSTRACT."); return (false, null); }
      , IfcCartesianTransformationOperator2D.TryCartesianTransformationOperator2DFromIfcString
      , IfcCartesianTransformationOperator2DnonUniform.TryCartesianTransformationOperator2DnonUniformFromIfcString
      , IfcCartesianTransformationOperator3D.TryCartesianTransformationOperator3DFromIfcString
      , IfcCartesianTransformationOperator3DnonUniform.TryCartesianTransformationOperator3DnonUniformFromIfcString
      , IfcCompositeCurveSegment.TryCompositeCurveSegmentFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcCsgPrimitive3D is ABSTRACT."); return (false, null); }
      , IfcBlock.TryBlockFromIfcString
      , IfcRectangularPyramid.TryRectangularPyramidFromIfcString
      , IfcRightCircularCone.TryRightCircularConeFromIfcString
      , IfcRightCircularCylinder.TryRightCircularCylinderFromIfcString
      , IfcSphere.TrySphereFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcCurve is ABSTRACT."); return (false, null); }
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcBoundedCurve is ABSTRACT."); return (false, null); }
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcBSplineCurve is ABSTRACT."); return (false, null); }
      , IfcBezierCurve.TryBezierCurveFromIfcString
      , IfcRationalBezierCurve.TryRationalBezierCurveFromIfcString
      , IfcCompositeCurve.TryCompositeCurveFromIfcString
      , Ifc2DCompositeCurve.Try2DCompositeCurveFromIfcString
      , IfcPolyline.TryPolylineFromIfcString
      , IfcTrimmedCurve.TryTrimmedCurveFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcConic is ABSTRACT."); return (false, null); }
      , IfcCircle.TryCircleFromIfcString
      , IfcEllipse.TryEllipseFromIfcString
      , IfcLine.TryLineFromIfcString
      , IfcOffsetCurve2D.TryOffsetCurve2DFromIfcString
      , IfcOffsetCurve3D.TryOffsetCurve3DFromIfcString
      , IfcDefinedSymbol.TryDefinedSymbolFromIfcString
      , IfcDirection.TryDirectionFromIfcString
      , IfcDraughtingCallout.TryDraughtingCalloutFromIfcString
      , IfcDimensionCurveDirectedCallout.TryDimensionCurveDirectedCalloutFromIfcString
      , IfcAngularDimension.TryAngularDimensionFromIfcString
      , IfcDiameterDimension.TryDiameterDimensionFromIfcString
      , IfcLinearDimension.TryLinearDimensionFromIfcString
      , IfcRadiusDimension.TryRadiusDimensionFromIfcString
      , IfcStructuredDimensionCallout.TryStructuredDimensionCalloutFromIfcString
      , IfcFaceBasedSurfaceModel.TryFaceBasedSurfaceModelFromIfcString
      , IfcFillAreaStyleHatching.TryFillAreaStyleHatchingFromIfcString
      , IfcFillAreaStyleTiles.TryFillAreaStyleTilesFromIfcString
      , IfcFillAreaStyleTileSymbolWithStyle.TryFillAreaStyleTileSymbolWithStyleFromIfcString
      , IfcGeometricSet.TryGeometricSetFromIfcString
      , IfcGeometricCurveSet.TryGeometricCurveSetFromIfcString
      , IfcHalfSpaceSolid.TryHalfSpaceSolidFromIfcString
      , IfcBoxedHalfSpace.TryBoxedHalfSpaceFromIfcString
      , IfcPolygonalBoundedHalfSpace.TryPolygonalBoundedHalfSpaceFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcLightSource is ABSTRACT."); return (false, null); }
      , IfcLightSourceAmbient.TryLightSourceAmbientFromIfcString
      , IfcLightSourceDirectional.TryLightSourceDirectionalFromIfcString
      , IfcLightSourceGoniometric.TryLightSourceGoniometricFromIfcString
      , IfcLightSourcePositional.TryLightSourcePositionalFromIfcString
      , IfcLightSourceSpot.TryLightSourceSpotFromIfcString
      , IfcOneDirectionRepeatFactor.TryOneDirectionRepeatFactorFromIfcString
      , IfcTwoDirectionRepeatFactor.TryTwoDirectionRepeatFactorFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcPlacement is ABSTRACT."); return (false, null); }
      , IfcAxis1Placement.TryAxis1PlacementFromIfcString
      , IfcAxis2Placement2D.TryAxis2Placement2DFromIfcString
      , IfcAxis2Placement3D.TryAxis2Placement3DFromIfcString
      , IfcPlanarExtent.TryPlanarExtentFromIfcString
      , IfcPlanarBox.TryPlanarBoxFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcPoint is ABSTRACT."); return (false, null); }
      , IfcCartesianPoint.TryCartesianPointFromIfcString
      , IfcPointOnCurve.TryPointOnCurveFromIfcString
      , IfcPointOnSurface.TryPointOnSurfaceFromIfcString
      , IfcSectionedSpine.TrySectionedSpineFromIfcString
      , IfcShellBasedSurfaceModel.TryShellBasedSurfaceModelFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcSolidModel is ABSTRACT."); return (false, null); }
      , IfcCsgSolid.TryCsgSolidFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcManifoldSolidBrep is ABSTRACT."); return (false, null); }
      , IfcFacetedBrep.TryFacetedBrepFromIfcString
      , IfcFacetedBrepWithVoids.TryFacetedBrepWithVoidsFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcSweptAreaSolid is ABSTRACT."); return (false, null); }
      , IfcExtrudedAreaSolid.TryExtrudedAreaSolidFromIfcString
      , IfcRevolvedAreaSolid.TryRevolvedAreaSolidFromIfcString
      , IfcSurfaceCurveSweptAreaSolid.TrySurfaceCurveSweptAreaSolidFromIfcString
      , IfcSweptDiskSolid.TrySweptDiskSolidFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcSurface is ABSTRACT."); return (false, null); }
      , IfcBoundedSurface.TryBoundedSurfaceFromIfcString
      , IfcCurveBoundedPlane.TryCurveBoundedPlaneFromIfcString
      , IfcRectangularTrimmedSurface.TryRectangularTrimmedSurfaceFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcElementarySurface is ABSTRACT."); return (false, null); }
      , IfcPlane.TryPlaneFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcSweptSurface is ABSTRACT."); return (false, null); }
      , IfcSurfaceOfLinearExtrusion.TrySurfaceOfLinearExtrusionFromIfcString
      , IfcSurfaceOfRevolution.TrySurfaceOfRevolutionFromIfcString
      , IfcTextLiteral.TryTextLiteralFromIfcString
      , IfcTextLiteralWithExtent.TryTextLiteralWithExtentFromIfcString
      , IfcVector.TryVectorFromIfcString
      , IfcMappedItem.TryMappedItemFromIfcString
      , IfcStyledItem.TryStyledItemFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcAnnotationOccurrence is ABSTRACT."); return (false, null); }
      , IfcAnnotationCurveOccurrence.TryAnnotationCurveOccurrenceFromIfcString
      , IfcDimensionCurve.TryDimensionCurveFromIfcString
      , IfcProjectionCurve.TryProjectionCurveFromIfcString
      , IfcAnnotationFillAreaOccurrence.TryAnnotationFillAreaOccurrenceFromIfcString
      , IfcAnnotationSurfaceOccurrence.TryAnnotationSurfaceOccurrenceFromIfcString
      , IfcAnnotationSymbolOccurrence.TryAnnotationSymbolOccurrenceFromIfcString
      , IfcTerminatorSymbol.TryTerminatorSymbolFromIfcString
      , IfcDimensionCurveTerminator.TryDimensionCurveTerminatorFromIfcString
      , IfcAnnotationTextOccurrence.TryAnnotationTextOccurrenceFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcTopologicalRepresentationItem is ABSTRACT."); return (false, null); }
      , IfcConnectedFaceSet.TryConnectedFaceSetFromIfcString
      , IfcClosedShell.TryClosedShellFromIfcString
      , IfcOpenShell.TryOpenShellFromIfcString
      , IfcEdge.TryEdgeFromIfcString
      , IfcEdgeCurve.TryEdgeCurveFromIfcString
      , IfcOrientedEdge.TryOrientedEdgeFromIfcString
      , IfcSubedge.TrySubedgeFromIfcString
      , IfcFace.TryFaceFromIfcString
      , IfcFaceSurface.TryFaceSurfaceFromIfcString
      , IfcFaceBound.TryFaceBoundFromIfcString
      , IfcFaceOuterBound.TryFaceOuterBoundFromIfcString
      , IfcLoop.TryLoopFromIfcString
      , IfcEdgeLoop.TryEdgeLoopFromIfcString
      , IfcPolyLoop.TryPolyLoopFromIfcString
      , IfcVertexLoop.TryVertexLoopFromIfcString
      , IfcPath.TryPathFromIfcString
      , IfcVertex.TryVertexFromIfcString
      , IfcVertexPoint.TryVertexPointFromIfcString
      , IfcRepresentationMap.TryRepresentationMapFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcRoot is ABSTRACT."); return (false, null); }
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcObjectDefinition is ABSTRACT."); return (false, null); }
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcObject is ABSTRACT."); return (false, null); }
      , IfcActor.TryActorFromIfcString
      , IfcOccupant.TryOccupantFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcControl is ABSTRACT."); return (false, null); }
      , IfcActionRequest.TryActionRequestFromIfcString
      , IfcConditionCriterion.TryConditionCriterionFromIfcString
      , IfcCostItem.TryCostItemFromIfcString
      , IfcCostSchedule.TryCostScheduleFromIfcString
      , IfcEquipmentStandard.TryEquipmentStandardFromIfcString
      , IfcFurnitureStandard.TryFurnitureStandardFromIfcString
      , IfcPerformanceHistory.TryPerformanceHistoryFromIfcString
      , IfcPermit.TryPermitFromIfcString
      , IfcProjectOrder.TryProjectOrderFromIfcString
      , IfcProjectOrderRecord.TryProjectOrderRecordFromIfcString
      , IfcScheduleTimeControl.TryScheduleTimeControlFromIfcString
      , IfcServiceLife.TryServiceLifeFromIfcString
      , IfcSpaceProgram.TrySpaceProgramFromIfcString
      , IfcTimeSeriesSchedule.TryTimeSeriesScheduleFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcWorkControl is ABSTRACT."); return (false, null); }
      , IfcWorkPlan.TryWorkPlanFromIfcString
      , IfcWorkSchedule.TryWorkScheduleFromIfcString
      , IfcGroup.TryGroupFromIfcString
      , IfcAsset.TryAssetFromIfcString
      , IfcCondition.TryConditionFromIfcString
      , IfcInventory.TryInventoryFromIfcString
      , IfcStructuralLoadGroup.TryStructuralLoadGroupFromIfcString
      , IfcStructuralResultGroup.TryStructuralResultGroupFromIfcString
      , IfcSystem.TrySystemFromIfcString
      , IfcElectricalCircuit.TryElectricalCircuitFromIfcString
      , IfcStructuralAnalysisModel.TryStructuralAnalysisModelFromIfcString
      , IfcZone.TryZoneFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcProcess is ABSTRACT."); return (false, null); }
      , IfcProcedure.TryProcedureFromIfcString
      , IfcTask.TryTaskFromIfcString
      , IfcMove.TryMoveFromIfcString
      , IfcOrderAction.TryOrderActionFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcProduct is ABSTRACT."); return (false, null); }
      , IfcAnnotation.TryAnnotationFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcElement is ABSTRACT."); return (false, null); }
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcBuildingElement is ABSTRACT."); return (false, null); }
      , IfcBeam.TryBeamFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcBuildingElementComponent is ABSTRACT."); return (false, null); }
      , IfcBuildingElementPart.TryBuildingElementPartFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcReinforcingElement is ABSTRACT."); return (false, null); }
      , IfcReinforcingBar.TryReinforcingBarFromIfcString
      , IfcReinforcingMesh.TryReinforcingMeshFromIfcString
      , IfcTendon.TryTendonFromIfcString
      , IfcTendonAnchor.TryTendonAnchorFromIfcString
      , IfcBuildingElementProxy.TryBuildingElementProxyFromIfcString
      , IfcColumn.TryColumnFromIfcString
      , IfcCovering.TryCoveringFromIfcString
      , IfcCurtainWall.TryCurtainWallFromIfcString
      , IfcDoor.TryDoorFromIfcString
      , IfcFooting.TryFootingFromIfcString
      , IfcMember.TryMemberFromIfcString
      , IfcPile.TryPileFromIfcString
      , IfcPlate.TryPlateFromIfcString
      , IfcRailing.TryRailingFromIfcString
      , IfcRamp.TryRampFromIfcString
      , IfcRampFlight.TryRampFlightFromIfcString
      , IfcRoof.TryRoofFromIfcString
      , IfcSlab.TrySlabFromIfcString
      , IfcStair.TryStairFromIfcString
      , IfcStairFlight.TryStairFlightFromIfcString
      , IfcWall.TryWallFromIfcString
      , IfcWallStandardCase.TryWallStandardCaseFromIfcString
      , IfcWindow.TryWindowFromIfcString
      , IfcDistributionElement.TryDistributionElementFromIfcString
      , IfcDistributionControlElement.TryDistributionControlElementFromIfcString
      , IfcDistributionFlowElement.TryDistributionFlowElementFromIfcString
      , IfcDistributionChamberElement.TryDistributionChamberElementFromIfcString
      , IfcEnergyConversionDevice.TryEnergyConversionDeviceFromIfcString
      , IfcFlowController.TryFlowControllerFromIfcString
      , IfcElectricDistributionPoint.TryElectricDistributionPointFromIfcString
      , IfcFlowFitting.TryFlowFittingFromIfcString
      , IfcFlowMovingDevice.TryFlowMovingDeviceFromIfcString
      , IfcFlowSegment.TryFlowSegmentFromIfcString
      , IfcFlowStorageDevice.TryFlowStorageDeviceFromIfcString
      , IfcFlowTerminal.TryFlowTerminalFromIfcString
      , IfcFlowTreatmentDevice.TryFlowTreatmentDeviceFromIfcString
      , IfcElectricalElement.TryElectricalElementFromIfcString
      , IfcElementAssembly.TryElementAssemblyFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcElementComponent is ABSTRACT."); return (false, null); }
      , IfcDiscreteAccessory.TryDiscreteAccessoryFromIfcString
      , IfcFastener.TryFastenerFromIfcString
      , IfcMechanicalFastener.TryMechanicalFastenerFromIfcString
      , IfcEquipmentElement.TryEquipmentElementFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcFeatureElement is ABSTRACT."); return (false, null); }
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcFeatureElementAddition is ABSTRACT."); return (false, null); }
      , IfcProjectionElement.TryProjectionElementFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcFeatureElementSubtraction is ABSTRACT."); return (false, null); }
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcEdgeFeature is ABSTRACT."); return (false, null); }
      , IfcChamferEdgeFeature.TryChamferEdgeFeatureFromIfcString
      , IfcRoundedEdgeFeature.TryRoundedEdgeFeatureFromIfcString
      , IfcOpeningElement.TryOpeningElementFromIfcString
      , IfcFurnishingElement.TryFurnishingElementFromIfcString
      , IfcTransportElement.TryTransportElementFromIfcString
      , IfcVirtualElement.TryVirtualElementFromIfcString
      , IfcGrid.TryGridFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcPort is ABSTRACT."); return (false, null); }
      , IfcDistributionPort.TryDistributionPortFromIfcString
      , IfcProxy.TryProxyFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcSpatialStructureElement is ABSTRACT."); return (false, null); }
      , IfcBuilding.TryBuildingFromIfcString
      , IfcBuildingStorey.TryBuildingStoreyFromIfcString
      , IfcSite.TrySiteFromIfcString
      , IfcSpace.TrySpaceFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcStructuralActivity is ABSTRACT."); return (false, null); }
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcStructuralAction is ABSTRACT."); return (false, null); }
      , IfcStructuralLinearAction.TryStructuralLinearActionFromIfcString
      , IfcStructuralLinearActionVarying.TryStructuralLinearActionVaryingFromIfcString
      , IfcStructuralPlanarAction.TryStructuralPlanarActionFromIfcString
      , IfcStructuralPlanarActionVarying.TryStructuralPlanarActionVaryingFromIfcString
      , IfcStructuralPointAction.TryStructuralPointActionFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcStructuralReaction is ABSTRACT."); return (false, null); }
      , IfcStructuralPointReaction.TryStructuralPointReactionFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcStructuralItem is ABSTRACT."); return (false, null); }
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcStructuralConnection is ABSTRACT."); return (false, null); }
      , IfcStructuralCurveConnection.TryStructuralCurveConnectionFromIfcString
      , IfcStructuralPointConnection.TryStructuralPointConnectionFromIfcString
      , IfcStructuralSurfaceConnection.TryStructuralSurfaceConnectionFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcStructuralMember is ABSTRACT."); return (false, null); }
      , IfcStructuralCurveMember.TryStructuralCurveMemberFromIfcString
      , IfcStructuralCurveMemberVarying.TryStructuralCurveMemberVaryingFromIfcString
      , IfcStructuralSurfaceMember.TryStructuralSurfaceMemberFromIfcString
      , IfcStructuralSurfaceMemberVarying.TryStructuralSurfaceMemberVaryingFromIfcString
      , IfcProject.TryProjectFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcResource is ABSTRACT."); return (false, null); }
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcConstructionResource is ABSTRACT."); return (false, null); }
      , IfcConstructionEquipmentResource.TryConstructionEquipmentResourceFromIfcString
      , IfcConstructionMaterialResource.TryConstructionMaterialResourceFromIfcString
      , IfcConstructionProductResource.TryConstructionProductResourceFromIfcString
      , IfcCrewResource.TryCrewResourceFromIfcString
      , IfcLaborResource.TryLaborResourceFromIfcString
      , IfcSubContractResource.TrySubContractResourceFromIfcString
      , IfcTypeObject.TryTypeObjectFromIfcString
      , IfcTypeProduct.TryTypeProductFromIfcString
      , IfcDoorStyle.TryDoorStyleFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcElementType is ABSTRACT."); return (false, null); }
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcBuildingElementType is ABSTRACT."); return (false, null); }
      , IfcBeamType.TryBeamTypeFromIfcString
      , IfcBuildingElementProxyType.TryBuildingElementProxyTypeFromIfcString
      , IfcColumnType.TryColumnTypeFromIfcString
      , IfcCoveringType.TryCoveringTypeFromIfcString
      , IfcCurtainWallType.TryCurtainWallTypeFromIfcString
      , IfcMemberType.TryMemberTypeFromIfcString
      , IfcPlateType.TryPlateTypeFromIfcString
      , IfcRailingType.TryRailingTypeFromIfcString
      , IfcRampFlightType.TryRampFlightTypeFromIfcString
      , IfcSlabType.TrySlabTypeFromIfcString
      , IfcStairFlightType.TryStairFlightTypeFromIfcString
      , IfcWallType.TryWallTypeFromIfcString
      , IfcDistributionElementType.TryDistributionElementTypeFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcDistributionControlElementType is ABSTRACT."); return (false, null); }
      , IfcActuatorType.TryActuatorTypeFromIfcString
      , IfcAlarmType.TryAlarmTypeFromIfcString
      , IfcControllerType.TryControllerTypeFromIfcString
      , IfcFlowInstrumentType.TryFlowInstrumentTypeFromIfcString
      , IfcSensorType.TrySensorTypeFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcDistributionFlowElementType is ABSTRACT."); return (false, null); }
      , IfcDistributionChamberElementType.TryDistributionChamberElementTypeFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcEnergyConversionDeviceType is ABSTRACT."); return (false, null); }
      , IfcAirToAirHeatRecoveryType.TryAirToAirHeatRecoveryTypeFromIfcString
      , IfcBoilerType.TryBoilerTypeFromIfcString
      , IfcChillerType.TryChillerTypeFromIfcString
      , IfcCoilType.TryCoilTypeFromIfcString
      , IfcCondenserType.TryCondenserTypeFromIfcString
      , IfcCooledBeamType.TryCooledBeamTypeFromIfcString
      , IfcCoolingTowerType.TryCoolingTowerTypeFromIfcString
      , IfcElectricGeneratorType.TryElectricGeneratorTypeFromIfcString
      , IfcElectricMotorType.TryElectricMotorTypeFromIfcString
      , IfcEvaporativeCoolerType.TryEvaporativeCoolerTypeFromIfcString
      , IfcEvaporatorType.TryEvaporatorTypeFromIfcString
      , IfcHeatExchangerType.TryHeatExchangerTypeFromIfcString
      , IfcHumidifierType.TryHumidifierTypeFromIfcString
      , IfcMotorConnectionType.TryMotorConnectionTypeFromIfcString
      , IfcSpaceHeaterType.TrySpaceHeaterTypeFromIfcString
      , IfcTransformerType.TryTransformerTypeFromIfcString
      , IfcTubeBundleType.TryTubeBundleTypeFromIfcString
      , IfcUnitaryEquipmentType.TryUnitaryEquipmentTypeFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcFlowControllerType is ABSTRACT."); return (false, null); }
      , IfcAirTerminalBoxType.TryAirTerminalBoxTypeFromIfcString
      , IfcDamperType.TryDamperTypeFromIfcString
      , IfcElectricTimeControlType.TryElectricTimeControlTypeFromIfcString
      , IfcFlowMeterType.TryFlowMeterTypeFromIfcString
      , IfcProtectiveDeviceType.TryProtectiveDeviceTypeFromIfcString
      , IfcSwitchingDeviceType.TrySwitchingDeviceTypeFromIfcString
      , IfcValveType.TryValveTypeFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcFlowFittingType is ABSTRACT."); return (false, null); }
      , IfcCableCarrierFittingType.TryCableCarrierFittingTypeFromIfcString
      , IfcDuctFittingType.TryDuctFittingTypeFromIfcString
      , IfcJunctionBoxType.TryJunctionBoxTypeFromIfcString
      , IfcPipeFittingType.TryPipeFittingTypeFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcFlowMovingDeviceType is ABSTRACT."); return (false, null); }
      , IfcCompressorType.TryCompressorTypeFromIfcString
      , IfcFanType.TryFanTypeFromIfcString
      , IfcPumpType.TryPumpTypeFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcFlowSegmentType is ABSTRACT."); return (false, null); }
      , IfcCableCarrierSegmentType.TryCableCarrierSegmentTypeFromIfcString
      , IfcCableSegmentType.TryCableSegmentTypeFromIfcString
      , IfcDuctSegmentType.TryDuctSegmentTypeFromIfcString
      , IfcPipeSegmentType.TryPipeSegmentTypeFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcFlowStorageDeviceType is ABSTRACT."); return (false, null); }
      , IfcElectricFlowStorageDeviceType.TryElectricFlowStorageDeviceTypeFromIfcString
      , IfcTankType.TryTankTypeFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcFlowTerminalType is ABSTRACT."); return (false, null); }
      , IfcAirTerminalType.TryAirTerminalTypeFromIfcString
      , IfcElectricApplianceType.TryElectricApplianceTypeFromIfcString
      , IfcElectricHeaterType.TryElectricHeaterTypeFromIfcString
      , IfcFireSuppressionTerminalType.TryFireSuppressionTerminalTypeFromIfcString
      , IfcGasTerminalType.TryGasTerminalTypeFromIfcString
      , IfcLampType.TryLampTypeFromIfcString
      , IfcLightFixtureType.TryLightFixtureTypeFromIfcString
      , IfcOutletType.TryOutletTypeFromIfcString
      , IfcSanitaryTerminalType.TrySanitaryTerminalTypeFromIfcString
      , IfcStackTerminalType.TryStackTerminalTypeFromIfcString
      , IfcWasteTerminalType.TryWasteTerminalTypeFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcFlowTreatmentDeviceType is ABSTRACT."); return (false, null); }
      , IfcDuctSilencerType.TryDuctSilencerTypeFromIfcString
      , IfcFilterType.TryFilterTypeFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcElementComponentType is ABSTRACT."); return (false, null); }
      , IfcDiscreteAccessoryType.TryDiscreteAccessoryTypeFromIfcString
      , IfcVibrationIsolatorType.TryVibrationIsolatorTypeFromIfcString
      , IfcFastenerType.TryFastenerTypeFromIfcString
      , IfcMechanicalFastenerType.TryMechanicalFastenerTypeFromIfcString
      , IfcFurnishingElementType.TryFurnishingElementTypeFromIfcString
      , IfcFurnitureType.TryFurnitureTypeFromIfcString
      , IfcSystemFurnitureElementType.TrySystemFurnitureElementTypeFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcSpatialStructureElementType is ABSTRACT."); return (false, null); }
      , IfcSpaceType.TrySpaceTypeFromIfcString
      , IfcTransportElementType.TryTransportElementTypeFromIfcString
      , IfcWindowStyle.TryWindowStyleFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcPropertyDefinition is ABSTRACT."); return (false, null); }
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcPropertySetDefinition is ABSTRACT."); return (false, null); }
      , IfcDoorLiningProperties.TryDoorLiningPropertiesFromIfcString
      , IfcDoorPanelProperties.TryDoorPanelPropertiesFromIfcString
      , IfcElementQuantity.TryElementQuantityFromIfcString
      , IfcEnergyProperties.TryEnergyPropertiesFromIfcString
      , IfcElectricalBaseProperties.TryElectricalBasePropertiesFromIfcString
      , IfcFluidFlowProperties.TryFluidFlowPropertiesFromIfcString
      , IfcPermeableCoveringProperties.TryPermeableCoveringPropertiesFromIfcString
      , IfcPropertySet.TryPropertySetFromIfcString
      , IfcReinforcementDefinitionProperties.TryReinforcementDefinitionPropertiesFromIfcString
      , IfcServiceLifeFactor.TryServiceLifeFactorFromIfcString
      , IfcSoundProperties.TrySoundPropertiesFromIfcString
      , IfcSoundValue.TrySoundValueFromIfcString
      , IfcSpaceThermalLoadProperties.TrySpaceThermalLoadPropertiesFromIfcString
      , IfcWindowLiningProperties.TryWindowLiningPropertiesFromIfcString
      , IfcWindowPanelProperties.TryWindowPanelPropertiesFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcRelationship is ABSTRACT."); return (false, null); }
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcRelAssigns is ABSTRACT."); return (false, null); }
      , IfcRelAssignsToActor.TryRelAssignsToActorFromIfcString
      , IfcRelOccupiesSpaces.TryRelOccupiesSpacesFromIfcString
      , IfcRelAssignsToControl.TryRelAssignsToControlFromIfcString
      , IfcRelAssignsTasks.TryRelAssignsTasksFromIfcString
      , IfcRelAssignsToProjectOrder.TryRelAssignsToProjectOrderFromIfcString
      , IfcRelSchedulesCostItems.TryRelSchedulesCostItemsFromIfcString
      , IfcRelAssignsToGroup.TryRelAssignsToGroupFromIfcString
      , IfcRelAssignsToProcess.TryRelAssignsToProcessFromIfcString
      , IfcRelAssignsToProduct.TryRelAssignsToProductFromIfcString
      , IfcRelAssignsToResource.TryRelAssignsToResourceFromIfcString
      , IfcRelAssociates.TryRelAssociatesFromIfcString
      , IfcRelAssociatesAppliedValue.TryRelAssociatesAppliedValueFromIfcString
      , IfcRelAssociatesApproval.TryRelAssociatesApprovalFromIfcString
      , IfcRelAssociatesClassification.TryRelAssociatesClassificationFromIfcString
      , IfcRelAssociatesConstraint.TryRelAssociatesConstraintFromIfcString
      , IfcRelAssociatesDocument.TryRelAssociatesDocumentFromIfcString
      , IfcRelAssociatesLibrary.TryRelAssociatesLibraryFromIfcString
      , IfcRelAssociatesMaterial.TryRelAssociatesMaterialFromIfcString
      , IfcRelAssociatesProfileProperties.TryRelAssociatesProfilePropertiesFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcRelConnects is ABSTRACT."); return (false, null); }
      , IfcRelConnectsElements.TryRelConnectsElementsFromIfcString
      , IfcRelConnectsPathElements.TryRelConnectsPathElementsFromIfcString
      , IfcRelConnectsWithRealizingElements.TryRelConnectsWithRealizingElementsFromIfcString
      , IfcRelConnectsPorts.TryRelConnectsPortsFromIfcString
      , IfcRelConnectsPortToElement.TryRelConnectsPortToElementFromIfcString
      , IfcRelConnectsStructuralActivity.TryRelConnectsStructuralActivityFromIfcString
      , IfcRelConnectsStructuralElement.TryRelConnectsStructuralElementFromIfcString
      , IfcRelConnectsStructuralMember.TryRelConnectsStructuralMemberFromIfcString
      , IfcRelConnectsWithEccentricity.TryRelConnectsWithEccentricityFromIfcString
      , IfcRelContainedInSpatialStructure.TryRelContainedInSpatialStructureFromIfcString
      , IfcRelCoversBldgElements.TryRelCoversBldgElementsFromIfcString
      , IfcRelCoversSpaces.TryRelCoversSpacesFromIfcString
      , IfcRelFillsElement.TryRelFillsElementFromIfcString
      , IfcRelFlowControlElements.TryRelFlowControlElementsFromIfcString
      , IfcRelInteractionRequirements.TryRelInteractionRequirementsFromIfcString
      , IfcRelProjectsElement.TryRelProjectsElementFromIfcString
      , IfcRelReferencedInSpatialStructure.TryRelReferencedInSpatialStructureFromIfcString
      , IfcRelSequence.TryRelSequenceFromIfcString
      , IfcRelServicesBuildings.TryRelServicesBuildingsFromIfcString
      , IfcRelSpaceBoundary.TryRelSpaceBoundaryFromIfcString
      , IfcRelVoidsElement.TryRelVoidsElementFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcRelDecomposes is ABSTRACT."); return (false, null); }
      , IfcRelAggregates.TryRelAggregatesFromIfcString
      , IfcRelNests.TryRelNestsFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcRelDefines is ABSTRACT."); return (false, null); }
      , IfcRelDefinesByProperties.TryRelDefinesByPropertiesFromIfcString
      , IfcRelOverridesProperties.TryRelOverridesPropertiesFromIfcString
      , IfcRelDefinesByType.TryRelDefinesByTypeFromIfcString
      , IfcSectionProperties.TrySectionPropertiesFromIfcString
      , IfcSectionReinforcementProperties.TrySectionReinforcementPropertiesFromIfcString
      , IfcShapeAspect.TryShapeAspectFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcStructuralConnectionCondition is ABSTRACT."); return (false, null); }
      , IfcFailureConnectionCondition.TryFailureConnectionConditionFromIfcString
      , IfcSlippageConnectionCondition.TrySlippageConnectionConditionFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcStructuralLoad is ABSTRACT."); return (false, null); }
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcStructuralLoadStatic is ABSTRACT."); return (false, null); }
      , IfcStructuralLoadLinearForce.TryStructuralLoadLinearForceFromIfcString
      , IfcStructuralLoadPlanarForce.TryStructuralLoadPlanarForceFromIfcString
      , IfcStructuralLoadSingleDisplacement.TryStructuralLoadSingleDisplacementFromIfcString
      , IfcStructuralLoadSingleDisplacementDistortion.TryStructuralLoadSingleDisplacementDistortionFromIfcString
      , IfcStructuralLoadSingleForce.TryStructuralLoadSingleForceFromIfcString
      , IfcStructuralLoadSingleForceWarping.TryStructuralLoadSingleForceWarpingFromIfcString
      , IfcStructuralLoadTemperature.TryStructuralLoadTemperatureFromIfcString
      , IfcSurfaceStyleLighting.TrySurfaceStyleLightingFromIfcString
      , IfcSurfaceStyleRefraction.TrySurfaceStyleRefractionFromIfcString
      , IfcSurfaceStyleShading.TrySurfaceStyleShadingFromIfcString
      , IfcSurfaceStyleRendering.TrySurfaceStyleRenderingFromIfcString
      , IfcSurfaceStyleWithTextures.TrySurfaceStyleWithTexturesFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcSurfaceTexture is ABSTRACT."); return (false, null); }
      , IfcBlobTexture.TryBlobTextureFromIfcString
      , IfcImageTexture.TryImageTextureFromIfcString
      , IfcPixelTexture.TryPixelTextureFromIfcString
      , IfcTable.TryTableFromIfcString
      , IfcTableRow.TryTableRowFromIfcString
      , IfcTextStyleForDefinedFont.TryTextStyleForDefinedFontFromIfcString
      , IfcTextStyleTextModel.TryTextStyleTextModelFromIfcString
      , IfcTextStyleWithBoxCharacteristics.TryTextStyleWithBoxCharacteristicsFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcTextureCoordinate is ABSTRACT."); return (false, null); }
      , IfcTextureCoordinateGenerator.TryTextureCoordinateGeneratorFromIfcString
      , IfcTextureMap.TryTextureMapFromIfcString
      , IfcTextureVertex.TryTextureVertexFromIfcString
      , (_, _, _, _) => { Obtevia.Messages.Handle(Messages.Type.ERROR, "Ifc2x3.IfcTimeSeries is ABSTRACT."); return (false, null); }
      , IfcIrregularTimeSeries.TryIrregularTimeSeriesFromIfcString
      , IfcRegularTimeSeries.TryRegularTimeSeriesFromIfcString
      , IfcTimeSeriesReferenceRelationship.TryTimeSeriesReferenceRelationshipFromIfcString
      , IfcTimeSeriesValue.TryTimeSeriesValueFromIfcString
      , IfcUnitAssignment.TryUnitAssignmentFromIfcString
      , IfcVertexBasedTextureMap.TryVertexBasedTextureMapFromIfcString
      , IfcVirtualGridIntersection.TryVirtualGridIntersectionFromIfcString
      };

    /// <summary>
    /// Finds the entity's reader and runs it in a single step, with no parsing of its own. The
    /// result is either the reader's tuple or (false, null) for an id outside the table. The
    /// reader's (Success, Entity) tuple converts to (parsed, entity) by position, so the different
    /// element names do not matter. Callers have to check parsed before using entity, because every
    /// failure path here and in the abstract stubs returns null. The database, id, QGuid and data
    /// reach the reader exactly as they were passed in.
    /// </summary>
    public static (bool parsed, IfcBase entity) Read(IfcClassId classId, IfcDatabase db, IfcId ifcId, QGuid qGuid, List<string> data) {
      // The class id is cast to ushort and then widened to int before 284 is subtracted, so a
      // smaller value gives a negative index instead of wrapping around. For example, a class id
      // whose ushort value is 284 gives index 0, the IfcActorRole reader. A value of 285 gives
      // index 1, the abstract IfcAddress stub. A value of 283 gives -1, which the next check
      // rejects.
      int i = (ushort)classId - 284;
      // Guards both ends of the table before indexing, so an id below the offset, or at or past
      // the offset plus the table length, never throws IndexOutOfRangeException. Such ids are
      // reported and return a failed result instead. The upper bound comes from the array itself,
      // so it follows the table automatically when entries are added or removed.
      if (i < 0 || i >= _ifcEntityReaders.Length) {
        // The interpolated classId is shown by its enum name when one is defined, otherwise by its
        // number. This message marks ids with no table slot at all, while abstract classes inside
        // the range produce their own ABSTRACT message from their stub.
        Obtevia.Messages.Handle(Messages.Type.ERROR, $"Ifc2x3.{classId} is not an ENTITY.");
        return (false, null);
      }

      // Passes the arguments to the selected reader in the order its delegate expects: database,
      // id, QGuid, then field strings. Whatever the reader returns, including any exception it
      // throws, goes straight to the caller without being checked or wrapped.
      return _ifcEntityReaders[i](db, ifcId, qGuid, data);
    }
  }

} // namespace NotIfc.Ifc2x3
