/*
 * Models a simple property whose four attributes are id entries into an IfcDatabase: a name, a
 * description, a usage name and a reference. Entities come from three places: Spawn, which reuses
 * a stored entity with equal content; the parser of attribute strings; and AddCopyTo. Both
 * constructors carry a CRC32 content hash of the four entries, but only the public one registers
 * the entity in its database. The other overrides write the entity line, list referenced ids, and
 * compare or deep-hash the attributes together with add-on lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcPropertyReferenceValue : IfcSimpleProperty
	{
		public override IfcClassId ClassId() { return IfcClassId.IfcPropertyReferenceValue; }

		public readonly Entry<IfcId> UsageName;
		/// <summary>
		/// Unlike UsageName, this entry is parsed as a select through TrySelectFromIfcString with
		/// the database.
		/// </summary>
		public readonly Entry<IfcId> PropertyReference;

		/// <summary>
		/// constructor - for internal use only - use Spawn instead
		/// </summary>
		public IfcPropertyReferenceValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1,
			Entry<IfcId> description_2, Entry<IfcId> usageName_3, Entry<IfcId> propertyReference_4) :
			this(database, id, name_1, description_2, usageName_3, propertyReference_4,
			ComputeContentHash(name_1, description_2, usageName_3, propertyReference_4))
		{
			// Registration runs only after the private constructor has stored every field and the
			// hash. The private constructor leaves it out so that Spawn can build a probe that is
			// never registered.
			AddToDatabase();
		}

		private IfcPropertyReferenceValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1,
			Entry<IfcId> description_2, Entry<IfcId> usageName_3, Entry<IfcId> propertyReference_4, uint contentHash) :
			base(database, id, name_1, description_2, contentHash)
		{
			UsageName = usageName_3;
			PropertyReference = propertyReference_4;
		}

		/// <summary>
		/// returns an existing entity with the same content if there is one, else creates a new one
		/// </summary>
		public static IfcPropertyReferenceValue Spawn(IfcDatabase db, Entry<IfcId> name_1,
			Entry<IfcId> description_2, Entry<IfcId> usageName_3, Entry<IfcId> propertyReference_4)
		{
			// The probe and any entity created below share this hash, which lets the database look
			// for stored entities with the same four entries.
			uint contentHash = ComputeContentHash(name_1, description_2, usageName_3, propertyReference_4);
			// The probe has no database and a null id. It is built with the private constructor,
			// so it is never added to any database.
			var existing = db.ExistingIfcId(new IfcPropertyReferenceValue(null, IfcId.Null, name_1, description_2,
				usageName_3, propertyReference_4, contentHash));
			// When several entities match, the lowest id wins; for example, matches 17 and 9
			// return entity 9.
			if (existing != null)
				return (IfcPropertyReferenceValue)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			// With no match, the new id is one above the current maximum, so 42 when MaxIfcId
			// returns 41. AddToDatabase is called explicitly because the private constructor does
			// not register.
			var result = new IfcPropertyReferenceValue(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, usageName_3, propertyReference_4, contentHash);
			result.AddToDatabase();
			return result;
		}
		/// <summary>
		/// returns whether all data could be parsed, and the entity built from it
		/// </summary>
		public static (bool, IfcBase) TryPropertyReferenceValueFromIfcString(IfcDatabase database, IfcId id,
			QGuid g, List<string> data)
		{
			// Positions 0 to 3 are read independently. A failure logs an error naming the id,
			// stores a Null entry and clears success, and parsing then continues with the next
			// position.
			bool success = true;
			string str;
			// Positions past the end of data read as "$"; for example, with two strings the usage
			// name and the reference are both parsed from "$".
			str = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_1)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertyReferenceValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_2)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertyReferenceValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> usageName_3)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertyReferenceValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				usageName_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<IfcId> propertyReference_4)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertyReferenceValue " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
				propertyReference_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// This uses the public constructor, so the entity is registered under the given id
			// even when success is false.
			return (success, new IfcPropertyReferenceValue(database, id, name_1, description_2, usageName_3, propertyReference_4));
		}

		public override string ToString()
		{
			// Writes all four attributes through SelectToIfcString against Database, in the same
			// order as the parse positions.
			return IfcId.ToIfcString() + "= IFCPROPERTYREFERENCEVALUE(" +
				ImportIO.SelectToIfcString(Name, Database) + ',' +
				ImportIO.SelectToIfcString(Description, Database) + ',' +
				ImportIO.SelectToIfcString(UsageName, Database) + ',' +
				ImportIO.SelectToIfcString(PropertyReference, Database) + ");";
		}

		/// <summary>
		/// Yields the base class ids first, then UsageName and PropertyReference, each only when it
		/// holds a value whose id is not null.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var x in base.ReferencedIfcIds()) yield return x;
			if (UsageName.Data == DataEntry.Value)
			{
				IfcId tmp = UsageName.Value;
				if (!tmp.IsNull) yield return UsageName.Value;
			}
			if (PropertyReference.Data == DataEntry.Value)
			{
				IfcId tmp = PropertyReference.Value;
				if (!tmp.IsNull) yield return PropertyReference.Value;
			}
		}

		/// <summary>
		/// Every id, the entity's own included, is translated through map, and the public
		/// constructor registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id = IfcId.IfcIdCopy(map);
			Entry<IfcId> name_1 = Name.IfcIdCopy(map);
			Entry<IfcId> description_2 = Description.IfcIdCopy(map);
			Entry<IfcId> usageName_3 = UsageName.IfcIdCopy(map);
			Entry<IfcId> propertyReference_4 = PropertyReference.IfcIdCopy(map);
			new IfcPropertyReferenceValue(other, id, name_1, description_2, usageName_3, propertyReference_4);
		}

		/// <summary>
		/// For this type, SameData adds no check beyond SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			// Compares, one by one with !=, the same four entries that ComputeContentHash hashes.
			if (!(item is IfcPropertyReferenceValue that)) return false;
			if (Name != that.Name) return false;
			if (Description != that.Description) return false;
			if (UsageName != that.UsageName) return false;
			if (PropertyReference != that.PropertyReference) return false;
			return true;
		}

		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2,
			Entry<IfcId> usageName_3, Entry<IfcId> propertyReference_4)
		{
			// The CRC32 covers name, description, usage name and reference in that order.
			var hash = new Crc32();
			hash.Add(name_1);
			hash.Add(description_2);
			hash.Add(usageName_3);
			hash.Add(propertyReference_4);
			return hash.Inverse;
		}

		/// <summary>
		/// <para>returns IfcIds of object this object is added to as an attribute or null</para>
		/// <para>no deep compare logic: when one addon changed, all AddOns will be different</para>
		/// <para>this method finds which other objects identify this object as "AddOn"</para>
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			// Returns an empty sequence: this type names no object that it is an add-on to.
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			// Adds the deep hash of each attribute's target in Database, then the deep hash of the
			// add-on list for this IfcId. That list is null when addOns is null or has no entry
			// for the id.
			var hash = new Crc32();
			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, Description, addOns);
			hash.AddDeepHash(Database, UsageName, addOns);
			hash.AddDeepHash(Database, PropertyReference, addOns);
			hash.Add(Database.DeepHashExpressSet(addOns != null && addOns.TryGetValue(IfcId, out var addOn) ? addOn : null, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// <para>returns true if this object's attributes (but not its addons) deep equal other object's attributes</para>
		/// <para>caller must guarantee that their addons follow the same order</para>
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// A null item or one of another type is unequal. Otherwise the four attributes are
			// compared across both databases, stopping at the first difference, and last the two
			// add-on lists, each looked up by its own id.
			if (item == null) return false;
			if (!(item is IfcPropertyReferenceValue that)) return false;
			if (!Database.DeepEquals(Name, thisAddOns, that.Database, that.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, that.Database, that.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(UsageName, thisAddOns, that.Database, that.UsageName, itemAddOns)) return false;
			if (!Database.DeepEquals(PropertyReference, thisAddOns, that.Database, that.PropertyReference, itemAddOns)) return false;
			return Database.DeepEqualsExpressSet(thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var addOn) ? addOn : null, thisAddOns,
				that.Database, itemAddOns != null && itemAddOns.TryGetValue(that.IfcId, out var thatAddOn) ? thatAddOn : null, itemAddOns, true);
		}
	} // class
} // namespace
