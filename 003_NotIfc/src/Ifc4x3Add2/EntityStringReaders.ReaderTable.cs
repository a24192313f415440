using Obtevia;
using System;
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2
{
	public static partial class EntityStringReaders
	{
		/// <summary>
		/// Readers for individual entities.
		/// </summary>
		/// <remarks>A bit dicey, but since we were deliberately careful to make all constructors
		/// in the same order, this is a safe way to do it.</remarks>
		private static readonly Func<IfcDatabase, IfcId, Obtevia.QGuid, List<string>, (bool recognized, IfcBase? value)>[] _ifcEntityReaders =
		[
			IfcActorRole.TryActorRoleFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcAddress)} is ABSTRACT."); return (false, null); },

			// IfcAddress - ABSTRACT, derived
			IfcPostalAddress.TryPostalAddressFromIfcString,
			IfcTelecomAddress.TryTelecomAddressFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcAlignmentParameterSegment)} is ABSTRACT."); return (false, null); },

			// IfcAlignmentParameterSegment - ABSTRACT, derived
			IfcAlignmentCantSegment.TryAlignmentCantSegmentFromIfcString,
			IfcAlignmentHorizontalSegment.TryAlignmentHorizontalSegmentFromIfcString,
			IfcAlignmentVerticalSegment.TryAlignmentVerticalSegmentFromIfcString,
			IfcApplication.TryApplicationFromIfcString,
			IfcAppliedValue.TryAppliedValueFromIfcString,
			IfcCostValue.TryCostValueFromIfcString,
			IfcApproval.TryApprovalFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcBoundaryCondition)} is ABSTRACT."); return (false, null); },

			// IfcBoundaryCondition - ABSTRACT, derived
			IfcBoundaryEdgeCondition.TryBoundaryEdgeConditionFromIfcString,
			IfcBoundaryFaceCondition.TryBoundaryFaceConditionFromIfcString,
			IfcBoundaryNodeCondition.TryBoundaryNodeConditionFromIfcString,
			IfcBoundaryNodeConditionWarping.TryBoundaryNodeConditionWarpingFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcConnectionGeometry)} is ABSTRACT."); return (false, null); },

			// IfcConnectionGeometry - ABSTRACT, derived
			IfcConnectionCurveGeometry.TryConnectionCurveGeometryFromIfcString,
			IfcConnectionPointGeometry.TryConnectionPointGeometryFromIfcString,
			IfcConnectionPointEccentricity.TryConnectionPointEccentricityFromIfcString,
			IfcConnectionSurfaceGeometry.TryConnectionSurfaceGeometryFromIfcString,
			IfcConnectionVolumeGeometry.TryConnectionVolumeGeometryFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcConstraint)} is ABSTRACT."); return (false, null); },

			// IfcConstraint - ABSTRACT, derived
			IfcMetric.TryMetricFromIfcString,
			IfcObjective.TryObjectiveFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcCoordinateOperation)} is ABSTRACT."); return (false, null); },

			// IfcCoordinateOperation - ABSTRACT, derived
			IfcMapConversion.TryMapConversionFromIfcString,
			IfcMapConversionScaled.TryMapConversionScaledFromIfcString,
			IfcRigidOperation.TryRigidOperationFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcCoordinateReferenceSystem)} is ABSTRACT."); return (false, null); },

			// IfcCoordinateReferenceSystem - ABSTRACT, derived
			IfcGeographicCRS.TryGeographicCRSFromIfcString,
			IfcProjectedCRS.TryProjectedCRSFromIfcString,
			IfcDerivedUnit.TryDerivedUnitFromIfcString,
			IfcDerivedUnitElement.TryDerivedUnitElementFromIfcString,
			IfcDimensionalExponents.TryDimensionalExponentsFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcExternalInformation)} is ABSTRACT."); return (false, null); },

			// IfcExternalInformation - ABSTRACT, derived
			IfcClassification.TryClassificationFromIfcString,
			IfcDocumentInformation.TryDocumentInformationFromIfcString,
			IfcLibraryInformation.TryLibraryInformationFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcExternalReference)} is ABSTRACT."); return (false, null); },

			// IfcExternalReference - ABSTRACT, derived
			IfcClassificationReference.TryClassificationReferenceFromIfcString,
			IfcDocumentReference.TryDocumentReferenceFromIfcString,
			IfcExternallyDefinedHatchStyle.TryExternallyDefinedHatchStyleFromIfcString,
			IfcExternallyDefinedSurfaceStyle.TryExternallyDefinedSurfaceStyleFromIfcString,
			IfcExternallyDefinedTextFont.TryExternallyDefinedTextFontFromIfcString,
			IfcLibraryReference.TryLibraryReferenceFromIfcString,
			IfcGridAxis.TryGridAxisFromIfcString,
			IfcIrregularTimeSeriesValue.TryIrregularTimeSeriesValueFromIfcString,
			IfcLightDistributionData.TryLightDistributionDataFromIfcString,
			IfcLightIntensityDistribution.TryLightIntensityDistributionFromIfcString,
			IfcMaterialClassificationRelationship.TryMaterialClassificationRelationshipFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcMaterialDefinition)} is ABSTRACT."); return (false, null); },

			// IfcMaterialDefinition - ABSTRACT, derived
			IfcMaterial.TryMaterialFromIfcString,
			IfcMaterialConstituent.TryMaterialConstituentFromIfcString,
			IfcMaterialConstituentSet.TryMaterialConstituentSetFromIfcString,
			IfcMaterialLayer.TryMaterialLayerFromIfcString,
			IfcMaterialLayerWithOffsets.TryMaterialLayerWithOffsetsFromIfcString,
			IfcMaterialLayerSet.TryMaterialLayerSetFromIfcString,
			IfcMaterialProfile.TryMaterialProfileFromIfcString,
			IfcMaterialProfileWithOffsets.TryMaterialProfileWithOffsetsFromIfcString,
			IfcMaterialProfileSet.TryMaterialProfileSetFromIfcString,
			IfcMaterialList.TryMaterialListFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcMaterialUsageDefinition)} is ABSTRACT."); return (false, null); },

			// IfcMaterialUsageDefinition - ABSTRACT, derived
			IfcMaterialLayerSetUsage.TryMaterialLayerSetUsageFromIfcString,
			IfcMaterialProfileSetUsage.TryMaterialProfileSetUsageFromIfcString,
			IfcMaterialProfileSetUsageTapering.TryMaterialProfileSetUsageTaperingFromIfcString,
			IfcMeasureWithUnit.TryMeasureWithUnitFromIfcString,
			IfcMonetaryUnit.TryMonetaryUnitFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcNamedUnit)} is ABSTRACT."); return (false, null); },

			// IfcNamedUnit - ABSTRACT, derived
			IfcContextDependentUnit.TryContextDependentUnitFromIfcString,
			IfcConversionBasedUnit.TryConversionBasedUnitFromIfcString,
			IfcConversionBasedUnitWithOffset.TryConversionBasedUnitWithOffsetFromIfcString,
			IfcSIUnit.TrySIUnitFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcObjectPlacement)} is ABSTRACT."); return (false, null); },

			// IfcObjectPlacement - ABSTRACT, derived
			IfcGridPlacement.TryGridPlacementFromIfcString,
			IfcLinearPlacement.TryLinearPlacementFromIfcString,
			IfcLocalPlacement.TryLocalPlacementFromIfcString,
			IfcOrganization.TryOrganizationFromIfcString,
			IfcOwnerHistory.TryOwnerHistoryFromIfcString,
			IfcPerson.TryPersonFromIfcString,
			IfcPersonAndOrganization.TryPersonAndOrganizationFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcPhysicalQuantity)} is ABSTRACT."); return (false, null); },

			// IfcPhysicalQuantity - ABSTRACT, derived
			IfcPhysicalComplexQuantity.TryPhysicalComplexQuantityFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcPhysicalSimpleQuantity)} is ABSTRACT."); return (false, null); },

			// IfcPhysicalSimpleQuantity - ABSTRACT, derived
			IfcQuantityArea.TryQuantityAreaFromIfcString,
			IfcQuantityCount.TryQuantityCountFromIfcString,
			IfcQuantityLength.TryQuantityLengthFromIfcString,
			IfcQuantityNumber.TryQuantityNumberFromIfcString,
			IfcQuantityTime.TryQuantityTimeFromIfcString,
			IfcQuantityVolume.TryQuantityVolumeFromIfcString,
			IfcQuantityWeight.TryQuantityWeightFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcPresentationItem)} is ABSTRACT."); return (false, null); },

			// IfcPresentationItem - ABSTRACT, derived
			IfcColourRgbList.TryColourRgbListFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcColourSpecification)} is ABSTRACT."); return (false, null); },

			// IfcColourSpecification - ABSTRACT, derived
			IfcColourRgb.TryColourRgbFromIfcString,
			IfcCurveStyleFont.TryCurveStyleFontFromIfcString,
			IfcCurveStyleFontAndScaling.TryCurveStyleFontAndScalingFromIfcString,
			IfcCurveStyleFontPattern.TryCurveStyleFontPatternFromIfcString,
			IfcIndexedColourMap.TryIndexedColourMapFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcPreDefinedItem)} is ABSTRACT."); return (false, null); },

			// IfcPreDefinedItem - ABSTRACT, derived
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcPreDefinedColour)} is ABSTRACT."); return (false, null); },

			// IfcPreDefinedColour - ABSTRACT, derived
			IfcDraughtingPreDefinedColour.TryDraughtingPreDefinedColourFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcPreDefinedCurveFont)} is ABSTRACT."); return (false, null); },

			// IfcPreDefinedCurveFont - ABSTRACT, derived
			IfcDraughtingPreDefinedCurveFont.TryDraughtingPreDefinedCurveFontFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcPreDefinedTextFont)} is ABSTRACT."); return (false, null); },

			// IfcPreDefinedTextFont - ABSTRACT, derived
			IfcTextStyleFontModel.TryTextStyleFontModelFromIfcString,
			IfcSurfaceStyleLighting.TrySurfaceStyleLightingFromIfcString,
			IfcSurfaceStyleRefraction.TrySurfaceStyleRefractionFromIfcString,
			IfcSurfaceStyleShading.TrySurfaceStyleShadingFromIfcString,
			IfcSurfaceStyleRendering.TrySurfaceStyleRenderingFromIfcString,
			IfcSurfaceStyleWithTextures.TrySurfaceStyleWithTexturesFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcSurfaceTexture)} is ABSTRACT."); return (false, null); },

			// IfcSurfaceTexture - ABSTRACT, derived
			IfcBlobTexture.TryBlobTextureFromIfcString,
			IfcImageTexture.TryImageTextureFromIfcString,
			IfcPixelTexture.TryPixelTextureFromIfcString,
			IfcTextStyleForDefinedFont.TryTextStyleForDefinedFontFromIfcString,
			IfcTextStyleTextModel.TryTextStyleTextModelFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcTextureCoordinate)} is ABSTRACT."); return (false, null); },

			// IfcTextureCoordinate - ABSTRACT, derived
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcIndexedTextureMap)} is ABSTRACT."); return (false, null); },

			// IfcIndexedTextureMap - ABSTRACT, derived
			IfcIndexedPolygonalTextureMap.TryIndexedPolygonalTextureMapFromIfcString,
			IfcIndexedTriangleTextureMap.TryIndexedTriangleTextureMapFromIfcString,
			IfcTextureCoordinateGenerator.TryTextureCoordinateGeneratorFromIfcString,
			IfcTextureMap.TryTextureMapFromIfcString,
			IfcTextureVertex.TryTextureVertexFromIfcString,
			IfcTextureVertexList.TryTextureVertexListFromIfcString,
			IfcPresentationLayerAssignment.TryPresentationLayerAssignmentFromIfcString,
			IfcPresentationLayerWithStyle.TryPresentationLayerWithStyleFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcPresentationStyle)} is ABSTRACT."); return (false, null); },

			// IfcPresentationStyle - ABSTRACT, derived
			IfcCurveStyle.TryCurveStyleFromIfcString,
			IfcFillAreaStyle.TryFillAreaStyleFromIfcString,
			IfcSurfaceStyle.TrySurfaceStyleFromIfcString,
			IfcTextStyle.TryTextStyleFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcProductRepresentation)} is ABSTRACT."); return (false, null); },

			// IfcProductRepresentation - ABSTRACT, derived
			IfcMaterialDefinitionRepresentation.TryMaterialDefinitionRepresentationFromIfcString,
			IfcProductDefinitionShape.TryProductDefinitionShapeFromIfcString,
			IfcProfileDef.TryProfileDefFromIfcString,
			IfcArbitraryClosedProfileDef.TryArbitraryClosedProfileDefFromIfcString,
			IfcArbitraryProfileDefWithVoids.TryArbitraryProfileDefWithVoidsFromIfcString,
			IfcArbitraryOpenProfileDef.TryArbitraryOpenProfileDefFromIfcString,
			IfcCenterLineProfileDef.TryCenterLineProfileDefFromIfcString,
			IfcCompositeProfileDef.TryCompositeProfileDefFromIfcString,
			IfcDerivedProfileDef.TryDerivedProfileDefFromIfcString,
			IfcMirroredProfileDef.TryMirroredProfileDefFromIfcString,
			IfcOpenCrossProfileDef.TryOpenCrossProfileDefFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcParameterizedProfileDef)} is ABSTRACT."); return (false, null); },

			// IfcParameterizedProfileDef - ABSTRACT, derived
			IfcAsymmetricIShapeProfileDef.TryAsymmetricIShapeProfileDefFromIfcString,
			IfcCircleProfileDef.TryCircleProfileDefFromIfcString,
			IfcCircleHollowProfileDef.TryCircleHollowProfileDefFromIfcString,
			IfcCShapeProfileDef.TryCShapeProfileDefFromIfcString,
			IfcEllipseProfileDef.TryEllipseProfileDefFromIfcString,
			IfcIShapeProfileDef.TryIShapeProfileDefFromIfcString,
			IfcLShapeProfileDef.TryLShapeProfileDefFromIfcString,
			IfcRectangleProfileDef.TryRectangleProfileDefFromIfcString,
			IfcRectangleHollowProfileDef.TryRectangleHollowProfileDefFromIfcString,
			IfcRoundedRectangleProfileDef.TryRoundedRectangleProfileDefFromIfcString,
			IfcTrapeziumProfileDef.TryTrapeziumProfileDefFromIfcString,
			IfcTShapeProfileDef.TryTShapeProfileDefFromIfcString,
			IfcUShapeProfileDef.TryUShapeProfileDefFromIfcString,
			IfcZShapeProfileDef.TryZShapeProfileDefFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcPropertyAbstraction)} is ABSTRACT."); return (false, null); },

			// IfcPropertyAbstraction - ABSTRACT, derived
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcExtendedProperties)} is ABSTRACT."); return (false, null); },

			// IfcExtendedProperties - ABSTRACT, derived
			IfcMaterialProperties.TryMaterialPropertiesFromIfcString,
			IfcProfileProperties.TryProfilePropertiesFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcPreDefinedProperties)} is ABSTRACT."); return (false, null); },

			// IfcPreDefinedProperties - ABSTRACT, derived
			IfcReinforcementBarProperties.TryReinforcementBarPropertiesFromIfcString,
			IfcSectionProperties.TrySectionPropertiesFromIfcString,
			IfcSectionReinforcementProperties.TrySectionReinforcementPropertiesFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcProperty)} is ABSTRACT."); return (false, null); },

			// IfcProperty - ABSTRACT, derived
			IfcComplexProperty.TryComplexPropertyFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcSimpleProperty)} is ABSTRACT."); return (false, null); },

			// IfcSimpleProperty - ABSTRACT, derived
			IfcPropertyBoundedValue.TryPropertyBoundedValueFromIfcString,
			IfcPropertyEnumeratedValue.TryPropertyEnumeratedValueFromIfcString,
			IfcPropertyListValue.TryPropertyListValueFromIfcString,
			IfcPropertyReferenceValue.TryPropertyReferenceValueFromIfcString,
			IfcPropertySingleValue.TryPropertySingleValueFromIfcString,
			IfcPropertyTableValue.TryPropertyTableValueFromIfcString,
			IfcPropertyEnumeration.TryPropertyEnumerationFromIfcString,
			IfcRecurrencePattern.TryRecurrencePatternFromIfcString,
			IfcReference.TryReferenceFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcRepresentation)} is ABSTRACT."); return (false, null); },

			// IfcRepresentation - ABSTRACT, derived
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcShapeModel)} is ABSTRACT."); return (false, null); },

			// IfcShapeModel - ABSTRACT, derived
			IfcShapeRepresentation.TryShapeRepresentationFromIfcString,
			IfcTopologyRepresentation.TryTopologyRepresentationFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcStyleModel)} is ABSTRACT."); return (false, null); },

			// IfcStyleModel - ABSTRACT, derived
			IfcStyledRepresentation.TryStyledRepresentationFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcRepresentationContext)} is ABSTRACT."); return (false, null); },

			// IfcRepresentationContext - ABSTRACT, derived
			IfcGeometricRepresentationContext.TryGeometricRepresentationContextFromIfcString,
			IfcGeometricRepresentationSubContext.TryGeometricRepresentationSubContextFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcRepresentationItem)} is ABSTRACT."); return (false, null); },

			// IfcRepresentationItem - ABSTRACT, derived
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcGeometricRepresentationItem)} is ABSTRACT."); return (false, null); },

			// IfcGeometricRepresentationItem - ABSTRACT, derived
			IfcAnnotationFillArea.TryAnnotationFillAreaFromIfcString,
			IfcBooleanResult.TryBooleanResultFromIfcString,
			IfcBooleanClippingResult.TryBooleanClippingResultFromIfcString,
			IfcBoundingBox.TryBoundingBoxFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcCartesianPointList)} is ABSTRACT."); return (false, null); },

			// IfcCartesianPointList - ABSTRACT, derived
			IfcCartesianPointList2D.TryCartesianPointList2DFromIfcString,
			IfcCartesianPointList3D.TryCartesianPointList3DFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcCartesianTransformationOperator)} is ABSTRACT."); return (false, null); },

			// IfcCartesianTransformationOperator - ABSTRACT, derived
			IfcCartesianTransformationOperator2D.TryCartesianTransformationOperator2DFromIfcString,
			IfcCartesianTransformationOperator2DnonUniform.TryCartesianTransformationOperator2DnonUniformFromIfcString,
			IfcCartesianTransformationOperator3D.TryCartesianTransformationOperator3DFromIfcString,
			IfcCartesianTransformationOperator3DnonUniform.TryCartesianTransformationOperator3DnonUniformFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcCsgPrimitive3D)} is ABSTRACT."); return (false, null); },

			// IfcCsgPrimitive3D - ABSTRACT, derived
			IfcBlock.TryBlockFromIfcString,
			IfcRectangularPyramid.TryRectangularPyramidFromIfcString,
			IfcRightCircularCone.TryRightCircularConeFromIfcString,
			IfcRightCircularCylinder.TryRightCircularCylinderFromIfcString,
			IfcSphere.TrySphereFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcCurve)} is ABSTRACT."); return (false, null); },

			// IfcCurve - ABSTRACT, derived
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcBoundedCurve)} is ABSTRACT."); return (false, null); },

			// IfcBoundedCurve - ABSTRACT, derived
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcBSplineCurve)} is ABSTRACT."); return (false, null); },

			// IfcBSplineCurve - ABSTRACT, derived
			IfcBSplineCurveWithKnots.TryBSplineCurveWithKnotsFromIfcString,
			IfcRationalBSplineCurveWithKnots.TryRationalBSplineCurveWithKnotsFromIfcString,
			IfcCompositeCurve.TryCompositeCurveFromIfcString,
			IfcCompositeCurveOnSurface.TryCompositeCurveOnSurfaceFromIfcString,
			IfcBoundaryCurve.TryBoundaryCurveFromIfcString,
			IfcOuterBoundaryCurve.TryOuterBoundaryCurveFromIfcString,
			IfcGradientCurve.TryGradientCurveFromIfcString,
			IfcSegmentedReferenceCurve.TrySegmentedReferenceCurveFromIfcString,
			IfcIndexedPolyCurve.TryIndexedPolyCurveFromIfcString,
			IfcPolyline.TryPolylineFromIfcString,
			IfcTrimmedCurve.TryTrimmedCurveFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcConic)} is ABSTRACT."); return (false, null); },

			// IfcConic - ABSTRACT, derived
			IfcCircle.TryCircleFromIfcString,
			IfcEllipse.TryEllipseFromIfcString,
			IfcLine.TryLineFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcOffsetCurve)} is ABSTRACT."); return (false, null); },

			// IfcOffsetCurve - ABSTRACT, derived
			IfcOffsetCurve2D.TryOffsetCurve2DFromIfcString,
			IfcOffsetCurve3D.TryOffsetCurve3DFromIfcString,
			IfcOffsetCurveByDistances.TryOffsetCurveByDistancesFromIfcString,
			IfcPcurve.TryPcurveFromIfcString,
			IfcPolynomialCurve.TryPolynomialCurveFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcSpiral)} is ABSTRACT."); return (false, null); },

			// IfcSpiral - ABSTRACT, derived
			IfcClothoid.TryClothoidFromIfcString,
			IfcCosineSpiral.TryCosineSpiralFromIfcString,
			IfcSecondOrderPolynomialSpiral.TrySecondOrderPolynomialSpiralFromIfcString,
			IfcSeventhOrderPolynomialSpiral.TrySeventhOrderPolynomialSpiralFromIfcString,
			IfcSineSpiral.TrySineSpiralFromIfcString,
			IfcThirdOrderPolynomialSpiral.TryThirdOrderPolynomialSpiralFromIfcString,
			IfcSurfaceCurve.TrySurfaceCurveFromIfcString,
			IfcIntersectionCurve.TryIntersectionCurveFromIfcString,
			IfcSeamCurve.TrySeamCurveFromIfcString,
			IfcDirection.TryDirectionFromIfcString,
			IfcFaceBasedSurfaceModel.TryFaceBasedSurfaceModelFromIfcString,
			IfcFillAreaStyleHatching.TryFillAreaStyleHatchingFromIfcString,
			IfcFillAreaStyleTiles.TryFillAreaStyleTilesFromIfcString,
			IfcGeometricSet.TryGeometricSetFromIfcString,
			IfcGeometricCurveSet.TryGeometricCurveSetFromIfcString,
			IfcHalfSpaceSolid.TryHalfSpaceSolidFromIfcString,
			IfcBoxedHalfSpace.TryBoxedHalfSpaceFromIfcString,
			IfcPolygonalBoundedHalfSpace.TryPolygonalBoundedHalfSpaceFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcLightSource)} is ABSTRACT."); return (false, null); },

			// IfcLightSource - ABSTRACT, derived
			IfcLightSourceAmbient.TryLightSourceAmbientFromIfcString,
			IfcLightSourceDirectional.TryLightSourceDirectionalFromIfcString,
			IfcLightSourceGoniometric.TryLightSourceGoniometricFromIfcString,
			IfcLightSourcePositional.TryLightSourcePositionalFromIfcString,
			IfcLightSourceSpot.TryLightSourceSpotFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcPlacement)} is ABSTRACT."); return (false, null); },

			// IfcPlacement - ABSTRACT, derived
			IfcAxis1Placement.TryAxis1PlacementFromIfcString,
			IfcAxis2Placement2D.TryAxis2Placement2DFromIfcString,
			IfcAxis2Placement3D.TryAxis2Placement3DFromIfcString,
			IfcAxis2PlacementLinear.TryAxis2PlacementLinearFromIfcString,
			IfcPlanarExtent.TryPlanarExtentFromIfcString,
			IfcPlanarBox.TryPlanarBoxFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcPoint)} is ABSTRACT."); return (false, null); },

			// IfcPoint - ABSTRACT, derived
			IfcCartesianPoint.TryCartesianPointFromIfcString,
			IfcPointByDistanceExpression.TryPointByDistanceExpressionFromIfcString,
			IfcPointOnCurve.TryPointOnCurveFromIfcString,
			IfcPointOnSurface.TryPointOnSurfaceFromIfcString,
			IfcSectionedSpine.TrySectionedSpineFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcSegment)} is ABSTRACT."); return (false, null); },

			// IfcSegment - ABSTRACT, derived
			IfcCompositeCurveSegment.TryCompositeCurveSegmentFromIfcString,
			IfcReparametrisedCompositeCurveSegment.TryReparametrisedCompositeCurveSegmentFromIfcString,
			IfcCurveSegment.TryCurveSegmentFromIfcString,
			IfcShellBasedSurfaceModel.TryShellBasedSurfaceModelFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcSolidModel)} is ABSTRACT."); return (false, null); },

			// IfcSolidModel - ABSTRACT, derived
			IfcCsgSolid.TryCsgSolidFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcManifoldSolidBrep)} is ABSTRACT."); return (false, null); },

			// IfcManifoldSolidBrep - ABSTRACT, derived
			IfcAdvancedBrep.TryAdvancedBrepFromIfcString,
			IfcAdvancedBrepWithVoids.TryAdvancedBrepWithVoidsFromIfcString,
			IfcFacetedBrep.TryFacetedBrepFromIfcString,
			IfcFacetedBrepWithVoids.TryFacetedBrepWithVoidsFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcSectionedSolid)} is ABSTRACT."); return (false, null); },

			// IfcSectionedSolid - ABSTRACT, derived
			IfcSectionedSolidHorizontal.TrySectionedSolidHorizontalFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcSweptAreaSolid)} is ABSTRACT."); return (false, null); },

			// IfcSweptAreaSolid - ABSTRACT, derived
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcDirectrixCurveSweptAreaSolid)} is ABSTRACT."); return (false, null); },

			// IfcDirectrixCurveSweptAreaSolid - ABSTRACT, derived
			IfcFixedReferenceSweptAreaSolid.TryFixedReferenceSweptAreaSolidFromIfcString,
			IfcDirectrixDerivedReferenceSweptAreaSolid.TryDirectrixDerivedReferenceSweptAreaSolidFromIfcString,
			IfcSurfaceCurveSweptAreaSolid.TrySurfaceCurveSweptAreaSolidFromIfcString,
			IfcExtrudedAreaSolid.TryExtrudedAreaSolidFromIfcString,
			IfcExtrudedAreaSolidTapered.TryExtrudedAreaSolidTaperedFromIfcString,
			IfcRevolvedAreaSolid.TryRevolvedAreaSolidFromIfcString,
			IfcRevolvedAreaSolidTapered.TryRevolvedAreaSolidTaperedFromIfcString,
			IfcSweptDiskSolid.TrySweptDiskSolidFromIfcString,
			IfcSweptDiskSolidPolygonal.TrySweptDiskSolidPolygonalFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcSurface)} is ABSTRACT."); return (false, null); },

			// IfcSurface - ABSTRACT, derived
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcBoundedSurface)} is ABSTRACT."); return (false, null); },

			// IfcBoundedSurface - ABSTRACT, derived
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcBSplineSurface)} is ABSTRACT."); return (false, null); },

			// IfcBSplineSurface - ABSTRACT, derived
			IfcBSplineSurfaceWithKnots.TryBSplineSurfaceWithKnotsFromIfcString,
			IfcRationalBSplineSurfaceWithKnots.TryRationalBSplineSurfaceWithKnotsFromIfcString,
			IfcCurveBoundedPlane.TryCurveBoundedPlaneFromIfcString,
			IfcCurveBoundedSurface.TryCurveBoundedSurfaceFromIfcString,
			IfcRectangularTrimmedSurface.TryRectangularTrimmedSurfaceFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcElementarySurface)} is ABSTRACT."); return (false, null); },

			// IfcElementarySurface - ABSTRACT, derived
			IfcCylindricalSurface.TryCylindricalSurfaceFromIfcString,
			IfcPlane.TryPlaneFromIfcString,
			IfcSphericalSurface.TrySphericalSurfaceFromIfcString,
			IfcToroidalSurface.TryToroidalSurfaceFromIfcString,
			IfcSectionedSurface.TrySectionedSurfaceFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcSweptSurface)} is ABSTRACT."); return (false, null); },

			// IfcSweptSurface - ABSTRACT, derived
			IfcSurfaceOfLinearExtrusion.TrySurfaceOfLinearExtrusionFromIfcString,
			IfcSurfaceOfRevolution.TrySurfaceOfRevolutionFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcTessellatedItem)} is ABSTRACT."); return (false, null); },

			// IfcTessellatedItem - ABSTRACT, derived
			IfcIndexedPolygonalFace.TryIndexedPolygonalFaceFromIfcString,
			IfcIndexedPolygonalFaceWithVoids.TryIndexedPolygonalFaceWithVoidsFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcTessellatedFaceSet)} is ABSTRACT."); return (false, null); },

			// IfcTessellatedFaceSet - ABSTRACT, derived
			IfcPolygonalFaceSet.TryPolygonalFaceSetFromIfcString,
			IfcTriangulatedFaceSet.TryTriangulatedFaceSetFromIfcString,
			IfcTriangulatedIrregularNetwork.TryTriangulatedIrregularNetworkFromIfcString,
			IfcTextLiteral.TryTextLiteralFromIfcString,
			IfcTextLiteralWithExtent.TryTextLiteralWithExtentFromIfcString,
			IfcVector.TryVectorFromIfcString,
			IfcMappedItem.TryMappedItemFromIfcString,
			IfcStyledItem.TryStyledItemFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcTopologicalRepresentationItem)} is ABSTRACT."); return (false, null); },

			// IfcTopologicalRepresentationItem - ABSTRACT, derived
			IfcConnectedFaceSet.TryConnectedFaceSetFromIfcString,
			IfcClosedShell.TryClosedShellFromIfcString,
			IfcOpenShell.TryOpenShellFromIfcString,
			IfcEdge.TryEdgeFromIfcString,
			IfcEdgeCurve.TryEdgeCurveFromIfcString,
			IfcOrientedEdge.TryOrientedEdgeFromIfcString,
			IfcSubedge.TrySubedgeFromIfcString,
			IfcFace.TryFaceFromIfcString,
			IfcFaceSurface.TryFaceSurfaceFromIfcString,
			IfcAdvancedFace.TryAdvancedFaceFromIfcString,
			IfcFaceBound.TryFaceBoundFromIfcString,
			IfcFaceOuterBound.TryFaceOuterBoundFromIfcString,
			IfcLoop.TryLoopFromIfcString,
			IfcEdgeLoop.TryEdgeLoopFromIfcString,
			IfcPolyLoop.TryPolyLoopFromIfcString,
			IfcVertexLoop.TryVertexLoopFromIfcString,
			IfcPath.TryPathFromIfcString,
			IfcVertex.TryVertexFromIfcString,
			IfcVertexPoint.TryVertexPointFromIfcString,
			IfcRepresentationMap.TryRepresentationMapFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcResourceLevelRelationship)} is ABSTRACT."); return (false, null); },

			// IfcResourceLevelRelationship - ABSTRACT, derived
			IfcApprovalRelationship.TryApprovalRelationshipFromIfcString,
			IfcCurrencyRelationship.TryCurrencyRelationshipFromIfcString,
			IfcDocumentInformationRelationship.TryDocumentInformationRelationshipFromIfcString,
			IfcExternalReferenceRelationship.TryExternalReferenceRelationshipFromIfcString,
			IfcMaterialRelationship.TryMaterialRelationshipFromIfcString,
			IfcOrganizationRelationship.TryOrganizationRelationshipFromIfcString,
			IfcPropertyDependencyRelationship.TryPropertyDependencyRelationshipFromIfcString,
			IfcResourceApprovalRelationship.TryResourceApprovalRelationshipFromIfcString,
			IfcResourceConstraintRelationship.TryResourceConstraintRelationshipFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcRoot)} is ABSTRACT."); return (false, null); },

			// IfcRoot - ABSTRACT, derived
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcObjectDefinition)} is ABSTRACT."); return (false, null); },

			// IfcObjectDefinition - ABSTRACT, derived
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcContext)} is ABSTRACT."); return (false, null); },

			// IfcContext - ABSTRACT, derived
			IfcProject.TryProjectFromIfcString,
			IfcProjectLibrary.TryProjectLibraryFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcObject)} is ABSTRACT."); return (false, null); },

			// IfcObject - ABSTRACT, derived
			IfcActor.TryActorFromIfcString,
			IfcOccupant.TryOccupantFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcControl)} is ABSTRACT."); return (false, null); },

			// IfcControl - ABSTRACT, derived
			IfcActionRequest.TryActionRequestFromIfcString,
			IfcCostItem.TryCostItemFromIfcString,
			IfcCostSchedule.TryCostScheduleFromIfcString,
			IfcPerformanceHistory.TryPerformanceHistoryFromIfcString,
			IfcPermit.TryPermitFromIfcString,
			IfcProjectOrder.TryProjectOrderFromIfcString,
			IfcWorkCalendar.TryWorkCalendarFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcWorkControl)} is ABSTRACT."); return (false, null); },

			// IfcWorkControl - ABSTRACT, derived
			IfcWorkPlan.TryWorkPlanFromIfcString,
			IfcWorkSchedule.TryWorkScheduleFromIfcString,
			IfcGroup.TryGroupFromIfcString,
			IfcAsset.TryAssetFromIfcString,
			IfcInventory.TryInventoryFromIfcString,
			IfcStructuralLoadGroup.TryStructuralLoadGroupFromIfcString,
			IfcStructuralLoadCase.TryStructuralLoadCaseFromIfcString,
			IfcStructuralResultGroup.TryStructuralResultGroupFromIfcString,
			IfcSystem.TrySystemFromIfcString,
			IfcBuildingSystem.TryBuildingSystemFromIfcString,
			IfcBuiltSystem.TryBuiltSystemFromIfcString,
			IfcDistributionSystem.TryDistributionSystemFromIfcString,
			IfcDistributionCircuit.TryDistributionCircuitFromIfcString,
			IfcStructuralAnalysisModel.TryStructuralAnalysisModelFromIfcString,
			IfcZone.TryZoneFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcProcess)} is ABSTRACT."); return (false, null); },

			// IfcProcess - ABSTRACT, derived
			IfcEvent.TryEventFromIfcString,
			IfcProcedure.TryProcedureFromIfcString,
			IfcTask.TryTaskFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcProduct)} is ABSTRACT."); return (false, null); },

			// IfcProduct - ABSTRACT, derived
			IfcAnnotation.TryAnnotationFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcElement)} is ABSTRACT."); return (false, null); },

			// IfcElement - ABSTRACT, derived
			IfcBuiltElement.TryBuiltElementFromIfcString,

			IfcBeam.TryBeamFromIfcString,
			IfcBearing.TryBearingFromIfcString,
			IfcBuildingElementProxy.TryBuildingElementProxyFromIfcString,
			IfcChimney.TryChimneyFromIfcString,
			IfcColumn.TryColumnFromIfcString,
			IfcCourse.TryCourseFromIfcString,
			IfcCovering.TryCoveringFromIfcString,
			IfcCurtainWall.TryCurtainWallFromIfcString,
			IfcDeepFoundation.TryDeepFoundationFromIfcString,
			IfcCaissonFoundation.TryCaissonFoundationFromIfcString,

			IfcPile.TryPileFromIfcString,
			IfcDoor.TryDoorFromIfcString,
			IfcEarthworksElement.TryEarthworksElementFromIfcString,
			IfcEarthworksFill.TryEarthworksFillFromIfcString,
			IfcReinforcedSoil.TryReinforcedSoilFromIfcString,
			IfcFooting.TryFootingFromIfcString,
			IfcKerb.TryKerbFromIfcString,
			IfcMember.TryMemberFromIfcString,
			IfcMooringDevice.TryMooringDeviceFromIfcString,
			IfcNavigationElement.TryNavigationElementFromIfcString,
			IfcPavement.TryPavementFromIfcString,
			IfcPlate.TryPlateFromIfcString,
			IfcRail.TryRailFromIfcString,
			IfcRailing.TryRailingFromIfcString,
			IfcRamp.TryRampFromIfcString,
			IfcRampFlight.TryRampFlightFromIfcString,
			IfcRoof.TryRoofFromIfcString,
			IfcShadingDevice.TryShadingDeviceFromIfcString,
			IfcSlab.TrySlabFromIfcString,
			IfcStair.TryStairFromIfcString,
			IfcStairFlight.TryStairFlightFromIfcString,
			IfcTrackElement.TryTrackElementFromIfcString,
			IfcWall.TryWallFromIfcString,
			IfcWallStandardCase.TryWallStandardCaseFromIfcString,
			IfcWindow.TryWindowFromIfcString,
			IfcCivilElement.TryCivilElementFromIfcString,
			IfcDistributionElement.TryDistributionElementFromIfcString,
			IfcDistributionControlElement.TryDistributionControlElementFromIfcString,
			IfcActuator.TryActuatorFromIfcString,
			IfcAlarm.TryAlarmFromIfcString,
			IfcController.TryControllerFromIfcString,
			IfcFlowInstrument.TryFlowInstrumentFromIfcString,
			IfcProtectiveDeviceTrippingUnit.TryProtectiveDeviceTrippingUnitFromIfcString,
			IfcSensor.TrySensorFromIfcString,
			IfcUnitaryControlElement.TryUnitaryControlElementFromIfcString,
			IfcDistributionFlowElement.TryDistributionFlowElementFromIfcString,
			IfcDistributionChamberElement.TryDistributionChamberElementFromIfcString,
			IfcEnergyConversionDevice.TryEnergyConversionDeviceFromIfcString,
			IfcAirToAirHeatRecovery.TryAirToAirHeatRecoveryFromIfcString,
			IfcBoiler.TryBoilerFromIfcString,
			IfcBurner.TryBurnerFromIfcString,
			IfcChiller.TryChillerFromIfcString,
			IfcCoil.TryCoilFromIfcString,
			IfcCondenser.TryCondenserFromIfcString,
			IfcCooledBeam.TryCooledBeamFromIfcString,
			IfcCoolingTower.TryCoolingTowerFromIfcString,
			IfcElectricGenerator.TryElectricGeneratorFromIfcString,
			IfcElectricMotor.TryElectricMotorFromIfcString,
			IfcEngine.TryEngineFromIfcString,
			IfcEvaporativeCooler.TryEvaporativeCoolerFromIfcString,
			IfcEvaporator.TryEvaporatorFromIfcString,
			IfcHeatExchanger.TryHeatExchangerFromIfcString,
			IfcHumidifier.TryHumidifierFromIfcString,
			IfcMotorConnection.TryMotorConnectionFromIfcString,
			IfcSolarDevice.TrySolarDeviceFromIfcString,
			IfcTransformer.TryTransformerFromIfcString,
			IfcTubeBundle.TryTubeBundleFromIfcString,
			IfcUnitaryEquipment.TryUnitaryEquipmentFromIfcString,
			IfcFlowController.TryFlowControllerFromIfcString,
			IfcAirTerminalBox.TryAirTerminalBoxFromIfcString,
			IfcDamper.TryDamperFromIfcString,
			IfcDistributionBoard.TryDistributionBoardFromIfcString,
			IfcElectricDistributionBoard.TryElectricDistributionBoardFromIfcString,
			IfcElectricTimeControl.TryElectricTimeControlFromIfcString,
			IfcFlowMeter.TryFlowMeterFromIfcString,
			IfcProtectiveDevice.TryProtectiveDeviceFromIfcString,
			IfcSwitchingDevice.TrySwitchingDeviceFromIfcString,
			IfcValve.TryValveFromIfcString,
			IfcFlowFitting.TryFlowFittingFromIfcString,
			IfcCableCarrierFitting.TryCableCarrierFittingFromIfcString,
			IfcCableFitting.TryCableFittingFromIfcString,
			IfcDuctFitting.TryDuctFittingFromIfcString,
			IfcJunctionBox.TryJunctionBoxFromIfcString,
			IfcPipeFitting.TryPipeFittingFromIfcString,
			IfcFlowMovingDevice.TryFlowMovingDeviceFromIfcString,
			IfcCompressor.TryCompressorFromIfcString,
			IfcFan.TryFanFromIfcString,
			IfcPump.TryPumpFromIfcString,
			IfcFlowSegment.TryFlowSegmentFromIfcString,
			IfcCableCarrierSegment.TryCableCarrierSegmentFromIfcString,
			IfcCableSegment.TryCableSegmentFromIfcString,
			IfcConveyorSegment.TryConveyorSegmentFromIfcString,
			IfcDuctSegment.TryDuctSegmentFromIfcString,
			IfcPipeSegment.TryPipeSegmentFromIfcString,
			IfcFlowStorageDevice.TryFlowStorageDeviceFromIfcString,
			IfcElectricFlowStorageDevice.TryElectricFlowStorageDeviceFromIfcString,
			IfcTank.TryTankFromIfcString,
			IfcFlowTerminal.TryFlowTerminalFromIfcString,
			IfcAirTerminal.TryAirTerminalFromIfcString,
			IfcAudioVisualAppliance.TryAudioVisualApplianceFromIfcString,
			IfcCommunicationsAppliance.TryCommunicationsApplianceFromIfcString,
			IfcElectricAppliance.TryElectricApplianceFromIfcString,
			IfcFireSuppressionTerminal.TryFireSuppressionTerminalFromIfcString,
			IfcLamp.TryLampFromIfcString,
			IfcLightFixture.TryLightFixtureFromIfcString,
			IfcLiquidTerminal.TryLiquidTerminalFromIfcString,
			IfcMedicalDevice.TryMedicalDeviceFromIfcString,
			IfcMobileTelecommunicationsAppliance.TryMobileTelecommunicationsApplianceFromIfcString,
			IfcOutlet.TryOutletFromIfcString,
			IfcSanitaryTerminal.TrySanitaryTerminalFromIfcString,
			IfcSignal.TrySignalFromIfcString,
			IfcSpaceHeater.TrySpaceHeaterFromIfcString,
			IfcStackTerminal.TryStackTerminalFromIfcString,
			IfcWasteTerminal.TryWasteTerminalFromIfcString,
			IfcFlowTreatmentDevice.TryFlowTreatmentDeviceFromIfcString,
			IfcDuctSilencer.TryDuctSilencerFromIfcString,
			IfcElectricFlowTreatmentDevice.TryElectricFlowTreatmentDeviceFromIfcString,
			IfcFilter.TryFilterFromIfcString,
			IfcInterceptor.TryInterceptorFromIfcString,
			IfcElementAssembly.TryElementAssemblyFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcElementComponent)} is ABSTRACT."); return (false, null); },

			// IfcElementComponent - ABSTRACT, derived
			IfcBuildingElementPart.TryBuildingElementPartFromIfcString,
			IfcDiscreteAccessory.TryDiscreteAccessoryFromIfcString,
			IfcFastener.TryFastenerFromIfcString,
			IfcImpactProtectionDevice.TryImpactProtectionDeviceFromIfcString,
			IfcMechanicalFastener.TryMechanicalFastenerFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcReinforcingElement)} is ABSTRACT."); return (false, null); },

			// IfcReinforcingElement - ABSTRACT, derived
			IfcReinforcingBar.TryReinforcingBarFromIfcString,
			IfcReinforcingMesh.TryReinforcingMeshFromIfcString,
			IfcTendon.TryTendonFromIfcString,
			IfcTendonAnchor.TryTendonAnchorFromIfcString,
			IfcTendonConduit.TryTendonConduitFromIfcString,
			IfcSign.TrySignFromIfcString,
			IfcVibrationDamper.TryVibrationDamperFromIfcString,
			IfcVibrationIsolator.TryVibrationIsolatorFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcFeatureElement)} is ABSTRACT."); return (false, null); },

			// IfcFeatureElement - ABSTRACT, derived
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcFeatureElementAddition)} is ABSTRACT."); return (false, null); },

			// IfcFeatureElementAddition - ABSTRACT, derived
			IfcProjectionElement.TryProjectionElementFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcFeatureElementSubtraction)} is ABSTRACT."); return (false, null); },

			// IfcFeatureElementSubtraction - ABSTRACT, derived
			IfcEarthworksCut.TryEarthworksCutFromIfcString,
			IfcOpeningElement.TryOpeningElementFromIfcString,
			IfcVoidingFeature.TryVoidingFeatureFromIfcString,
			IfcSurfaceFeature.TrySurfaceFeatureFromIfcString,
			IfcFurnishingElement.TryFurnishingElementFromIfcString,
			IfcFurniture.TryFurnitureFromIfcString,
			IfcSystemFurnitureElement.TrySystemFurnitureElementFromIfcString,
			IfcGeographicElement.TryGeographicElementFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcGeotechnicalElement)} is ABSTRACT."); return (false, null); },

			// IfcGeotechnicalElement - ABSTRACT, derived
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcGeotechnicalAssembly)} is ABSTRACT."); return (false, null); },

			// IfcGeotechnicalAssembly - ABSTRACT, derived
			IfcBorehole.TryBoreholeFromIfcString,
			IfcGeomodel.TryGeomodelFromIfcString,
			IfcGeoslice.TryGeosliceFromIfcString,
			IfcGeotechnicalStratum.TryGeotechnicalStratumFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcTransportationDevice)} is ABSTRACT."); return (false, null); },

			// IfcTransportationDevice - ABSTRACT, derived
			IfcTransportElement.TryTransportElementFromIfcString,
			IfcVehicle.TryVehicleFromIfcString,
			IfcVirtualElement.TryVirtualElementFromIfcString,
			IfcLinearElement.TryLinearElementFromIfcString,
			IfcAlignmentCant.TryAlignmentCantFromIfcString,
			IfcAlignmentHorizontal.TryAlignmentHorizontalFromIfcString,
			IfcAlignmentSegment.TryAlignmentSegmentFromIfcString,
			IfcAlignmentVertical.TryAlignmentVerticalFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcPort)} is ABSTRACT."); return (false, null); },

			// IfcPort - ABSTRACT, derived
			IfcDistributionPort.TryDistributionPortFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcPositioningElement)} is ABSTRACT."); return (false, null); },

			// IfcPositioningElement - ABSTRACT, derived
			IfcGrid.TryGridFromIfcString,
			IfcLinearPositioningElement.TryLinearPositioningElementFromIfcString,
			IfcAlignment.TryAlignmentFromIfcString,
			IfcReferent.TryReferentFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcSpatialElement)} is ABSTRACT."); return (false, null); },

			// IfcSpatialElement - ABSTRACT, derived
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcExternalSpatialStructureElement)} is ABSTRACT."); return (false, null); },

			// IfcExternalSpatialStructureElement - ABSTRACT, derived
			IfcExternalSpatialElement.TryExternalSpatialElementFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcSpatialStructureElement)} is ABSTRACT."); return (false, null); },

			// IfcSpatialStructureElement - ABSTRACT, derived
			IfcBuildingStorey.TryBuildingStoreyFromIfcString,
			IfcFacility.TryFacilityFromIfcString,
			IfcBridge.TryBridgeFromIfcString,
			IfcBuilding.TryBuildingFromIfcString,
			IfcMarineFacility.TryMarineFacilityFromIfcString,
			IfcRailway.TryRailwayFromIfcString,
			IfcRoad.TryRoadFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcFacilityPart)} is ABSTRACT."); return (false, null); },

			// IfcFacilityPart - ABSTRACT, derived
			IfcBridgePart.TryBridgePartFromIfcString,
			IfcFacilityPartCommon.TryFacilityPartCommonFromIfcString,
			IfcMarinePart.TryMarinePartFromIfcString,
			IfcRailwayPart.TryRailwayPartFromIfcString,
			IfcRoadPart.TryRoadPartFromIfcString,
			IfcSite.TrySiteFromIfcString,
			IfcSpace.TrySpaceFromIfcString,
			IfcSpatialZone.TrySpatialZoneFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcStructuralActivity)} is ABSTRACT."); return (false, null); },

			// IfcStructuralActivity - ABSTRACT, derived
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcStructuralAction)} is ABSTRACT."); return (false, null); },

			// IfcStructuralAction - ABSTRACT, derived
			IfcStructuralCurveAction.TryStructuralCurveActionFromIfcString,
			IfcStructuralLinearAction.TryStructuralLinearActionFromIfcString,
			IfcStructuralPointAction.TryStructuralPointActionFromIfcString,
			IfcStructuralSurfaceAction.TryStructuralSurfaceActionFromIfcString,
			IfcStructuralPlanarAction.TryStructuralPlanarActionFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcStructuralReaction)} is ABSTRACT."); return (false, null); },

			// IfcStructuralReaction - ABSTRACT, derived
			IfcStructuralCurveReaction.TryStructuralCurveReactionFromIfcString,
			IfcStructuralPointReaction.TryStructuralPointReactionFromIfcString,
			IfcStructuralSurfaceReaction.TryStructuralSurfaceReactionFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcStructuralItem)} is ABSTRACT."); return (false, null); },

			// IfcStructuralItem - ABSTRACT, derived
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcStructuralConnection)} is ABSTRACT."); return (false, null); },

			// IfcStructuralConnection - ABSTRACT, derived
			IfcStructuralCurveConnection.TryStructuralCurveConnectionFromIfcString,
			IfcStructuralPointConnection.TryStructuralPointConnectionFromIfcString,
			IfcStructuralSurfaceConnection.TryStructuralSurfaceConnectionFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcStructuralMember)} is ABSTRACT."); return (false, null); },

			// IfcStructuralMember - ABSTRACT, derived
			IfcStructuralCurveMember.TryStructuralCurveMemberFromIfcString,
			IfcStructuralCurveMemberVarying.TryStructuralCurveMemberVaryingFromIfcString,
			IfcStructuralSurfaceMember.TryStructuralSurfaceMemberFromIfcString,
			IfcStructuralSurfaceMemberVarying.TryStructuralSurfaceMemberVaryingFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcResource)} is ABSTRACT."); return (false, null); },

			// IfcResource - ABSTRACT, derived
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcConstructionResource)} is ABSTRACT."); return (false, null); },

			// IfcConstructionResource - ABSTRACT, derived
			IfcConstructionEquipmentResource.TryConstructionEquipmentResourceFromIfcString,
			IfcConstructionMaterialResource.TryConstructionMaterialResourceFromIfcString,
			IfcConstructionProductResource.TryConstructionProductResourceFromIfcString,
			IfcCrewResource.TryCrewResourceFromIfcString,
			IfcLaborResource.TryLaborResourceFromIfcString,
			IfcSubContractResource.TrySubContractResourceFromIfcString,
			IfcTypeObject.TryTypeObjectFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcTypeProcess)} is ABSTRACT."); return (false, null); },

			// IfcTypeProcess - ABSTRACT, derived
			IfcEventType.TryEventTypeFromIfcString,
			IfcProcedureType.TryProcedureTypeFromIfcString,
			IfcTaskType.TryTaskTypeFromIfcString,
			IfcTypeProduct.TryTypeProductFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcElementType)} is ABSTRACT."); return (false, null); },

			// IfcElementType - ABSTRACT, derived
			IfcBuiltElementType.TryBuiltElementTypeFromIfcString,

			IfcBeamType.TryBeamTypeFromIfcString,
			IfcBearingType.TryBearingTypeFromIfcString,
			IfcBuildingElementProxyType.TryBuildingElementProxyTypeFromIfcString,
			IfcChimneyType.TryChimneyTypeFromIfcString,
			IfcColumnType.TryColumnTypeFromIfcString,
			IfcCourseType.TryCourseTypeFromIfcString,
			IfcCoveringType.TryCoveringTypeFromIfcString,
			IfcCurtainWallType.TryCurtainWallTypeFromIfcString,
			IfcDeepFoundationType.TryDeepFoundationTypeFromIfcString,
			IfcCaissonFoundationType.TryCaissonFoundationTypeFromIfcString,

			IfcPileType.TryPileTypeFromIfcString,
			IfcDoorType.TryDoorTypeFromIfcString,
			IfcFootingType.TryFootingTypeFromIfcString,
			IfcKerbType.TryKerbTypeFromIfcString,
			IfcMemberType.TryMemberTypeFromIfcString,
			IfcMooringDeviceType.TryMooringDeviceTypeFromIfcString,
			IfcNavigationElementType.TryNavigationElementTypeFromIfcString,
			IfcPavementType.TryPavementTypeFromIfcString,
			IfcPlateType.TryPlateTypeFromIfcString,
			IfcRailingType.TryRailingTypeFromIfcString,
			IfcRailType.TryRailTypeFromIfcString,
			IfcRampFlightType.TryRampFlightTypeFromIfcString,
			IfcRampType.TryRampTypeFromIfcString,
			IfcRoofType.TryRoofTypeFromIfcString,
			IfcShadingDeviceType.TryShadingDeviceTypeFromIfcString,
			IfcSlabType.TrySlabTypeFromIfcString,
			IfcStairFlightType.TryStairFlightTypeFromIfcString,
			IfcStairType.TryStairTypeFromIfcString,
			IfcTrackElementType.TryTrackElementTypeFromIfcString,
			IfcWallType.TryWallTypeFromIfcString,
			IfcWindowType.TryWindowTypeFromIfcString,
			IfcCivilElementType.TryCivilElementTypeFromIfcString,
			IfcDistributionElementType.TryDistributionElementTypeFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcDistributionControlElementType)} is ABSTRACT."); return (false, null); },

			// IfcDistributionControlElementType - ABSTRACT, derived
			IfcActuatorType.TryActuatorTypeFromIfcString,
			IfcAlarmType.TryAlarmTypeFromIfcString,
			IfcControllerType.TryControllerTypeFromIfcString,
			IfcFlowInstrumentType.TryFlowInstrumentTypeFromIfcString,
			IfcProtectiveDeviceTrippingUnitType.TryProtectiveDeviceTrippingUnitTypeFromIfcString,
			IfcSensorType.TrySensorTypeFromIfcString,
			IfcUnitaryControlElementType.TryUnitaryControlElementTypeFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcDistributionFlowElementType)} is ABSTRACT."); return (false, null); },

			// IfcDistributionFlowElementType - ABSTRACT, derived
			IfcDistributionChamberElementType.TryDistributionChamberElementTypeFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcEnergyConversionDeviceType)} is ABSTRACT."); return (false, null); },

			// IfcEnergyConversionDeviceType - ABSTRACT, derived
			IfcAirToAirHeatRecoveryType.TryAirToAirHeatRecoveryTypeFromIfcString,
			IfcBoilerType.TryBoilerTypeFromIfcString,
			IfcBurnerType.TryBurnerTypeFromIfcString,
			IfcChillerType.TryChillerTypeFromIfcString,
			IfcCoilType.TryCoilTypeFromIfcString,
			IfcCondenserType.TryCondenserTypeFromIfcString,
			IfcCooledBeamType.TryCooledBeamTypeFromIfcString,
			IfcCoolingTowerType.TryCoolingTowerTypeFromIfcString,
			IfcElectricGeneratorType.TryElectricGeneratorTypeFromIfcString,
			IfcElectricMotorType.TryElectricMotorTypeFromIfcString,
			IfcEngineType.TryEngineTypeFromIfcString,
			IfcEvaporativeCoolerType.TryEvaporativeCoolerTypeFromIfcString,
			IfcEvaporatorType.TryEvaporatorTypeFromIfcString,
			IfcHeatExchangerType.TryHeatExchangerTypeFromIfcString,
			IfcHumidifierType.TryHumidifierTypeFromIfcString,
			IfcMotorConnectionType.TryMotorConnectionTypeFromIfcString,
			IfcSolarDeviceType.TrySolarDeviceTypeFromIfcString,
			IfcTransformerType.TryTransformerTypeFromIfcString,
			IfcTubeBundleType.TryTubeBundleTypeFromIfcString,
			IfcUnitaryEquipmentType.TryUnitaryEquipmentTypeFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcFlowControllerType)} is ABSTRACT."); return (false, null); },

			// IfcFlowControllerType - ABSTRACT, derived
			IfcAirTerminalBoxType.TryAirTerminalBoxTypeFromIfcString,
			IfcDamperType.TryDamperTypeFromIfcString,
			IfcDistributionBoardType.TryDistributionBoardTypeFromIfcString,
			IfcElectricDistributionBoardType.TryElectricDistributionBoardTypeFromIfcString,
			IfcElectricTimeControlType.TryElectricTimeControlTypeFromIfcString,
			IfcFlowMeterType.TryFlowMeterTypeFromIfcString,
			IfcProtectiveDeviceType.TryProtectiveDeviceTypeFromIfcString,
			IfcSwitchingDeviceType.TrySwitchingDeviceTypeFromIfcString,
			IfcValveType.TryValveTypeFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcFlowFittingType)} is ABSTRACT."); return (false, null); },

			// IfcFlowFittingType - ABSTRACT, derived
			IfcCableCarrierFittingType.TryCableCarrierFittingTypeFromIfcString,
			IfcCableFittingType.TryCableFittingTypeFromIfcString,
			IfcDuctFittingType.TryDuctFittingTypeFromIfcString,
			IfcJunctionBoxType.TryJunctionBoxTypeFromIfcString,
			IfcPipeFittingType.TryPipeFittingTypeFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcFlowMovingDeviceType)} is ABSTRACT."); return (false, null); },

			// IfcFlowMovingDeviceType - ABSTRACT, derived
			IfcCompressorType.TryCompressorTypeFromIfcString,
			IfcFanType.TryFanTypeFromIfcString,
			IfcPumpType.TryPumpTypeFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcFlowSegmentType)} is ABSTRACT."); return (false, null); },

			// IfcFlowSegmentType - ABSTRACT, derived
			IfcCableCarrierSegmentType.TryCableCarrierSegmentTypeFromIfcString,
			IfcCableSegmentType.TryCableSegmentTypeFromIfcString,
			IfcConveyorSegmentType.TryConveyorSegmentTypeFromIfcString,
			IfcDuctSegmentType.TryDuctSegmentTypeFromIfcString,
			IfcPipeSegmentType.TryPipeSegmentTypeFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcFlowStorageDeviceType)} is ABSTRACT."); return (false, null); },

			// IfcFlowStorageDeviceType - ABSTRACT, derived
			IfcElectricFlowStorageDeviceType.TryElectricFlowStorageDeviceTypeFromIfcString,
			IfcTankType.TryTankTypeFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcFlowTerminalType)} is ABSTRACT."); return (false, null); },

			// IfcFlowTerminalType - ABSTRACT, derived
			IfcAirTerminalType.TryAirTerminalTypeFromIfcString,
			IfcAudioVisualApplianceType.TryAudioVisualApplianceTypeFromIfcString,
			IfcCommunicationsApplianceType.TryCommunicationsApplianceTypeFromIfcString,
			IfcElectricApplianceType.TryElectricApplianceTypeFromIfcString,
			IfcFireSuppressionTerminalType.TryFireSuppressionTerminalTypeFromIfcString,
			IfcLampType.TryLampTypeFromIfcString,
			IfcLightFixtureType.TryLightFixtureTypeFromIfcString,
			IfcLiquidTerminalType.TryLiquidTerminalTypeFromIfcString,
			IfcMedicalDeviceType.TryMedicalDeviceTypeFromIfcString,
			IfcMobileTelecommunicationsApplianceType.TryMobileTelecommunicationsApplianceTypeFromIfcString,
			IfcOutletType.TryOutletTypeFromIfcString,
			IfcSanitaryTerminalType.TrySanitaryTerminalTypeFromIfcString,
			IfcSignalType.TrySignalTypeFromIfcString,
			IfcSpaceHeaterType.TrySpaceHeaterTypeFromIfcString,
			IfcStackTerminalType.TryStackTerminalTypeFromIfcString,
			IfcWasteTerminalType.TryWasteTerminalTypeFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcFlowTreatmentDeviceType)} is ABSTRACT."); return (false, null); },

			// IfcFlowTreatmentDeviceType - ABSTRACT, derived
			IfcDuctSilencerType.TryDuctSilencerTypeFromIfcString,
			IfcElectricFlowTreatmentDeviceType.TryElectricFlowTreatmentDeviceTypeFromIfcString,
			IfcFilterType.TryFilterTypeFromIfcString,
			IfcInterceptorType.TryInterceptorTypeFromIfcString,
			IfcElementAssemblyType.TryElementAssemblyTypeFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcElementComponentType)} is ABSTRACT."); return (false, null); },

			// IfcElementComponentType - ABSTRACT, derived
			IfcBuildingElementPartType.TryBuildingElementPartTypeFromIfcString,
			IfcDiscreteAccessoryType.TryDiscreteAccessoryTypeFromIfcString,
			IfcFastenerType.TryFastenerTypeFromIfcString,
			IfcImpactProtectionDeviceType.TryImpactProtectionDeviceTypeFromIfcString,
			IfcMechanicalFastenerType.TryMechanicalFastenerTypeFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcReinforcingElementType)} is ABSTRACT."); return (false, null); },

			// IfcReinforcingElementType - ABSTRACT, derived
			IfcReinforcingBarType.TryReinforcingBarTypeFromIfcString,
			IfcReinforcingMeshType.TryReinforcingMeshTypeFromIfcString,
			IfcTendonAnchorType.TryTendonAnchorTypeFromIfcString,
			IfcTendonConduitType.TryTendonConduitTypeFromIfcString,
			IfcTendonType.TryTendonTypeFromIfcString,
			IfcSignType.TrySignTypeFromIfcString,
			IfcVibrationDamperType.TryVibrationDamperTypeFromIfcString,
			IfcVibrationIsolatorType.TryVibrationIsolatorTypeFromIfcString,

			IfcFurnishingElementType.TryFurnishingElementTypeFromIfcString,
			IfcFurnitureType.TryFurnitureTypeFromIfcString,
			IfcSystemFurnitureElementType.TrySystemFurnitureElementTypeFromIfcString,
			IfcGeographicElementType.TryGeographicElementTypeFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcTransportationDeviceType)} is ABSTRACT."); return (false, null); },

			// IfcTransportationDeviceType - ABSTRACT, derived
			IfcTransportElementType.TryTransportElementTypeFromIfcString,
			IfcVehicleType.TryVehicleTypeFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcSpatialElementType)} is ABSTRACT."); return (false, null); },

			// IfcSpatialElementType - ABSTRACT, derived
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcSpatialStructureElementType)} is ABSTRACT."); return (false, null); },

			// IfcSpatialStructureElementType - ABSTRACT, derived
			IfcSpaceType.TrySpaceTypeFromIfcString,
			IfcSpatialZoneType.TrySpatialZoneTypeFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcTypeResource)} is ABSTRACT."); return (false, null); },

			// IfcTypeResource - ABSTRACT, derived
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcConstructionResourceType)} is ABSTRACT."); return (false, null); },

			// IfcConstructionResourceType - ABSTRACT, derived
			IfcConstructionEquipmentResourceType.TryConstructionEquipmentResourceTypeFromIfcString,
			IfcConstructionMaterialResourceType.TryConstructionMaterialResourceTypeFromIfcString,
			IfcConstructionProductResourceType.TryConstructionProductResourceTypeFromIfcString,
			IfcCrewResourceType.TryCrewResourceTypeFromIfcString,
			IfcLaborResourceType.TryLaborResourceTypeFromIfcString,
			IfcSubContractResourceType.TrySubContractResourceTypeFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcPropertyDefinition)} is ABSTRACT."); return (false, null); },

			// IfcPropertyDefinition - ABSTRACT, derived
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcPropertySetDefinition)} is ABSTRACT."); return (false, null); },

			// IfcPropertySetDefinition - ABSTRACT, derived
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcPreDefinedPropertySet)} is ABSTRACT."); return (false, null); },

			// IfcPreDefinedPropertySet - ABSTRACT, derived
			IfcDoorLiningProperties.TryDoorLiningPropertiesFromIfcString,
			IfcDoorPanelProperties.TryDoorPanelPropertiesFromIfcString,
			IfcPermeableCoveringProperties.TryPermeableCoveringPropertiesFromIfcString,
			IfcReinforcementDefinitionProperties.TryReinforcementDefinitionPropertiesFromIfcString,
			IfcWindowLiningProperties.TryWindowLiningPropertiesFromIfcString,
			IfcWindowPanelProperties.TryWindowPanelPropertiesFromIfcString,
			IfcPropertySet.TryPropertySetFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcQuantitySet)} is ABSTRACT."); return (false, null); },

			// IfcQuantitySet - ABSTRACT, derived
			IfcElementQuantity.TryElementQuantityFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcPropertyTemplateDefinition)} is ABSTRACT."); return (false, null); },

			// IfcPropertyTemplateDefinition - ABSTRACT, derived
			IfcPropertySetTemplate.TryPropertySetTemplateFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcPropertyTemplate)} is ABSTRACT."); return (false, null); },

			// IfcPropertyTemplate - ABSTRACT, derived
			IfcComplexPropertyTemplate.TryComplexPropertyTemplateFromIfcString,
			IfcSimplePropertyTemplate.TrySimplePropertyTemplateFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcRelationship)} is ABSTRACT."); return (false, null); },

			// IfcRelationship - ABSTRACT, derived
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcRelAssigns)} is ABSTRACT."); return (false, null); },

			// IfcRelAssigns - ABSTRACT, derived
			IfcRelAssignsToActor.TryRelAssignsToActorFromIfcString,
			IfcRelAssignsToControl.TryRelAssignsToControlFromIfcString,
			IfcRelAssignsToGroup.TryRelAssignsToGroupFromIfcString,
			IfcRelAssignsToGroupByFactor.TryRelAssignsToGroupByFactorFromIfcString,
			IfcRelAssignsToProcess.TryRelAssignsToProcessFromIfcString,
			IfcRelAssignsToProduct.TryRelAssignsToProductFromIfcString,
			IfcRelAssignsToResource.TryRelAssignsToResourceFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcRelAssociates)} is ABSTRACT."); return (false, null); },

			// IfcRelAssociates - ABSTRACT, derived
			IfcRelAssociatesApproval.TryRelAssociatesApprovalFromIfcString,
			IfcRelAssociatesClassification.TryRelAssociatesClassificationFromIfcString,
			IfcRelAssociatesConstraint.TryRelAssociatesConstraintFromIfcString,
			IfcRelAssociatesDocument.TryRelAssociatesDocumentFromIfcString,
			IfcRelAssociatesLibrary.TryRelAssociatesLibraryFromIfcString,
			IfcRelAssociatesMaterial.TryRelAssociatesMaterialFromIfcString,
			IfcRelAssociatesProfileDef.TryRelAssociatesProfileDefFromIfcString,
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcRelConnects)} is ABSTRACT."); return (false, null); },

			// IfcRelConnects - ABSTRACT, derived
			IfcRelConnectsElements.TryRelConnectsElementsFromIfcString,
			IfcRelConnectsPathElements.TryRelConnectsPathElementsFromIfcString,
			IfcRelConnectsWithRealizingElements.TryRelConnectsWithRealizingElementsFromIfcString,
			IfcRelConnectsPorts.TryRelConnectsPortsFromIfcString,
			IfcRelConnectsPortToElement.TryRelConnectsPortToElementFromIfcString,
			IfcRelConnectsStructuralActivity.TryRelConnectsStructuralActivityFromIfcString,
			IfcRelConnectsStructuralMember.TryRelConnectsStructuralMemberFromIfcString,
			IfcRelConnectsWithEccentricity.TryRelConnectsWithEccentricityFromIfcString,
			IfcRelContainedInSpatialStructure.TryRelContainedInSpatialStructureFromIfcString,
			IfcRelCoversBldgElements.TryRelCoversBldgElementsFromIfcString,
			IfcRelCoversSpaces.TryRelCoversSpacesFromIfcString,
			IfcRelFillsElement.TryRelFillsElementFromIfcString,
			IfcRelFlowControlElements.TryRelFlowControlElementsFromIfcString,
			IfcRelInterferesElements.TryRelInterferesElementsFromIfcString,
			IfcRelPositions.TryRelPositionsFromIfcString,
			IfcRelReferencedInSpatialStructure.TryRelReferencedInSpatialStructureFromIfcString,
			IfcRelSequence.TryRelSequenceFromIfcString,
			IfcRelServicesBuildings.TryRelServicesBuildingsFromIfcString,
			IfcRelSpaceBoundary.TryRelSpaceBoundaryFromIfcString,
			IfcRelSpaceBoundary1stLevel.TryRelSpaceBoundary1stLevelFromIfcString,
			IfcRelSpaceBoundary2ndLevel.TryRelSpaceBoundary2ndLevelFromIfcString,
			IfcRelDeclares.TryRelDeclaresFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcRelDecomposes)} is ABSTRACT."); return (false, null); },

			// IfcRelDecomposes - ABSTRACT, derived
			IfcRelAdheresToElement.TryRelAdheresToElementFromIfcString,
			IfcRelAggregates.TryRelAggregatesFromIfcString,
			IfcRelNests.TryRelNestsFromIfcString,
			IfcRelProjectsElement.TryRelProjectsElementFromIfcString,
			IfcRelVoidsElement.TryRelVoidsElementFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcRelDefines)} is ABSTRACT."); return (false, null); },

			// IfcRelDefines - ABSTRACT, derived
			IfcRelDefinesByObject.TryRelDefinesByObjectFromIfcString,
			IfcRelDefinesByProperties.TryRelDefinesByPropertiesFromIfcString,
			IfcRelDefinesByTemplate.TryRelDefinesByTemplateFromIfcString,
			IfcRelDefinesByType.TryRelDefinesByTypeFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcSchedulingTime)} is ABSTRACT."); return (false, null); },

			// IfcSchedulingTime - ABSTRACT, derived
			IfcEventTime.TryEventTimeFromIfcString,
			IfcLagTime.TryLagTimeFromIfcString,
			IfcResourceTime.TryResourceTimeFromIfcString,
			IfcTaskTime.TryTaskTimeFromIfcString,
			IfcTaskTimeRecurring.TryTaskTimeRecurringFromIfcString,
			IfcWorkTime.TryWorkTimeFromIfcString,
			IfcShapeAspect.TryShapeAspectFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcStructuralConnectionCondition)} is ABSTRACT."); return (false, null); },

			// IfcStructuralConnectionCondition - ABSTRACT, derived
			IfcFailureConnectionCondition.TryFailureConnectionConditionFromIfcString,
			IfcSlippageConnectionCondition.TrySlippageConnectionConditionFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcStructuralLoad)} is ABSTRACT."); return (false, null); },

			// IfcStructuralLoad - ABSTRACT, derived
			IfcStructuralLoadConfiguration.TryStructuralLoadConfigurationFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcStructuralLoadOrResult)} is ABSTRACT."); return (false, null); },

			// IfcStructuralLoadOrResult - ABSTRACT, derived
			
			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcStructuralLoadStatic)} is ABSTRACT."); return (false, null); },

			// IfcStructuralLoadStatic - ABSTRACT, derived
			IfcStructuralLoadLinearForce.TryStructuralLoadLinearForceFromIfcString,
			IfcStructuralLoadPlanarForce.TryStructuralLoadPlanarForceFromIfcString,
			IfcStructuralLoadSingleDisplacement.TryStructuralLoadSingleDisplacementFromIfcString,
			IfcStructuralLoadSingleDisplacementDistortion.TryStructuralLoadSingleDisplacementDistortionFromIfcString,
			IfcStructuralLoadSingleForce.TryStructuralLoadSingleForceFromIfcString,
			IfcStructuralLoadSingleForceWarping.TryStructuralLoadSingleForceWarpingFromIfcString,
			IfcStructuralLoadTemperature.TryStructuralLoadTemperatureFromIfcString,
			IfcSurfaceReinforcementArea.TrySurfaceReinforcementAreaFromIfcString,
			IfcTable.TryTableFromIfcString,
			IfcTableColumn.TryTableColumnFromIfcString,
			IfcTableRow.TryTableRowFromIfcString,
			IfcTextureCoordinateIndices.TryTextureCoordinateIndicesFromIfcString,
			IfcTextureCoordinateIndicesWithVoids.TryTextureCoordinateIndicesWithVoidsFromIfcString,
			IfcTimePeriod.TryTimePeriodFromIfcString,

			(_,_,_,_) => { Messages.Handle(Messages.Type.Error, $"{nameof(Ifc4x3Add2)}.{nameof(IfcTimeSeries)} is ABSTRACT."); return (false, null); },

			// IfcTimeSeries - ABSTRACT, derived
			IfcIrregularTimeSeries.TryIrregularTimeSeriesFromIfcString,
			IfcRegularTimeSeries.TryRegularTimeSeriesFromIfcString,
			IfcTimeSeriesValue.TryTimeSeriesValueFromIfcString,
			IfcUnitAssignment.TryUnitAssignmentFromIfcString,
			IfcVirtualGridIntersection.TryVirtualGridIntersectionFromIfcString,
			IfcWellKnownText.TryWellKnownTextFromIfcString
		];
	}
}
