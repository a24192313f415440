/*
 * Adds the ObjectType attribute to object definitions and answers which typing, declaring and
 * property relations point at this object. Each relation property scans every entity of one
 * relation class in Database and is lazy, so the scan runs again each time the result is
 * enumerated and reflects the database at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using static NotIfc.SharedExtensions;
using static NotIfc.ImportExtensions;
using static ImportIO;
using static Obtevia.Messages;
using static Obtevia.Localization;

namespace NotIfc
{
	namespace Ifc4
	{
		public abstract class IfcObject : IfcObjectDefinition
		{
			public readonly Entry<IfcId> ObjectType;
			protected IfcObject(IfcDatabase database, IfcId id,Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, uint contentHash) : base(database,id,globalId_1,ownerHistory_2,name_3,description_4,contentHash)
			{
				ObjectType = objectType_5;
			}
			/// <summary>
			/// Yields the inherited references first, then ObjectType only when it holds a value
			/// that is not the null id.
			/// </summary>
			public override IEnumerable<IfcId> ReferencedIfcIds()
			{
				foreach (IfcId referencedId in base.ReferencedIfcIds())
				{
					yield return referencedId;
				}
				if (ObjectType.Data == DataEntry.Value)
				{
					IfcId objectTypeId = ObjectType.Value;
					if (!objectTypeId.IsNull)
					{
						yield return ObjectType.Value;
					}
				}
			}
			public IEnumerable<IfcRelDefinesByObject> IsDeclaredBy
			{
				// This object is matched on the related side here, while Declares below matches it
				// as the relating object; relations whose list is unset or a null reference are
				// skipped.
				get { return from x in from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelDefinesByObject) select (IfcRelDefinesByObject)x where x.RelatedObjects.Data == DataEntry.Value && x.RelatedObjects.Value != null && x.RelatedObjects.Value.Contains(IfcId) select x; }
			}
			public IEnumerable<IfcRelDefinesByObject> Declares
			{
				get { return from x in from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelDefinesByObject) select (IfcRelDefinesByObject)x where x.RelatingObject.Data == DataEntry.Value && x.RelatingObject.Value == IfcId select x; }
			}
			public IEnumerable<IfcRelDefinesByType> IsTypedBy
			{
				get { return from x in from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelDefinesByType) select (IfcRelDefinesByType)x where x.RelatedObjects.Data == DataEntry.Value && x.RelatedObjects.Value != null && x.RelatedObjects.Value.Contains(IfcId) select x; }
			}
			public IEnumerable<IfcRelDefinesByProperties> IsDefinedBy
			{
				get { return from x in from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelDefinesByProperties) select (IfcRelDefinesByProperties)x where x.RelatedObjects.Data == DataEntry.Value && x.RelatedObjects.Value != null && x.RelatedObjects.Value.Contains(IfcId) select x; }
			}
		}
	}
}
