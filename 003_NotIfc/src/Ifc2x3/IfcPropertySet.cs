/*
 * Models a named property set whose HasProperties entry lists the ids of its properties in an
 * IfcDatabase, alongside a global id, an owner history, a name and a description. Spawn refuses a
 * global id the database already holds, the parser builds an entity from attribute strings, and
 * AddCopyTo rebuilds it in another database with the same global id. Each of these paths ends in
 * the public constructor, which registers the entity. The content hash and SameContent cover only
 * name, description and the property list, while SameData also requires equal global id and owner
 * history.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Obtevia;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcPropertySet : IfcPropertySetDefinition
	{
		public override IfcClassId ClassId() { return IfcClassId.IfcPropertySet; }

		/// <summary>most likely enough in everyday uses</summary>
		public string PsetName {
			// Returns null when Name holds no value; otherwise the id is resolved through
			// Database.GetString.
			get { return Name.Data != DataEntry.Value ? null : Database.GetString(Name.Value); }
		}
		/// <summary>property sets are used mainly accessing contained properties</summary>
		public IEnumerable<IProperty> PsetProperties()
		{
			// Evaluated lazily, this yields nothing when the entry is unset or its list is null.
			// It skips ids that do not resolve to an IfcProperty, so it can yield fewer items than
			// there are ids.
			if (HasProperties.Data != DataEntry.Value) yield break;
			if (HasProperties.Value == null) yield break;
			foreach (var itemId in HasProperties.Value) {
				var property = Database.GetObject(itemId) as IfcProperty;
				if (property != null) yield return property;
			}
		}


		/// <summary>
		/// Property ids, hashed, compared and deep-compared through the ExpressSet helpers rather
		/// than the single-entry ones.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> HasProperties;

		/// <summary>
		/// constructor - for internal use only - use Spawn instead
		/// </summary>
		public IfcPropertySet(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> hasProperties_5) : 
			this(database, id, globalId_1, ownerHistory_2, name_3, description_4, hasProperties_5,
			ComputeContentHash(name_3, description_4, hasProperties_5))
		{
			// Registration happens only once the private constructor has stored every field and
			// the hash.
			AddToDatabase();
		}

		private IfcPropertySet(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> hasProperties_5, uint contentHash) : 
			base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			HasProperties = hasProperties_5;
		}

		/// <summary>
		/// creates a new IfcBase; throws if the database already contains the guid
		/// </summary>
		public static IfcPropertySet Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> hasProperties_5)
		{
			// There is no lookup by content here. A guid already known to the database makes Spawn
			// throw; otherwise the set gets MaxIfcId() + 1, so 42 after 41.
			var oldId = db.GetIfcIdForGuid(globalId_1);
			if (oldId != null) throw new Exception("IfcPropertySet.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcPropertySet(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, 
				name_3, description_4, hasProperties_5);
		}
		/// <summary>
		/// returns whether all data could be parsed, and the entity built from it
		/// </summary>
		public static (bool, IfcBase) TryPropertySetFromIfcString(IfcDatabase database, IfcId id,
			QGuid globalId_1, List<string> data)
		{
			// Position 0 of data is not read, because the global id arrives already parsed as
			// globalId_1. Positions 1 to 4 hold the other attributes.
			bool success = true;
			string str;
			// A missing position reads as "$"; for example, with four strings the property list is
			// parsed from "$".
			str = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2)) { 
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertySet " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3)) { 
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertySet " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4)) { 
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertySet " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> hasProperties_5)) { 
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertySet " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
				// A failed list becomes a Null entry holding ImportIO.EmptyIfcIdCollection rather
				// than a null list.
				hasProperties_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			// The entity is built and registered even when an attribute failed to parse; the flag
			// only reports the failure.
			return (success, new IfcPropertySet(database, id, globalId_1, ownerHistory_2, name_3, description_4, hasProperties_5));
		}

		public override string ToString()
		{
			// Global id, owner history and the list are written through their own ToIfcString,
			// while name and description go through SelectToIfcString against Database.
			return IfcId.ToIfcString() + "= IFCPROPERTYSET(" +
				GlobalId.ToIfcString() + ',' +
				OwnerHistory.ToIfcString() + ',' +
				ImportIO.SelectToIfcString(Name, Database) + ',' +
				ImportIO.SelectToIfcString(Description, Database) + ',' +
				HasProperties.ToIfcString() + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var x in base.ReferencedIfcIds()) yield return x;
			if (HasProperties.Data == DataEntry.Value)
			{
				if (HasProperties.Value != null)
				{
					// Null ids inside the list are skipped, so only non-null ids are yielded.
					foreach (var o in HasProperties.Value.Where(id => !id.IsNull)) yield return o;
				}
			}
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var hasProperties_5 = HasProperties.IfcIdCopy(map);
			// GlobalId is not mapped, so the copy in other keeps this set's guid.
			new IfcPropertySet(other, id, GlobalId, ownerHistory_2, name_3, description_4, hasProperties_5);
		}

		public override bool SameData(IIfcBase item)
		{
			if (!(item is IfcPropertySet that)) return false;
			// The identity fields are checked first; the attribute checks are left to SameContent.
			if (GlobalId != that.GlobalId) return false;
			if (OwnerHistory != that.OwnerHistory) return false;
			return SameContent(that);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (!(item is IfcPropertySet that)) return false;
			if (Name != that.Name) return false;
			if (Description != that.Description) return false;
			return HasProperties.ContentEqualsExpressSet(that.HasProperties);
		}

		/// <summary>
		/// GlobalId and OwnerHistory stay out of the hash, matching SameContent, so two sets with
		/// different guids but equal attributes get the same hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> hasProperties_5)
		{
			var hash = new Crc32();
			hash.Add(name_3);
			hash.Add(description_4);
			hash.AddExpressSet(hasProperties_5);
			return hash.Inverse;
		}

		/// <summary>
		/// <para>returns IfcIds of object this object is added to as an attribute or null</para>
		/// <para>no deep compare logic: when one addon changed, all AddOns will be different</para>
		/// <para>this method finds which other objects identify this object as "AddOn"</para>
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			// Returns an empty sequence: a property set names no object that it is an add-on to.
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			// Hashes the targets of name, description and each listed property, then the add-on
			// list for this IfcId. That list is null when addOns is null or lacks the id.
			var hash = new Crc32();
			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, Description, addOns);
			hash.AddDeepHashExpressSet(Database, HasProperties, addOns);
			hash.Add(Database.DeepHashExpressSet(addOns != null && addOns.TryGetValue(IfcId, out var addOn) ? addOn : null, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// <para>returns true if this object's attributes (but not its addons) deep equal other object's attributes</para>
		/// <para>NOTE: callers must guarantee that their addons follow the same order!</para>
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// Global id and owner history are not compared here. Equality rests on name,
			// description, the property list and the two add-on lists.
			if (item == null) return false;
			if (!(item is IfcPropertySet that)) return false;
			if (!Database.DeepEquals(Name, thisAddOns, that.Database, that.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, that.Database, that.Description, itemAddOns)) return false;
			if (!Database.DeepEqualsExpressSet(HasProperties, thisAddOns, that.Database, that.HasProperties, itemAddOns)) return false;
			return Database.DeepEqualsExpressSet(thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var addOn) ? addOn : null, thisAddOns,
				that.Database, itemAddOns != null && itemAddOns.TryGetValue(that.IfcId, out var thatAddOn) ? thatAddOn : null, itemAddOns, true);
		}
	} // class
} // namespace
