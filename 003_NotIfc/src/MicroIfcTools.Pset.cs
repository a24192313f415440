/*
 * Finds the property path a property-set entry is stored under and writes its value into a
 * property-table diff. InsertPropertySetProperty asks FindPath for a path, then branches on the
 * property's kind to the single, list or enumerated import. FindPath takes the property by
 * reference and a patch may replace it, so the kind checked afterwards can differ from the one
 * read from the file. The lookup order is standard definitions of a Pset_ set, then patches for
 * single values, then a custom path built from the pset and property names.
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
		private static FullPropertyPathId? FindPath(ReadOnlyCollection<FullPropertyPathId> ifcProps, string psetName, string propName, ref IProperty property)
		{
			DefinedTypeEnum definedType;
			PropertyType type;
			if (property is IPropertySingleValue singleValue)
			{
				// An absent value gives Null, which GetIfcPropertyDefinition treats as matching
				// any value type.
				definedType = singleValue.GetData?.DefinedType ?? DefinedTypeEnum.Null;
				type = PropertyType.Single;
				if (ifcProps != null)
				{
					var fppId = GetIfcPropertyDefinition(ifcProps, type, definedType, psetName, propName);
					if (fppId.HasValue) return fppId.Value;
					
					// Patches run only after no standard definition matched and only for single
					// values; a successful patch may have replaced property.
					var patch = TryPatchSingleValue(psetName, propName, singleValue.GetData, ref property);
					if(patch.HasValue) return patch.Value;
				}
			}
			else if (property is IPropertyBoundedValue boundedValue)
			{
				definedType = ((boundedValue.GetData != null)
					? FindConsensus(from v in boundedValue.GetData
									where v != null
									select v.DefinedType) : DefinedTypeEnum.Null);
				type = PropertyType.Bounded;
				if (ifcProps != null)
				{
					var fppId = GetIfcPropertyDefinition(ifcProps, type, definedType, psetName, propName);
					if (fppId.HasValue) return fppId.Value;
				}
			}
			else if (property is IPropertyListValue list)
			{
				definedType = ((list.GetData != null)
					? FindConsensus(from v in list.GetData
									where v != null
									select v.DefinedType) : DefinedTypeEnum.Null);
				type = PropertyType.List;
				if (ifcProps != null)
				{
					var fppId = GetIfcPropertyDefinition(ifcProps, type, definedType, psetName, propName);
					if (fppId.HasValue) return fppId.Value;
				}
			}
			else if (property is IPropertyEnumeratedValue)
			{
				definedType = DefinedTypeEnum.Null;
				type = PropertyType.Enum;
				if (ifcProps != null)
				{
					var fppId = GetIfcPropertyDefinition(ifcProps, type, definedType, psetName, propName);
					if (fppId.HasValue) return fppId.Value;
				}
			}
			else
			{
				return null;
			}
			// Reached when nothing standard matched; a Pset_ set falls back to a custom path and
			// logs an error, while other sets get one silently because ifcProps is null.
			var customPath = GetCustomPropertyDefinition(type, definedType, psetName, propName);
			if (customPath.HasValue && ifcProps != null)
			{
				Messages.Handle(Messages.Type.Error, $"Creating custom property for {psetName} : {property.ToIfcString()}");
			}
			return customPath;
		}

		/// <summary>
		/// Custom definitions exist only for simple, bounded and list properties; enumerated values
		/// get none.
		/// </summary>
		private static FullPropertyPathId? GetCustomPropertyDefinition(PropertyType propType, DefinedTypeEnum definedType, string psetName, string propName)
		{
			if (propType != PropertyType.Single && propType != PropertyType.Bounded && propType != PropertyType.List)
			{
				return null;
			}
			var path = new ReadOnlyCollection<string>(new string[] { psetName, propName });
			// An unknown element type is recorded as Select so the custom path can hold any value
			// kind.
			if (definedType == DefinedTypeEnum.Null) definedType = DefinedTypeEnum.Select;
			var pathInfo = PropertyInfo.CreateRegular(path, propType, default, definedType, definedType.GetAtomicType(), SupportEnum.Supported, FullPropertyPathId.Null);
			return FullPropertyPathId.OnImport(Source.Import, pathInfo);
		}

		public static FullPropertyPathId? GetIfcPropertyDefinition(ReadOnlyCollection<FullPropertyPathId> ifcProps, PropertyType propType, DefinedTypeEnum definedType, string psetName, string propName)
		{
			if (ifcProps == null) return null;
			if (propType == PropertyType.Null) return null;
			FullPropertyPathId? targetPath = null;
			var atomicType = definedType.GetAtomicType();
			// An exact defined-type match ends the search at once; otherwise each later
			// atomic-type-compatible candidate overwrites targetPath, so the last one in the list
			// wins.
			foreach (var path in ifcProps)
			{
				var pathInfo = path.Info;
				if (pathInfo.Support != SupportEnum.Supported && pathInfo.Support != SupportEnum.Redirect) continue;
				if (pathInfo.PropertyType == propType
					&& pathInfo.Path[1] == propName)
				{
					var (dt, at) = pathInfo.DataType;
					if (dt == definedType) //ID compatible (and correct guess) : re-use.
					{
						targetPath = path;
						break;
					}
					if (at == atomicType || definedType == DefinedTypeEnum.Null) //Value compatible (and possibly correct guess) : replace with this one.
					{
						targetPath = path;
					}
				}
			}
			if (targetPath.HasValue)
			{
				if (targetPath.Value.Info.Support == SupportEnum.Supported)
				{
					return targetPath;
				}
				// A redirect is followed one step only; its target must be Supported or an
				// exception is thrown, and it must again match the property type and the atomic
				// type.
				if (targetPath.Value.Info.Support == SupportEnum.Redirect)
				{
					var to = targetPath.Value.Info.Redirect;
					var toInfo = to.Info;
					if (toInfo.Support != SupportEnum.Supported)
					{
						throw new Exception("Redirects should point to supported property...");
					}
					if (toInfo.PropertyType == propType                    //Property is compatible and...
						&& (toInfo.DataType.Item2 == atomicType    || //... Value type is what we expect...
							definedType == DefinedTypeEnum.Null))          //...or we don't check.
					{
						return to;
					}
				}
			}
			return null;
		}

		private static Unit? GetOptionalUnitId(IfcId id, UnitContext ctx)
		{
			// A unit is used only if the file's unit id was converted on import; null lets the
			// default unit apply later.
			if (!id.IsNull && ctx.ImportConversion != null && ctx.ImportConversion.TryGetValue(id, out var value))
			{
				return value;
			}
			return null;
		}

		public static void InsertPropertySetProperty(this PropertyTableModifications diff,
			IList<QGuid> guids, IProperty property, string psetName, string propName, UnitContext ctx)
		{
			var fppId = FindPath(psetName.StartsWith("Pset_") ? PsetInfo.GetPsetInfo(psetName).Item1 : null, psetName, propName, ref property);
			if (!fppId.HasValue)
			{
				Messages.Handle(Messages.Type.Error, $"Import not supported : {psetName} : {property.ToIfcString()}");
				return;
			}
			if (property is IPropertySingleValue singleValue)
			{
				var unitId = GetOptionalUnitId(singleValue.UnitIfcId, ctx);
				MicroIfcTools.ImportIValue(diff, guids, fppId.Value, singleValue.GetData, ctx.UnitTable, unitId);
				return;
			}
			if (property is IPropertyBoundedValue boundedValue)
			{
				var unitId = GetOptionalUnitId(boundedValue.UnitIfcId, ctx);
				MicroIfcTools.ImportList(diff, guids, fppId.Value, boundedValue.GetData, ctx.UnitTable, unitId);
				return;
			}
			if (property is IPropertyListValue list)
			{
				var unitId = GetOptionalUnitId(list.UnitIfcId, ctx);
				MicroIfcTools.ImportList(diff, guids, fppId.Value, list.GetData, ctx.UnitTable, unitId);
				return;
			}
			if (property is IPropertyEnumeratedValue enumeratedValue)
			{
				StringProperty value;
				// Only the first enumerated value is stored, as an IfcLabel string; no values, a
				// null first entry or a non-text first entry store NoValue, the last also with a
				// warning.
				if (enumeratedValue.GetData != null && enumeratedValue.GetData.Length > 0 && enumeratedValue.GetData[0] != null)
				{
					if (!(enumeratedValue.GetData[0] is IString data))
					{
						Messages.Handle(Messages.Type.Warning, "First value of " + property.ToIfcString() + " is " + enumeratedValue.GetData[0].ToIfcString());
						value = StringProperty.NoValue;
					}
					else
					{
						value = StringProperty.Create(DefinedTypeEnum.IfcLabel, data.GetData);
					}
				}
				else
				{
					value = StringProperty.NoValue;
				}
				diff.StringDiffs.Import(guids, fppId.Value, value);
				if (enumeratedValue.GetData != null && enumeratedValue.GetData.Length > 1)
				{
					Messages.Handle(Messages.Type.Warning, "Only the first option of " + enumeratedValue.ToIfcString() + " is handled.");
				}
				return;
			}
			throw new NotImplementedException(property.ToIfcString());
		}
	}
}
