/*
 * Maps each defined IFC type to the atomic kind, which picks the bucket of the property table that
 * stores its values; it is written as an extension method on DefinedTypeEnum. Several defined
 * types share one kind, and any type without a case falls through to Real.
 */
namespace Obtevia.MicroIfc
{
    /// <summary>
    /// The storage kind of each defined type: which bucket of the property table holds its values.
    /// </summary>
    public static class DefinedToAtomicType
    {
        public static PropertyTable.AtomicType GetAtomicType(this DefinedTypeEnum definedType)
        {
            switch (definedType)
            {
                // Null and NoValue get the same kind, so the kind alone cannot tell them apart.
                case DefinedTypeEnum.Null:
                case DefinedTypeEnum.NoValue:
                    return PropertyTable.AtomicType.Null;
                case DefinedTypeEnum.Select:
                case DefinedTypeEnum.IfcBendingParameterSelect:
                    return PropertyTable.AtomicType.Select;
                case DefinedTypeEnum.IfcBoolean:
                    return PropertyTable.AtomicType.Boolean;
                case DefinedTypeEnum.IfcLogical:
                    return PropertyTable.AtomicType.Logical;
                // These five types share the Integer kind, the time stamp among them.
                case DefinedTypeEnum.IfcInteger:
                case DefinedTypeEnum.IfcPositiveInteger:
                case DefinedTypeEnum.IfcCountMeasure:
                case DefinedTypeEnum.IfcIntegerCountRateMeasure:
                case DefinedTypeEnum.IfcTimeStamp:
                    return PropertyTable.AtomicType.Integer;
                case DefinedTypeEnum.IfcNumericMeasure:
                    return PropertyTable.AtomicType.Number;
                // Dates, times, durations, URI references and binary values all get the String
                // kind, not a numeric one.
                case DefinedTypeEnum.IfcLabel:
                case DefinedTypeEnum.IfcText:
                case DefinedTypeEnum.IfcIdentifier:
                case DefinedTypeEnum.IfcDescriptiveMeasure:
                case DefinedTypeEnum.IfcURIReference:
                case DefinedTypeEnum.IfcDate:
                case DefinedTypeEnum.IfcDateTime:
                case DefinedTypeEnum.IfcTime:
                case DefinedTypeEnum.IfcDuration:
                case DefinedTypeEnum.IfcBinary:
                    return PropertyTable.AtomicType.String;
                case DefinedTypeEnum.IfcComplexNumber:
                    return PropertyTable.AtomicType.ComplexNumber;
                case DefinedTypeEnum.IfcCompoundPlaneAngleMeasure:
                    return PropertyTable.AtomicType.CompoundPlaneAngleMeasure;
                case DefinedTypeEnum.IfcPostalAddress:
                    return PropertyTable.AtomicType.Entity;
                // Every value without a case lands here, so a new enum member that is not listed
                // above is stored as Real.
                default:
                    return PropertyTable.AtomicType.Real;
            }
        }
    }
}
