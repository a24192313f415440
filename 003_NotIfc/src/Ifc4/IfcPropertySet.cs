/*
 * Models a named property set: a GlobalId and OwnerHistory from the base, a Name and Description,
 * and a HasProperties list of property ids. Sets are created by parsing, by Spawn, or by copying
 * between databases. The content hash and the deep comparison cover only Name, Description and
 * HasProperties. As a result, two sets with different GlobalId or OwnerHistory can still be
 * treated as equal when deep-copying, while SameData also demands equal GlobalId and OwnerHistory.
 * HasProperties is hashed and compared with the EXPRESS SET helpers rather than as a plain list.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
	public sealed class IfcPropertySet : IfcPropertySetDefinition
	{
		public readonly Entry<ReadOnlyCollection<IfcId>> HasProperties;
		public override IfcClassId ClassId() { return IfcClassId.IfcPropertySet;  }
		/// <summary>
		/// Name holds an id, not text, so the text is fetched from the database. The result is null
		/// whenever Name has no value.
		/// </summary>
		public string PsetName
		{
			get
			{
				if(Name.Data != DataEntry.Value)
				{
					return null;
				}
				return Database.GetString(Name.Value);
			}
		}
		/// <summary>
		/// Yields nothing when HasProperties is unset or holds a null list. Listed ids that do not
		/// resolve to an IfcProperty are skipped silently.
		/// </summary>
		public IEnumerable<IProperty> PsetProperties()
		{
			if (HasProperties.Data == DataEntry.Value)
			{
				if (HasProperties.Value == null)
				{
					yield break;
				}
				foreach (var x in HasProperties.Value)
				{
					if(this.Database.GetObject(x) is IfcProperty prop)
					{
						yield return prop;
					}
				}
			}
		}
		/// <summary>
		/// Hash inputs exclude GlobalId and OwnerHistory; see ComputeContentHash.
		/// </summary>
		public IfcPropertySet(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> hasProperties_5) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, hasProperties_5, ComputeContentHash(name_3, description_4, hasProperties_5)) { AddToDatabase(); }
		IfcPropertySet(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> hasProperties_5, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			HasProperties = hasProperties_5;
		}
		/// <summary>
		/// Guards on GlobalId instead of content. It throws if the guid is already taken; otherwise
		/// it always creates and stores a new set with id MaxIfcId()+1.
		/// </summary>
		public static IfcPropertySet Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> hasProperties_5)
		{
			if (db.GetIfcIdForGuid(globalId_1) != null)
			{
				throw new Exception("IfcPropertySet.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcPropertySet(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, hasProperties_5);
		}
		/// <summary>
		/// Position 0 is the GlobalId, which the caller has already parsed and passes in, so
		/// parsing starts at data[1]. The failure handling matches the other parsers: log the
		/// error, count it, substitute Null, and still store the object.
		/// </summary>
		public static (bool, IfcBase) TryPropertySetFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var numErrors = 0;

			var strOwnerHistory_2 = 1 < data.Count ? data[1] : "$";
			if (! ImportIO.TryFromIfcString(strOwnerHistory_2, out Entry<IfcId> parseOwnerHistory_2))
			{
				numErrors++;
				Messages.Handle(Messages.Type.Error, "IfcPropertySet " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + strOwnerHistory_2);
				parseOwnerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			var strName_3 = 2 < data.Count ? data[2] : "$";
			if (! ImportIO.TryFromIfcString(strName_3, out Entry<IfcId> parseName_3))
			{
				numErrors++;
				Messages.Handle(Messages.Type.Error, "IfcPropertySet " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + strName_3);
				parseName_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			var strDescription_4 = 3 < data.Count ? data[3] : "$";
			if (! ImportIO.TryFromIfcString(strDescription_4, out Entry<IfcId> parseDescription_4))
			{
				numErrors++;
				Messages.Handle(Messages.Type.Error, "IfcPropertySet " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + strDescription_4);
				parseDescription_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			var strHasProperties_5 = 4 < data.Count ? data[4] : "$";
			if (! ImportIO.TryFromIfcString(strHasProperties_5, out Entry<ReadOnlyCollection<IfcId>> parseHasProperties_5))
			{
				numErrors++;
				Messages.Handle(Messages.Type.Error, "IfcPropertySet " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + strHasProperties_5);
				// On failure the Null entry carries an empty collection rather than null.
				parseHasProperties_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			return (0 == numErrors, new IfcPropertySet(database,id,globalId_1, parseOwnerHistory_2, parseName_3, parseDescription_4, parseHasProperties_5));
		}
		public override string ToString()
		{
			return this.IfcId.ToIfcString() + "= IFCPROPERTYSET(" + 
			global::ImportIO.ToIfcString(GlobalId) + "," + 
			OwnerHistory.ToIfcString() + "," + 
			ImportIO.SelectToIfcString(Name, Database) + "," + 
			ImportIO.SelectToIfcString(Description, Database) + "," + 
			HasProperties.ToIfcString() + ");";
		}
		/// <summary>
		/// List members with null ids are not reported as references.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var i in base.ReferencedIfcIds())
			{
				yield return i;
			}
			if (HasProperties.Data == DataEntry.Value)
			{
				if (HasProperties.Value != null)
				{
					var _ = HasProperties.Value.Where(id => !id.IsNull);
					foreach (var i in _)
					{
						yield return i;
					}
				}
			}
		}
		/// <summary>
		/// Keeps the source GlobalId unchanged while remapping every id attribute through map.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var newIfcId = this.IfcId.IfcIdCopy(map);
			var newOwnerHistory_9 = OwnerHistory.IfcIdCopy(map);
			var newName_10 = Name.IfcIdCopy(map);
			var newDescription_11 = Description.IfcIdCopy(map);
			var newHasProperties_12 = HasProperties.IfcIdCopy(map);
			new IfcPropertySet(other, newIfcId, GlobalId, newOwnerHistory_9, newName_10, newDescription_11, newHasProperties_12);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(this.IfcId))
			{
				var newOwnerHistory_9 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var newName_10 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var newDescription_11 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var newHasProperties_12 = HasProperties.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// Keeps the guid unless target already uses it, in which case target issues a
				// fresh one. This way the copy cannot collide with the guid check that Spawn
				// performs.
				var newGlobalId = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
				var contentHash = ComputeContentHash(newName_10, newDescription_11, newHasProperties_12);
				// The probe's guid does not affect the hash, so a content-equal set with another
				// guid can still be found and reused.
				var eq = target.ExistingIfcId(new IfcPropertySet(null, IfcId.Null, newGlobalId, newOwnerHistory_9, newName_10, newDescription_11, newHasProperties_12, contentHash));
				if (eq != null)
				{
					foreach (var id in eq.OrderBy(x => x.Id))
					{
						var existingElement = (IfcPropertySet) target.GetObject(id);
						if (this.DeepEquals(thisAddOns, existingElement, targetAddOns, false))
						{
							map.Add(this.IfcId, id);
							return;
						}
					}
				}
				var copy = new IfcPropertySet(target, new IfcId(target.MaxIfcId() + 1), newGlobalId, newOwnerHistory_9, newName_10, newDescription_11, newHasProperties_12, contentHash);
				copy.AddToDatabase();
				map.Add(this.IfcId, copy.IfcId);
				if(thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisRelatedAddOnIds) && thisRelatedAddOnIds != null)
				{
					foreach (var item in thisRelatedAddOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
					{
						item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
					}
				}
			}
		}
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		/// <summary>
		/// Stricter than SameContent: GlobalId and OwnerHistory must also match.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if(item is IfcPropertySet other && this.GlobalId == other.GlobalId && this.OwnerHistory == other.OwnerHistory)
			{
				return this.SameContent(other);
			}
			return false;
		}
		public override bool SameContent(IIfcBase item)
		{
			return (
			item is IfcPropertySet other &&
			Name == other.Name &&
			Description == other.Description &&
			HasProperties.ContentEqualsExpressSet(other.HasProperties));
		}
		/// <summary>
		/// Leaves out GlobalId and OwnerHistory, so sets that differ only in those fields share a
		/// hash.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> hasProperties_5)
		{
			var contentHash = new Crc32();
			contentHash.Add(name_3);
			contentHash.Add(description_4);
			contentHash.AddExpressSet(hasProperties_5);
			return contentHash.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Hashes through the referenced name, description and property objects, then the add-on
		/// set. It matches the attributes DeepEquals compares.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var contentHash = new Crc32();
			contentHash.AddDeepHash(Database, Name, addOns);
			contentHash.AddDeepHash(Database, Description, addOns);
			contentHash.AddDeepHashExpressSet(Database, HasProperties, addOns);
			var addOnTo = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> att) ? att : null;
			contentHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnTo, addOns, true));
			return contentHash.Inverse;
		}
		/// <summary>
		/// GlobalId and OwnerHistory are not compared here, so SpawnDeepCopyTo can reuse a set that
		/// has a different guid.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if(!(item is IfcPropertySet other))
			{
				return false;
			}
			if (ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns) == false)
			{
				return false;
			}
			if (ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns) == false)
			{
				return false;
			}
			if (ImportDeepComparison.DeepEqualsExpressSet(Database, HasProperties, thisAddOns, other.Database, other.HasProperties, itemAddOns) == false)
			{
				return false;
			}
			var addOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisAddOnList) ? thisAddOnList : null;
			var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemAddOnList) ? itemAddOnList : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, other.Database, itemAddOn, itemAddOns, true);
		}
	}
}
