namespace NotIfc.Ifc4
{
    /// <summary>SELECT type IfcActorSelect: IfcOrganization, IfcPerson or IfcPersonAndOrganization.</summary>
    public interface IIfcActorSelect
    {
    }

    /// <summary>SELECT type IfcAppliedValueSelect: IfcMeasureWithUnit, IfcReference or IfcValue.</summary>
    public interface IIfcAppliedValueSelect
    {
    }

    /// <summary>SELECT type IfcAxis2Placement: IfcAxis2Placement2D or IfcAxis2Placement3D.</summary>
    public interface IIfcAxis2Placement
    {
    }

    /// <summary>SELECT type IfcBendingParameterSelect: IfcLengthMeasure or IfcPlaneAngleMeasure.</summary>
    public interface IIfcBendingParameterSelect
    {
    }

    /// <summary>SELECT type IfcBooleanOperand: IfcBooleanResult, IfcCsgPrimitive3D, IfcHalfSpaceSolid, IfcSolidModel or IfcTessellatedFaceSet.</summary>
    public interface IIfcBooleanOperand
    {
    }

    /// <summary>SELECT type IfcClassificationReferenceSelect: IfcClassification or IfcClassificationReference.</summary>
    public interface IIfcClassificationReferenceSelect
    {
    }

    /// <summary>SELECT type IfcClassificationSelect: IfcClassification or IfcClassificationReference.</summary>
    public interface IIfcClassificationSelect
    {
    }

    /// <summary>SELECT type IfcColour: IfcColourSpecification or IfcPreDefinedColour.</summary>
    public interface IIfcColour : IIfcFillStyleSelect
    {
    }

    /// <summary>SELECT type IfcColourOrFactor: IfcColourRgb or IfcNormalisedRatioMeasure.</summary>
    public interface IIfcColourOrFactor
    {
    }

    /// <summary>SELECT type IfcCoordinateReferenceSystemSelect: IfcCoordinateReferenceSystem or IfcGeometricRepresentationContext.</summary>
    public interface IIfcCoordinateReferenceSystemSelect
    {
    }

    /// <summary>SELECT type IfcCsgSelect: IfcBooleanResult or IfcCsgPrimitive3D.</summary>
    public interface IIfcCsgSelect
    {
    }

    /// <summary>SELECT type IfcCurveFontOrScaledCurveFontSelect: IfcCurveStyleFontAndScaling or IfcCurveStyleFontSelect.</summary>
    public interface IIfcCurveFontOrScaledCurveFontSelect
    {
    }

    /// <summary>SELECT type IfcCurveOnSurface: IfcCompositeCurveOnSurface, IfcPcurve or IfcSurfaceCurve.</summary>
    public interface IIfcCurveOnSurface
    {
    }

    /// <summary>SELECT type IfcCurveOrEdgeCurve: IfcBoundedCurve or IfcEdgeCurve.</summary>
    public interface IIfcCurveOrEdgeCurve
    {
    }

    /// <summary>SELECT type IfcCurveStyleFontSelect: IfcCurveStyleFont or IfcPreDefinedCurveFont.</summary>
    public interface IIfcCurveStyleFontSelect : IIfcCurveFontOrScaledCurveFontSelect
    {
    }

    /// <summary>SELECT type IfcDefinitionSelect: IfcObjectDefinition or IfcPropertyDefinition.</summary>
    public interface IIfcDefinitionSelect
    {
    }

    /// <summary>SELECT type IfcDerivedMeasureValue: a derived measure defined type.</summary>
    public interface IIfcDerivedMeasureValue : IIfcValue
    {
    }

    /// <summary>SELECT type IfcDocumentSelect: IfcDocumentInformation or IfcDocumentReference.</summary>
    public interface IIfcDocumentSelect
    {
    }

    /// <summary>SELECT type IfcFillStyleSelect: IfcColour, IfcExternallyDefinedHatchStyle, IfcFillAreaStyleHatching or IfcFillAreaStyleTiles.</summary>
    public interface IIfcFillStyleSelect
    {
    }

    /// <summary>SELECT type IfcGeometricSetSelect: IfcCurve, IfcPoint or IfcSurface.</summary>
    public interface IIfcGeometricSetSelect
    {
    }

    /// <summary>SELECT type IfcGridPlacementDirectionSelect: IfcDirection or IfcVirtualGridIntersection.</summary>
    public interface IIfcGridPlacementDirectionSelect
    {
    }

    /// <summary>SELECT type IfcHatchLineDistanceSelect: IfcPositiveLengthMeasure or IfcVector.</summary>
    public interface IIfcHatchLineDistanceSelect
    {
    }

    /// <summary>SELECT type IfcLayeredItem: IfcRepresentation or IfcRepresentationItem.</summary>
    public interface IIfcLayeredItem
    {
    }

    /// <summary>SELECT type IfcLibrarySelect: IfcLibraryInformation or IfcLibraryReference.</summary>
    public interface IIfcLibrarySelect
    {
    }

    /// <summary>SELECT type IfcLightDistributionDataSourceSelect: IfcExternalReference or IfcLightIntensityDistribution.</summary>
    public interface IIfcLightDistributionDataSourceSelect
    {
    }

    /// <summary>SELECT type IfcMaterialSelect: IfcMaterialDefinition, IfcMaterialList or IfcMaterialUsageDefinition.</summary>
    public interface IIfcMaterialSelect
    {
    }

    /// <summary>SELECT type IfcMeasureValue: a measure defined type.</summary>
    public interface IIfcMeasureValue : IIfcValue
    {
    }

    /// <summary>SELECT type IfcMetricValueSelect: IfcMeasureWithUnit, IfcTable, IfcTimeSeries, IfcAppliedValue, IfcValue or IfcReference.</summary>
    public interface IIfcMetricValueSelect
    {
    }

    /// <summary>SELECT type IfcModulusOfRotationalSubgradeReactionSelect: IfcBoolean or IfcModulusOfRotationalSubgradeReactionMeasure.</summary>
    public interface IIfcModulusOfRotationalSubgradeReactionSelect
    {
    }

    /// <summary>SELECT type IfcModulusOfSubgradeReactionSelect: IfcBoolean or IfcModulusOfSubgradeReactionMeasure.</summary>
    public interface IIfcModulusOfSubgradeReactionSelect
    {
    }

    /// <summary>SELECT type IfcModulusOfTranslationalSubgradeReactionSelect: IfcBoolean or IfcModulusOfLinearSubgradeReactionMeasure.</summary>
    public interface IIfcModulusOfTranslationalSubgradeReactionSelect
    {
    }

    /// <summary>SELECT type IfcObjectReferenceSelect: a resource object an IfcPropertyReferenceValue points at.</summary>
    public interface IIfcObjectReferenceSelect
    {
    }

    /// <summary>SELECT type IfcPointOrVertexPoint: IfcPoint or IfcVertexPoint.</summary>
    public interface IIfcPointOrVertexPoint
    {
    }

    /// <summary>SELECT type IfcPresentationStyleSelect: IfcCurveStyle, IfcFillAreaStyle, IfcNullStyle, IfcSurfaceStyle or IfcTextStyle.</summary>
    public interface IIfcPresentationStyleSelect
    {
    }

    /// <summary>SELECT type IfcProcessSelect: IfcProcess or IfcTypeProcess.</summary>
    public interface IIfcProcessSelect
    {
    }

    /// <summary>SELECT type IfcProductRepresentationSelect: IfcProductDefinitionShape or IfcRepresentationMap.</summary>
    public interface IIfcProductRepresentationSelect
    {
    }

    /// <summary>SELECT type IfcProductSelect: IfcProduct or IfcTypeProduct.</summary>
    public interface IIfcProductSelect
    {
    }

    /// <summary>SELECT type IfcPropertySetDefinitionSelect: IfcPropertySetDefinition or IfcPropertySetDefinitionSet.</summary>
    public interface IIfcPropertySetDefinitionSelect
    {
    }

    /// <summary>SELECT type IfcResourceObjectSelect: a resource object that constraints, approvals and external references may be attached to.</summary>
    public interface IIfcResourceObjectSelect
    {
    }

    /// <summary>SELECT type IfcResourceSelect: IfcResource or IfcTypeResource.</summary>
    public interface IIfcResourceSelect
    {
    }

    /// <summary>SELECT type IfcRotationalStiffnessSelect: IfcBoolean or IfcRotationalStiffnessMeasure.</summary>
    public interface IIfcRotationalStiffnessSelect
    {
    }

    /// <summary>SELECT type IfcSegmentIndexSelect: IfcArcIndex or IfcLineIndex.</summary>
    public interface IIfcSegmentIndexSelect
    {
    }

    /// <summary>SELECT type IfcShell: IfcClosedShell or IfcOpenShell.</summary>
    public interface IIfcShell
    {
    }

    /// <summary>SELECT type IfcSimpleValue: a simple defined type (integer, real, boolean, logical, label, identifier, text, ...).</summary>
    public interface IIfcSimpleValue : IIfcValue
    {
    }

    /// <summary>SELECT type IfcSizeSelect: a length, ratio or descriptive measure.</summary>
    public interface IIfcSizeSelect
    {
    }

    /// <summary>SELECT type IfcSolidOrShell: IfcClosedShell or IfcSolidModel.</summary>
    public interface IIfcSolidOrShell
    {
    }

    /// <summary>SELECT type IfcSpaceBoundarySelect: IfcExternalSpatialElement or IfcSpace.</summary>
    public interface IIfcSpaceBoundarySelect
    {
    }

    /// <summary>SELECT type IfcSpecularHighlightSelect: IfcSpecularExponent or IfcSpecularRoughness.</summary>
    public interface IIfcSpecularHighlightSelect
    {
    }

    /// <summary>SELECT type IfcStructuralActivityAssignmentSelect: IfcElement or IfcStructuralItem.</summary>
    public interface IIfcStructuralActivityAssignmentSelect
    {
    }

    /// <summary>SELECT type IfcStyleAssignmentSelect: IfcPresentationStyle or IfcPresentationStyleAssignment.</summary>
    public interface IIfcStyleAssignmentSelect
    {
    }

    /// <summary>SELECT type IfcSurfaceOrFaceSurface: IfcFaceBasedSurfaceModel, IfcFaceSurface or IfcSurface.</summary>
    public interface IIfcSurfaceOrFaceSurface
    {
    }

    /// <summary>SELECT type IfcSurfaceStyleElementSelect: a surface style element (shading, lighting, refraction, textures or an external style).</summary>
    public interface IIfcSurfaceStyleElementSelect
    {
    }

    /// <summary>SELECT type IfcTextFontSelect: IfcExternallyDefinedTextFont or IfcPreDefinedTextFont.</summary>
    public interface IIfcTextFontSelect
    {
    }

    /// <summary>SELECT type IfcTimeOrRatioSelect: IfcDuration or IfcRatioMeasure.</summary>
    public interface IIfcTimeOrRatioSelect
    {
    }

    /// <summary>SELECT type IfcTranslationalStiffnessSelect: IfcBoolean or IfcLinearStiffnessMeasure.</summary>
    public interface IIfcTranslationalStiffnessSelect
    {
    }

    /// <summary>SELECT type IfcTrimmingSelect: IfcCartesianPoint or IfcParameterValue.</summary>
    public interface IIfcTrimmingSelect
    {
    }

    /// <summary>SELECT type IfcUnit: IfcDerivedUnit, IfcMonetaryUnit or IfcNamedUnit.</summary>
    public interface IIfcUnit
    {
    }

    /// <summary>SELECT type IfcValue: IfcMeasureValue, IfcSimpleValue or IfcDerivedMeasureValue.</summary>
    public interface IIfcValue : IIfcMetricValueSelect, IIfcAppliedValueSelect, IValue
    {
    }

    /// <summary>SELECT type IfcVectorOrDirection: IfcDirection or IfcVector.</summary>
    public interface IIfcVectorOrDirection
    {
    }

    /// <summary>SELECT type IfcWarpingStiffnessSelect: IfcBoolean or IfcWarpingMomentMeasure.</summary>
    public interface IIfcWarpingStiffnessSelect
    {
    }
}
