/*
 * Models a dependency between two properties, with a name, a description and an expression, as an
 * immutable record in an IfcDatabase. Objects enter a database in one of two ways. The public
 * constructor, used by import and AddCopyTo, registers under a given id with no lookup. Spawn and
 * the deep-copy methods first hash the content, look for a matching object and reuse it. The
 * relationship attaches to its DependantProperty as an add-on: AddOnTo reports that id,
 * SpawnAddOnTo swaps it for the new hook, and DeepHash and DeepEquals leave it out when called as
 * an add-on. During a deep copy, a shared map from source ids to target ids is checked and filled
 * at each step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NotIfc;

namespace NotIfc.Ifc4
{
	public sealed class IfcPropertyDependencyRelationship : IfcResourceLevelRelationship
	{
		/// <summary>
		/// Each field is an Entry whose Data flag tells whether Value is set; only entries with
		/// Data == Value and a non-null id count as references in ReferencedIfcIds and AddOnTo.
		/// </summary>
		public readonly Entry<IfcId> DependingProperty;
		public readonly Entry<IfcId> DependantProperty;
		public readonly Entry<IfcId> Expression;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcPropertyDependencyRelationship;
		}

		/// <summary>
		/// Computes the content hash from the five fields, then registers the object in database
		/// under id right away, without checking whether an equal object already exists.
		/// </summary>
		public IfcPropertyDependencyRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> dependingProperty_3, Entry<IfcId> dependantProperty_4, Entry<IfcId> expression_5)
			: this(database, id, name_1, description_2, dependingProperty_3, dependantProperty_4, expression_5, ComputeContentHash(name_1, description_2, dependingProperty_3, dependantProperty_4, expression_5))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Assigns fields without registering. Spawn and SpawnDeepCopyTo use it with a null
		/// database and IfcId.Null to build throwaway probes for ExistingIfcId. They also use it
		/// with a real database and then call AddToDatabase themselves.
		/// </summary>
		private IfcPropertyDependencyRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> dependingProperty_3, Entry<IfcId> dependantProperty_4, Entry<IfcId> expression_5, uint contentHash)
			: base(database, id, name_1, description_2, contentHash)
		{
			DependingProperty = dependingProperty_3;
			DependantProperty = dependantProperty_4;
			Expression = expression_5;
		}

		public static IfcPropertyDependencyRelationship Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> dependingProperty_3, Entry<IfcId> dependantProperty_4, Entry<IfcId> expression_5)
		{
			uint num = ComputeContentHash(name_1, description_2, dependingProperty_3, dependantProperty_4, expression_5);
            // ExistingIfcId gets a probe carrying the precomputed hash; a null result means no
            // candidate exists in db.
            IEnumerable<IfcId> enumerable = db.ExistingIfcId(new IfcPropertyDependencyRelationship(null, global::NotIfc.IfcId.Null, name_1, description_2, dependingProperty_3, dependantProperty_4, expression_5, num));
			if (enumerable != null)
			{
				// When several ids match, the lowest wins: for matches 12 and 7 the object with id
				// 7 is returned.
				return (IfcPropertyDependencyRelationship)db.GetObject(new IfcId(enumerable.Select((IfcId x) => x.Id).Min()));
			}
			// New ids follow the largest id in use: if MaxIfcId() is 40 the object gets 41. The
			// private constructor does not register, so AddToDatabase must follow.
			IfcPropertyDependencyRelationship ifcPropertyDependencyRelationship = new IfcPropertyDependencyRelationship(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, dependingProperty_3, dependantProperty_4, expression_5, num);
			ifcPropertyDependencyRelationship.AddToDatabase();
			return ifcPropertyDependencyRelationship;
		}

		/// <summary>
		/// Builds an object from one record's attribute strings in the order name, description,
		/// depending property, dependant property, expression. An index past the end of data reads
		/// as "$", so a list of 3 strings leaves the last two fields as "$". Each failed parse logs
		/// an error, stores a Null entry and makes the returned flag false, but the object is still
		/// built and registered under id.
		/// </summary>
		public static (bool, IfcBase) TryPropertyDependencyRelationshipFromIfcString(IfcDatabase database, IfcId id, global::Obtevia.QGuid guid, List<string> data)
		{
			bool item = true;
			string text = ((0 >= data.Count) ? "$" : data[0]);
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> result))
			{
				item = false;
				global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcPropertyDependencyRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
				result = new Entry<IfcId>(global::NotIfc.DataEntry.Null, global::NotIfc.IfcId.Null);
			}
			text = ((1 >= data.Count) ? "$" : data[1]);
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> result2))
			{
				item = false;
				global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcPropertyDependencyRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
				result2 = new Entry<IfcId>(global::NotIfc.DataEntry.Null, global::NotIfc.IfcId.Null);
			}
			text = ((2 >= data.Count) ? "$" : data[2]);
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> result3))
			{
				item = false;
				global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcPropertyDependencyRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
				result3 = new Entry<IfcId>(global::NotIfc.DataEntry.Null, global::NotIfc.IfcId.Null);
			}
			text = ((3 >= data.Count) ? "$" : data[3]);
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> result4))
			{
				item = false;
				global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcPropertyDependencyRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
				result4 = new Entry<IfcId>(global::NotIfc.DataEntry.Null, global::NotIfc.IfcId.Null);
			}
			text = ((4 >= data.Count) ? "$" : data[4]);
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> result5))
			{
				item = false;
				global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcPropertyDependencyRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
				result5 = new Entry<IfcId>(global::NotIfc.DataEntry.Null, global::NotIfc.IfcId.Null);
			}
			return (item, new IfcPropertyDependencyRelationship(database, id, result, result2, result3, result4, result5));
		}

		public override string ToString()
		{
			// Emits attributes in the same order the importer reads them; Name, Description and
			// Expression go through SelectToIfcString with the owning database, while the two
			// property fields use plain ToIfcString.
			return string.Concat(string.Concat(string.Concat(string.Concat(string.Concat(IfcId.ToIfcString() + "= IFCPROPERTYDEPENDENCYRELATIONSHIP(", Name.SelectToIfcString(Database), ","), Description.SelectToIfcString(Database), ","), DependingProperty.ToIfcString(), ","), DependantProperty.ToIfcString(), ","), Expression.SelectToIfcString(Database), ");");
		}

		/// <summary>
		/// Yields the base class references first, then each of the three own references that is
		/// set and not null, in field order.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (IfcId item in base.ReferencedIfcIds())
			{
				yield return item;
			}
			if (DependingProperty.Data == global::NotIfc.DataEntry.Value && !DependingProperty.Value.IsNull)
			{
				yield return DependingProperty.Value;
			}
			if (DependantProperty.Data == global::NotIfc.DataEntry.Value && !DependantProperty.Value.IsNull)
			{
				yield return DependantProperty.Value;
			}
			if (Expression.Data == global::NotIfc.DataEntry.Value && !Expression.Value.IsNull)
			{
				yield return Expression.Value;
			}
		}

		/// <summary>
		/// Rebuilds this object in other with its own id and every reference translated through map
		/// by IfcIdCopy; the public constructor registers it, with no duplicate lookup.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id = IfcId.IfcIdCopy(map);
			Entry<IfcId> name_ = Name.IfcIdCopy(map);
			Entry<IfcId> description_ = Description.IfcIdCopy(map);
			Entry<IfcId> entry = DependingProperty.IfcIdCopy(map);
			Entry<IfcId> dependantProperty_ = DependantProperty.IfcIdCopy(map);
			Entry<IfcId> expression_ = Expression.IfcIdCopy(map);
			new IfcPropertyDependencyRelationship(other, id, name_, description_, entry, dependantProperty_, expression_);
		}

		/// <summary>
		/// Copies this object into target, together with what it references, reusing a deeply equal
		/// object already in target where one exists, and records the source-to-target id pair in
		/// map.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (map.ContainsKey(IfcId))
			{
				return;
			}
			// Each IfcIdSpawn brings a referenced object into target, or finds its mapped id, and
			// returns the entry pointing at the target id.
			Entry<IfcId> name_ = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> description_ = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> entry = DependingProperty.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> dependantProperty_ = DependantProperty.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> expression_ = Expression.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// Spawning the references can map this object in turn; returning here keeps
			// Dictionary.Add below from being called with a key that is already present, which it
			// would reject.
			if (map.ContainsKey(IfcId))
			{
				return;
			}
			// The hash is taken over the target-side entries, so it matches objects already stored
			// in target.
			uint num = ComputeContentHash(name_, description_, entry, dependantProperty_, expression_);
			IEnumerable<IfcId> enumerable = target.ExistingIfcId(new IfcPropertyDependencyRelationship(null, global::NotIfc.IfcId.Null, name_, description_, entry, dependantProperty_, expression_, num));
			if (enumerable != null)
			{
				// Candidates share the content hash; they are tried in ascending id order, and the
				// first that is deeply equal, add-ons included, is reused.
				foreach (IfcId item in from x in enumerable
					orderby x.Id
					select x)
				{
					IfcPropertyDependencyRelationship ifcPropertyDependencyRelationship = (IfcPropertyDependencyRelationship)target.GetObject(item);
					if (DeepEquals(thisAddOns, ifcPropertyDependencyRelationship, targetAddOns, callAsAddOn: false))
					{
						map.Add(IfcId, item);
						return;
					}
				}
			}
			// No match: create under the next free id in target, register it, map it, then copy
			// this object's add-ons onto the new id as their hook.
			IfcPropertyDependencyRelationship ifcPropertyDependencyRelationship2 = new IfcPropertyDependencyRelationship(target, new IfcId(target.MaxIfcId() + 1), name_, description_, entry, dependantProperty_, expression_, num);
			ifcPropertyDependencyRelationship2.AddToDatabase();
			map.Add(IfcId, ifcPropertyDependencyRelationship2.IfcId);
			// Add-on ids that do not resolve to an object in this Database are dropped by the null
			// filter.
			if (thisAddOns.TryGetValue(IfcId, out List<IfcId> value) && value != null)
			{
				foreach (IfcBase item2 in from x in value.Select((IfcId id) => Database.GetObject(id))
					where x != null
					select x)
				{
					item2.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifcPropertyDependencyRelationship2.IfcId);
				}
			}
		}

		/// <summary>
		/// Copies this relationship as an add-on of hookId in target. The DependantProperty slot is
		/// replaced by hookId instead of being spawned, and the other fields are spawned as usual.
		/// Spawn then reuses any object with an equal content hash. The result is mapped and
		/// appended to the hook's list in targetAddOns, which is created when the hook has none
		/// yet.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
			if (!map.ContainsKey(IfcId))
			{
				Entry<IfcId> name_ = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> description_ = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> entry = DependingProperty.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> dependantProperty_ = new Entry<IfcId>(global::NotIfc.DataEntry.Value, hookId);
				Entry<IfcId> expression_ = Expression.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				IfcPropertyDependencyRelationship ifcPropertyDependencyRelationship = Spawn(target, name_, description_, entry, dependantProperty_, expression_);
				map.Add(IfcId, ifcPropertyDependencyRelationship.IfcId);
				if (targetAddOns.TryGetValue(hookId, out List<IfcId> value))
				{
					value.Add(ifcPropertyDependencyRelationship.IfcId);
				}
				else
				{
					targetAddOns.Add(hookId, new List<IfcId>{ ifcPropertyDependencyRelationship.IfcId });
				}
			}
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		/// <summary>
		/// Shallow equality: all five entries must match with ==, and a null or different type
		/// gives false. SameData applies the same test.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null && item is IfcPropertyDependencyRelationship ifcPropertyDependencyRelationship && Name == ifcPropertyDependencyRelationship.Name && Description == ifcPropertyDependencyRelationship.Description && DependingProperty == ifcPropertyDependencyRelationship.DependingProperty && DependantProperty == ifcPropertyDependencyRelationship.DependantProperty)
			{
				return Expression == ifcPropertyDependencyRelationship.Expression;
			}
			return false;
		}

		/// <summary>
		/// CRC over the five entries in a fixed order, so swapping two field values changes the
		/// hash; ExistingIfcId finds candidates by this value.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> dependingProperty_3, Entry<IfcId> dependantProperty_4, Entry<IfcId> expression_5)
		{
			Obtevia.Crc32 crc = new Obtevia.Crc32();
			crc.Add(name_1);
			crc.Add(description_2);
			crc.Add(dependingProperty_3);
			crc.Add(dependantProperty_4);
			crc.Add(expression_5);
			return crc.Inverse;
		}

		/// <summary>
		/// The dependant property is the owner this relationship attaches to; an unset or null
		/// entry yields no hook.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			if (DependantProperty.Data == global::NotIfc.DataEntry.Value && !DependantProperty.Value.IsNull)
			{
				return new IfcId[] { DependantProperty.Value };
			}
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes referenced objects through AddDeepHash with the database and add-on map, then
		/// folds in the hash of this object's own add-on set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Obtevia.Crc32 crc = new Obtevia.Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, DependingProperty, addOns);
			// As an add-on, the DependantProperty is the owner being hashed, so it is left out and
			// the hash covers only the relationship's other content.
			if (!callAsAddOn)
			{
				crc.AddDeepHash(Database, DependantProperty, addOns);
			}
			crc.AddDeepHash(Database, Expression, addOns);
			// A null map, or no entry for this id, passes null as the add-on list.
			List<IfcId> body_ = ((addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> value)) ? value : null);
			crc.Add(Database.DeepHashExpressSet(body_, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Compares field by field through the database's DeepEquals and stops at the first
		/// mismatch. It then compares the add-on sets each side looks up in its own map.
		/// DependantProperty is skipped when called as an add-on, matching DeepHash.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcPropertyDependencyRelationship ifcPropertyDependencyRelationship))
			{
				return false;
			}
			if (!Database.DeepEquals(Name, thisAddOns, ifcPropertyDependencyRelationship.Database, ifcPropertyDependencyRelationship.Name, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(Description, thisAddOns, ifcPropertyDependencyRelationship.Database, ifcPropertyDependencyRelationship.Description, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(DependingProperty, thisAddOns, ifcPropertyDependencyRelationship.Database, ifcPropertyDependencyRelationship.DependingProperty, itemAddOns))
			{
				return false;
			}
			if (!callAsAddOn && !Database.DeepEquals(DependantProperty, thisAddOns, ifcPropertyDependencyRelationship.Database, ifcPropertyDependencyRelationship.DependantProperty, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(Expression, thisAddOns, ifcPropertyDependencyRelationship.Database, ifcPropertyDependencyRelationship.Expression, itemAddOns))
			{
				return false;
			}
			List<IfcId> collection_ = ((thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> value)) ? value : null);
			List<IfcId> collection_2 = ((itemAddOns != null && itemAddOns.TryGetValue(ifcPropertyDependencyRelationship.IfcId, out List<IfcId> value2)) ? value2 : null);
            return Database.DeepEqualsExpressSet(collection_, thisAddOns, ifcPropertyDependencyRelationship.Database, collection_2, itemAddOns, true);
        }
    }
}
