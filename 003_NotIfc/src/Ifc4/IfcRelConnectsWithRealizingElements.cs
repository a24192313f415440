/*
 * Holds a connection relationship record that adds a list of realizing-element ids and a
 * connection-type id to the fields kept by IfcRelConnectsElements. The record is parsed from a
 * list of attribute strings, written back as an IFCRELCONNECTSWITHREALIZINGELEMENTS line, and
 * copied into other databases either by direct id remapping or by a deep copy that reuses matching
 * records. When referenced ids are retired, the record can rebuild itself. A CRC32 content hash is
 * computed at construction from every field except GlobalId and OwnerHistory, and it matches the
 * fields SameContent compares. Only the public constructor registers the record with its database.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
	public sealed class IfcRelConnectsWithRealizingElements : IfcRelConnectsElements
	{
		
		/// <summary>
		/// Holds a collection of ids, unlike the other fields. It is hashed and compared through
		/// the ExpressSet helpers instead of plain equality. ReferencedIfcIds skips it when its
		/// Value is null, and a failed parse leaves it as an empty collection.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> RealizingElements;
		/// <summary>
		/// When written out, this field uses SelectToIfcString with the database, as Name and
		/// Description do. It is reset to a Null entry when its id is retired.
		/// </summary>
		public readonly Entry<IfcId> ConnectionType;
		
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcRelConnectsWithRealizingElements;
		}
		
		/// <summary>
		/// Computes the content hash from attributes 3 to 9 before chaining to the private
		/// constructor, then calls AddToDatabase. Spawn, the string import, AddCopyTo and
		/// RespawnRelationship all build through this overload, so each of them registers the new
		/// record.
		/// </summary>
		public IfcRelConnectsWithRealizingElements(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7, Entry<ReadOnlyCollection<IfcId>> realizingElements_8, Entry<IfcId> connectionType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, realizingElements_8, connectionType_9, ComputeContentHash(name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, realizingElements_8, connectionType_9))
		{
			this.AddToDatabase();
		}
		
		/// <summary>
		/// Does not register the record, so SpawnDeepCopyTo can build a probe with a null database
		/// and add the real copy only when it needs one.
		/// </summary>
		private IfcRelConnectsWithRealizingElements(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7, Entry<ReadOnlyCollection<IfcId>> realizingElements_8, Entry<IfcId> connectionType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, contentHash)
		{
			RealizingElements = realizingElements_8;
			ConnectionType = connectionType_9;
		}

		/// <summary>
		/// The new id is one above the database maximum: if MaxIfcId returns 120, the record gets
		/// #121.
		/// </summary>
		public static IfcRelConnectsWithRealizingElements Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7, Entry<ReadOnlyCollection<IfcId>> realizingElements_8, Entry<IfcId> connectionType_9)
		{
			// A guid already in the database aborts the call before anything is created.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcRelConnectsWithRealizingElements.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcRelConnectsWithRealizingElements(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, realizingElements_8, connectionType_9);
		}

		/// <summary>
		/// Indices 1 to 8 of data feed attributes 2 to 9, so index 0 is not read here. Each failed
		/// field sets success to false, logs an error, substitutes a Null entry and moves on to the
		/// next field. The record is therefore always built and registered, even when the returned
		/// flag is false.
		/// </summary>
		public static (bool,IfcBase) TryRelConnectsWithRealizingElementsFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			bool success = true;
			// A missing trailing index reads as "$". For example, with five strings, indices 5 to
			// 8 all become "$" for relatingElement onward.
			string s = (1 < data.Count) ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(s, out ownerHistory_2))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsWithRealizingElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (2 < data.Count) ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(s, out name_3))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsWithRealizingElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (3 < data.Count) ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(s, out description_4))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsWithRealizingElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (4 < data.Count) ? data[4] : "$";
			Entry<IfcId> connectionGeometry_5;
			if (!ImportIO.TryFromIfcString(s, out connectionGeometry_5))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsWithRealizingElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				connectionGeometry_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (5 < data.Count) ? data[5] : "$";
			Entry<IfcId> relatingElement_6;
			if (!ImportIO.TryFromIfcString(s, out relatingElement_6))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsWithRealizingElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				relatingElement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (6 < data.Count) ? data[6] : "$";
			Entry<IfcId> relatedElement_7;
			if (!ImportIO.TryFromIfcString(s, out relatedElement_7))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsWithRealizingElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				relatedElement_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (7 < data.Count) ? data[7] : "$";
			Entry<ReadOnlyCollection<IfcId>> realizingElements_8;
			if (!ImportIO.TryFromIfcString(s, out realizingElements_8))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsWithRealizingElements " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				// The fallback holds an empty collection rather than a null Value.
				realizingElements_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = (8 < data.Count) ? data[8] : "$";
			Entry<IfcId> connectionType_9;
			if (!ImportIO.TryFromIfcString(s, out connectionType_9))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsWithRealizingElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				connectionType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
		
			return (success, new IfcRelConnectsWithRealizingElements(database, id, globalId_1, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, realizingElements_8, connectionType_9));
		}

		/// <summary>
		/// Fields are written in attribute order, separated by commas. Name, Description and
		/// ConnectionType go through SelectToIfcString with the database, while the others use
		/// their plain ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return this.IfcId.ToIfcString() + "= IFCRELCONNECTSWITHREALIZINGELEMENTS("
			+ GlobalId.ToIfcString() + ","
			+ OwnerHistory.ToIfcString() + ","
			+ Name.SelectToIfcString(Database) + ","
			+ Description.SelectToIfcString(Database) + ","
			+ ConnectionGeometry.ToIfcString() + ","
			+ RelatingElement.ToIfcString() + ","
			+ RelatedElement.ToIfcString() + ","
			+ RealizingElements.ToIfcString() + ","
			+ ConnectionType.SelectToIfcString(Database) + ");";
		}
		
		/// <summary>
		/// Returns Value without checking Data, whereas GetRelatedObjectIds below tests both Data
		/// and IsNull.
		/// </summary>
		public override IfcId GetRelatingObjectId()
		{
			return RelatingElement.Value;
		}
		
		/// <summary>
		/// Yields at most one id, and none when RelatedElement has no value or a null id.
		/// </summary>
		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			if (RelatedElement.Data == DataEntry.Value && RelatedElement.Value.IsNull == false)
				yield return RelatedElement.Value;
		}
		
		/// <summary>
		/// Yields the base class references first, then each non-null realizing id, then the
		/// connection type when it is set.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (IfcId id in base.ReferencedIfcIds())
				yield return id;
			if (RealizingElements.Data == DataEntry.Value && RealizingElements.Value != null)
				foreach (IfcId id in RealizingElements.Value.Where(id => id.IsNull == false))
					yield return id;
			if (ConnectionType.Data == DataEntry.Value && ConnectionType.Value.IsNull == false)
				yield return ConnectionType.Value;
		}
		
		/// <summary>
		/// Maps each id, including this record's own, through map and keeps GlobalId unchanged. The
		/// public constructor then adds the result to other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var connectionGeometry_5 = ConnectionGeometry.IfcIdCopy(map);
			var relatingElement_6 = RelatingElement.IfcIdCopy(map);
			var relatedElement_7 = RelatedElement.IfcIdCopy(map);
			var realizingElements_8 = RealizingElements.IfcIdCopy(map);
			var connectionType_9 = ConnectionType.IfcIdCopy(map);
			new IfcRelConnectsWithRealizingElements( other, id, GlobalId, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, realizingElements_8, connectionType_9);
		}
		
		/// <summary>
		/// Does nothing if map already holds this id. Otherwise it first spawns every referenced
		/// object into target so that their target ids are known. It then probes target for records
		/// with the same content and reuses the first one whose deep comparison, add-ons included,
		/// succeeds. Only when nothing matches does it add a new record, and then it copies this
		/// record's add-ons onto that new record.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (map.ContainsKey(IfcId))
				return;
			var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var connectionGeometry_5 = ConnectionGeometry.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var relatingElement_6 = RelatingElement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var relatedElement_7 = RelatedElement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var realizingElements_8 = RealizingElements.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var connectionType_9 = ConnectionType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// A guid already used in target is replaced by a freshly spawned one, so two records
			// in target never share it.
			Obtevia.QGuid globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue? target.SpawnGuid() : GlobalId;
			uint contentHash = ComputeContentHash(name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, realizingElements_8, connectionType_9);
			// The probe is built with a null database and is never added. Candidates are tried in
			// ascending id order, so the same match is picked each time several qualify.
			foreach (var targetId in target.ExistingIfcId(new IfcRelConnectsWithRealizingElements(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, realizingElements_8, connectionType_9, contentHash))?.OrderBy(x => x.Id) ?? Enumerable.Empty<IfcId>())
			{
				var targetObject = (IfcRelConnectsWithRealizingElements)target.GetObject(targetId);
				if (DeepEquals(thisAddOns, targetObject, targetAddOns, false))
				{
					// Records the reuse so later references to this record resolve to the existing
					// target record.
					map.Add(IfcId, targetId);
					return;
				}
			}
			var o = new IfcRelConnectsWithRealizingElements(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, realizingElements_8, connectionType_9, contentHash);
			o.AddToDatabase();
			// The mapping is stored before add-ons are spawned, so add-ons that refer back to this
			// record find its new id.
			map.Add(IfcId, o.IfcId);
			if (thisAddOns.TryGetValue(IfcId, out var ids) && ids != null)
				foreach (var add in ids.Select(id => Database.GetObject(id)).Where(x=>x != null))
					add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, o.IfcId);
		}

		/// <summary>
		/// Intentionally empty, since AddOnTo returns no hooks for this type.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Returns null when no field changed. It returns IfcId.Null after deleting the record when
		/// the relating or related element is absent, null or retired. Otherwise it deletes this
		/// record and returns the id of a replacement that keeps GlobalId, OwnerHistory, Name and
		/// Description.
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			bool dirty = false;
			var connectionGeometry_5 = ConnectionGeometry;
			// A retired optional reference is set to a Null entry.
			if (ConnectionGeometry.Data == DataEntry.Value && deprecations.Contains(ConnectionGeometry.Value))
			{
				dirty = true;
				connectionGeometry_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			if (RelatingElement.Data != DataEntry.Value || RelatingElement.Value.IsNull || deprecations.Contains(RelatingElement.Value))
			{
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}
			if (RelatedElement.Data != DataEntry.Value || RelatedElement.Value.IsNull || deprecations.Contains(RelatedElement.Value))
			{
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}
			var realizingElements_8 = RealizingElements;
			// Runs only if at least one id is retired; the trailing pattern always matches and
			// just binds the filtered array. For example, [#5,#7,#9] with #7 retired becomes
			// [#5,#9]. If every id is retired, the result is an empty collection that still has
			// Data Value.
			if (RealizingElements.Data == DataEntry.Value && RealizingElements.Value.Any(id => deprecations.Contains(id)) && RealizingElements.Value.Where(id => id.IsNull == false && !deprecations.Contains(id)).ToArray() is var AddReadOnlyCollection)
			{
				realizingElements_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(AddReadOnlyCollection));
				dirty = true;
			}
			var connectionType_9 = ConnectionType;
			if (ConnectionType.Data == DataEntry.Value && deprecations.Contains(ConnectionType.Value))
			{
				dirty = true;
				connectionType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			if (!dirty)
				return null;
			// The old record is removed before the replacement is built, and the replacement gets
			// a new id one above the database maximum.
			Database.RemoveObject(IfcId);
			return new IfcRelConnectsWithRealizingElements(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, connectionGeometry_5, RelatingElement, RelatedElement, realizingElements_8, connectionType_9).IfcId;
		}

		/// <summary>
		/// Unlike SameContent, this also requires equal GlobalId and OwnerHistory.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is IfcRelConnectsWithRealizingElements x && GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory)
				return SameContent(x);
			return false;
		}
		
		/// <summary>
		/// Compares the same fields, in the same order, that ComputeContentHash hashes.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcRelConnectsWithRealizingElements x && Name == x.Name && Description == x.Description && ConnectionGeometry == x.ConnectionGeometry && RelatingElement == x.RelatingElement && RelatedElement == x.RelatedElement && RealizingElements.ContentEqualsExpressSet(x.RealizingElements) && ConnectionType == x.ConnectionType)
				return true;
			return false;
		}
		
		/// <summary>
		/// Fields are added in attribute order, so changing the order changes every stored hash.
		/// GlobalId and OwnerHistory are left out so records that differ only in those can share a
		/// hash.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7, Entry<ReadOnlyCollection<IfcId>> realizingElements_8, Entry<IfcId> connectionType_9)
		{
			var crc32 = new Obtevia.Crc32();
			ImportIO.Add(crc32, name_3);
			ImportIO.Add(crc32, description_4);
			ImportIO.Add(crc32, connectionGeometry_5);
			ImportIO.Add(crc32, relatingElement_6);
			ImportIO.Add(crc32, relatedElement_7);
			crc32.AddExpressSet(realizingElements_8);
			ImportIO.Add(crc32, connectionType_9);
			return crc32.Inverse;
		}

		/// <summary>
		/// Returns no hooks, so this record is never attached to another record as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}			

		/// <summary>
		/// Folds in the deep hashes of the referenced objects rather than their raw ids, so copies
		/// in different databases can hash alike. It then folds in a hash over this record's
		/// add-ons, looked up in addOns, or over a null list when there are none.
		/// </summary>
		public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Obtevia.Crc32();
			crc32.AddDeepHash(Database, Name, addOns);
			crc32.AddDeepHash(Database, Description, addOns);
			crc32.AddDeepHash(Database, ConnectionGeometry, addOns);
			crc32.AddDeepHash(Database, RelatingElement, addOns);
			crc32.AddDeepHash(Database, RelatedElement, addOns);
			crc32.AddDeepHashExpressSet(Database, RealizingElements, addOns);
			crc32.AddDeepHash(Database, ConnectionType, addOns);
			var addOnList = (addOns != null && addOns.TryGetValue(IfcId, out var l)) ? l : null;
			crc32.Add(Database.DeepHashExpressSet(addOnList, addOns, true));
			return crc32.Inverse;
		}
		
		/// <summary>
		/// Checks the fields in the same order as DeepHash and stops at the first difference. It
		/// ends by comparing the two records' add-on lists, each looked up under its own id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcRelConnectsWithRealizingElements itemAs))
				return false;
			
			if (!this.Database.DeepEquals(Name, thisAddOns, itemAs.Database, itemAs.Name, itemAddOns))
				return false;
			if (!this.Database.DeepEquals(Description, thisAddOns, itemAs.Database, itemAs.Description, itemAddOns))
				return false;
			if (!this.Database.DeepEquals(ConnectionGeometry, thisAddOns, itemAs.Database, itemAs.ConnectionGeometry, itemAddOns))
				return false;
			if (!this.Database.DeepEquals(RelatingElement, thisAddOns, itemAs.Database, itemAs.RelatingElement, itemAddOns))
				return false;
			if (!this.Database.DeepEquals(RelatedElement, thisAddOns, itemAs.Database, itemAs.RelatedElement, itemAddOns))
				return false;
			if (!this.Database.DeepEqualsExpressSet(RealizingElements, thisAddOns, itemAs.Database, itemAs.RealizingElements, itemAddOns))
				return false;
			if (!this.Database.DeepEquals(ConnectionType, thisAddOns, itemAs.Database, itemAs.ConnectionType, itemAddOns))
				return false;
			var thisAddOnList = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var l)) ? l : null;
			var itemAddOnList = (itemAddOns != null && itemAddOns.TryGetValue(itemAs.IfcId, out var l2)) ? l2 : null;
			return this.Database.DeepEqualsExpressSet(thisAddOnList, thisAddOns, itemAs.Database, itemAddOnList, itemAddOns, true);	
		}
	}
}
