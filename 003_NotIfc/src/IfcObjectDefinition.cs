/*
 * Provides inverse navigation for object definitions: each property finds the relations in
 * Database that name this object, either inside a related list or as the single relating object.
 * Nothing is stored, and every enumeration rescans all entities of the relation class, so cost
 * grows with the number of such relations.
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
		public abstract class IfcObjectDefinition : IfcRoot, IIfcDefinitionSelect, IIfcBase, IEquatable<IIfcBase>
		{
			protected IfcObjectDefinition(IfcDatabase database, IfcId id,Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, uint contentHash) : base(database,id,globalId_1,ownerHistory_2,name_3,description_4,contentHash)
			{
			}
			/// <summary>
			/// Adds no references of its own to those of the base.
			/// </summary>
			public override IEnumerable<IfcId> ReferencedIfcIds()
			{
				return base.ReferencedIfcIds();
			}
			public IEnumerable<IfcRelAssigns> HasAssignments
			{
				get { return from x in from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssigns) select (IfcRelAssigns)x where x.RelatedObjects.Data == DataEntry.Value && x.RelatedObjects.Value != null && x.RelatedObjects.Value.Contains(IfcId) select x; }
			}
			public IEnumerable<IfcRelNests> Nests
			{
				// Nests and IsNestedBy read the same relation class from opposite sides: Nests
				// finds this object inside RelatedObjects, IsNestedBy finds it as RelatingObject.
				get { return from x in from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelNests) select (IfcRelNests)x where x.RelatedObjects.Data == DataEntry.Value && x.RelatedObjects.Value != null && x.RelatedObjects.Value.Contains(IfcId) select x; }
			}
			public IEnumerable<IfcRelNests> IsNestedBy
			{
				get { return from x in from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelNests) select (IfcRelNests)x where x.RelatingObject.Data == DataEntry.Value && x.RelatingObject.Value == IfcId select x; }
			}
			public IEnumerable<IfcRelDeclares> HasContext
			{
				// The one property here that matches on RelatedDefinitions rather than
				// RelatedObjects; unset or null lists are skipped as elsewhere.
				get { return from x in from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelDeclares) select (IfcRelDeclares)x where x.RelatedDefinitions.Data == DataEntry.Value && x.RelatedDefinitions.Value != null && x.RelatedDefinitions.Value.Contains(IfcId) select x; }
			}
			public IEnumerable<IfcRelAggregates> IsDecomposedBy
			{
				// IsDecomposedBy and Decomposes split the same way, matching this object as
				// RelatingObject in IsDecomposedBy and inside RelatedObjects in Decomposes.
				get { return from x in from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelAggregates) select (IfcRelAggregates)x where x.RelatingObject.Data == DataEntry.Value && x.RelatingObject.Value == IfcId select x; }
			}
			public IEnumerable<IfcRelAggregates> Decomposes
			{
				get { return from x in from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelAggregates) select (IfcRelAggregates)x where x.RelatedObjects.Data == DataEntry.Value && x.RelatedObjects.Value != null && x.RelatedObjects.Value.Contains(IfcId) select x; }
			}
			public IEnumerable<IfcRelAssociates> HasAssociations
			{
				get { return from x in from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssociates) select (IfcRelAssociates)x where x.RelatedObjects.Data == DataEntry.Value && x.RelatedObjects.Value != null && x.RelatedObjects.Value.Contains(IfcId) select x; }
			}
		}
	}
}
