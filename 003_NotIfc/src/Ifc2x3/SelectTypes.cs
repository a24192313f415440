namespace NotIfc.Ifc2x3
{
    /// <summary>SELECT type IfcActorSelect: IfcOrganization, IfcPerson or IfcPersonAndOrganization.</summary>
    public interface IIfcActorSelect
    {
    }

    /// <summary>SELECT type IfcAppliedValueSelect: IfcRatioMeasure, IfcMeasureWithUnit or IfcMonetaryMeasure.</summary>
    public interface IIfcAppliedValueSelect
    {
    }

    /// <summary>SELECT type IfcAxis2Placement: IfcAxis2Placement2D or IfcAxis2Placement3D.</summary>
    public interface IIfcAxis2Placement
    {
    }

    /// <summary>SELECT type IfcBooleanOperand: IfcSolidModel, IfcHalfSpaceSolid, IfcBooleanResult or IfcCsgPrimitive3D.</summary>
    public interface IIfcBooleanOperand
    {
    }

    /// <summary>SELECT type IfcCharacterStyleSelect: IfcTextStyleForDefinedFont.</summary>
    public interface IIfcCharacterStyleSelect
    {
    }

    /// <summary>SELECT type IfcClassificationNotationSelect: IfcClassificationNotation or IfcClassificationReference.</summary>
    public interface IIfcClassificationNotationSelect
    {
    }

    /// <summary>SELECT type IfcColour: IfcColourSpecification or IfcPreDefinedColour.</summary>
    public interface IIfcColour : IIfcFillStyleSelect, IIfcSymbolStyleSelect
    {
    }

    /// <summary>SELECT type IfcColourOrFactor: IfcColourRgb or IfcNormalisedRatioMeasure.</summary>
    public interface IIfcColourOrFactor
    {
    }

    /// <summary>SELECT type IfcConditionCriterionSelect: IfcLabel or IfcMeasureWithUnit.</summary>
    public interface IIfcConditionCriterionSelect
    {
    }

    /// <summary>SELECT type IfcCsgSelect: IfcBooleanResult or IfcCsgPrimitive3D.</summary>
    public interface IIfcCsgSelect
    {
    }

    /// <summary>SELECT type IfcCurveFontOrScaledCurveFontSelect: IfcCurveStyleFontSelect or IfcCurveStyleFontAndScaling.</summary>
    public interface IIfcCurveFontOrScaledCurveFontSelect
    {
    }

    /// <summary>SELECT type IfcCurveOrEdgeCurve: IfcBoundedCurve or IfcEdgeCurve.</summary>
    public interface IIfcCurveOrEdgeCurve
    {
    }

    /// <summary>SELECT type IfcCurveStyleFontSelect: IfcPreDefinedCurveFont or IfcCurveStyleFont.</summary>
    public interface IIfcCurveStyleFontSelect : IIfcCurveFontOrScaledCurveFontSelect
    {
    }

    /// <summary>SELECT type IfcDateTimeSelect: IfcCalendarDate, IfcLocalTime or IfcDateAndTime.</summary>
    public interface IIfcDateTimeSelect : IIfcMetricValueSelect
    {
    }

    /// <summary>SELECT type IfcDefinedSymbolSelect: IfcPreDefinedSymbol or IfcExternallyDefinedSymbol.</summary>
    public interface IIfcDefinedSymbolSelect
    {
    }

    /// <summary>SELECT type IfcDerivedMeasureValue: a derived measure defined type.</summary>
    public interface IIfcDerivedMeasureValue : IIfcValue
    {
    }

    /// <summary>SELECT type IfcDocumentSelect: IfcDocumentReference or IfcDocumentInformation.</summary>
    public interface IIfcDocumentSelect
    {
    }

    /// <summary>SELECT type IfcDraughtingCalloutElement: IfcAnnotationCurveOccurrence, IfcAnnotationTextOccurrence or IfcAnnotationSymbolOccurrence.</summary>
    public interface IIfcDraughtingCalloutElement
    {
    }

    /// <summary>SELECT type IfcFillAreaStyleTileShapeSelect: IfcFillAreaStyleTileSymbolWithStyle.</summary>
    public interface IIfcFillAreaStyleTileShapeSelect
    {
    }

    /// <summary>SELECT type IfcFillStyleSelect: IfcFillAreaStyleHatching, IfcFillAreaStyleTiles, IfcColour or IfcExternallyDefinedHatchStyle.</summary>
    public interface IIfcFillStyleSelect
    {
    }

    /// <summary>SELECT type IfcGeometricSetSelect: IfcPoint, IfcCurve or IfcSurface.</summary>
    public interface IIfcGeometricSetSelect
    {
    }

    /// <summary>SELECT type IfcHatchLineDistanceSelect: IfcOneDirectionRepeatFactor or IfcPositiveLengthMeasure.</summary>
    public interface IIfcHatchLineDistanceSelect
    {
    }

    /// <summary>SELECT type IfcLayeredItem: IfcRepresentationItem or IfcRepresentation.</summary>
    public interface IIfcLayeredItem
    {
    }

    /// <summary>SELECT type IfcLibrarySelect: IfcLibraryReference or IfcLibraryInformation.</summary>
    public interface IIfcLibrarySelect
    {
    }

    /// <summary>SELECT type IfcLightDistributionDataSourceSelect: IfcExternalReference or IfcLightIntensityDistribution.</summary>
    public interface IIfcLightDistributionDataSourceSelect
    {
    }

    /// <summary>SELECT type IfcMaterialSelect: IfcMaterial, IfcMaterialList, IfcMaterialLayerSetUsage, IfcMaterialLayerSet or IfcMaterialLayer.</summary>
    public interface IIfcMaterialSelect
    {
    }

    /// <summary>SELECT type IfcMeasureValue: a measure defined type.</summary>
    public interface IIfcMeasureValue : IIfcValue
    {
    }

    /// <summary>SELECT type IfcMetricValueSelect: IfcDateTimeSelect, IfcMeasureWithUnit, IfcTable, IfcText, IfcTimeSeries or IfcCostValue.</summary>
    public interface IIfcMetricValueSelect
    {
    }

    /// <summary>SELECT type IfcObjectReferenceSelect: a resource object an IfcPropertyReferenceValue points at.</summary>
    public interface IIfcObjectReferenceSelect
    {
    }

    /// <summary>SELECT type IfcOrientationSelect: IfcPlaneAngleMeasure or IfcDirection.</summary>
    public interface IIfcOrientationSelect
    {
    }

    /// <summary>SELECT type IfcPointOrVertexPoint: IfcPoint or IfcVertexPoint.</summary>
    public interface IIfcPointOrVertexPoint
    {
    }

    /// <summary>SELECT type IfcPresentationStyleSelect: IfcNullStyle, IfcCurveStyle, IfcSymbolStyle, IfcFillAreaStyle, IfcTextStyle or IfcSurfaceStyle.</summary>
    public interface IIfcPresentationStyleSelect
    {
    }

    /// <summary>SELECT type IfcShell: IfcClosedShell or IfcOpenShell.</summary>
    public interface IIfcShell
    {
    }

    /// <summary>SELECT type IfcSimpleValue: a simple defined type (integer, real, boolean, logical, label, identifier, text).</summary>
    public interface IIfcSimpleValue : IIfcValue
    {
    }

    /// <summary>SELECT type IfcSizeSelect: a length, ratio or descriptive measure.</summary>
    public interface IIfcSizeSelect
    {
    }

    /// <summary>SELECT type IfcSpecularHighlightSelect: IfcSpecularExponent or IfcSpecularRoughness.</summary>
    public interface IIfcSpecularHighlightSelect
    {
    }

    /// <summary>SELECT type IfcStructuralActivityAssignmentSelect: IfcStructuralItem or IfcElement.</summary>
    public interface IIfcStructuralActivityAssignmentSelect
    {
    }

    /// <summary>SELECT type IfcSurfaceOrFaceSurface: IfcSurface, IfcFaceSurface or IfcFaceBasedSurfaceModel.</summary>
    public interface IIfcSurfaceOrFaceSurface
    {
    }

    /// <summary>SELECT type IfcSurfaceStyleElementSelect: a surface style element (shading, lighting, refraction, textures or an external style).</summary>
    public interface IIfcSurfaceStyleElementSelect
    {
    }

    /// <summary>SELECT type IfcSymbolStyleSelect: IfcColour.</summary>
    public interface IIfcSymbolStyleSelect
    {
    }

    /// <summary>SELECT type IfcTextFontSelect: IfcPreDefinedTextFont or IfcExternallyDefinedTextFont.</summary>
    public interface IIfcTextFontSelect
    {
    }

    /// <summary>SELECT type IfcTextStyleSelect: IfcTextStyleWithBoxCharacteristics or IfcTextStyleTextModel.</summary>
    public interface IIfcTextStyleSelect
    {
    }

    /// <summary>SELECT type IfcTrimmingSelect: IfcCartesianPoint or IfcParameterValue.</summary>
    public interface IIfcTrimmingSelect
    {
    }

    /// <summary>SELECT type IfcUnit: IfcDerivedUnit, IfcNamedUnit or IfcMonetaryUnit.</summary>
    public interface IIfcUnit
    {
    }

    /// <summary>SELECT type IfcValue: IfcMeasureValue, IfcSimpleValue or IfcDerivedMeasureValue.</summary>
    public interface IIfcValue : IValue
    {
    }

    /// <summary>SELECT type IfcVectorOrDirection: IfcVector or IfcDirection.</summary>
    public interface IIfcVectorOrDirection
    {
    }
}
