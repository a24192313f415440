/*
 * Turns parsed property values into typed entries in a property-table diff for a list of objects.
 * ImportIValue handles single properties and ImportList handles bounded and list ones; both choose
 * the diff collection from the bucket of the target path's definition, so the path decides the
 * storage type, not the value. A value of the wrong kind is stored as that bucket's NoValue
 * instead of failing. Units come from the explicit unit when given, otherwise from the unit
 * table's default for the value's defined type, and FindConsensus reduces a list's element types
 * to one type for path lookup.
 */
using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using Obtevia.Units;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc
{
	public static partial class MicroIfcTools
	{
		private static void ImportIValue(PropertyTableModifications diff, IList<QGuid> guids, FullPropertyPathId fppId, IValue value, UnitTable unitTable, Unit? unitId)
		{
			PropertyInfo info = fppId.Info;
			// Bounded and list properties must go through ImportList; any other property type
			// throws here.
			if (info.PropertyType != PropertyType.Single)
			{
				throw new NotImplementedException("ImportIValue : " + info.PropertyType.ToString());
			}
			// The bucket comes from the path: an integer value sent to a Double-bucket path is not
			// an IReal, so DoubleProperty.NoValue is stored.
			switch (info.Bucket())
			{
				case BucketEnum.Boolean:
					diff.BooleanDiffs.Import(guids, fppId, ((value is IBoolean boolean) ? new BooleanProperty(boolean.GetData) : BooleanProperty.NoValue));
					break;
				case BucketEnum.ComplexNumber:
					diff.ComplexNumberDiffs.Import(guids, fppId, ((value is IComplexNumber complexNumber) ? ComplexNumberProperty.Create(complexNumber.GetData) : ComplexNumberProperty.NoValue));
					break;
				case BucketEnum.CompoundPlaneAngle:
					diff.CompoundPlaneAngleDiffs.Import(guids, fppId, ((value is ICompoundPlaneAngleMeasure compoundPlaneAngleMeasure) ? CompoundPlaneAngleProperty.Create(compoundPlaneAngleMeasure.GetData) : CompoundPlaneAngleProperty.NoValue));
					break;
				case BucketEnum.Double:
					// An explicit unit from the file wins; without one, the unit table's default
					// for the value's defined type is used.
					diff.DoubleDiffs.Import(guids, fppId, ((value is IReal real) ? new DoubleProperty(real.DefinedType, real.GetData, unitId ?? unitTable.DefaultUnit(real.DefinedType)) : DoubleProperty.NoValue));
					break;
				case BucketEnum.Integer:
					diff.IntegerDiffs.Import(guids, fppId, ((value is IInteger integer) ? new IntegerProperty(integer.DefinedType, integer.GetData, unitId ?? unitTable.DefaultUnit(integer.DefinedType)) : IntegerProperty.NoValue));
					break;
				case BucketEnum.Logical:
					diff.LogicalDiffs.Import(guids, fppId, ((value is ILogical logical) ? new LogicalProperty(ImportIO.ToMicroIfc(logical.GetData)) : LogicalProperty.NoValue));
					break;
				case BucketEnum.String:
					diff.StringDiffs.Import(guids, fppId, ((value is IString @string) ? new StringProperty(@string.DefinedType, @string.GetData) : StringProperty.NoValue));
					break;
				case BucketEnum.Select:
					diff.SelectDiffs.Import(guids, fppId, ConvertSelectProperty(value, unitTable, unitId));
					break;
				default:
					throw new NotImplementedException("AddIfcValue : " + info.Bucket());
			}
		}

		private static SelectProperty ConvertSelectProperty(IValue value, UnitTable unitTable, Unit? unitId)
		{
			// The tests run in a fixed order, boolean first and logical last, so the first
			// interface the value implements decides the wrapped type; null or any other kind
			// gives SelectProperty.NoValue.
			if (!(value is IBoolean boolean))
			{
				if (!(value is IComplexNumber complexNumber))
				{
					if (!(value is ICompoundPlaneAngleMeasure compoundPlaneAngleMeasure))
					{
						if (!(value is IReal real))
						{
							if (!(value is IInteger integer))
							{
								if (!(value is IString iString))
								{
									if (!(value is ILogical logical))
									{
										return SelectProperty.NoValue;
									}
									return new SelectProperty(new LogicalProperty(ImportIO.ToMicroIfc(logical.GetData)));
								}
								return new SelectProperty(new StringProperty(iString.DefinedType, iString.GetData));
							}
							return new SelectProperty(new IntegerProperty(integer.DefinedType, integer.GetData, unitId ?? unitTable.DefaultUnit(integer.DefinedType)));
						}
						return new SelectProperty(new DoubleProperty(real.DefinedType, real.GetData, unitId ?? unitTable.DefaultUnit(real.DefinedType)));
					}
					return new SelectProperty(CompoundPlaneAngleProperty.Create(compoundPlaneAngleMeasure.GetData));
				}
				return new SelectProperty(ComplexNumberProperty.Create(complexNumber.GetData));
			}
			return new SelectProperty(new BooleanProperty(boolean.GetData));
		}

		/// <summary>
		/// Bounded and list properties share this path, and both are stored as lists.
		/// </summary>
		private static void ImportList(PropertyTableModifications diff, IList<QGuid> guids, FullPropertyPathId fppId, IList<IValue> values, UnitTable unitTable, Unit? unitId)
		{
			PropertyInfo info = fppId.Info;
			if (info.PropertyType != PropertyType.List && info.PropertyType != PropertyType.Bounded)
			{
				throw new NotImplementedException("ImportList : " + info.PropertyType.ToString());
			}
			switch (info.Bucket())
			{
				case BucketEnum.ListBoolean:
					diff.BooleanListDiffs.Import(guids, fppId, GetBooleanList(values));
					break;
				case BucketEnum.ListDouble:
					diff.DoubleListDiffs.Import(guids, fppId, GetDoubleList(values, unitTable, unitId));
					break;
				case BucketEnum.ListInteger:
					diff.IntegerListDiffs.Import(guids, fppId, GetIntegerList(values, unitTable, unitId));
					break;
				case BucketEnum.ListSelect:
					diff.SelectListDiffs.Import(guids, fppId, GetSelectList(values, unitTable, unitId));
					break;
				case BucketEnum.ListString:
					diff.StringListDiffs.Import(guids, fppId, GetStringList(values));
					break;
				default:
					throw new NotImplementedException($"{info.Bucket()}");
			}
		}

		public static PropertyList<SelectProperty> GetSelectList(IList<IValue> values, UnitTable unitTable, Unit? unitId)
		{
			// A missing list is stored as the list's NoValue, which differs from a list whose
			// elements are all empty.
			if (values == null)
			{
				return PropertyList<SelectProperty>.NoValue;
			}
			return new PropertyList<SelectProperty>(new ReadOnlyCollection<SelectProperty>((from x in values
																							select ConvertSelectProperty(x, unitTable, unitId)).ToArray()));
		}

		private static PropertyList<DoubleProperty> GetDoubleList(IList<IValue> values, UnitTable unitTable, Unit? unitId)
		{
			if (values == null)
			{
				return PropertyList<DoubleProperty>.NoValue;
			}
			// Null elements or elements of another kind become NoValue entries instead of being
			// dropped, so length and positions match the input; a bounded [null, null, 4.0] gives
			// two empty entries and one value.
			return new PropertyList<DoubleProperty>(new ReadOnlyCollection<DoubleProperty>((from x in values
																							select (x != null && x is IReal real) ? new DoubleProperty(real.DefinedType, real.GetData, unitId ?? unitTable.DefaultUnit(x.DefinedType)) : DoubleProperty.NoValue).ToArray()));
		}

		private static PropertyList<IntegerProperty> GetIntegerList(IList<IValue> values, UnitTable unitTable, Unit? unitId)
		{
			if (values == null)
			{
				return PropertyList<IntegerProperty>.NoValue;
			}
			return new PropertyList<IntegerProperty>(new ReadOnlyCollection<IntegerProperty>((from x in values
																							  select (x != null && x is IInteger integer) ? new IntegerProperty(integer.DefinedType, integer.GetData, unitId ?? unitTable.DefaultUnit(x.DefinedType)) : IntegerProperty.NoValue).ToArray()));
		}

		private static PropertyList<BooleanProperty> GetBooleanList(IList<IValue> values)
		{
			if (values == null)
			{
				return PropertyList<BooleanProperty>.NoValue;
			}
			return new PropertyList<BooleanProperty>(new ReadOnlyCollection<BooleanProperty>((from x in values
																							  select (x != null && x is IBoolean boolean) ? new BooleanProperty(boolean.GetData) : BooleanProperty.NoValue).ToArray()));
		}

		private static PropertyList<StringProperty> GetStringList(IList<IValue> values)
		{
			if (values == null)
			{
				return PropertyList<StringProperty>.NoValue;
			}
			return new PropertyList<StringProperty>(new ReadOnlyCollection<StringProperty>((from x in values
																							select (x != null && x is IString @string) ? new StringProperty(@string.DefinedType, @string.GetData) : StringProperty.NoValue).ToArray()));
		}

		/// <summary>
		/// Null types are skipped; the first other type is kept while later ones equal it, and a
		/// second different type gives Select and stops. [IfcLabel, Null, IfcLabel] gives IfcLabel,
		/// [IfcLabel, IfcText] gives Select, and empty or all-Null input gives Null.
		/// </summary>
		private static DefinedTypeEnum FindConsensus(IEnumerable<DefinedTypeEnum> types)
		{
			if (types == null)
			{
				return DefinedTypeEnum.Null;
			}
			DefinedTypeEnum? definedTypeEnum = null;
			foreach (DefinedTypeEnum type in types)
			{
				if (type == DefinedTypeEnum.Null)
				{
					continue;
				}
				if (!definedTypeEnum.HasValue)
				{
					definedTypeEnum = type;
				}
				else if (definedTypeEnum.Value != type)
				{
					definedTypeEnum = DefinedTypeEnum.Select;
					break;
				}
			}
			if (!definedTypeEnum.HasValue)
			{
				return DefinedTypeEnum.Null;
			}
			return definedTypeEnum.Value;
		}
	}
}
