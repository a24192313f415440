/*
 * Rewrites single-value property-set entries whose value does not fit the standard definition into
 * a form that does, and returns the standard path the rewritten property belongs under. Each Try
 * method either returns null and leaves the caller's property as it was, or replaces it through
 * the ref parameter and returns a path; callers rely on that pairing. The new property is built
 * from the small value and property classes at the end and keeps the unit of the original, so the
 * property passed in must be an IPropertySingleValue.
 */
using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using System;

namespace NotIfc
{
	public static partial class MicroIfcTools
	{
		private static class Patching
		{
			public static FullPropertyPathId? TryPatchLoadBearing(string psetName, string propName, IValue value, ref IProperty property)
			{
				// Only text values are patched; null or a value of another kind returns null and
				// is left to the caller's other lookups.
				if (!(value is IString iString)) return null;

				PsetPropertyPathEnum loadBearingConstraintPath;
				// The pset name selects the matching LoadBearing path; a pset not listed returns
				// null, so no standard path is claimed for it.
				switch (psetName)
				{
					case "Pset_BeamCommon": loadBearingConstraintPath = PsetPropertyPathEnum.Pset_BeamCommon_LoadBearing; break;
					case "Pset_BuildingElementProxyCommon": loadBearingConstraintPath = PsetPropertyPathEnum.Pset_BuildingElementProxyCommon_LoadBearing; break;
					case "Pset_ChimneyCommon": loadBearingConstraintPath = PsetPropertyPathEnum.Pset_ChimneyCommon_LoadBearing; break;
					case "Pset_ColumnCommon": loadBearingConstraintPath = PsetPropertyPathEnum.Pset_ColumnCommon_LoadBearing; break;
					case "Pset_FootingCommon": loadBearingConstraintPath = PsetPropertyPathEnum.Pset_FootingCommon_LoadBearing; break;
					case "Pset_MemberCommon": loadBearingConstraintPath = PsetPropertyPathEnum.Pset_MemberCommon_LoadBearing; break;
					case "Pset_PileCommon": loadBearingConstraintPath = PsetPropertyPathEnum.Pset_PileCommon_LoadBearing; break;
					case "Pset_PlateCommon": loadBearingConstraintPath = PsetPropertyPathEnum.Pset_PlateCommon_LoadBearing; break;
					case "Pset_RampCommon": loadBearingConstraintPath = PsetPropertyPathEnum.Pset_RampCommon_LoadBearing; break;
					case "Pset_RoofCommon": loadBearingConstraintPath = PsetPropertyPathEnum.Pset_RoofCommon_LoadBearing; break;
					case "Pset_SlabCommon": loadBearingConstraintPath = PsetPropertyPathEnum.Pset_SlabCommon_LoadBearing; break;
					case "Pset_StairCommon": loadBearingConstraintPath = PsetPropertyPathEnum.Pset_StairCommon_LoadBearing; break;
					case "Pset_WallCommon": loadBearingConstraintPath = PsetPropertyPathEnum.Pset_WallCommon_LoadBearing; break;
					default:
						return null;
				}

				var str = iString.GetData;
				// Matching is exact and case-sensitive: "TRUE" gives true and "FALSE" gives false,
				// while "true" or "yes" returns null with the property unchanged.
				bool loadBearing = str =="TRUE";
				if(loadBearing || str == "FALSE")
				{
					// The text is replaced by a boolean under the same name, keeping the original
					// unit reference; the cast holds because only single values reach this patch.
					// Inside Patching, Boolean names the nested struct below, not System.Boolean.
					property = new SingleValue(propName, new Boolean(loadBearing), ((IPropertySingleValue)property).UnitIfcId);
					return new FullPropertyPathId(loadBearingConstraintPath);
				}
				return null;
			}

			public static FullPropertyPathId? TryPatchIsExternal(string psetName, string propName, IValue value, ref IProperty property)
			{
				if (!(value is IString iString)) return null;

				PsetPropertyPathEnum isExternalConstraintPath;
				switch (psetName)
				{
					case "Pset_BeamCommon": isExternalConstraintPath = PsetPropertyPathEnum.Pset_BeamCommon_IsExternal; break;
					case "Pset_BuildingElementProxyCommon": isExternalConstraintPath = PsetPropertyPathEnum.Pset_BuildingElementProxyCommon_IsExternal; break;
					case "Pset_ChimneyCommon": isExternalConstraintPath = PsetPropertyPathEnum.Pset_ChimneyCommon_IsExternal; break;
					case "Pset_ColumnCommon": isExternalConstraintPath = PsetPropertyPathEnum.Pset_ColumnCommon_IsExternal; break;
					case "Pset_CoveringCommon": isExternalConstraintPath = PsetPropertyPathEnum.Pset_CoveringCommon_IsExternal; break;
					case "Pset_CurtainWallCommon": isExternalConstraintPath = PsetPropertyPathEnum.Pset_CurtainWallCommon_IsExternal; break;
					case "Pset_DoorCommon": isExternalConstraintPath = PsetPropertyPathEnum.Pset_DoorCommon_IsExternal; break;
					case "Pset_JunctionBoxTypeCommon": isExternalConstraintPath = PsetPropertyPathEnum.Pset_JunctionBoxCommon_IsExternal; break;
					case "Pset_MemberCommon": isExternalConstraintPath = PsetPropertyPathEnum.Pset_MemberCommon_IsExternal; break;
					case "Pset_PlateCommon": isExternalConstraintPath = PsetPropertyPathEnum.Pset_PlateCommon_IsExternal; break;
					case "Pset_RailingCommon": isExternalConstraintPath = PsetPropertyPathEnum.Pset_RailingCommon_IsExternal; break;
					case "Pset_RampCommon": isExternalConstraintPath = PsetPropertyPathEnum.Pset_RampCommon_IsExternal; break;
					case "Pset_RoofCommon": isExternalConstraintPath = PsetPropertyPathEnum.Pset_RoofCommon_IsExternal; break;
					case "Pset_ShadingDeviceCommon": isExternalConstraintPath = PsetPropertyPathEnum.Pset_ShadingDeviceCommon_IsExternal; break;
					case "Pset_SignCommon": isExternalConstraintPath = PsetPropertyPathEnum.Pset_SignCommon_IsExternal; break;
					case "Pset_SlabCommon": isExternalConstraintPath = PsetPropertyPathEnum.Pset_SlabCommon_IsExternal; break;
					case "Pset_SpaceCommon": isExternalConstraintPath = PsetPropertyPathEnum.Pset_SpaceCommon_IsExternal; break;
					case "Pset_SpatialZoneCommon": isExternalConstraintPath = PsetPropertyPathEnum.Pset_SpatialZoneCommon_IsExternal; break;
					case "Pset_StairCommon": isExternalConstraintPath = PsetPropertyPathEnum.Pset_StairCommon_IsExternal; break;
					case "Pset_WallCommon": isExternalConstraintPath = PsetPropertyPathEnum.Pset_WallCommon_IsExternal; break;
					case "Pset_WindowCommon": isExternalConstraintPath = PsetPropertyPathEnum.Pset_WindowCommon_IsExternal; break;
					case "Pset_ZoneCommon": isExternalConstraintPath = PsetPropertyPathEnum.Pset_ZoneCommon_IsExternal; break;
					default: return null;
				}
				var str = iString.GetData;
				// "TRUE" and two spellings of "Außen" count as external, and "FALSE" and "Innen"
				// as internal; for example "Innen" becomes a false boolean on the IsExternal path.
				bool isExternal = str == "TRUE" || str == "Auẞen" || str == "Außen";
				bool isInternal = str == "FALSE" || str == "Innen";
				if (isExternal || isInternal)
				{
					property = new SingleValue(propName, new Boolean(isExternal), ((IPropertySingleValue)property).UnitIfcId);
					return new FullPropertyPathId(isExternalConstraintPath);
				}
				// This text is kept on the IsExternal path as a property with a null value, so the
				// entry exists but carries no data.
				if (str == "Nicht definiert")
				{
					property = new SingleValue(propName, null, ((IPropertySingleValue)property).UnitIfcId);
					return new FullPropertyPathId(isExternalConstraintPath);
				}
				return null;
			}
			public static FullPropertyPathId? TryPatchInteger(PsetPropertyPathEnum path, string propName, IValue value, ref IProperty property)
			{
				// Only text that parses as a whole integer is converted: "12" becomes 12, while
				// "12.0" or "1,2" fail the comma and dot test and return null.
				if (value is IString istr)
				{
					var str = istr.GetData;
					if (str != null 
						&& !str.Contains(',') && !str.Contains('.')
						&& int.TryParse(istr.GetData, out int i))
					{
						// The path's definition must be a single property of integer atomic type;
						// its defined type becomes the type of the new Integer, so the value takes
						// the standard type instead of a text type.
						var dPath = PsetPropertyPathEnumInfo.Info(path);
						if (dPath is null || dPath.PropertyType != PropertyType.Single)
						{
							return null;
						}
						var (dt, at) = dPath.DataType;
						if (at == AtomicType.Integer)
						{
							property = new SingleValue(propName, new Integer(dt, i), ((IPropertySingleValue)property).UnitIfcId);
							return new FullPropertyPathId(path);
						}
					}
				}
				return null;
			}

			public static FullPropertyPathId? TryPatchSingleToBounded(PsetPropertyPathEnum path, string propName, IValue value, ref IProperty property)
			{
				// Turns a lone value into a bounded property, and only when the definition at path
				// is a bounded one.
				var dPath = PsetPropertyPathEnumInfo.Info(path);
				if (dPath is null || dPath.PropertyType != PropertyType.Bounded)
				{ 
					return null; 
				}
				// A missing value still claims the path and is stored as a bounded property with
				// no values.
				if(value == null)
				{
					property = new BoundedValue(propName, null, ((IPropertySingleValue)property).UnitIfcId);
					return new FullPropertyPathId(path);
				}
				// The value must have the atomic type the path expects, for example a real for a
				// real-typed range; otherwise null is returned.
				if (value.DefinedType.GetAtomicType() == dPath.DataType.Item2)
				{
					// The value goes into the third slot with the first two empty; ImportList
					// keeps empty slots as entries, so the positions survive import.
					var values = new IValue[3] { null, null, value };
					property = new BoundedValue(propName, values, ((IPropertySingleValue)property).UnitIfcId);
					return new FullPropertyPathId(path);
				}
				return null;
			}

			/// <summary>
			/// Same pattern as the bounded case, but the value becomes the only element of a
			/// one-item list.
			/// </summary>
			public static FullPropertyPathId? TryPatchSingleToList(PsetPropertyPathEnum path, string propName, IValue value, ref IProperty property)
			{
				var dPath = PsetPropertyPathEnumInfo.Info(path);
				if (dPath is null || dPath.PropertyType != PropertyType.List)
				{
					return null;
				}
				if (value == null)
				{
					property = new ListValue(propName, null, ((IPropertySingleValue)property).UnitIfcId);
					return new FullPropertyPathId(path);
				}
				if (value.DefinedType.GetAtomicType() == dPath.DataType.Item2)
				{
					var values = new IValue[1] {value };
					property = new ListValue(propName, values, ((IPropertySingleValue)property).UnitIfcId);
					return new FullPropertyPathId(path);
				}
				return null;
			}

			#region Patches
			/// <summary>
			/// Minimal value types placed inside rewritten properties; ToIfcString writes the
			/// defined type name in upper case around the value, as in IFCBOOLEAN(.TRUE.).
			/// </summary>
			private readonly struct Boolean : IBoolean
			{
				private readonly bool _value;
				public bool GetData => _value;
				public Boolean(bool value)
				{
					_value = value;
				}
				public string ToIfcString() => _value ? "IFCBOOLEAN(.TRUE.)" : "IFCBOOLEAN(.FALSE.)";
				public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcBoolean;
			}

			private readonly struct Real : IReal
			{
				private readonly double _value;
				private readonly DefinedTypeEnum _type;
				public double GetData => _value;
				public DefinedTypeEnum DefinedType => _type;
				public Real(DefinedTypeEnum type, double value)
				{
					_type = type;
					_value = value;
				}
				public string ToIfcString() => $"{_type.ToString().ToUpperInvariant()}({ImportIO.ToIfcString(_value)})";
			}

			private readonly struct Integer : IInteger
			{
				private readonly int _value;
				private readonly DefinedTypeEnum _type;
				public int GetData => _value;
				public DefinedTypeEnum DefinedType => _type;
				public Integer(DefinedTypeEnum type, int value)
				{
					_value = value;
					_type = type;
				}
				public string ToIfcString() => $"{_type.ToString().ToUpperInvariant()}({ImportIO.ToIfcString(_value)})";
			}

			/// <summary>
			/// Holds a rewritten single value; ToIfcString returns a fixed marker rather than file
			/// text, so any message printing the property shows that marker.
			/// </summary>
			private sealed class SingleValue : IPropertySingleValue
			{
				private readonly string _name;
				private readonly IValue _value;
				private readonly IfcId _unit;
				public string PropertyName => _name;
				public IValue GetData => _value;
				public IfcId UnitIfcId => _unit;
				public string ToIfcString() => "SingleValue (repack)";
				public SingleValue(string name, IValue value, IfcId unit)
				{
					_name = name;
					_value = value;
					_unit = unit;
				}
			}

			/// <summary>
			/// Same shape as SingleValue for bounded properties; the array passed in is kept as it
			/// is, not copied.
			/// </summary>
			private sealed class BoundedValue : IPropertyBoundedValue
			{
				private readonly string _name;
				private readonly IValue[] _values;
				private readonly IfcId _unit;
				public string PropertyName => _name;
				public IValue[] GetData => _values;
				public IfcId UnitIfcId => _unit;
				public string ToIfcString() => "BoundedValue (repack)";
				public BoundedValue(string name, IValue[] values, IfcId unit)
				{
					_name = name;
					_values = values;
					_unit = unit;
				}
			}

			private sealed class ListValue : IPropertyListValue
			{
				private readonly string _name;
				private readonly IValue[] _values;
				private readonly IfcId _unit;
				public string PropertyName => _name;
				public IValue[] GetData => _values;
				public IfcId UnitIfcId => _unit;
				public string ToIfcString() => "ListValue (repack)";
				public ListValue(string name, IValue[] values, IfcId unit)
				{
					_name = name;
					_values = values;
					_unit = unit;
				}
			}
			#endregion
		}
	}
}
