using Obtevia;
using System.Collections.Generic;

namespace NotIfc
{
	public static partial class MicroIfcTools
	{
		/// <summary>
		/// Simplifies the category map so that precursors refer to types and not instances: an
		/// instance whose type object carries a predefined type takes the type's predefined type
		/// and user-defined value, as an occurrence inherits them from its type, and keeps its own
		/// object definition. Instances whose type leaves the predefined type open keep their own.
		/// </summary>
		public static void CleanUpCategoryMap(Dictionary<QGuid, QGuid> instanceToType, Dictionary<QGuid, FullCategoryInfo> categoryMap)
		{
			foreach (var (instance, type) in instanceToType)
			{
				if (instance == type) continue;
				if (!categoryMap.TryGetValue(instance, out var own) || !categoryMap.TryGetValue(type, out var typeInfo)) continue;
				if (typeInfo.PredefinedTypeValue == null) continue;
				categoryMap[instance] = new FullCategoryInfo(own.ObjectDefinition,
					typeInfo.PredefinedTypeFppId, typeInfo.PredefinedTypeValue,
					typeInfo.UserDefinedFppId, typeInfo.UserDefinedValue);
			}
		}
	}
}
