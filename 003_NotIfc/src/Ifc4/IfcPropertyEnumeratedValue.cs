/*
 * Models a property whose value is a list of enumerated value ids plus a reference entry, stored
 * as an immutable record in an IfcDatabase. GetData resolves the stored ids into IValue objects.
 * Spawn and SpawnDeepCopyTo compute a content hash, look in the target database for objects with
 * equal content, and create one at the next free id only when none is reused. The type never
 * attaches to another object, so AddOnTo is empty and SpawnAddOnTo does nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4
{
	public sealed class IfcPropertyEnumeratedValue : IfcSimpleProperty, IPropertyEnumeratedValue, IProperty
	{
		/// <summary>
		/// Meaningful only when Data == Value; even then the collection may be null, which GetData
		/// and ReferencedIfcIds both check.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> EnumerationValues;

		public readonly Entry<IfcId> EnumerationReference;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcPropertyEnumeratedValue;
		}

		/// <summary>
		/// Looks up each value id in Database. Ids that resolve to nothing, or to an object that is
		/// not an IValue, give null slots, so the array length always equals the collection count.
		/// Returns null when the entry is unset or holds no collection.
		/// </summary>
		public IValue[] GetData
		{
			get
			{
				if (EnumerationValues.Data == global::NotIfc.DataEntry.Value && EnumerationValues.Value != null)
				{
					return EnumerationValues.Value.Select((IfcId ifcId) => Database.GetObject(ifcId) as IValue).ToArray();
				}
				return null;
			}
		}

        /// <summary>
        /// Computes the content hash and registers the object under id at once, with no duplicate
        /// lookup.
        /// </summary>
        public IfcPropertyEnumeratedValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> enumerationValues_3, Entry<IfcId> enumerationReference_4)
            : this(database, id, name_1, description_2, enumerationValues_3, enumerationReference_4, ComputeContentHash(name_1, description_2, enumerationValues_3, enumerationReference_4))
        {
            AddToDatabase();
        }

		/// <summary>
		/// Unregistered construction; with a null database and IfcId.Null it builds the probe
		/// passed to ExistingIfcId.
		/// </summary>
		private IfcPropertyEnumeratedValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> enumerationValues_3, Entry<IfcId> enumerationReference_4, uint contentHash)
			: base(database, id, name_1, description_2, contentHash)
		{
			EnumerationValues = enumerationValues_3;
			EnumerationReference = enumerationReference_4;
		}

		/// <summary>
		/// Reuses the lowest-id object with an equal content hash; otherwise it registers a new one
		/// at MaxIfcId() + 1, so with MaxIfcId() at 9 the new id is 10.
		/// </summary>
		public static IfcPropertyEnumeratedValue Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> enumerationValues_3, Entry<IfcId> enumerationReference_4)
		{
			uint num = ComputeContentHash(name_1, description_2, enumerationValues_3, enumerationReference_4);
			IEnumerable<IfcId> enumerable = db.ExistingIfcId(new IfcPropertyEnumeratedValue(null, global::NotIfc.IfcId.Null, name_1, description_2, enumerationValues_3, enumerationReference_4, num));
			if (enumerable != null)
			{
				return (IfcPropertyEnumeratedValue)db.GetObject(new IfcId(enumerable.Select((IfcId x) => x.Id).Min()));
			}
			IfcPropertyEnumeratedValue ifcPropertyEnumeratedValue = new IfcPropertyEnumeratedValue(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, enumerationValues_3, enumerationReference_4, num);
			ifcPropertyEnumeratedValue.AddToDatabase();
			return ifcPropertyEnumeratedValue;
		}

		/// <summary>
		/// Reads name, description, enumeration values and reference from data, treating missing
		/// trailing strings as "$". A failure logs an error, falls back to a Null entry and clears
		/// the returned flag, yet the object is still built and registered.
		/// </summary>
		public static (bool, IfcBase) TryPropertyEnumeratedValueFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			bool item = true;
			string text = ((0 >= data.Count) ? "$" : data[0]);
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> result))
			{
				item = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertyEnumeratedValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
				result = new Entry<IfcId>(global::NotIfc.DataEntry.Null, global::NotIfc.IfcId.Null);
			}
			text = ((1 >= data.Count) ? "$" : data[1]);
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> result2))
			{
				item = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertyEnumeratedValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
				result2 = new Entry<IfcId>(global::NotIfc.DataEntry.Null, global::NotIfc.IfcId.Null);
			}
			text = ((2 >= data.Count) ? "$" : data[2]);
			// The values field is a list parsed against database; on failure the fallback holds
			// ImportIO.EmptyIfcIdCollection, so Value is not null on this path.
			if (!ImportIO.TrySelectFromIfcString(text, database, out Entry<ReadOnlyCollection<IfcId>> result3))
			{
				item = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertyEnumeratedValue " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + text);
				result3 = new Entry<ReadOnlyCollection<IfcId>>(global::NotIfc.DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			text = ((3 >= data.Count) ? "$" : data[3]);
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> result4))
			{
				item = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertyEnumeratedValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
				result4 = new Entry<IfcId>(global::NotIfc.DataEntry.Null, global::NotIfc.IfcId.Null);
			}
			return (item, new IfcPropertyEnumeratedValue(database, id, result, result2, result3, result4));
		}

		public override string ToString()
		{
			// Attribute order matches the import: name, description, values, reference.
			return string.Concat(string.Concat(string.Concat(string.Concat(IfcId.ToIfcString() + "= IFCPROPERTYENUMERATEDVALUE(", Name.SelectToIfcString(Database), ","), Description.SelectToIfcString(Database), ","), EnumerationValues.SelectToIfcString(Database), ","), EnumerationReference.ToIfcString(), ");");
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (IfcId item in base.ReferencedIfcIds())
			{
				yield return item;
			}
			// The list is skipped when unset or null; otherwise null ids inside it are filtered
			// out one by one.
			if (EnumerationValues.Data == global::NotIfc.DataEntry.Value && EnumerationValues.Value != null)
			{
				foreach (IfcId item2 in EnumerationValues.Value.Where((IfcId id) => !id.IsNull))
				{
					yield return item2;
				}
			}
			if (EnumerationReference.Data == global::NotIfc.DataEntry.Value && !EnumerationReference.Value.IsNull)
			{
				yield return EnumerationReference.Value;
			}
		}

		/// <summary>
		/// Rebuilds the object in other with every id, the list members included, translated
		/// through map; the public constructor registers it.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id = IfcId.IfcIdCopy(map);
			Entry<IfcId> name_ = Name.IfcIdCopy(map);
			Entry<IfcId> description_ = Description.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> enumerationValues_ = EnumerationValues.IfcIdCopy(map);
			Entry<IfcId> enumerationReference_ = EnumerationReference.IfcIdCopy(map);
			new IfcPropertyEnumeratedValue(other, id, name_, description_, enumerationValues_, enumerationReference_);
		}

		/// <summary>
		/// Maps this object to an equal one in target or to a new copy, after spawning its
		/// references.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (map.ContainsKey(IfcId))
			{
				return;
			}
			Entry<IfcId> name_ = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> description_ = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<ReadOnlyCollection<IfcId>> entry = EnumerationValues.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> enumerationReference_ = EnumerationReference.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// Hash over the target-side entries, so it matches objects already in target.
			uint num = ComputeContentHash(name_, description_, entry, enumerationReference_);
			IEnumerable<IfcId> enumerable = target.ExistingIfcId(new IfcPropertyEnumeratedValue(null, global::NotIfc.IfcId.Null, name_, description_, entry, enumerationReference_, num));
			if (enumerable != null)
			{
				// Candidates are checked in ascending id order; the first deeply equal one is
				// reused and mapped.
				foreach (IfcId item in from x in enumerable
					orderby x.Id
					select x)
				{
					IfcPropertyEnumeratedValue ifcPropertyEnumeratedValue = (IfcPropertyEnumeratedValue)target.GetObject(item);
					if (DeepEquals(thisAddOns, ifcPropertyEnumeratedValue, targetAddOns, callAsAddOn: false))
					{
						map.Add(IfcId, item);
						return;
					}
				}
			}
			// Otherwise register a copy at the next free id, map it and spawn this object's
			// add-ons onto it, skipping add-on ids that do not resolve.
			IfcPropertyEnumeratedValue ifcPropertyEnumeratedValue2 = new IfcPropertyEnumeratedValue(target, new IfcId(target.MaxIfcId() + 1), name_, description_, entry, enumerationReference_, num);
			ifcPropertyEnumeratedValue2.AddToDatabase();
			map.Add(IfcId, ifcPropertyEnumeratedValue2.IfcId);
			if (thisAddOns.TryGetValue(IfcId, out List<IfcId> value) && value != null)
			{
				foreach (IfcBase item2 in from x in value.Select((IfcId id) => Database.GetObject(id))
					where x != null
					select x)
				{
					item2.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifcPropertyEnumeratedValue2.IfcId);
				}
			}
		}

		/// <summary>
		/// AddOnTo reports no hook for this type, so nothing is attached here and map and
		/// targetAddOns stay unchanged.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			// The value list is compared with ContentEquals, the other entries with ==.
			if (item != null && item is IfcPropertyEnumeratedValue ifcPropertyEnumeratedValue && Name == ifcPropertyEnumeratedValue.Name && Description == ifcPropertyEnumeratedValue.Description && EnumerationValues.ContentEquals(ifcPropertyEnumeratedValue.EnumerationValues))
			{
				return EnumerationReference == ifcPropertyEnumeratedValue.EnumerationReference;
			}
			return false;
		}

		/// <summary>
		/// CRC over the four entries in field order; ExistingIfcId finds candidates by it.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> enumerationValues_3, Entry<IfcId> enumerationReference_4)
		{
			Crc32 crc = new Crc32();
			crc.Add(name_1);
			crc.Add(description_2);
			crc.Add(enumerationValues_3);
			crc.Add(enumerationReference_4);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// All four fields are hashed whatever callAsAddOn says, since AddOnTo names none of them
		/// as a hook; the add-on set stored under this id is folded in last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, EnumerationValues, addOns);
			crc.AddDeepHash(Database, EnumerationReference, addOns);
			List<IfcId> body_ = ((addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> value)) ? value : null);
			crc.Add(Database.DeepHashExpressSet(body_, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Field-by-field deep comparison with early exit, followed by a comparison of both sides'
		/// add-on sets; callAsAddOn has no effect here.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcPropertyEnumeratedValue ifcPropertyEnumeratedValue))
			{
				return false;
			}
			if (!Database.DeepEquals(Name, thisAddOns, ifcPropertyEnumeratedValue.Database, ifcPropertyEnumeratedValue.Name, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(Description, thisAddOns, ifcPropertyEnumeratedValue.Database, ifcPropertyEnumeratedValue.Description, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(EnumerationValues, thisAddOns, ifcPropertyEnumeratedValue.Database, ifcPropertyEnumeratedValue.EnumerationValues, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(EnumerationReference, thisAddOns, ifcPropertyEnumeratedValue.Database, ifcPropertyEnumeratedValue.EnumerationReference, itemAddOns))
			{
				return false;
			}
			List<IfcId> collection_ = ((thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> value)) ? value : null);
			List<IfcId> collection_2 = ((itemAddOns != null && itemAddOns.TryGetValue(ifcPropertyEnumeratedValue.IfcId, out List<IfcId> value2)) ? value2 : null);
            return Database.DeepEqualsExpressSet(collection_, thisAddOns, ifcPropertyEnumeratedValue.Database, collection_2, itemAddOns, true);
        }
    }
}
