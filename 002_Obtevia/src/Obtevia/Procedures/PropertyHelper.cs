/*
 * Records one property edit in a pending model diff. ModifyProperty reads the bucket from the
 * property path id, picks the matching per-bucket diff list in diff.PropertyTableModifications and
 * adds the value from the matching NewPropVal field. The caller fills only the field for that
 * bucket; the others are passed over. Nothing is applied to the model here, so the caller must
 * still apply the diff.
 */
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;

namespace Obtevia.Procedures
{
	public static class PropertyHelper
	{
		/// <summary>
		/// Holds one candidate value per property bucket, both scalar and list. Only the field that
		/// matches the path's bucket is read, so a struct with every other field left at its
		/// default is enough.
		/// </summary>
		public struct NewPropVal
		{
			public PropertyTable.BucketEnum BucketType;
			public PropertyTable.BooleanProperty OptBooleanProperty;
			public PropertyTable.CompactStringProperty OptCompactStringProperty;
			public PropertyTable.ComplexNumberProperty OptComplexNumberProperty;
			public PropertyTable.CompoundPlaneAngleProperty OptCompoundPlaneAngleProperty;
			public PropertyTable.DoubleProperty OptDoubleProperty;
			public PropertyTable.IntegerProperty OptIntegerProperty;
			public PropertyTable.StringProperty OptStringProperty;
			public PropertyTable.LogicalProperty OptLogicalProperty;
			public PropertyTable.SelectProperty OptSelectProperty;
			public PropertyTable.PropertyList<PropertyTable.BooleanProperty> OptBooleanProps;
			public PropertyTable.PropertyList<PropertyTable.DoubleProperty> OptDoubleProps;
			public PropertyTable.PropertyList<PropertyTable.IntegerProperty> OptIntegerProps;
			public PropertyTable.PropertyList<PropertyTable.StringProperty> OptStringProps;
			public PropertyTable.PropertyList<PropertyTable.SelectProperty> OptSelectProps;
		}

		/// <summary>
		/// Product and modification kind are forwarded as given, so one call can record an
		/// addition, a change or a removal. No check is made that the chosen value field was set,
		/// so a field left unset is recorded at its default value.
		/// </summary>
		public static void ModifyProperty(FullPropertyPathId fppId, NewPropVal newpropVal, ModelModifications diff, QGuid product, ModificationEnum modification)
		{
			// The bucket comes from fppId, not from NewPropVal.BucketType, so the path id alone
			// decides which field is used. For example, a Double path reads OptDoubleProperty even
			// if BucketType says String.
			switch (fppId.Info.Bucket())
			{
				case PropertyTable.BucketEnum.Boolean:
					diff.PropertyTableModifications.BooleanDiffs.Add(product, fppId, modification, newpropVal.OptBooleanProperty);
					break;
				case PropertyTable.BucketEnum.Double:
					diff.PropertyTableModifications.DoubleDiffs.Add(product, fppId, modification, newpropVal.OptDoubleProperty);
					break;
				case PropertyTable.BucketEnum.Integer:
					diff.PropertyTableModifications.IntegerDiffs.Add(product, fppId, modification, newpropVal.OptIntegerProperty);
					break;
				case PropertyTable.BucketEnum.Logical:
					diff.PropertyTableModifications.LogicalDiffs.Add(product, fppId, modification, newpropVal.OptLogicalProperty);
					break;
				case PropertyTable.BucketEnum.String:
					diff.PropertyTableModifications.StringDiffs.Add(product, fppId, modification, newpropVal.OptStringProperty);
					break;
				case PropertyTable.BucketEnum.Select:
					diff.PropertyTableModifications.SelectDiffs.Add(product, fppId, modification, newpropVal.OptSelectProperty);
					break;
				case PropertyTable.BucketEnum.ComplexNumber:
					diff.PropertyTableModifications.ComplexNumberDiffs.Add(product, fppId, modification, newpropVal.OptComplexNumberProperty);
					break;
				case PropertyTable.BucketEnum.CompoundPlaneAngle:
					diff.PropertyTableModifications.CompoundPlaneAngleDiffs.Add(product, fppId, modification, newpropVal.OptCompoundPlaneAngleProperty);
					break;
				case PropertyTable.BucketEnum.CompactString:
					diff.PropertyTableModifications.CompactStringDiffs.Add(product, fppId, modification, newpropVal.OptCompactStringProperty);
					break;
				// List buckets map to the PropertyList fields. There is no list case for Logical,
				// ComplexNumber, CompoundPlaneAngle or CompactString.
				case PropertyTable.BucketEnum.ListBoolean:
					diff.PropertyTableModifications.BooleanListDiffs.Add(product, fppId, modification, newpropVal.OptBooleanProps);
					break;
				case PropertyTable.BucketEnum.ListDouble:
					diff.PropertyTableModifications.DoubleListDiffs.Add(product, fppId, modification, newpropVal.OptDoubleProps);
					break;
				case PropertyTable.BucketEnum.ListInteger:
					diff.PropertyTableModifications.IntegerListDiffs.Add(product, fppId, modification, newpropVal.OptIntegerProps);
					break;
				case PropertyTable.BucketEnum.ListSelect:
					diff.PropertyTableModifications.SelectListDiffs.Add(product, fppId, modification, newpropVal.OptSelectProps);
					break;
				case PropertyTable.BucketEnum.ListString:
					diff.PropertyTableModifications.StringListDiffs.Add(product, fppId, modification, newpropVal.OptStringProps);
					break;
				// Any other bucket falls through silently: no diff is added and no error is
				// raised.
				default:
					break;
			}
		}
	}
}
