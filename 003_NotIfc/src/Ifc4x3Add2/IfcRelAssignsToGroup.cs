/*
 * Holds one assignment relationship that ties a collection of related object ids to a single
 * relating group id inside an IfcDatabase, along with the inherited guid, owner history, name,
 * description and object-type entries. Instances come from Spawn, from the text parser, from
 * AddCopyTo or from RespawnRelationship. Each of these goes through the public constructor, which
 * hashes the content and then registers the object with AddToDatabase. SameData and SameContent
 * compare the stored entries directly, while DeepHash and DeepEquals follow referenced ids and the
 * add-on lists keyed by id. RespawnRelationship drops deprecated ids, deleting or replacing the
 * object in its database.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public class IfcRelAssignsToGroup : IfcRelAssigns
	{
		/// <summary>
		/// The group the related objects are assigned to; being an Entry it can be in a non-value
		/// state, so the methods below check Data before trusting Value.
		/// </summary>
		public readonly Entry<IfcId /*IfcGroup*/> RelatingGroup;


		// ENTITY

		public override IfcClassId ClassId() => IfcClassId.IfcRelAssignsToGroup;

		/// <summary>
		/// The content hash is computed from the arguments before chaining, because it is handed
		/// down to the base constructor; guid and owner history are not part of it.
		/// </summary>
		public IfcRelAssignsToGroup(IfcDatabase database, IfcId id,
			QGuid				globalId_1,
			Entry<IfcId /*IfcOwnerHistory*/>	ownerHistory_2,
			Entry<IfcId /*IfcLabel*/>	name_3,
			Entry<IfcId /*IfcText*/>	description_4,
			Entry<ReadOnlyCollection<IfcId /*IfcRoot*/>>	relatedObjects_5,
			Entry<bool /*IfcEnum*/>	relatedObjectsType_6,
			Entry<IfcId /*IfcGroup*/>	relatingGroup_7)
			: this(database, id,
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				relatedObjects_5,
				relatedObjectsType_6,
				relatingGroup_7,
				ComputeContentHash(
					name_3,
					description_4,
					relatedObjects_5,
					relatedObjectsType_6,
					relatingGroup_7))
        {
			// Registration happens here and not in the protected constructor, so a derived type
			// can set its own fields and register exactly once.
			AddToDatabase();
		}

		/// <summary>
		/// Sets fields without adding to the database; the derived factor type chains here with a
		/// hash of its own.
		/// </summary>
		protected IfcRelAssignsToGroup(IfcDatabase database, IfcId id,
			QGuid				globalId_1,
			Entry<IfcId /*IfcOwnerHistory*/>	ownerHistory_2,
			Entry<IfcId /*IfcLabel*/>	name_3,
			Entry<IfcId /*IfcText*/>	description_4,
			Entry<ReadOnlyCollection<IfcId /*IfcRoot*/>>	relatedObjects_5,
			Entry<bool /*IfcEnum*/>	relatedObjectsType_6,
			Entry<IfcId /*IfcGroup*/>	relatingGroup_7, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3,
				description_4,
				relatedObjects_5,
				relatedObjectsType_6, contentHash)
        {
			RelatingGroup = relatingGroup_7;
		}

		/// <summary>
		/// Creates and registers a new relationship under a fresh id, and throws if the database
		/// already maps this GlobalId to an id.
		/// </summary>
		public static IfcRelAssignsToGroup Spawn(IfcDatabase db, QGuid globalId_1,
			Entry<IfcId /*IfcOwnerHistory*/>	ownerHistory_2,
			Entry<IfcId /*IfcLabel*/>	name_3,
			Entry<IfcId /*IfcText*/>	description_4,
			Entry<ReadOnlyCollection<IfcId /*IfcRoot*/>>	relatedObjects_5,
			Entry<bool /*IfcEnum*/>	relatedObjectsType_6,
			Entry<IfcId /*IfcGroup*/>	relatingGroup_7)
		{
			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new Exception("IfcRelAssignsToGroup.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one past the current maximum, e.g. a database whose largest id is 41
			// gives 42.
			return new IfcRelAssignsToGroup(db, new IfcId(db.MaxIfcId() + 1),
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				relatedObjects_5,
				relatedObjectsType_6,
				relatingGroup_7);
		}

		/// <summary>
		/// Builds the object from already split attribute strings; data[0] is not read because the
		/// guid arrives parsed. Each attribute is parsed on its own, so a bad field logs an error,
		/// clears valid and leaves a Null entry in that slot, and the object is still created.
		/// </summary>
		public static (bool valid, IfcBase item) TryRelAssignsToGroupFromIfcString(IfcDatabase database,
			IfcId id, QGuid globalId_1, List<string> data)
		{
			bool valid = true;

			// Missing trailing attributes read as "$", e.g. a list of 3 strings gives "$" for
			// data[3] and after.
			var s_ownerHistory_2 = data.Count <= 1 ? "$" : data[1];
			if (!ImportIO.TryFromIfcString(s_ownerHistory_2, out Entry<IfcId /*IfcOwnerHistory*/> fr_ownerHistory_2))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcRelAssignsToGroup " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_ownerHistory_2);
				fr_ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			var s_name_3 = data.Count <= 2 ? "$" : data[2];
			if (!ImportIO.TryFromIfcString(s_name_3, out Entry<IfcId /*IfcLabel*/> fr_name_3))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcRelAssignsToGroup " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_name_3);
				fr_name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			var s_description_4 = data.Count <= 3 ? "$" : data[3];
			if (!ImportIO.TryFromIfcString(s_description_4, out Entry<IfcId /*IfcText*/> fr_description_4))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcRelAssignsToGroup " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_description_4);
				fr_description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			var s_relatedObjects_5 = data.Count <= 4 ? "$" : data[4];
			if (!ImportIO.TryFromIfcString(s_relatedObjects_5, out Entry<ReadOnlyCollection<IfcId /*IfcRoot*/>> fr_relatedObjects_5))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcRelAssignsToGroup " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s_relatedObjects_5);
				// The shared empty collection is used instead of null, so code that enumerates
				// Value sees zero items.
				fr_relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			var s_relatedObjectsType_6 = data.Count <= 5 ? "$" : data[5];
			if (!ImportIO.TryFromIfcString(s_relatedObjectsType_6, out Entry<bool /*IfcEnum*/> fr_relatedObjectsType_6))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcRelAssignsToGroup " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + s_relatedObjectsType_6);
				fr_relatedObjectsType_6 = new Entry<bool>(DataEntry.Null, false);
			}

			var s_relatingGroup_7 = data.Count <= 6 ? "$" : data[6];
			if (!ImportIO.TryFromIfcString(s_relatingGroup_7, out Entry<IfcId /*IfcGroup*/> fr_relatingGroup_7))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcRelAssignsToGroup " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_relatingGroup_7);
				fr_relatingGroup_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// The public constructor runs here, so even a partly invalid record is added to the
			// database; callers learn of failures only through valid.
			return (valid, new IfcRelAssignsToGroup(database, id,
				globalId_1,
				fr_ownerHistory_2,
				fr_name_3,
				fr_description_4,
				fr_relatedObjects_5,
				fr_relatedObjectsType_6,
				fr_relatingGroup_7));
		}

		/// <summary>
		/// Writes one entity line with attributes in constructor order; Name and Description go
		/// through SelectToIfcString with the database, the rest through ToIfcString.
		/// </summary>
		public override string ToString() {
			return IfcId.ToIfcString() + "= IFCRELASSIGNSTOGROUP(" +
				GlobalId.ToIfcString() + "," +
				OwnerHistory.ToIfcString() + "," +
				Name.SelectToIfcString(Database) + "," +
				Description.SelectToIfcString(Database) + "," +
				RelatedObjects.ToIfcString() + "," +
				RelatedObjectsType.ToIfcString() + "," +
				RelatingGroup.ToIfcString() + ");"; }

		public override IfcId GetRelatingObjectId() => RelatingGroup.Value;

		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
				foreach (var id in RelatedObjects.Value.Where(id => !id.IsNull))
					yield return id;
		}

		/// <summary>
		/// Adds the relating group to the inherited references only when it is a present, non-null
		/// id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var i in base.ReferencedIfcIds())
				yield return i;
			if (RelatingGroup.Data == DataEntry.Value)
			{
				var id = RelatingGroup.Value;
				if (!id.IsNull)
					yield return RelatingGroup.Value;
			}
		}

		/// <summary>
		/// Re-creates this object in another database with every id remapped through map; GlobalId
		/// and RelatedObjectsType hold no ids and pass unchanged. The constructor registers the
		/// copy, so nothing is returned.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var us_id = IfcId.IfcIdCopy(map);
			var us_ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var us_name_3 = Name.IfcIdCopy(map);
			var us_description_4 = Description.IfcIdCopy(map);
			var us_relatedObjects_5 = RelatedObjects.IfcIdCopy(map);
			var us_relatingGroup_7 = RelatingGroup.IfcIdCopy(map);

			new IfcRelAssignsToGroup(other, us_id,
				GlobalId,
				us_ownerHistory_2,
				us_name_3,
				us_description_4,
				us_relatedObjects_5,
				RelatedObjectsType,
				us_relatingGroup_7);
		}

		/// <summary>
		/// Returns IfcId.Null when the object was deleted, null when nothing changed, or the id of
		/// a replacement holding the surviving related objects. E.g. related {5,6,7} with
		/// deprecations {6} yields a new object with {5,7}; deprecations {5,6,7} deletes it.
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
			// The collection is rebuilt only when at least one id is deprecated, so an untouched
			// relationship keeps its original entry and changed stays false.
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
				// Also deletes the relationship when its group is absent, null or itself
				// deprecated, even if some related objects survive.
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}

			// Nothing deprecated touched this object, so it stays as it is and null tells the
			// caller there is no new id.
			if (!changed)
				return null;

			// The old object is removed before the replacement carrying the same GlobalId is
			// added, so both never sit in the database together.
			Database.RemoveObject(IfcId);

			return new IfcRelAssignsToGroup(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name,
				Description, ourNewRelatedObjects, RelatedObjectsType, RelatingGroup).IfcId;
        }

		/// <summary>
		/// Adds identity to the check: GlobalId and OwnerHistory must match before the content
		/// fields are compared.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null)
				return false;
			if (item is IfcRelAssignsToGroup other)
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
		/// Leaves out GlobalId and OwnerHistory, the same fields ComputeContentHash leaves out.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null)
				return false;
			if (item is IfcRelAssignsToGroup other)
			{
				// The type test above also accepts derived instances; comparing ClassId rejects
				// them, so this never matches a factor relationship.
				if (IfcClassId.IfcRelAssignsToGroup != other.ClassId())
					return false;
				if (Name != other.Name)
					return false;
				if (Description != other.Description)
					return false;
				// Related objects go through the ExpressSet comparison instead of !=, pairing with
				// AddExpressSet in the content hash.
				if (!RelatedObjects.ContentEqualsExpressSet(other.RelatedObjects))
					return false;
				if (RelatedObjectsType != other.RelatedObjectsType)
					return false;
				if (RelatingGroup != other.RelatingGroup)
					return false;
				return true;
			}
			return false;
		}

		private static uint ComputeContentHash(
				Entry<IfcId /*IfcLabel*/>	name_3,
				Entry<IfcId /*IfcText*/>	description_4,
				Entry<ReadOnlyCollection<IfcId /*IfcRoot*/>>	relatedObjects_5,
				Entry<bool /*IfcEnum*/>	relatedObjectsType_6,
				Entry<IfcId /*IfcGroup*/>	relatingGroup_7)
		{
			// Fields are fed into a Crc32 in a fixed order; changing the order or the set of
			// fields changes the result.
			var s = new Crc32();

			// compute hash from content but NOT including owner history or guid
			ImportIO.Add(s, name_3);
			ImportIO.Add(s, description_4);
			ImportExtensions.AddExpressSet(s, relatedObjects_5);
			ImportIO.Add(s, relatedObjectsType_6);
			ImportIO.Add(s, relatingGroup_7);
			return s.Inverse;
		}

		/// <summary>
		/// Reports the relating group as the object this relationship attaches to, or nothing when
		/// it is absent or null.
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
		/// Hashes content by following referenced ids into the database and the addOns map instead
		/// of hashing raw ids, then folds in the hash of this object's own add-on list.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
			var s = new Crc32();

			ImportDeepComparison.AddDeepHash(s, (IfcDataStorage)Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(s, (IfcDataStorage)Database, Description, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(s, Database, RelatedObjects, addOns);
			ImportIO.Add(s, RelatedObjectsType);
			// When hashed as an add-on, RelatingGroup is skipped; it is the id AddOnTo reports for
			// this object.
			if (!callAsAddOn)
				ImportDeepComparison.AddDeepHash(s, (IfcDataStorage)Database, RelatingGroup, addOns);

			List<IfcId> adp = null;
			// An object with no entry in addOns passes a null list to DeepHashExpressSet.
			if (addOns != null && addOns.TryGetValue(IfcId, out var p))
				adp = p;
			s.Add(SharedDeepComparison.DeepHashExpressSet(Database, adp, addOns, true));

			return s.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash field by field, including skipping RelatingGroup when callAsAddOn is
		/// true and comparing the two add-on lists last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
			if (item == null)
				return false;
			if (!(item is IfcRelAssignsToGroup other))
				return false;
			if (IfcClassId.IfcRelAssignsToGroup != other.ClassId())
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

			List<IfcId> adp = null;
			if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var p))
				adp = p;
			List<IfcId> adp2 = null;
			if (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var p2))
				adp2 = p2;


			// Each side's add-on list is looked up by its own id in its own map, since the two
			// objects may live in different databases with different ids.
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, adp, thisAddOns, other.Database, adp2, itemAddOns, true))
				return false;

			return true;
		}
	}
}
