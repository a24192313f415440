using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.PropertyTable;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc
{
	public static partial class MicroIfcTools
	{
		/// <summary>
		/// Category of one object, holding its predefined type and any user-defined type,
		/// normalised when constructed.
		/// </summary>
		public struct FullCategoryInfo
		{
			public readonly IfcObjectDefinitionEnum ObjectDefinition;
			public readonly FullPropertyPathId PredefinedTypeFppId;
			//If the value is 'USERDEFINED', it should be ignored and UserDefinedValue should be used, 
			//If the value is some enum which should be changed to null (eg "NOTDEFINED")... use null.
			public readonly string PredefinedTypeValue;
			public readonly FullPropertyPathId UserDefinedFppId;
			public readonly string UserDefinedValue;

			public FullCategoryInfo(IfcObjectDefinitionEnum objectDef,
				FullPropertyPathId predefTypeFppId, string predefTypeValue,
				FullPropertyPathId userDefFppId, string userDefValue)
			{
				ObjectDefinition = objectDef;
				PredefinedTypeFppId = predefTypeFppId;
				// "$", "NULL" and "NOTDEFINED" all mean "no predefined type" and are stored as
				// null.
				PredefinedTypeValue = ((predefTypeValue == "$")
				||(predefTypeValue == "NULL")
				||(predefTypeValue == "NOTDEFINED")) ? null : predefTypeValue;
				UserDefinedFppId = userDefFppId;
				// The user-defined value is kept only when the predefined type is USERDEFINED, and
				// is dropped otherwise. PredefinedTypeValue itself still holds "USERDEFINED".
				UserDefinedValue = (predefTypeValue == "USERDEFINED") ? userDefValue : null;
			}

			public bool IsNull => ObjectDefinition == IfcObjectDefinitionEnum.Null;

			public static readonly FullCategoryInfo Null = new FullCategoryInfo(IfcObjectDefinitionEnum.Null, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
		}

		/// <summary>
		/// Builds a fresh declaration table with one declaration per entry, each from its object
		/// definition.
		/// </summary>
		public static DeclarationTableState GenerateDeclarationTableState(Dictionary<QGuid, FullCategoryInfo> categoryMap)
		{
			DeclarationTableModifications diff = new DeclarationTableModifications();
			foreach (var (guid, objectDefinition) in categoryMap
				.Select(kvp => (kvp.Key, kvp.Value.ObjectDefinition)))
			{
				diff.IncludeAddition(guid, new ObjectId(objectDefinition));
			}
			DeclarationTableState declarations = new DeclarationTableState();
			declarations.ApplyModifications(diff, false);
			return declarations;
		}

		/// <summary>
		/// Writes each categorised object's predefined type as text at its category's predefined-type
		/// path, where the exporters read it. NOTDEFINED and NULL were dropped by FullCategoryInfo.
		/// </summary>
		public static void ImportPredefinedTypes(this PropertyTableModifications diff, Dictionary<QGuid, FullCategoryInfo> categoryMap)
		{
			foreach (var (guid, info) in categoryMap)
			{
				if (info.PredefinedTypeValue == null || info.PredefinedTypeFppId.IsNull) continue;
				diff.StringDiffs.Import(guid, info.PredefinedTypeFppId, StringProperty.Create(DefinedTypeEnum.IfcLabel, info.PredefinedTypeValue));
			}
		}
	}
}
