/*
 * Extends the group assignment relationship with a numeric Factor entry, carried through parsing,
 * text output, copying, respawning, hashing and comparison. The public constructor hashes all
 * content fields including Factor, then chains through a private constructor into the base type's
 * protected constructor. That path skips the base type's own registration, so AddToDatabase runs
 * once, after Factor is set. Behaviour around related objects and the relating group matches the
 * base type. Each place that rebuilds the object (Spawn, the parser, AddCopyTo and
 * RespawnRelationship) passes Factor along so it is not lost.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Sealed, so the type tests below already exclude any other subclass and no ClassId check is
	/// needed after them.
	/// </summary>
	public sealed class IfcRelAssignsToGroupByFactor : IfcRelAssignsToGroup
	{
		/// <summary>
		/// A plain double in an Entry; it references no other object, so it is never remapped or
		/// followed during deep comparison.
		/// </summary>
		public readonly Entry<double> Factor;

		// ENTITY

		public override IfcClassId ClassId() => IfcClassId.IfcRelAssignsToGroupByFactor;

		/// <summary>
		/// The content hash here comes from this type's own ComputeContentHash, which adds Factor
		/// to the base fields; the base type's hash method is private and not used.
		/// </summary>
		public IfcRelAssignsToGroupByFactor(IfcDatabase database, IfcId id,
			QGuid				globalId_1,
			Entry<IfcId /*IfcOwnerHistory*/>	ownerHistory_2,
			Entry<IfcId /*IfcLabel*/>	name_3,
			Entry<IfcId /*IfcText*/>	description_4,
			Entry<ReadOnlyCollection<IfcId /*IfcRoot*/>>	relatedObjects_5,
			Entry<bool /*IfcEnum*/>	relatedObjectsType_6,
			Entry<IfcId /*IfcGroup*/>	relatingGroup_7,
			Entry<double /*IfcDouble*/>	factor_8)
			: this(database, id,
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				relatedObjects_5,
				relatedObjectsType_6,
				relatingGroup_7,
				factor_8,
				ComputeContentHash(
					name_3,
					description_4,
					relatedObjects_5,
					relatedObjectsType_6,
					relatingGroup_7,
					factor_8))
        {
			// Runs only after the private constructor has set Factor, so the object is complete
			// when the database receives it.
			AddToDatabase();
		}

		/// <summary>
		/// Private because the type is sealed; it forwards the precomputed hash to the base type's
		/// protected constructor, which does not register the object.
		/// </summary>
		private IfcRelAssignsToGroupByFactor(IfcDatabase database, IfcId id,
			QGuid				globalId_1,
			Entry<IfcId /*IfcOwnerHistory*/>	ownerHistory_2,
			Entry<IfcId /*IfcLabel*/>	name_3,
			Entry<IfcId /*IfcText*/>	description_4,
			Entry<ReadOnlyCollection<IfcId /*IfcRoot*/>>	relatedObjects_5,
			Entry<bool /*IfcEnum*/>	relatedObjectsType_6,
			Entry<IfcId /*IfcGroup*/>	relatingGroup_7,
			Entry<double /*IfcDouble*/>	factor_8, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3,
				description_4,
				relatedObjects_5,
				relatedObjectsType_6,
				relatingGroup_7, contentHash)
        {
			Factor = factor_8;
		}

		/// <summary>
		/// Same rules as the base Spawn: a GlobalId already in the database throws, and the new id
		/// is the current maximum plus one, e.g. 100 becomes 101.
		/// </summary>
		public static IfcRelAssignsToGroupByFactor Spawn(IfcDatabase db, QGuid globalId_1,
			Entry<IfcId /*IfcOwnerHistory*/>	ownerHistory_2,
			Entry<IfcId /*IfcLabel*/>	name_3,
			Entry<IfcId /*IfcText*/>	description_4,
			Entry<ReadOnlyCollection<IfcId /*IfcRoot*/>>	relatedObjects_5,
			Entry<bool /*IfcEnum*/>	relatedObjectsType_6,
			Entry<IfcId /*IfcGroup*/>	relatingGroup_7,
			Entry<double /*IfcDouble*/>	factor_8)
		{
			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new Exception("IfcRelAssignsToGroupByFactor.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcRelAssignsToGroupByFactor(db, new IfcId(db.MaxIfcId() + 1),
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				relatedObjects_5,
				relatedObjectsType_6,
				relatingGroup_7,
				factor_8);
		}

		/// <summary>
		/// Reads one more attribute than the base parser, Factor at data[7]; each field fails
		/// independently, logging an error and clearing valid while the object is still built and
		/// registered.
		/// </summary>
		public static (bool valid, IfcBase item) TryRelAssignsToGroupByFactorFromIfcString(IfcDatabase database,
			IfcId id, QGuid globalId_1, List<string> data)
		{
			bool valid = true;

			var s_ownerHistory_2 = data.Count <= 1 ? "$" : data[1];
			if (!ImportIO.TryFromIfcString(s_ownerHistory_2, out Entry<IfcId /*IfcOwnerHistory*/> fr_ownerHistory_2))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcRelAssignsToGroupByFactor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_ownerHistory_2);
				fr_ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			var s_name_3 = data.Count <= 2 ? "$" : data[2];
			if (!ImportIO.TryFromIfcString(s_name_3, out Entry<IfcId /*IfcLabel*/> fr_name_3))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcRelAssignsToGroupByFactor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_name_3);
				fr_name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			var s_description_4 = data.Count <= 3 ? "$" : data[3];
			if (!ImportIO.TryFromIfcString(s_description_4, out Entry<IfcId /*IfcText*/> fr_description_4))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcRelAssignsToGroupByFactor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_description_4);
				fr_description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			var s_relatedObjects_5 = data.Count <= 4 ? "$" : data[4];
			if (!ImportIO.TryFromIfcString(s_relatedObjects_5, out Entry<ReadOnlyCollection<IfcId /*IfcRoot*/>> fr_relatedObjects_5))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcRelAssignsToGroupByFactor " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s_relatedObjects_5);
				fr_relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			var s_relatedObjectsType_6 = data.Count <= 5 ? "$" : data[5];
			if (!ImportIO.TryFromIfcString(s_relatedObjectsType_6, out Entry<bool /*IfcEnum*/> fr_relatedObjectsType_6))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcRelAssignsToGroupByFactor " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + s_relatedObjectsType_6);
				fr_relatedObjectsType_6 = new Entry<bool>(DataEntry.Null, false);
			}

			var s_relatingGroup_7 = data.Count <= 6 ? "$" : data[6];
			if (!ImportIO.TryFromIfcString(s_relatingGroup_7, out Entry<IfcId /*IfcGroup*/> fr_relatingGroup_7))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcRelAssignsToGroupByFactor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_relatingGroup_7);
				fr_relatingGroup_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// A record with only 7 strings yields "$" for Factor, the same as an explicitly
			// omitted value.
			var s_factor_8 = data.Count <= 7 ? "$" : data[7];
			if (!ImportIO.TryFromIfcString(s_factor_8, out Entry<double /*IfcDouble*/> fr_factor_8))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcRelAssignsToGroupByFactor " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s_factor_8);
				// On a parse failure Factor becomes a Null entry, and its 0 value is carried along
				// with that state.
				fr_factor_8 = new Entry<double>(DataEntry.Null, 0d);
			}

			// Construction registers the object even when valid is false, so the caller must check
			// the flag.
			return (valid, new IfcRelAssignsToGroupByFactor(database, id,
				globalId_1,
				fr_ownerHistory_2,
				fr_name_3,
				fr_description_4,
				fr_relatedObjects_5,
				fr_relatedObjectsType_6,
				fr_relatingGroup_7,
				fr_factor_8));
		}

		/// <summary>
		/// Factor is written last, after RelatingGroup, matching its position in the parser's data
		/// list.
		/// </summary>
		public override string ToString() {
			return IfcId.ToIfcString() + "= IFCRELASSIGNSTOGROUPBYFACTOR(" +
				GlobalId.ToIfcString() + "," +
				OwnerHistory.ToIfcString() + "," +
				Name.SelectToIfcString(Database) + "," +
				Description.SelectToIfcString(Database) + "," +
				RelatedObjects.ToIfcString() + "," +
				RelatedObjectsType.ToIfcString() + "," +
				RelatingGroup.ToIfcString() + "," +
				Factor.ToIfcString() + ");"; }

		public override IfcId GetRelatingObjectId() => RelatingGroup.Value;

		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
				foreach (var id in RelatedObjects.Value.Where(id => !id.IsNull))
					yield return id;
		}

		/// <summary>
		/// Factor holds no id, and the base list already includes RelatingGroup, so only the
		/// inherited references are returned.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var i in base.ReferencedIfcIds())
				yield return i;
		}

		/// <summary>
		/// Only id-bearing entries are remapped through map; GlobalId, RelatedObjectsType and
		/// Factor are copied as they are.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var us_id = IfcId.IfcIdCopy(map);
			var us_ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var us_name_3 = Name.IfcIdCopy(map);
			var us_description_4 = Description.IfcIdCopy(map);
			var us_relatedObjects_5 = RelatedObjects.IfcIdCopy(map);
			var us_relatingGroup_7 = RelatingGroup.IfcIdCopy(map);

			new IfcRelAssignsToGroupByFactor(other, us_id,
				GlobalId,
				us_ownerHistory_2,
				us_name_3,
				us_description_4,
				us_relatedObjects_5,
				RelatedObjectsType,
				us_relatingGroup_7,
				Factor);
		}

		/// <summary>
		/// Returns IfcId.Null when the object was deleted, null when untouched, or a new id; the
		/// replacement keeps Factor. E.g. related {3,4} with deprecations {4} yields a copy holding
		/// {3} under a new id, while deprecating the relating group deletes it whatever survives.
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
			var changed = false;

			// if the new related objects are empty, then we don't need this relationship anymore

			if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null
				|| RelatedObjects.Value.Count == 0
				|| RelatedObjects.Value.All(id => deprecations.Contains(id)))
            {
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}

			var ourNewRelatedObjects = RelatedObjects;
			// Rebuilds the collection only when some id is actually deprecated, so changed marks
			// whether a replacement is needed.
			if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
            {
				ourNewRelatedObjects = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value,
					new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
				changed = true;
			}

            // if something else is removed...

            if (RelatingGroup.Data == DataEntry.Value && !RelatingGroup.Value.IsNull
                && !deprecations.Contains(RelatingGroup.Value))
            {
            }
            else
            {
				// A relating group that is missing, null or deprecated removes the relationship
				// even with related objects left.
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}

			if (!changed)
				return null;

			// The current object goes before the replacement with the same GlobalId is created
			// under id maximum plus one.
			Database.RemoveObject(IfcId);

			return new IfcRelAssignsToGroupByFactor(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name,
				Description, ourNewRelatedObjects, RelatedObjectsType, RelatingGroup, Factor).IfcId;
        }

		/// <summary>
		/// Identity first: GlobalId and OwnerHistory must match, then SameContent decides.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null)
				return false;
			if (item is IfcRelAssignsToGroupByFactor other)
			{
				if (GlobalId != other.GlobalId)
					return false;
				if (OwnerHistory != other.OwnerHistory)
					return false;
				return SameContent(other);
			}
			return false;
		}

		/// <summary>
		/// Compares every field the content hash uses, Factor included, but neither GlobalId nor
		/// OwnerHistory.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null)
				return false;
			if (item is IfcRelAssignsToGroupByFactor other)
			{
				if (Name != other.Name)
					return false;
				if (Description != other.Description)
					return false;
				if (!RelatedObjects.ContentEqualsExpressSet(other.RelatedObjects))
					return false;
				if (RelatedObjectsType != other.RelatedObjectsType)
					return false;
				if (RelatingGroup != other.RelatingGroup)
					return false;
				// Factor is compared as a whole entry, so a Null entry and a present value differ.
				if (Factor != other.Factor)
					return false;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Same order as the base type's hash with Factor appended last, so two relationships that
		/// differ only in Factor hash differently.
		/// </summary>
		private static uint ComputeContentHash(
				Entry<IfcId /*IfcLabel*/>	name_3,
				Entry<IfcId /*IfcText*/>	description_4,
				Entry<ReadOnlyCollection<IfcId /*IfcRoot*/>>	relatedObjects_5,
				Entry<bool /*IfcEnum*/>	relatedObjectsType_6,
				Entry<IfcId /*IfcGroup*/>	relatingGroup_7,
				Entry<double /*IfcDouble*/>	factor_8)
		{
			var s = new Crc32();

			// compute hash from content but NOT including owner history or guid
			ImportIO.Add(s, name_3);
			ImportIO.Add(s, description_4);
			ImportExtensions.AddExpressSet(s, relatedObjects_5);
			ImportIO.Add(s, relatedObjectsType_6);
			ImportIO.Add(s, relatingGroup_7);
			ImportIO.Add(s, factor_8);
			return s.Inverse;
		}

		/// <summary>
		/// The relating group is the only attachment target reported, and only when present and
		/// non-null.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			if (RelatingGroup.Data == DataEntry.Value)
			{
				var r = RelatingGroup.Value;
				if (!r.IsNull)
					return new IfcId[] { RelatingGroup.Value };
			}
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Factor is hashed as a raw value after the referenced fields, since it points at nothing
		/// to follow; RelatingGroup is skipped when hashed as an add-on.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
			var s = new Crc32();

			ImportDeepComparison.AddDeepHash(s, (IfcDataStorage)Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(s, (IfcDataStorage)Database, Description, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(s, Database, RelatedObjects, addOns);
			ImportIO.Add(s, RelatedObjectsType);
			if (!callAsAddOn)
				ImportDeepComparison.AddDeepHash(s, (IfcDataStorage)Database, RelatingGroup, addOns);
			ImportIO.Add(s, Factor);

			List<IfcId> adp = null;
			if (addOns != null && addOns.TryGetValue(IfcId, out var p))
				adp = p;
			// The object's own add-on list is hashed as a set, with a null list when addOns has no
			// entry for its id.
			s.Add(SharedDeepComparison.DeepHashExpressSet(Database, adp, addOns, true));

			return s.Inverse;
		}

		/// <summary>
		/// Follows the same field order as DeepHash, so objects equal here feed the same inputs to
		/// the hash.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
			if (item == null)
				return false;
			if (!(item is IfcRelAssignsToGroupByFactor other))
				return false;

			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)other.Database, other.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)other.Database, other.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedObjects, thisAddOns, other.Database, other.RelatedObjects, itemAddOns))
				return false;
			if (RelatedObjectsType != other.RelatedObjectsType)
				return false;
			if (!callAsAddOn && !ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RelatingGroup, thisAddOns, (IfcDataStorage)other.Database, other.RelatingGroup, itemAddOns))
				return false;
			// Plain entry comparison, since Factor holds no id and needs no lookup in either
			// database.
			if (Factor != other.Factor)
				return false;

			List<IfcId> adp = null;
			if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var p))
				adp = p;
			List<IfcId> adp2 = null;
			if (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var p2))
				adp2 = p2;

			// Add-on lists are looked up per side by each object's own id and map, because ids
			// differ between databases.
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, adp, thisAddOns, other.Database, adp2, itemAddOns, true))
				return false;

			return true;
		}
	}
}
