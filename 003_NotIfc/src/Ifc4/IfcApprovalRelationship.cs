/*
 * Stores an IFC4 approval relationship that links one relating approval id to a set of related
 * approval ids, kept in an IfcDatabase under a content hash computed from those attributes and the
 * name and description. Instances reach a database by parsing positional attribute strings, by
 * Spawn (which reuses the lowest id among the ids db.ExistingIfcId returns for a probe built with
 * the same hash), or by the copy methods, which remap ids through a shared map dictionary.
 * RelatedApprovals also serves as the add-on link: AddOnTo reports its ids as hooks, and
 * SpawnAddOnTo replaces it with the single hook id in the target. DeepHash and DeepEquals leave it
 * out when called as an add-on, so such a relationship is matched by its other attributes and its
 * own add-ons.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// IFC4 IfcApprovalRelationship class implementation
    /// </summary>
    /// <remarks>
    /// <para><b>Definitions of inherited attributes:</b></para>
    /// <para><i>Description</i>: Definition from IfcResourceLevelRelationship: Description, a short text explanation for this instance of the relationship.</para>
    /// <para><i>Name</i>: Definition from IfcResourceLevelRelationship: Name, an identification for this instance of the resource level relationship.</para>
    /// </remarks>
    public sealed class IfcApprovalRelationship : IfcResourceLevelRelationship
    {
        public override IfcClassId ClassId() => IfcClassId.IfcApprovalRelationship;

        /// <summary>
        /// <para><b>IFC Definition [net.sf.jsdai.schema.ifc4.IfcApprovalRelationship]:</b></para>
        /// <para><b>RelatingApproval:</b></para>
        /// <para>Approval instance that is related by this relationship.</para>
        /// <para><b>RelatedApprovals:</b></para>
        /// <para>Instances which are referenced together as group through this relationship.</para>
        /// </summary>
        public readonly Entry<IfcId> RelatingApproval;
        /// <summary>
        /// Hashed and compared through the ExpressSet helpers rather than plain equality, and
        /// returned by AddOnTo as the ids this instance hangs from as an add-on.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>/*S[1:?]*/> RelatedApprovals;

        /// <summary>
        /// Computes the content hash from the four attributes, then registers the instance under id
        /// in database; parsing and AddCopyTo rely on this constructor to register what they build.
        /// </summary>
        public IfcApprovalRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingApproval_3, Entry<ReadOnlyCollection<IfcId>> relatedApprovals_4) : this(database, id, name_1, description_2, relatingApproval_3, relatedApprovals_4, ComputeContentHash(name_1, description_2, relatingApproval_3, relatedApprovals_4))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Sets the fields without calling AddToDatabase, which lets Spawn and SpawnDeepCopyTo
        /// build unregistered probes (null database, IfcId.Null) for lookups, or register
        /// explicitly once the new id is chosen.
        /// </summary>
        private IfcApprovalRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingApproval_3, Entry<ReadOnlyCollection<IfcId>> relatedApprovals_4, uint contentHash) : base(database, id, name_1, description_2, contentHash)
        {
            RelatingApproval = relatingApproval_3;
            RelatedApprovals = relatedApprovals_4;
        }

        /// <summary>
        /// Add the instance, if it doesn't already exist.
        /// </summary>
        /// <param name="db">IfcDatabase to add to</param>
        /// <returns>The existing instance, or a new instance.</returns>
        public static IfcApprovalRelationship Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingApproval_3, Entry<ReadOnlyCollection<IfcId>> relatedApprovals_4)
        {
            //Get hash and make quick key to lookup existing db instances
            uint hash = ComputeContentHash(name_1, description_2, relatingApproval_3, relatedApprovals_4);
            // The probe is never added to any database; it only carries the hash and attributes to
            // compare against, and a null result means nothing matched.
            IEnumerable<IfcId> ids = db.ExistingIfcId(new IfcApprovalRelationship(null, IfcId.Null, name_1, description_2, relatingApproval_3, relatedApprovals_4, hash));
            if (ids != null)
            {
                // The smallest numeric Id wins, e.g. matches #12 and #7 return the instance at #7.
                return (IfcApprovalRelationship)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
            }
            else
            {
                // The new id is one past the current maximum, e.g. max 120 gives #121; the private
                // constructor is used so the hash is not computed twice.
                var x = new IfcApprovalRelationship(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, relatingApproval_3, relatedApprovals_4, hash);
                x.AddToDatabase();
                return x;
            }
        }

        /// <summary>
        /// Reads four positional attributes; each failed parse logs an error, clears status and
        /// substitutes a Null entry, and parsing goes on, so an instance is still created and
        /// registered under id even when the returned status is false.
        /// </summary>
        public static (bool, IfcBase) TryApprovalRelationshipFromIfcString(IfcDatabase database, IfcId id, QGuid gid, List<string> data)
        {
            string part;
            bool status = true;
            // Missing trailing positions are read as "$", e.g. a two-item list reads positions 2
            // and 3 as "$".
            part = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> name_1))
            {
                status = false;
                Messages.Handle(Messages.Type.Error, "IfcApprovalRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + part);
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            part = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> description_2))
            {
                status = false;
                Messages.Handle(Messages.Type.Error, "IfcApprovalRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + part);
                description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            part = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> relatingApproval_3))
            {
                status = false;
                Messages.Handle(Messages.Type.Error, "IfcApprovalRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + part);
                relatingApproval_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            part = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(part, out Entry<ReadOnlyCollection<IfcId>> relatedApprovals_4))
            {
                status = false;
                Messages.Handle(Messages.Type.Error, "IfcApprovalRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + part);
                // The set fallback pairs the Null state with ImportIO.EmptyIfcIdCollection instead
                // of a null collection.
                relatedApprovals_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            IfcApprovalRelationship created = new IfcApprovalRelationship(database, id, name_1, description_2, relatingApproval_3, relatedApprovals_4);
            return (status, created);
        }

        /// <summary>
        /// Name and Description are written through SelectToIfcString with the database, while the
        /// two approval references use plain ToIfcString.
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCAPPROVALRELATIONSHIP("
                                              + ImportIO.SelectToIfcString(Name, Database) + ","
                                              + ImportIO.SelectToIfcString(Description, Database) + ","
                                              + ImportIO.ToIfcString(RelatingApproval) + ","
                                              + ImportIO.ToIfcString(RelatedApprovals) + ");";

        /// <summary>
        /// Yields the base class ids first, then RelatingApproval when it holds a non-null value,
        /// then each non-null id in RelatedApprovals; duplicates are not filtered.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId id in base.ReferencedIfcIds())
            {
                yield return id;
            }
            if (RelatingApproval.Data == DataEntry.Value)
            {
                IfcId id = RelatingApproval.Value;
                if (!id.IsNull)
                {
                    yield return RelatingApproval.Value;
                }
            }
            if (RelatedApprovals.Data == DataEntry.Value && RelatedApprovals.Value != null)
            {
                foreach (IfcId id in RelatedApprovals.Value.Where(id => !id.IsNull))
                {
                    yield return id;
                }
            }
        }

        /// <summary>
        /// Remaps this instance's own id and every id-valued attribute through map, then builds the
        /// copy with the registering constructor in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var i = IfcId.IfcIdCopy(map);
            var name_1 = Name.IfcIdCopy(map);
            var description_2 = Description.IfcIdCopy(map);
            var relatingApproval_3 = RelatingApproval.IfcIdCopy(map);
            var relatedApprovals_4 = RelatedApprovals.IfcIdCopy(map);
            new IfcApprovalRelationship(other, i, name_1, description_2, relatingApproval_3, relatedApprovals_4); // Uses the constructor that adds the instance to the database.
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId)) //  This check should not be necessary ( the copy is made when the entity is spawned.)
            {
                // Attributes are spawned before hashing so the hash and the probe use the ids the
                // referenced entities have in the target.
                var name_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_2 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var relatingApproval_3 = RelatingApproval.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var relatedApprovals_4 = RelatedApprovals.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                //Get hash and make quick key to lookup existing instances in the target database
                uint hash = ComputeContentHash(name_1, description_2, relatingApproval_3, relatedApprovals_4);
                IEnumerable<IfcId> ids = target.ExistingIfcId(new IfcApprovalRelationship(null, IfcId.Null, name_1, description_2, relatingApproval_3, relatedApprovals_4, hash));
                //Search for instance with the lowest number
                if (ids != null)
                {
                    // Candidates are tried in ascending id order; the first one DeepEquals accepts
                    // (with add-on mode off, so RelatedApprovals and add-ons count) is mapped and
                    // reused, and its add-ons are not spawned again.
                    foreach (IfcId id in ids.OrderBy(x => x.Id))
                    {
                        var item = (IfcApprovalRelationship)target.GetObject(id); //It is necessary to look up the already "spawned" instance in the target database in order to compare with the "thisID" instance. 
                        // Called on the source instance with the target candidate, so each side
                        // resolves references in its own database and add-on dictionary.
                        if (DeepEquals(thisAddOns, item, targetAddOns, false))
                        {
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }
                // Reached when there were no candidates or none matched deeply; the new id is the
                // target's maximum plus one.
                var spawnedInstanceInTarget = new IfcApprovalRelationship(target, new IfcId(target.MaxIfcId() + 1), name_1, description_2, relatingApproval_3, relatedApprovals_4, hash);
                spawnedInstanceInTarget.AddToDatabase();
                // The mapping is recorded before the add-ons are spawned, since each add-on is
                // hooked to this new target id.
                map.Add(IfcId, spawnedInstanceInTarget.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns))
                {
                    if (addOns != null)
                    {
                        // Add-on ids that do not resolve to an object in the source database are
                        // skipped.
                        foreach (IfcBase addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                        {
                            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawnedInstanceInTarget.IfcId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies this relationship as an add-on of hookId: Name, Description and RelatingApproval
        /// are spawned normally, and RelatedApprovals is replaced by the hook alone.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            if (!map.ContainsKey(IfcId))
            {
                var name_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_2 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var relatingApproval_3 = RelatingApproval.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                //Connect entity to the hook
                var relatedApprovals_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(new[] { hookId }));
                // E.g. a source set {#5, #9} spawned for hook #40 becomes {#40}; Spawn reuses any
                // hash match without a deep comparison.
                var spawnedInstanceInTarget = Spawn(target, name_1, description_2, relatingApproval_3, relatedApprovals_4);
                map.Add(IfcId, spawnedInstanceInTarget.IfcId);

                //Add as add on to the target
                if (targetAddOns.TryGetValue(hookId, out List<IfcId> existingAddon))
                {
                    // Appends the spawned id to the hook's add-on list without checking whether it
                    // is already there.
                    existingAddon.Add(spawnedInstanceInTarget.IfcId);
                }
                else
                {
                    targetAddOns.Add(hookId, new List<IfcId> { spawnedInstanceInTarget.IfcId });
                }
            }
        }

        /// <summary>
        /// Data equality is the same shallow content comparison.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // The class is sealed, so the type test needs no class id check; references are
            // compared as ids, not by what they point to.
            if (item is IfcApprovalRelationship x
                  && Name == x.Name
                  && Description == x.Description
                  && RelatingApproval == x.RelatingApproval
                  && RelatedApprovals.ContentEqualsExpressSet(x.RelatedApprovals)
                )
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        //Content hash does not include addons.
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingApproval_3, Entry<ReadOnlyCollection<IfcId>> relatedApprovals_4)
        {
            // CRC32 over the four attributes in this fixed order; Spawn and SpawnDeepCopyTo both
            // call this, so hash lookups only line up when every hash is built the same way.
            Crc32 hash = new Crc32();
            ImportIO.Add(hash, name_1);
            ImportIO.Add(hash, description_2);
            ImportIO.Add(hash, relatingApproval_3);
            ImportExtensions.AddExpressSet(hash, relatedApprovals_4);
            return hash.Inverse;
        }

        /// <summary>
        /// Empty unless RelatedApprovals holds a value; null ids in the set are filtered out.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (RelatedApprovals.Data == DataEntry.Value && RelatedApprovals.Value != null)
            {
                return RelatedApprovals.Value.Where(id => !id.IsNull);
            }
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes referenced content through the database rather than raw ids; when hashed as an
        /// add-on, the set is left out because SpawnAddOnTo replaces it with the hook.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, RelatingApproval, addOns);
            //  Ignore the RelatedApprovals for add deep hash
            if (!callAsAddOn)
            {
                ImportDeepComparison.AddDeepHashExpressSet(hash, Database, RelatedApprovals, addOns);
            }
            // A missing entry passes null as this instance's add-on list.
            List<IfcId> existingAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> value) ? value : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, existingAddOns, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Returns false on null or another type, then compares each attribute deeply, stopping at
        /// the first difference; RelatedApprovals is skipped in add-on mode, mirroring DeepHash.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            var x = item as IfcApprovalRelationship;
            if (x == null)
            {
                return false;
            }
            if (ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)x.Database, x.Name, itemAddOns) == false)
            {
                return false;
            }
            if (ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)x.Database, x.Description, itemAddOns) == false)
            {
                return false;
            }
            if (ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RelatingApproval, thisAddOns, (IfcDataStorage)x.Database, x.RelatingApproval, itemAddOns) == false)
            {
                return false;
            }
            //  Ignore the RelatedApprovals for add deep equals
            if (!callAsAddOn && ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedApprovals, thisAddOns, x.Database, x.RelatedApprovals, itemAddOns) == false)
            {
                return false;
            }
            List<IfcId> existingAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisExisting) ? thisExisting : null;
            List<IfcId> itemExisting = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> otherExisting) ? otherExisting : null;
            // Each side's add-on list is looked up in its own dictionary by its own id before the
            // two lists are compared.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, existingAddOns, thisAddOns, x.Database, itemExisting, itemAddOns, true);
        }
    }
}
