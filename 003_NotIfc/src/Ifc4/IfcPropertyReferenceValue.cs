/*
 * Models a property whose value points at another object: two text or reference attributes (Name,
 * Description) come from the base class, plus UsageName and a PropertyReference select. Objects
 * are built by parsing a data line, by Spawn, or by copying from another database. Every path ends
 * in a constructor that carries a CRC32 content hash of the four attributes. The database uses
 * that hash, together with SameContent or DeepEquals, to find equal objects and reuse them. The
 * public constructor registers the object in its database; the private one does not, so it can
 * build detached probes for lookups.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
	public sealed class IfcPropertyReferenceValue : IfcSimpleProperty
	{
		/// <summary>
		/// Entry pairs a DataEntry state with an id; the id only counts when Data is
		/// DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcId> UsageName;
		public readonly Entry<IfcId> PropertyReference;
		public override IfcClassId ClassId() { return IfcClassId.IfcPropertyReferenceValue;  }
		/// <summary>
		/// Public path: computes the hash, then calls AddToDatabase, so any object built this way
		/// is stored immediately.
		/// </summary>
		public IfcPropertyReferenceValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> usageName_3, Entry<IfcId> propertyReference_4) : this(database, id, name_1, description_2, usageName_3, propertyReference_4, ComputeContentHash(name_1, description_2, usageName_3, propertyReference_4)) { AddToDatabase(); }
		/// <summary>
		/// Leaves registration to the caller, so Spawn and SpawnDeepCopyTo can use it both for
		/// unstored lookup probes and for objects they add explicitly.
		/// </summary>
		IfcPropertyReferenceValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> usageName_3, Entry<IfcId> propertyReference_4, uint contentHash) : base(database, id, name_1, description_2, contentHash)
		{
			UsageName = usageName_3;
			PropertyReference = propertyReference_4;
		}
		/// <summary>
		/// Reuses an existing object when the database already holds one with equal content, so
		/// repeated calls with the same attributes return one object.
		/// </summary>
		public static IfcPropertyReferenceValue Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> usageName_3, Entry<IfcId> propertyReference_4)
		{
			uint contentHash = ComputeContentHash(name_1, description_2, usageName_3, propertyReference_4);
			// The probe has no database and a null id; it exists only to carry content and hash
			// into ExistingIfcId.
			var eq = db.ExistingIfcId(new IfcPropertyReferenceValue(null, IfcId.Null, name_1, description_2, usageName_3, propertyReference_4, contentHash));
			if (eq != null)
			{
				// Among several equal objects, picks the one with the smallest id so the result is
				// stable. For example, with matches 12 and 7, it returns 7.
				return (IfcPropertyReferenceValue) db.GetObject(new IfcId(eq.Select(x => x.Id).Min()));
			}
			// New ids follow the current maximum: with a highest id of 41, the new object gets 42.
			var item = new IfcPropertyReferenceValue(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, usageName_3, propertyReference_4, contentHash);
			item.AddToDatabase();
			return item;
		}
		/// <summary>
		/// Parses the four attributes positionally. A missing trailing position is read as "$". A
		/// field that fails to parse is logged, counted, and replaced by a Null entry, so an object
		/// is still built and stored; the bool reports whether every field parsed.
		/// </summary>
		public static (bool, IfcBase) TryPropertyReferenceValueFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			var numErrors = 0;

			var strName_1 = 0 < data.Count ? data[0] : "$";
			if (! ImportIO.TryFromIfcString(strName_1, out Entry<IfcId> parseName_1))
			{
				numErrors++;
				Messages.Handle(Messages.Type.Error, "IfcPropertyReferenceValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + strName_1);
				parseName_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			var strDescription_2 = 1 < data.Count ? data[1] : "$";
			if (! ImportIO.TryFromIfcString(strDescription_2, out Entry<IfcId> parseDescription_2))
			{
				numErrors++;
				Messages.Handle(Messages.Type.Error, "IfcPropertyReferenceValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + strDescription_2);
				parseDescription_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			var strUsageName_3 = 2 < data.Count ? data[2] : "$";
			if (! ImportIO.TryFromIfcString(strUsageName_3, out Entry<IfcId> parseUsageName_3))
			{
				numErrors++;
				Messages.Handle(Messages.Type.Error, "IfcPropertyReferenceValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + strUsageName_3);
				parseUsageName_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			var strPropertyReference_4 = 3 < data.Count ? data[3] : "$";
			// PropertyReference is a select, so its parse needs the database to resolve what the
			// referenced id is.
			if (! ImportIO.TrySelectFromIfcString(strPropertyReference_4, database, out Entry<IfcId> parsePropertyReference_4))
			{
				numErrors++;
				Messages.Handle(Messages.Type.Error, "IfcPropertyReferenceValue " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + strPropertyReference_4);
				parsePropertyReference_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			return (0 == numErrors, new IfcPropertyReferenceValue(database,id,parseName_1, parseDescription_2, parseUsageName_3, parsePropertyReference_4));
		}
		/// <summary>
		/// Writes the attributes in declaration order (Name, Description, UsageName,
		/// PropertyReference). This order must match the parse order above.
		/// </summary>
		public override string ToString()
		{
			return this.IfcId.ToIfcString() + "= IFCPROPERTYREFERENCEVALUE(" + 
			ImportIO.SelectToIfcString(Name, Database) + "," + 
			ImportIO.SelectToIfcString(Description, Database) + "," + 
			ImportIO.SelectToIfcString(UsageName, Database) + "," + 
			ImportIO.SelectToIfcString(PropertyReference, Database) + ");";
		}
		/// <summary>
		/// Yields the base references first, then each own attribute only when it holds a value
		/// with a non-null id. Unset or null ids are left out.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var i in base.ReferencedIfcIds())
			{
				yield return i;
			}
			if (UsageName.Data == DataEntry.Value)
			{
				var _id_ = UsageName.Value;
				if (! _id_.IsNull)
				{
					yield return UsageName.Value;
				}
			}
			if (PropertyReference.Data == DataEntry.Value)
			{
				var _id_ = PropertyReference.Value;
				if (! _id_.IsNull)
				{
					yield return PropertyReference.Value;
				}
			}
		}
		/// <summary>
		/// Rewrites every id through map and constructs the copy in other through the public
		/// constructor, which stores it there. Referenced objects must already be mapped.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var newIfcId = this.IfcId.IfcIdCopy(map);
			var newName_5 = Name.IfcIdCopy(map);
			var newDescription_6 = Description.IfcIdCopy(map);
			var newUsageName_7 = UsageName.IfcIdCopy(map);
			var newPropertyReference_8 = PropertyReference.IfcIdCopy(map);
			new IfcPropertyReferenceValue(other, newIfcId, newName_5, newDescription_6, newUsageName_7, newPropertyReference_8);
		}
		/// <summary>
		/// Skips objects already in map, so each source object is copied at most once per map.
		/// Referenced objects are spawned first, because their target ids feed the hash and the
		/// duplicate search.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(this.IfcId))
			{
				var newName_5 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var newDescription_6 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var newUsageName_7 = UsageName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var newPropertyReference_8 = PropertyReference.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var contentHash = ComputeContentHash(newName_5, newDescription_6, newUsageName_7, newPropertyReference_8);
				var eq = target.ExistingIfcId(new IfcPropertyReferenceValue(null, IfcId.Null, newName_5, newDescription_6, newUsageName_7, newPropertyReference_8, contentHash));
				// Hash matches are only candidates. Each is confirmed with DeepEquals, including
				// add-ons, in ascending id order, and the first confirmed one is reused instead of
				// adding a copy.
				if (eq != null)
				{
					foreach (var id in eq.OrderBy(x => x.Id))
					{
						var existingElement = (IfcPropertyReferenceValue) target.GetObject(id);
						if (this.DeepEquals(thisAddOns, existingElement, targetAddOns, false))
						{
							map.Add(this.IfcId, id);
							return;
						}
					}
				}
				var copy = new IfcPropertyReferenceValue(target, new IfcId(target.MaxIfcId() + 1), newName_5, newDescription_6, newUsageName_7, newPropertyReference_8, contentHash);
				copy.AddToDatabase();
				map.Add(this.IfcId, copy.IfcId);
				// After a fresh copy is stored and mapped, the add-ons attached to the source are
				// re-hooked onto the copy's id in target.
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
		/// No identity attributes exist beyond content, so data equality is content equality.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return this.SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			return (
			item is IfcPropertyReferenceValue other &&
			Name == other.Name &&
			Description == other.Description &&
			UsageName == other.UsageName &&
			PropertyReference == other.PropertyReference);
		}
		/// <summary>
		/// Hashes the entries in a fixed order. Reordering changes every hash, so ExistingIfcId
		/// would stop finding equal objects.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> usageName_3, Entry<IfcId> propertyReference_4)
		{
			var contentHash = new Crc32();
			contentHash.Add(name_1);
			contentHash.Add(description_2);
			contentHash.Add(usageName_3);
			contentHash.Add(propertyReference_4);
			return contentHash.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Hashes through referenced objects rather than raw ids, then the add-on set of this
		/// object. It covers the same attributes as DeepEquals, so deep-equal objects land on equal
		/// hashes.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var contentHash = new Crc32();
			contentHash.AddDeepHash(Database, Name, addOns);
			contentHash.AddDeepHash(Database, Description, addOns);
			contentHash.AddDeepHash(Database, UsageName, addOns);
			contentHash.AddDeepHash(Database, PropertyReference, addOns);
			var addOnTo = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> att) ? att : null;
			contentHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnTo, addOns, true));
			return contentHash.Inverse;
		}
		/// <summary>
		/// Compares attribute by attribute across two databases and stops at the first difference.
		/// Add-on lists are looked up by each side's own id; a missing map or entry is passed on as
		/// null.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if(!(item is IfcPropertyReferenceValue other))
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
			if (ImportDeepComparison.DeepEquals(Database, UsageName, thisAddOns, other.Database, other.UsageName, itemAddOns) == false)
			{
				return false;
			}
			if (ImportDeepComparison.DeepEquals(Database, PropertyReference, thisAddOns, other.Database, other.PropertyReference, itemAddOns) == false)
			{
				return false;
			}
			var addOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisAddOnList) ? thisAddOnList : null;
			var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemAddOnList) ? itemAddOnList : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, other.Database, itemAddOn, itemAddOns, true);
		}
	}
}
