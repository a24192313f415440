/*
 * Represents a relationship from one organization to a set of related organizations, stored in an
 * IfcDatabase under an IfcId. Objects enter the database in two ways. The public constructor, used
 * by the parser and AddCopyTo, registers them directly. Spawn and SpawnDeepCopyTo first look for
 * an existing entry with the same CRC32 content hash and reuse it. The related-organization set
 * also serves as the hook list: AddOnTo exposes it, SpawnAddOnTo rewrites it to a single hook, and
 * the deep hash and deep equality skip it when called as an add-on.
 */
using Obtevia;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
namespace NotIfc.Ifc4
{
    #region IfcOrganizationRelationship
    public sealed class IfcOrganizationRelationship : IfcResourceLevelRelationship
    {
        #region IfcOrganizationRelationship Fields
        /// <summary>
        /// Id of the organization on the relating side, wrapped in an Entry so it can be unset
        /// (DataEntry.Null) as well as hold a value; a Null id is skipped when references are
        /// listed.
        /// </summary>
        public readonly Entry<IfcId> RelatingOrganization;
        /// <summary>
        /// Ids of the organizations on the related side; compared and hashed through the set
        /// helpers (ContentEqualsExpressSet, AddExpressSet), and read by AddOnTo as the objects
        /// this relationship hangs off.
        /// </summary>
        public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> RelatedOrganizations;

        #endregion
        #region IfcOrganizationRelationship Constructors
        public override IfcClassId ClassId() => IfcClassId.IfcOrganizationRelationship;
        /// <summary>
        /// Computes the content hash from the arguments, chains to the private constructor, then
        /// registers the object; the parser and AddCopyTo rely on this registration and perform no
        /// content lookup.
        /// </summary>
        public IfcOrganizationRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingOrganization_3, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedOrganizations_4) : this(database, id, name_1, description_2, relatingOrganization_3, relatedOrganizations_4, 
				ComputeContentHash(name_1, description_2, relatingOrganization_3, relatedOrganizations_4))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Builds the object without adding it to any database. Spawn and SpawnDeepCopyTo call it
        /// with a null database and IfcId.Null to make a lookup probe, or with a real database
        /// followed by an explicit AddToDatabase.
        /// </summary>
        IfcOrganizationRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingOrganization_3, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedOrganizations_4, uint contentHash) : base(database, id, name_1, description_2, contentHash)
        {
            this.RelatingOrganization = relatingOrganization_3;
            this.RelatedOrganizations = relatedOrganizations_4;
        }

        #endregion
        #region IfcOrganizationRelationship Methods
        /// <summary>This Spawn method checks that an indentical IfcOrganizationRelationship is not already in the database.
        /// If that is the case, the found identical entry is returned. Otherwise, this IfcOrganizationRelationship is added to the database.</summary>
        public static IfcOrganizationRelationship Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingOrganization_3, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedOrganizations_4)
        {
            // The hash is computed once and shared by the probe and, if nothing matches, the new
            // item, so both carry the same value.
            var contentHash = ComputeContentHash(name_1, description_2, relatingOrganization_3, relatedOrganizations_4);
            
                // The probe has no database and a null id and only serves as the key for
                // ExistingIfcId; a null result means there is no candidate.
                var others = db.ExistingIfcId(new IfcOrganizationRelationship(null, IfcId.Null, name_1, description_2, relatingOrganization_3, relatedOrganizations_4, contentHash));
                if (others != null)
                {
                    // With several candidates the smallest id is returned, so repeated spawns of
                    // the same content resolve to one object; e.g. candidates 12 and 7 give object
                    // 7.
                    return ((IfcOrganizationRelationship)db.GetObject(new IfcId(others.Select(x => x.Id).Min())));
                }
            

            // The new id is one above the current maximum, e.g. highest id 40 gives 41;
            // AddToDatabase must follow because the private constructor does not register.
            var item = new IfcOrganizationRelationship(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, relatingOrganization_3, relatedOrganizations_4, 
				contentHash);
            item.AddToDatabase();
            return item;
        }

        #endregion
        #region IfcOrganizationRelationship Parser
        /// <summary>
        /// Parses the four positional attribute strings in data, treating a missing position as
        /// "$", which is then parsed like any other entry. A failed attribute logs an error, clears
        /// success and falls back to a Null entry. The object is therefore still built and added to
        /// the database, and the bool only tells the caller whether any attribute failed.
        /// </summary>
        public static (bool, IfcBase) TryOrganizationRelationshipFromIfcString(IfcDatabase database, IfcId id, QGuid g, List<string> data)
        {
            bool success = true;
            

            var i_name_1 = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(i_name_1, out Entry<IfcId> name_1))
            {
                success = false; Messages.Handle(Messages.Type.Error, "IfcOrganizationRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i_name_1); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var i_description_2 = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(i_description_2, out Entry<IfcId> description_2))
            {
                success = false; Messages.Handle(Messages.Type.Error, "IfcOrganizationRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i_description_2); description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var i_relatingOrganization_3 = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(i_relatingOrganization_3, out Entry<IfcId> relatingOrganization_3))
            {
                success = false; Messages.Handle(Messages.Type.Error, "IfcOrganizationRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i_relatingOrganization_3); relatingOrganization_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var i_relatedOrganizations_4 = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(i_relatedOrganizations_4, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedOrganizations_4))
            {
                // The set falls back to a Null entry holding ImportIO.EmptyIfcIdCollection rather
                // than null, so later reads of Value see an empty collection.
                success = false; Messages.Handle(Messages.Type.Error, "IfcOrganizationRelationship " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + i_relatedOrganizations_4); relatedOrganizations_4 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            return (success, new IfcOrganizationRelationship(database, id, name_1, description_2, relatingOrganization_3, relatedOrganizations_4));
        }

        #endregion
        #region IfcOrganizationRelationship ToStringMethods
        /// <summary>
        /// Writes the entity line with attributes in the order the parser reads them; Name and
        /// Description go through SelectToIfcString with the owning database, the organization
        /// fields through ToIfcString.
        /// </summary>
        public override string ToString() => this.IfcId.ToIfcString() + "= IFCORGANIZATIONRELATIONSHIP(" +
			Name.SelectToIfcString(Database) + "," +
			Description.SelectToIfcString(Database) + "," +
			RelatingOrganization.ToIfcString() + "," +
			RelatedOrganizations.ToIfcString() + ");";

        #endregion
        #region IfcOrganizationRelationship CopyMethods
        /// <summary>
        /// Yields base references first, then RelatingOrganization if it holds a non-null id, then
        /// each non-null id in RelatedOrganizations; unset entries or a null collection add
        /// nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var referenced in base.ReferencedIfcIds())
            {
                yield return referenced;
            }
            if (RelatingOrganization.Data == DataEntry.Value)
            {
                var id = RelatingOrganization.Value;
                if (!id.IsNull)
                {
                    yield return RelatingOrganization.Value;
                }
            }
            if (RelatedOrganizations.Data == DataEntry.Value && RelatedOrganizations.Value != null)
            {
                foreach (var id in RelatedOrganizations.Value.Where(id => !id.IsNull))
                {
                    yield return id;
                }
            }
        }

        /// <summary>The copy does not content check</summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Each id, this object's own included, goes through IfcIdCopy with map, and the public
            // constructor then registers the copy in other without any content lookup.
            var this_IfcId_h = this.IfcId.IfcIdCopy(map);
			var this_Name_h = this.Name.IfcIdCopy(map);
			var this_Description_h = this.Description.IfcIdCopy(map);
			var this_RelatingOrganization_h = this.RelatingOrganization.IfcIdCopy(map);
			var this_RelatedOrganizations_h = this.RelatedOrganizations.IfcIdCopy(map);
			new IfcOrganizationRelationship(other, this_IfcId_h , this_Name_h, this_Description_h, this_RelatingOrganization_h, this_RelatedOrganizations_h);
        }


        /// <summary>The deep spawn validates all the content before adding a copy.</summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Nothing happens if this object is already mapped, so a second visit through
            // references or add-ons cannot create a duplicate.
            if (!map.ContainsKey(this.IfcId))
            {
                // References are spawned into target first, so the hash and the probe are built
                // from target ids, not source ids.
                var this_Name_h = this.Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var this_Description_h = this.Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var this_RelatingOrganization_h = this.RelatingOrganization.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var this_RelatedOrganizations_h = this.RelatedOrganizations.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var contentHash = ComputeContentHash(this_Name_h, this_Description_h, this_RelatingOrganization_h, this_RelatedOrganizations_h);
                // Candidates sharing the hash are tried in ascending id order with DeepEquals,
                // which also compares add-ons; the first match is mapped and reused, so the lowest
                // matching id wins.
                var others = target.ExistingIfcId(new IfcOrganizationRelationship(null, IfcId.Null, this_Name_h, this_Description_h, this_RelatingOrganization_h, this_RelatedOrganizations_h, contentHash));
                if (others != null)
                {
                    foreach (var otherId in others.OrderBy(x => x.Id))
                    {
                        var other = ((IfcOrganizationRelationship)target.GetObject(otherId));
                        if (this.DeepEquals(thisAddOns, other, targetAddOns, false))
                        {
                            map.Add(this.IfcId, otherId);
                            return;
                        }
                    }
                }
                // With no deep match a new object with id MaxIfcId()+1 is added and mapped before
                // add-ons are spawned, so any add-on that reaches this object through map finds it
                // already copied.
                var new_item = new IfcOrganizationRelationship(target, new IfcId(target.MaxIfcId() + 1), this_Name_h, this_Description_h, this_RelatingOrganization_h, this_RelatedOrganizations_h, 
				contentHash);
                new_item.AddToDatabase();
                map.Add(this.IfcId, new_item.IfcId);
                // The add-ons recorded for this object in the source are copied next, each hooked
                // onto the new target id; ids that resolve to no object are skipped.
                if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId>? ids))
                {
                    if (ids != null)
                    {
                        foreach (var item in ids.Select(id => Database.GetObject(id)).Where(x => x != null))
                        {
                            item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, new_item.IfcId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies this relationship as an add-on of the target object hookId. Name, description and
        /// relating organization are spawned into target, but the related set is replaced by a
        /// one-element set holding hookId. Spawn reuses an entry with identical content if there is
        /// one. The resulting id is appended to targetAddOns under hookId, and a list is created
        /// when the hook has none yet.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            if (!map.ContainsKey(this.IfcId))
            {
                var this_Name_h = this.Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var this_Description_h = this.Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var this_RelatingOrganization_h = this.RelatingOrganization.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var this_RelatedOrganizations_h = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, new System.Collections.ObjectModel.ReadOnlyCollection<IfcId>(new[] { hookId }));
				var new_item = IfcOrganizationRelationship.Spawn(target, this_Name_h, this_Description_h, this_RelatingOrganization_h, this_RelatedOrganizations_h);
                map.Add(this.IfcId, new_item.IfcId);
                if (targetAddOns.TryGetValue(hookId, out List<IfcId>? addOns))
                {
                    addOns.Add(new_item.IfcId);
                }
                else
                {
                    targetAddOns.Add(hookId, new List<IfcId> { new_item.IfcId });
                }
            }
        }

        #endregion
        #region IfcOrganizationRelationship EqualityMethods
        /// <summary>
        /// For this type, data equality is the same as content equality.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase? item)
        {
            if (item != null)
            {
                if (item is IfcOrganizationRelationship other)
                {
                    // Scalar entries are compared with ==, the related organizations through
                    // ContentEqualsExpressSet; null or an item of another type is unequal.
                    return (Name == other.Name) && (Description == other.Description) && (RelatingOrganization == other.RelatingOrganization) && ImportExtensions.ContentEqualsExpressSet(RelatedOrganizations, other.RelatedOrganizations);
                }
            }
            return false;
        }

        /// <summary>
        /// CRC32 over the attributes in declaration order, with the related set added through
        /// AddExpressSet. The constructors, Spawn and SpawnDeepCopyTo all use this function, so
        /// equal inputs give equal hashes.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingOrganization_3, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedOrganizations_4)
        {
            Crc32 crc = new Crc32();

			ImportIO.Add(crc, name_1);
			ImportIO.Add(crc, description_2);
			ImportIO.Add(crc, relatingOrganization_3);
			ImportExtensions.AddExpressSet(crc, relatedOrganizations_4);

            return crc.Inverse;
        }

        #endregion
        #region IfcOrganizationRelationship DeepEqualityMethods
        /// <summary>
        /// The related organizations are the hooks this relationship is an add-on to; an unset or
        /// null set gives none.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {            
            if (RelatedOrganizations.Data == DataEntry.Value && RelatedOrganizations.Value != null)
                return RelatedOrganizations.Value.Where(id => !id.IsNull);
            return Enumerable.Empty<IfcId>();
        }


        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();

			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RelatingOrganization, addOns);;
   
            // When this object is hashed as an add-on of a hook, the related set is left out,
            // because it points back at that hook.
            if (!callAsAddOn)
                ImportDeepComparison.AddDeepHashExpressSet(crc, Database, RelatedOrganizations, addOns);

            // Add-ons attached to this object are folded in as one set hash with callAsAddOn true;
            // an object without add-ons still adds the hash of a null list.
            var List = addOns != null && addOns.TryGetValue(this.IfcId, out var addOn) ? addOn : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, List, addOns, true));

            return crc.Inverse;
        }

        /// <summary>
        /// Stops at the first difference. The related set is skipped in add-on mode, matching
        /// DeepHash. Both objects' add-on lists, each looked up in its own dictionary, must also
        /// match as sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (item is not IfcOrganizationRelationship other) return false;

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, RelatingOrganization, thisAddOns, other.Database, other.RelatingOrganization, itemAddOns))
                return false;
            if (!callAsAddOn && !ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedOrganizations, thisAddOns, other.Database, other.RelatedOrganizations, itemAddOns))
                return false;

            var currentList = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var currentAddOn) ? currentAddOn : null;
			var otherList = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherAddOn) ? otherAddOn : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, currentList, thisAddOns, other.Database, otherList, itemAddOns, true))
                return false;

            return true;
        }

        #endregion
    }
    #endregion
}
