/*
 * Models an interference relationship between two elements stored in an IfcDatabase. It can be
 * parsed from positional attribute strings, written back as one IFCRELINTERFERESELEMENTS line, and
 * copied into other databases. The public constructor computes a CRC32 content hash and registers
 * the object through AddToDatabase, while the private constructor only assigns fields.
 * SpawnDeepCopyTo spawns referenced objects first, reuses an equal object already in the target
 * when DeepEquals confirms it, and otherwise adds a new one. RespawnRelationship removes or
 * rebuilds the record when ids it refers to are deprecated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static NotIfc.ImportExtensions;
using static NotIfc.ImportDeepComparison;
using static ImportIO;

namespace NotIfc.Ifc4
{
	/// <summary>
	/// Exposes RelatingElement as the single relating side and RelatedElement as the single related
	/// side of the relationship.
	/// </summary>
	public sealed class IfcRelInterferesElements : IfcRelConnects
	{
		/// <summary>
		/// Each Entry pairs a DataEntry state with a value; throughout this class an id counts as a
		/// reference only when the state is Value and the id is not Null.
		/// </summary>
		public readonly Entry<NotIfc.IfcId> RelatingElement;
		public readonly Entry<NotIfc.IfcId> RelatedElement;
		public readonly Entry<NotIfc.IfcId> InterferenceGeometry;
		/// <summary>
		/// Unlike the other id fields, InterferenceType is serialized through SelectToIfcString
		/// together with the Database, as Name and Description are.
		/// </summary>
		public readonly Entry<NotIfc.IfcId> InterferenceType;
		/// <summary>
		/// ImpliedOrder holds a LOGICAL rather than an id, so the copy and respawn paths pass it
		/// through unchanged instead of translating it.
		/// </summary>
		public readonly Entry<LOGICAL> ImpliedOrder;

		public override IfcClassId ClassId() { return IfcClassId.IfcRelInterferesElements; }

		public override NotIfc.IfcId GetRelatingObjectId() { return RelatingElement.Value; }

		/// <summary>
		/// Every object built through this constructor is registered in the given database: parsed
		/// ones, Spawn results, AddCopyTo copies and respawned replacements.
		/// </summary>
		public IfcRelInterferesElements(IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid globalId_1, Entry<NotIfc.IfcId> ownerHistory_2, Entry<NotIfc.IfcId> name_3, Entry<NotIfc.IfcId> description_4, Entry<NotIfc.IfcId> relatingElement_5, Entry<NotIfc.IfcId> relatedElement_6, Entry<NotIfc.IfcId> interferenceGeometry_7, Entry<NotIfc.IfcId> interferenceType_8, Entry<LOGICAL> impliedOrder_9)
		 : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedElement_6, interferenceGeometry_7, interferenceType_8, impliedOrder_9, ComputeContentHash(name_3, description_4, relatingElement_5, relatedElement_6, interferenceGeometry_7, interferenceType_8, impliedOrder_9))
		{
			 // Registration happens only after the chained constructor has assigned every field
			 // and the content hash.
			 AddToDatabase();
		}

		/// <summary>
		/// Does not register the object, so SpawnDeepCopyTo can build a probe with a null database
		/// and a new instance that it adds explicitly.
		/// </summary>
		private IfcRelInterferesElements(IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid globalId_1, Entry<NotIfc.IfcId> ownerHistory_2, Entry<NotIfc.IfcId> name_3, Entry<NotIfc.IfcId> description_4, Entry<NotIfc.IfcId> relatingElement_5, Entry<NotIfc.IfcId> relatedElement_6, Entry<NotIfc.IfcId> interferenceGeometry_7, Entry<NotIfc.IfcId> interferenceType_8, Entry<LOGICAL> impliedOrder_9, uint contentHash)
		 : base (database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			RelatingElement = relatingElement_5;
			RelatedElement = relatedElement_6;
			InterferenceGeometry = interferenceGeometry_7;
			InterferenceType = interferenceType_8;
			ImpliedOrder = impliedOrder_9;
		}

		/// <summary>
		/// Throws if the guid is already in db; the new id is one above the current maximum, e.g. a
		/// maximum of 120 gives 121.
		/// </summary>
		public new static IfcRelInterferesElements Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<NotIfc.IfcId> ownerHistory_2, Entry<NotIfc.IfcId> name_3, Entry<NotIfc.IfcId> description_4, Entry<NotIfc.IfcId> relatingElement_5, Entry<NotIfc.IfcId> relatedElement_6, Entry<NotIfc.IfcId> interferenceGeometry_7, Entry<NotIfc.IfcId> interferenceType_8, Entry<LOGICAL> impliedOrder_9)
		{
			if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcRelInterferesElements.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcRelInterferesElements(db, new NotIfc.IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedElement_6, interferenceGeometry_7, interferenceType_8, impliedOrder_9);
		}

		/// <summary>
		/// Index 0 of data is not read here because the global id arrives already parsed. A failed
		/// attribute is logged, replaced by a Null-state entry and clears ok, yet the object is
		/// still built and registered.
		/// </summary>
		public static (bool, IfcBase) TryRelInterferesElementsFromIfcString(IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			bool ok = true;
			// Missing trailing attributes default to "$"; with five strings in data, indices 5 to
			// 8 are all parsed from "$".
			string p = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<NotIfc.IfcId> ownerHistory_2))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcRelInterferesElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
				ownerHistory_2 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			p = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<NotIfc.IfcId> name_3))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcRelInterferesElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
				name_3 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			p = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<NotIfc.IfcId> description_4))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcRelInterferesElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
				description_4 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			p = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<NotIfc.IfcId> relatingElement_5))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcRelInterferesElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
				relatingElement_5 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			p = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<NotIfc.IfcId> relatedElement_6))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcRelInterferesElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
				relatedElement_6 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			p = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<NotIfc.IfcId> interferenceGeometry_7))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcRelInterferesElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
				interferenceGeometry_7 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			p = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<NotIfc.IfcId> interferenceType_8))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcRelInterferesElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
				interferenceType_8 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			p = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<LOGICAL> impliedOrder_9))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcRelInterferesElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<LOGICAL> from " + p);
				// LOGICAL attributes fall back to LOGICAL.NULL instead of a Null id.
				impliedOrder_9 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
			}
			// The tuple's flag tells the caller whether any attribute fell back to a default,
			// since the object exists either way.
			return (ok, new IfcRelInterferesElements(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedElement_6, interferenceGeometry_7, interferenceType_8, impliedOrder_9));
		}

		/// <summary>
		/// Attributes are written in the same order as the parse indices 1 to 8, preceded by the
		/// global id.
		/// </summary>
		public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCRELINTERFERESELEMENTS(" + global::ImportIO.ToIfcString(GlobalId) + ","
				 + ImportIO.ToIfcString(OwnerHistory) + ","
				 + ImportIO.SelectToIfcString(Name, Database) + ","
				 + ImportIO.SelectToIfcString(Description, Database) + ","
				 + ImportIO.ToIfcString(RelatingElement) + ","
				 + ImportIO.ToIfcString(RelatedElement) + ","
				 + ImportIO.ToIfcString(InterferenceGeometry) + ","
				 + ImportIO.SelectToIfcString(InterferenceType, Database) + ","
				 + ImportIO.ToIfcString(ImpliedOrder) + ");"; }

		/// <summary>
		/// Yields at most one id, and none when RelatedElement is unset or Null.
		/// </summary>
		public override IEnumerable<NotIfc.IfcId> GetRelatedObjectIds()
		{
			 if (RelatedElement.Data == DataEntry.Value && !RelatedElement.Value.IsNull) yield return (RelatedElement.Value);
		}

		/// <summary>
		/// Adds the four own id fields after whatever the base yields; ImpliedOrder is not an id
		/// and is skipped.
		/// </summary>
		public override IEnumerable<NotIfc.IfcId> ReferencedIfcIds()
		{
			 foreach (var r in base.ReferencedIfcIds()) yield return r;
			 if (RelatingElement.Data == DataEntry.Value && !RelatingElement.Value.IsNull) yield return (RelatingElement.Value);
			 if (RelatedElement.Data == DataEntry.Value && !RelatedElement.Value.IsNull) yield return (RelatedElement.Value);
			 if (InterferenceGeometry.Data == DataEntry.Value && !InterferenceGeometry.Value.IsNull) yield return (InterferenceGeometry.Value);
			 if (InterferenceType.Data == DataEntry.Value && !InterferenceType.Value.IsNull) yield return (InterferenceType.Value);
		}

		/// <summary>
		/// Each id, including this object's own, is translated through map; GlobalId and
		/// ImpliedOrder are kept as they are, and the public constructor registers the copy in
		/// other.
		/// </summary>
		public override void AddCopyTo(Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, IfcDatabase other)
		{
			var c_localId = IfcId.IfcIdCopy(map);
			var c_ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var c_name_3 = Name.IfcIdCopy(map);
			var c_description_4 = Description.IfcIdCopy(map);
			var c_relatingElement_5 = RelatingElement.IfcIdCopy(map);
			var c_relatedElement_6 = RelatedElement.IfcIdCopy(map);
			var c_interferenceGeometry_7 = InterferenceGeometry.IfcIdCopy(map);
			var c_interferenceType_8 = InterferenceType.IfcIdCopy(map);
			new IfcRelInterferesElements(other, c_localId, GlobalId, c_ownerHistory_2, c_name_3, c_description_4, c_relatingElement_5, c_relatedElement_6, c_interferenceGeometry_7, c_interferenceType_8, ImpliedOrder);
		}

		public override void SpawnDeepCopyTo(Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> thisAddOns, IfcDatabase target, Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> targetAddOns)
		{
			// An object already in map has been copied, so a second call adds nothing.
			if (map.ContainsKey(this.IfcId)) return;
			// Referenced objects are spawned into the target first so their target ids are known
			// before this object is built or compared.
			var c_ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var c_name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var c_description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var c_relatingElement_5 = RelatingElement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var c_relatedElement_6 = RelatedElement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var c_interferenceGeometry_7 = InterferenceGeometry.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var c_interferenceType_8 = InterferenceType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// Keeps the guid unless the target already holds it, in which case the target supplies
			// a fresh one.
			var c_globalId = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId: target.SpawnGuid();
			var c_hash = ComputeContentHash(c_name_3, c_description_4, c_relatingElement_5, c_relatedElement_6, c_interferenceGeometry_7, c_interferenceType_8, ImpliedOrder);
			// The probe is made with the private constructor, a null database and a Null id, so it
			// is never registered and only carries the translated attributes and hash for the
			// lookup.
			var existing = target.ExistingIfcId(new IfcRelInterferesElements(null, NotIfc.IfcId.Null, c_globalId, c_ownerHistory_2, c_name_3, c_description_4, c_relatingElement_5, c_relatedElement_6, c_interferenceGeometry_7, c_interferenceType_8, ImpliedOrder, c_hash));
			if (existing != null) { 
			 	// Candidates are tried in ascending id order, so when several match, the lowest id
			 	// is mapped.
			 	foreach (var id in existing.OrderBy(x => x.Id)) {
					 var other = (IfcRelInterferesElements)target.GetObject(id);
					 // The shallow match is confirmed with a full comparison that follows
					 // references and add-ons in both databases.
					 if (DeepEquals(thisAddOns, other, targetAddOns, false))
					 {
						  map.Add(this.IfcId, id);
						  return;
					 }
				}
			}
			// No match was found, so a new object takes the id one above the target maximum and
			// reuses the hash already computed.
			var val = new IfcRelInterferesElements(target, new NotIfc.IfcId(target.MaxIfcId() + 1), c_globalId, c_ownerHistory_2, c_name_3, c_description_4, c_relatingElement_5, c_relatedElement_6, c_interferenceGeometry_7, c_interferenceType_8, ImpliedOrder, c_hash);
			val.AddToDatabase();
			map.Add(this.IfcId, val.IfcId);
			// Add-ons recorded for this object in the source are spawned onto the new copy; ids
			// that the source database cannot resolve are skipped.
			if (thisAddOns.TryGetValue(this.IfcId, out var addOns2) && addOns2 != null) foreach (var a in addOns2.Select(id => Database.GetObject(id)).Where(x => x != null)) a.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, val.IfcId);
		}

		/// <summary>
		/// Intentionally empty, so this type contributes nothing when spawned as an add-on; AddOnTo
		/// likewise returns no hooks.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> thisAddOns, IfcDatabase target, Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> targetAddOns, NotIfc.IfcId hookId)
		{
		}

		/// <summary>
		/// Returns Null after removing itself when either end is missing or deprecated, returns
		/// null when nothing changed, and otherwise returns the id of a rebuilt copy. For example,
		/// a deprecated InterferenceGeometry with valid ends gives a new object whose geometry
		/// entry is in Value state holding a Null id.
		/// </summary>
		public override NotIfc.IfcId? RespawnRelationship(HashSet<NotIfc.IfcId> deprecations)
		{
			bool dep = false;
			if (RelatingElement.Data != DataEntry.Value || RelatingElement.Value.IsNull || deprecations.Contains(RelatingElement.Value)) { Database.RemoveObject(this.IfcId); return NotIfc.IfcId.Null; }
			if (RelatedElement.Data != DataEntry.Value || RelatedElement.Value.IsNull || deprecations.Contains(RelatedElement.Value)) { Database.RemoveObject(this.IfcId); return NotIfc.IfcId.Null; }
			var nInterferenceGeometry = InterferenceGeometry;
			// The replacement keeps state Value but holds a Null id rather than switching to
			// DataEntry.Null.
			if (InterferenceGeometry.Data == DataEntry.Value && deprecations.Contains(InterferenceGeometry.Value)) { dep = true; nInterferenceGeometry = new Entry<NotIfc.IfcId>(DataEntry.Value, NotIfc.IfcId.Null); }
			var nInterferenceType = InterferenceType;
			if (InterferenceType.Data == DataEntry.Value && deprecations.Contains(InterferenceType.Value)) { dep = true; nInterferenceType = new Entry<NotIfc.IfcId>(DataEntry.Value, NotIfc.IfcId.Null); }
			// With no deprecated optional reference, the existing object stays untouched.
			if (!dep) return null;
			// The old object is removed before the replacement is made; the replacement keeps
			// GlobalId, OwnerHistory, Name, Description, both ends and ImpliedOrder.
			Database.RemoveObject(this.IfcId); return new IfcRelInterferesElements(Database, new NotIfc.IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingElement, RelatedElement, nInterferenceGeometry, nInterferenceType, ImpliedOrder).IfcId;
		}

		/// <summary>
		/// Identity comparison: same guid and owner history plus equal content.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			var d0 = item as IfcRelInterferesElements;
			if (d0 == null) return false;
			return GlobalId == d0.GlobalId && OwnerHistory == d0.OwnerHistory && SameContent(d0); 
		}

		/// <summary>
		/// Compares entries with ==, so referenced objects are compared by id only, not by their
		/// contents.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			var d0 = item as IfcRelInterferesElements;
			if (d0 == null) return false;
			return Name == d0.Name && Description == d0.Description && RelatingElement == d0.RelatingElement && RelatedElement == d0.RelatedElement && InterferenceGeometry == d0.InterferenceGeometry && InterferenceType == d0.InterferenceType && ImpliedOrder == d0.ImpliedOrder; 
		}

		public override IEnumerable<NotIfc.IfcId> AddOnTo()
		{
			return Enumerable.Empty<NotIfc.IfcId>();
		}

		/// <summary>
		/// Follows referenced objects through AddDeepHash so the hash reflects their contents, then
		/// folds in the add-on set; GlobalId and OwnerHistory are left out, matching DeepEquals.
		/// </summary>
		public override uint DeepHash(Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 r = new Crc32();
			r.AddDeepHash(Database, Name, addOns);
			r.AddDeepHash(Database, Description, addOns);
			r.AddDeepHash(Database, RelatingElement, addOns);
			r.AddDeepHash(Database, RelatedElement, addOns);
			r.AddDeepHash(Database, InterferenceGeometry, addOns);
			r.AddDeepHash(Database, InterferenceType, addOns);
			r.Add(ImpliedOrder);
			// Objects without add-ons hash a null list, so a missing or null dictionary gives the
			// same result as an empty registration.
			var list = (addOns != null && addOns.TryGetValue(this.IfcId, out var addOns_val)) ? addOns_val : null;
			r.Add(Database.DeepHashExpressSet(list, addOns, true));
			return r.Inverse;
		}

		/// <summary>
		/// Compares the same fields as DeepHash across two possibly different databases, stopping
		/// at the first mismatch, then compares the add-on sets of both sides.
		/// </summary>
		public override bool DeepEquals(Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> thisAddOns, IIfcBase item, Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			var d0 = item as IfcRelInterferesElements;
			if (d0 == null) return false;
			if (!Database.DeepEquals(Name, thisAddOns, d0.Database, d0.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, d0.Database, d0.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(RelatingElement, thisAddOns, d0.Database, d0.RelatingElement, itemAddOns)) return false;
			if (!Database.DeepEquals(RelatedElement, thisAddOns, d0.Database, d0.RelatedElement, itemAddOns)) return false;
			if (!Database.DeepEquals(InterferenceGeometry, thisAddOns, d0.Database, d0.InterferenceGeometry, itemAddOns)) return false;
			if (!Database.DeepEquals(InterferenceType, thisAddOns, d0.Database, d0.InterferenceType, itemAddOns)) return false;
			if (ImpliedOrder != d0.ImpliedOrder) return false;
			var list = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var addOns)) ? addOns : null;
			var otherlist = (itemAddOns != null && itemAddOns.TryGetValue(d0.IfcId, out var otherAddOns)) ? otherAddOns : null;
			if (!Database.DeepEqualsExpressSet(list, thisAddOns, d0.Database, otherlist, itemAddOns, true)) return false;
			return true;
		}

		/// <summary>
		/// Shallow hash over the raw entries passed in, excluding GlobalId and OwnerHistory, so two
		/// records differing only in those share a hash; SpawnDeepCopyTo feeds it already
		/// translated ids.
		/// </summary>
		private static uint ComputeContentHash(Entry<NotIfc.IfcId> name_3, Entry<NotIfc.IfcId> description_4, Entry<NotIfc.IfcId> relatingElement_5, Entry<NotIfc.IfcId> relatedElement_6, Entry<NotIfc.IfcId> interferenceGeometry_7, Entry<NotIfc.IfcId> interferenceType_8, Entry<LOGICAL> impliedOrder_9)
		{
			Crc32 r = new Crc32();
			r.Add(name_3);
			r.Add(description_4);
			r.Add(relatingElement_5);
			r.Add(relatedElement_6);
			r.Add(interferenceGeometry_7);
			r.Add(interferenceType_8);
			r.Add(impliedOrder_9);
			return r.Inverse;
		}
	}
}
