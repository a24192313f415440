/*
 * Models a simple property holding one value: a name, a description, a nominal value and a unit,
 * each an id entry into an IfcDatabase. GetData and UnitIfcId turn the entries into the value
 * object and the unit id for callers that use the IPropertySingleValue view. Spawn reuses a stored
 * entity with equal content, found through a CRC32 content hash; the parser and AddCopyTo go
 * through the public constructor, which registers the entity. The other overrides write the entity
 * line, list referenced ids, and compare or deep-hash the four attributes plus add-on lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcPropertySingleValue : IfcSimpleProperty, IPropertySingleValue
	{
		public override IfcClassId ClassId() { return IfcClassId.IfcPropertySingleValue; }

		#region IPropertySingleValue
		/// <summary>
		/// the value object referenced by NominalValue, or null if there is none
		/// </summary>
		public IValue GetData
		{
			get
			{
				// Returns null when NominalValue is unset, holds a null id, or resolves to an
				// object that is not an IValue.
				if (NominalValue.Data == DataEntry.Value)
				{
					IfcId ifcId = NominalValue.Value;
					if (!ifcId.IsNull) return Database.GetObject(NominalValue.Value) as IValue;
				}
				return null;
			}
		}
		#endregion

		#region other properties
		public IfcId UnitIfcId
		{ 
			// An unset unit comes back as IfcId.Null, so callers test IsNull instead of the entry
			// state.
			get { if (Unit.Data == DataEntry.Value) { return Unit.Value; } return IfcId.Null; }
		}
		#endregion

		/// <summary>
		/// Like Unit, this entry is parsed as a select with the database, whereas name and
		/// description are plain id entries.
		/// </summary>
		public readonly Entry<IfcId> NominalValue;
		public readonly Entry<IfcId> Unit;

		/// <summary>
		/// constructor - for internal use only - use Spawn instead
		/// </summary>
		public IfcPropertySingleValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1,
			Entry<IfcId> description_2, Entry<IfcId> nominalValue_3, Entry<IfcId> unit_4) :
			this(database, id, name_1, description_2, nominalValue_3, unit_4,
			ComputeContentHash(name_1, description_2, nominalValue_3, unit_4))
		{
			// Adds the finished entity to database. The private constructor leaves this out so
			// that Spawn's probe stays out of the database.
			AddToDatabase();
		}

		private IfcPropertySingleValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1,
			Entry<IfcId> description_2, Entry<IfcId> nominalValue_3, Entry<IfcId> unit_4, uint contentHash) :
			base(database, id, name_1, description_2, contentHash)
		{
			NominalValue = nominalValue_3;
			Unit = unit_4;
		}

		/// <summary>
		/// returns an existing entity with the same content if there is one, else creates a new one
		/// </summary>
		public static IfcPropertySingleValue Spawn(IfcDatabase db, Entry<IfcId> name_1,
			Entry<IfcId> description_2, Entry<IfcId> nominalValue_3, Entry<IfcId> unit_4)
		{
			// The same hash goes to the probe and to any entity created below, so it is computed
			// once.
			uint contentHash = ComputeContentHash(name_1, description_2, nominalValue_3, unit_4);
			// This probe, which has no database and no id, serves only to ask ExistingIfcId for
			// entities with the same content.
			var existing = db.ExistingIfcId(new IfcPropertySingleValue(null, IfcId.Null, name_1, description_2,
				nominalValue_3, unit_4, contentHash));
			// When several entities match, the smallest id is returned; for example, 9 from 17 and
			// 9.
			if (existing != null)
				return (IfcPropertySingleValue)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			// The new id is one past the maximum. AddToDatabase must follow because this private
			// constructor does not register.
			var result = new IfcPropertySingleValue(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, nominalValue_3, unit_4, contentHash);
			result.AddToDatabase();
			return result;
		}
		/// <summary>
		/// returns whether all data could be parsed, and the entity built from it
		/// </summary>
		public static (bool, IfcBase) TryPropertySingleValueFromIfcString(IfcDatabase database, IfcId id,
			QGuid g, List<string> data)
		{
			// Each of the four positions is parsed on its own. A failure logs an error naming the
			// entity id, stores a Null entry and clears success, and parsing goes on.
			bool success = true;
			string str;
			// Missing positions read as "$"; for example, a three-string list leaves Unit to be
			// parsed from "$".
			str = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_1)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertySingleValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_2)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertySingleValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<IfcId> nominalValue_3)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertySingleValue " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
				nominalValue_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<IfcId> unit_4)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertySingleValue " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
				unit_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// The entity is registered under the given id whatever the success flag says.
			return (success, new IfcPropertySingleValue(database, id, name_1, description_2, nominalValue_3, unit_4));
		}

		public override string ToString()
		{
			// The attributes are written in the order of parse positions 0 to 3, each through
			// SelectToIfcString against Database.
			return IfcId.ToIfcString() + "= IFCPROPERTYSINGLEVALUE(" +
				ImportIO.SelectToIfcString(Name, Database) + ',' +
				ImportIO.SelectToIfcString(Description, Database) + ',' +
				ImportIO.SelectToIfcString(NominalValue, Database) + ',' +
				ImportIO.SelectToIfcString(Unit, Database) + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Yields the base class ids first, then nominal value and unit, each only when it is
			// set and not null.
			foreach (var x in base.ReferencedIfcIds()) yield return x;
			if (NominalValue.Data == DataEntry.Value)
			{
				IfcId tmp = NominalValue.Value;
				if (!tmp.IsNull) yield return NominalValue.Value;
			}
			if (Unit.Data == DataEntry.Value)
			{
				IfcId tmp = Unit.Value;
				if (!tmp.IsNull) yield return Unit.Value;
			}
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// All ids go through map, and the public constructor creates and registers the copy in
			// other.
			IfcId id = IfcId.IfcIdCopy(map);
			Entry<IfcId> name_1 = Name.IfcIdCopy(map);
			Entry<IfcId> description_2 = Description.IfcIdCopy(map);
			Entry<IfcId> nominalValue_3 = NominalValue.IfcIdCopy(map);
			Entry<IfcId> unit_4 = Unit.IfcIdCopy(map);
			new IfcPropertySingleValue(other, id, name_1, description_2, nominalValue_3, unit_4);
		}

		public override bool SameData(IIfcBase item)
		{
			// For this type, SameData checks nothing beyond the four content entries.
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			// Compares, one by one with !=, the same four entries that ComputeContentHash hashes.
			if (!(item is IfcPropertySingleValue that)) return false;
			if (Name != that.Name) return false;
			if (Description != that.Description) return false;
			if (NominalValue != that.NominalValue) return false;
			if (Unit != that.Unit) return false;
			return true;
		}

		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2,
			Entry<IfcId> nominalValue_3, Entry<IfcId> unit_4)
		{
			// The CRC32 covers name, description, nominal value and unit in that order.
			var hash = new Crc32();
			hash.Add(name_1);
			hash.Add(description_2);
			hash.Add(nominalValue_3);
			hash.Add(unit_4);
			return hash.Inverse;
		}

		/// <summary>
		/// <para>returns IfcIds of object this object is added to as an attribute or null</para>
		/// <para>no deep compare logic: when one addon changed, all AddOns will be different</para>
		/// <para>this method finds which other objects identify this object as "AddOn"</para>
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			// Returns an empty sequence: this property names no object that it is an add-on to.
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			// Each attribute adds the deep hash of what it refers to in Database. The last step
			// adds this id's add-on list, which is null when addOns is null or lacks IfcId.
			var hash = new Crc32();
			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, Description, addOns);
			hash.AddDeepHash(Database, NominalValue, addOns);
			hash.AddDeepHash(Database, Unit, addOns);
			hash.Add(Database.DeepHashExpressSet(addOns != null && addOns.TryGetValue(IfcId, out var addOn) ? addOn : null, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// <para>returns true if this object's attributes (but not its addons) deep equal other object's attributes</para>
		/// <para>caller must guarantee that their addons follow the same order</para>
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// A null item or one of another type is unequal. Otherwise the attributes are compared
			// in order across both databases, and last the two add-on lists, each looked up by its
			// own id.
			if (item == null) return false;
			if (!(item is IfcPropertySingleValue that)) return false;
			if (!Database.DeepEquals(Name, thisAddOns, that.Database, that.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, that.Database, that.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(NominalValue, thisAddOns, that.Database, that.NominalValue, itemAddOns)) return false;
			if (!Database.DeepEquals(Unit, thisAddOns, that.Database, that.Unit, itemAddOns)) return false;
			return Database.DeepEqualsExpressSet(thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var addOn) ? addOn : null, thisAddOns,
				that.Database, itemAddOns != null && itemAddOns.TryGetValue(that.IfcId, out var thatAddOn) ? thatAddOn : null, itemAddOns, true);
		}
	} // class
} // namespace
