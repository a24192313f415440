/*
 * Models an IFC4 approval as nine id-valued attribute entries held in an IfcDatabase. It covers
 * parsing from STEP attribute strings, writing an IFCAPPROVAL line, creation without duplicates,
 * copying into another database, and shallow and deep comparison. Creation first computes a
 * content hash over the nine entries. Spawn and SpawnDeepCopyTo then build an unregistered probe
 * carrying that hash and ask the database for matching ids before allocating a new one. The
 * inverse properties at the end rescan the database on every enumeration for relationship entities
 * that point back at this approval.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// <p>Information to support the decision or choice of participants in the process. The IfcApproval entity is used to provide information about the nature of the approval (in a textual form).</p>
    /// </summary>
    public sealed class IfcApproval : IfcBase, IIfcResourceObjectSelect, IIfcBase, IEquatable<IIfcBase>
    {
        /// <summary>
        /// The name used to identify the approval. In many cases the identifier attribute holds a resource/library identifier that identifies the approval with respect to the authority that grants an approval.
        /// </summary>
        public readonly Entry<IfcId> Identifier;

        /// <summary>
        /// A label that designates the approval. This may often be used even where the object, against which the approval is recorded, is itself identified.
        /// </summary>
        public readonly Entry<IfcId> Name;

        /// <summary>
        /// A text expression of the approval.
        /// </summary>
        public readonly Entry<IfcId> Description;

        /// <summary>
        /// The time from which the approval is first applicable.
        /// </summary>
        public readonly Entry<IfcId> TimeOfApproval;

        /// <summary>
        /// An identifier for a status that indicates the status of approval. Status reflects the formal state of approval within a workflow or negotiation process as defined by an external standard or lexicon. A sample of such an enumeration; proposed, approved, submitted, rejected, superseded, retracted.
        /// </summary>
        public readonly Entry<IfcId> Status;

        /// <summary>
        /// A hierarchical level at which the approval is applicable. Levels are defined by external standards or assigned as part of the analysis of agreement requirements.
        /// </summary>
        public readonly Entry<IfcId> Level;

        /// <summary>
        /// To the extent of the approval, a further identification of the dimension of the approval.
        /// </summary>
        public readonly Entry<IfcId> Qualifier;

        /// <summary>
        /// Actor or organization identified as requesting the approval.
        /// </summary>
        public readonly Entry<IfcId> RequestingApproval;

        /// <summary>
        /// Actor or organization identified as giving the approval.
        /// </summary>
        public readonly Entry<IfcId> GivingApproval;

        /// <summary>
        /// Returns the fixed class tag for this entity, which callers can use to tell an approval
        /// apart from other entity kinds without a type test.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcApproval;
        }

        /// <summary>
        /// Public entry point that registers the object: it chains to the private constructor with
        /// a freshly computed content hash, then calls AddToDatabase. Every caller in this class
        /// that goes through it therefore ends with the object stored in the given database. This
        /// includes the parser, even when some attributes failed to parse, and AddCopyTo.
        /// </summary>
        public IfcApproval(IfcDatabase database, IfcId id, Entry<IfcId> identifier_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<IfcId> timeOfApproval_4, Entry<IfcId> status_5, Entry<IfcId> level_6, Entry<IfcId> qualifier_7, Entry<IfcId> requestingApproval_8, Entry<IfcId> givingApproval_9)
            : this(database, id, identifier_1, name_2, description_3, timeOfApproval_4, status_5, level_6, qualifier_7, requestingApproval_8, givingApproval_9, ComputeContentHash(identifier_1, name_2, description_3, timeOfApproval_4, status_5, level_6, qualifier_7, requestingApproval_8, givingApproval_9))
        {
            // Runs only after the chained constructor has assigned all nine fields and the hash,
            // so the database sees a fully built object.
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and does not register the object. Spawn and SpawnDeepCopyTo use
        /// it with a null database and IfcId.Null to build throwaway probes for lookups. They also
        /// use it to build the real object before calling AddToDatabase themselves, which avoids
        /// hashing the entries twice.
        /// </summary>
        private IfcApproval(IfcDatabase database, IfcId id, Entry<IfcId> identifier_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<IfcId> timeOfApproval_4, Entry<IfcId> status_5, Entry<IfcId> level_6, Entry<IfcId> qualifier_7, Entry<IfcId> requestingApproval_8, Entry<IfcId> givingApproval_9, uint contentHash) : base(database, id, contentHash)
        {
            Identifier = identifier_1;
            Name = name_2;
            Description = description_3;
            TimeOfApproval = timeOfApproval_4;
            Status = status_5;
            Level = level_6;
            Qualifier = qualifier_7;
            RequestingApproval = requestingApproval_8;
            GivingApproval = givingApproval_9;
        }

        /// <summary>
        /// Returns an approval with the given attributes, reusing a stored one when the database
        /// reports a match. If ExistingIfcId yields ids 12 and 7, the object with id 7, the
        /// smallest, is returned and nothing is added. Otherwise, if MaxIfcId() is 41, a new
        /// approval with id 42 is created and registered.
        /// </summary>
        public static IfcApproval Spawn(IfcDatabase db, Entry<IfcId> identifier_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<IfcId> timeOfApproval_4, Entry<IfcId> status_5, Entry<IfcId> level_6, Entry<IfcId> qualifier_7, Entry<IfcId> requestingApproval_8, Entry<IfcId> givingApproval_9)
        {
            // The hash is computed once and handed both to the probe and to the new object, so the
            // two always agree.
            uint contentHash = ComputeContentHash(identifier_1, name_2, description_3, timeOfApproval_4, status_5, level_6, qualifier_7, requestingApproval_8, givingApproval_9);
            // The probe has no database and a null id, so only its attribute entries and hash can
            // play a part in the lookup.
            IEnumerable<IfcId> existingId = db.ExistingIfcId(new IfcApproval(null, IfcId.Null, identifier_1, name_2, description_3, timeOfApproval_4, status_5, level_6, qualifier_7, requestingApproval_8, givingApproval_9, contentHash));
            if (existingId != null)
            {
                // Picking the minimum id makes the choice independent of the order in which the
                // database returns its matches.
                return (IfcApproval)db.GetObject(new IfcId(existingId.Select(x => x.Id).Min()));
            }
            // New ids are allocated one above the current maximum, so they are never taken from
            // gaps left lower in the id range.
            IfcApproval newObject = new IfcApproval(db, new IfcId(db.MaxIfcId() + 1), identifier_1, name_2, description_3, timeOfApproval_4, status_5, level_6, qualifier_7, requestingApproval_8, givingApproval_9, contentHash);
            newObject.AddToDatabase();
            return newObject;
        }

        /// <summary>
        /// Builds an approval from a list of already split STEP attribute strings, in declaration
        /// order. The returned flag is false if any attribute failed to parse, but an object is
        /// returned and registered in either case. Each failure is reported through Messages.Handle
        /// and leaves that attribute as a null entry. The guid argument is not read here.
        /// </summary>
        public static (bool OK, IfcBase) TryApprovalFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool ok = true;
            // A list shorter than nine items is tolerated: each missing position is read as "$",
            // the STEP notation for an unset attribute. For example, a list of seven strings
            // leaves RequestingApproval and GivingApproval to be parsed from "$".
            string identifier_1Str = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(identifier_1Str, out Entry<IfcId> identifier_1))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcApproval " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + identifier_1Str);
                // On failure the attribute falls back to a null entry, so later steps such as
                // hashing, ReferencedIfcIds and ToString still see a well-formed value.
                identifier_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string name_2Str = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(name_2Str, out Entry<IfcId> name_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcApproval " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + name_2Str);
                name_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string description_3Str = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(description_3Str, out Entry<IfcId> description_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcApproval " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + description_3Str);
                description_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string timeOfApproval_4Str = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(timeOfApproval_4Str, out Entry<IfcId> timeOfApproval_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcApproval " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + timeOfApproval_4Str);
                timeOfApproval_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string status_5Str = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(status_5Str, out Entry<IfcId> status_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcApproval " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + status_5Str);
                status_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string level_6Str = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(level_6Str, out Entry<IfcId> level_6))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcApproval " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + level_6Str);
                level_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string qualifier_7Str = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(qualifier_7Str, out Entry<IfcId> qualifier_7))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcApproval " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + qualifier_7Str);
                qualifier_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string requestingApproval_8Str = 7 < data.Count ? data[7] : "$";
            // The two actor attributes are read with the select-aware parser, which also receives
            // the database, unlike the seven attributes before them.
            if (!ImportIO.TrySelectFromIfcString(requestingApproval_8Str, database, out Entry<IfcId> requestingApproval_8))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcApproval " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + requestingApproval_8Str);
                requestingApproval_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string givingApproval_9Str = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TrySelectFromIfcString(givingApproval_9Str, database, out Entry<IfcId> givingApproval_9))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcApproval " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + givingApproval_9Str);
                givingApproval_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // Constructing through the public constructor registers the parsed object under the id
            // taken from the file, rather than allocating a new one.
            return ( ok,
                new IfcApproval(database, id, identifier_1, name_2, description_3, timeOfApproval_4, status_5, level_6, qualifier_7, requestingApproval_8, givingApproval_9)
            );
        }

        /// <summary>
        /// Writes the object as one STEP data line: the object's own id, then "= IFCAPPROVAL(", the
        /// nine attributes in declaration order separated by commas, and ");". This order must
        /// match the positions that TryApprovalFromIfcString reads, or a written file will not read
        /// back correctly.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(this.IfcId) + "= IFCAPPROVAL(" + ImportIO.SelectToIfcString(Identifier, this.Database) + "," + ImportIO.SelectToIfcString(Name, this.Database) + "," + ImportIO.SelectToIfcString(Description, this.Database) + "," + ImportIO.SelectToIfcString(TimeOfApproval, this.Database) + "," + ImportIO.SelectToIfcString(Status, this.Database) + "," + ImportIO.SelectToIfcString(Level, this.Database) + "," + ImportIO.SelectToIfcString(Qualifier, this.Database) + "," + ImportIO.SelectToIfcString(RequestingApproval, this.Database) + "," + ImportIO.SelectToIfcString(GivingApproval, this.Database) + ");";
        }

        /// <summary>
        /// Lazily yields the ids this approval points to. An entry is skipped unless its Data state
        /// is Value and its id is not null, so unset or null attributes produce nothing. Attributes
        /// come out in declaration order, and an id referenced by two attributes is yielded twice.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Identifier.Data == DataEntry.Value && !(Identifier.Value.IsNull))
                yield return Identifier.Value;
            if (Name.Data == DataEntry.Value && !(Name.Value.IsNull))
                yield return Name.Value;
            if (Description.Data == DataEntry.Value && !(Description.Value.IsNull))
                yield return Description.Value;
            if (TimeOfApproval.Data == DataEntry.Value && !(TimeOfApproval.Value.IsNull))
                yield return TimeOfApproval.Value;
            if (Status.Data == DataEntry.Value && !(Status.Value.IsNull))
                yield return Status.Value;
            if (Level.Data == DataEntry.Value && !(Level.Value.IsNull))
                yield return Level.Value;
            if (Qualifier.Data == DataEntry.Value && !(Qualifier.Value.IsNull))
                yield return Qualifier.Value;
            if (RequestingApproval.Data == DataEntry.Value && !(RequestingApproval.Value.IsNull))
                yield return RequestingApproval.Value;
            if (GivingApproval.Data == DataEntry.Value && !(GivingApproval.Value.IsNull))
                yield return GivingApproval.Value;
        }

        /// <summary>
        /// Creates a shallow copy in another database. Its own id and every referenced id are
        /// translated through the map with IfcIdCopy. The public constructor then registers the
        /// copy in the target. No duplicate check is made, and referenced objects are not copied.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> identifier_1 = this.Identifier.IfcIdCopy(map);
            Entry<IfcId> name_2 = this.Name.IfcIdCopy(map);
            Entry<IfcId> description_3 = this.Description.IfcIdCopy(map);
            Entry<IfcId> timeOfApproval_4 = this.TimeOfApproval.IfcIdCopy(map);
            Entry<IfcId> status_5 = this.Status.IfcIdCopy(map);
            Entry<IfcId> level_6 = this.Level.IfcIdCopy(map);
            Entry<IfcId> qualifier_7 = this.Qualifier.IfcIdCopy(map);
            Entry<IfcId> requestingApproval_8 = this.RequestingApproval.IfcIdCopy(map);
            Entry<IfcId> givingApproval_9 = this.GivingApproval.IfcIdCopy(map);
            new IfcApproval(other, id, identifier_1, name_2, description_3, timeOfApproval_4, status_5, level_6, qualifier_7, requestingApproval_8, givingApproval_9);
        }

        /// <summary>
        /// Copies this approval into the target database, reusing an equal object there when one
        /// exists, and records the pairing of source id to target id in the map. An id already in
        /// the map returns at once, so each source object is handled at most once per map.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (map.ContainsKey(this.IfcId))
            {
                return;
            }
            // The referenced entries are spawned before the hash is computed. The hash and the
            // lookup are then based on target-side ids, which is what lets a match against
            // existing target objects succeed.
            Entry<IfcId> identifier_1 = this.Identifier.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> name_2 = this.Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> description_3 = this.Description.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> timeOfApproval_4 = this.TimeOfApproval.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> status_5 = this.Status.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> level_6 = this.Level.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> qualifier_7 = this.Qualifier.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> requestingApproval_8 = this.RequestingApproval.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> givingApproval_9 = this.GivingApproval.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
            uint contentHash = ComputeContentHash(identifier_1, name_2, description_3, timeOfApproval_4, status_5, level_6, qualifier_7, requestingApproval_8, givingApproval_9);
            // The database lookup only narrows the candidates; each one must still pass
            // DeepEquals, including its add-on sets, before it is reused.
            IEnumerable<IfcId> existingId = target.ExistingIfcId(new IfcApproval(null, IfcId.Null, identifier_1, name_2, description_3, timeOfApproval_4, status_5, level_6, qualifier_7, requestingApproval_8, givingApproval_9, contentHash));
            if (existingId != null)
            {
                // Candidates are tried in ascending id order, and the first deep-equal one wins,
                // so the choice of reused object does not depend on the lookup's ordering.
                foreach (IfcId existing in existingId.OrderBy(x => x.Id))
                {
                    IfcApproval item = (IfcApproval)target.GetObject(existing);
                    if (this.DeepEquals(thisAddOns, item, targetAddOns, false))
                    {
                        map.Add(this.IfcId, existing);
                        return;
                    }
                }
            }
            // No deep-equal match was found, so a new object is allocated one above the target's
            // current maximum id and registered.
            IfcApproval copyObj = new IfcApproval(target, new IfcId(target.MaxIfcId() + 1), identifier_1, name_2, description_3, timeOfApproval_4, status_5, level_6, qualifier_7, requestingApproval_8, givingApproval_9, contentHash);
            copyObj.AddToDatabase();
            // The mapping is recorded before the add-ons are spawned. Each add-on receives the
            // copy's id as its hook, and the map already knows this object when the add-ons run.
            map.Add(this.IfcId, copyObj.IfcId);
            if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOns) && addOns != null)
            {
                // Add-on ids that no longer resolve to an object in the source database are
                // filtered out and skipped.
                foreach (var item in from x in addOns let y = this.Database.GetObject(x) where y != null select y)
                {
                    item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copyObj.IfcId);
                }
            }
        }

        /// <summary>
        /// Has no body: an approval does nothing when asked to spawn as an add-on, which matches
        /// AddOnTo reporting no hooks.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// For approvals, data equality and content equality are the same test.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return this.SameContent(item);
        }

        /// <summary>
        /// Shallow equality: the other item must be an IfcApproval, and each of the nine entries
        /// must compare equal with the Entry operator, checked in declaration order. Referenced
        /// objects are not followed, so two approvals that point to equal but distinct objects
        /// compare unequal here.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;
            if (!(item is IfcApproval itemObj))
                return false;
            if (Identifier != itemObj.Identifier)
                return false;
            if (Name != itemObj.Name)
                return false;
            if (Description != itemObj.Description)
                return false;
            if (TimeOfApproval != itemObj.TimeOfApproval)
                return false;
            if (Status != itemObj.Status)
                return false;
            if (Level != itemObj.Level)
                return false;
            if (Qualifier != itemObj.Qualifier)
                return false;
            if (RequestingApproval != itemObj.RequestingApproval)
                return false;
            if (GivingApproval != itemObj.GivingApproval)
                return false;
            return true;
        }

        /// <summary>
        /// Feeds the nine entries, in declaration order, into a fresh Crc32 and returns its Inverse
        /// value. Changing the order or the set of entries changes every hash. Hashes computed
        /// under the old and new order will then no longer agree in lookups.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> identifier_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<IfcId> timeOfApproval_4, Entry<IfcId> status_5, Entry<IfcId> level_6, Entry<IfcId> qualifier_7, Entry<IfcId> requestingApproval_8, Entry<IfcId> givingApproval_9)
        {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, identifier_1);
            ImportIO.Add(crc, name_2);
            ImportIO.Add(crc, description_3);
            ImportIO.Add(crc, timeOfApproval_4);
            ImportIO.Add(crc, status_5);
            ImportIO.Add(crc, level_6);
            ImportIO.Add(crc, qualifier_7);
            ImportIO.Add(crc, requestingApproval_8);
            ImportIO.Add(crc, givingApproval_9);
            return crc.Inverse;
        }

        /// <summary>
        /// An approval is never an add-on of another object, so it reports no hook ids.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Deep hash: each attribute is added through ImportDeepComparison.AddDeepHash, which is
        /// given the database and add-on map so it can look beyond the raw id. The hash of the
        /// add-on set keyed by this object's id is then added last. With a null map, or no entry
        /// for this id, a null list is passed for that set.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, this.Database, this.Identifier, addOns);
            ImportDeepComparison.AddDeepHash(crc, this.Database, this.Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, this.Database, this.Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, this.Database, this.TimeOfApproval, addOns);
            ImportDeepComparison.AddDeepHash(crc, this.Database, this.Status, addOns);
            ImportDeepComparison.AddDeepHash(crc, this.Database, this.Level, addOns);
            ImportDeepComparison.AddDeepHash(crc, this.Database, this.Qualifier, addOns);
            ImportDeepComparison.AddDeepHash(crc, this.Database, this.RequestingApproval, addOns);
            ImportDeepComparison.AddDeepHash(crc, this.Database, this.GivingApproval, addOns);
            // Add-ons are looked up by this object's own id, so two approvals with identical
            // attributes but different add-on lists should hash differently.
            List<IfcId> addOnObject = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> value) ? value : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, addOnObject, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Deep equality follows the same sequence as DeepHash: the nine attributes are compared
        /// across the two databases in declaration order, stopping at the first difference. The
        /// add-on sets of both objects are compared last. A null or non-approval item is unequal.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcApproval itemData))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Identifier, thisAddOns, itemData.Database, itemData.Identifier, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, itemData.Database, itemData.Name, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, itemData.Database, itemData.Description, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(this.Database, this.TimeOfApproval, thisAddOns, itemData.Database, itemData.TimeOfApproval, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Status, thisAddOns, itemData.Database, itemData.Status, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Level, thisAddOns, itemData.Database, itemData.Level, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Qualifier, thisAddOns, itemData.Database, itemData.Qualifier, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(this.Database, this.RequestingApproval, thisAddOns, itemData.Database, itemData.RequestingApproval, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(this.Database, this.GivingApproval, thisAddOns, itemData.Database, itemData.GivingApproval, itemAddOns))
            {
                return false;
            }
            // Each side looks up its add-ons in its own map with its own id, because the two
            // objects may live in different databases with different ids.
            List<IfcId> addOnObject = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> value) ? value : null;
            List<IfcId> itemAddOnObject = itemAddOns != null && itemAddOns.TryGetValue(itemData.IfcId, out List<IfcId> itemValue) ? itemValue : null;
            // The final set comparison decides the result once every attribute has matched.
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, addOnObject, thisAddOns, itemData.Database, itemAddOnObject, itemAddOns, true);
        }

        // Start of Ifc4 class specific addition.


        #region Ifc4 class specific addition.

        /// <summary>
        /// All IfcExternalReferenceRelationship entities pointing to this IfcApproval.
        ///<p>Inverse of <see cref="IfcExternalReferenceRelationship.RelatedResourceObjects"/></p>
        /// </summary>
        public IEnumerable<IfcExternalReferenceRelationship> HasExternalReferences => this.Database.GetAllEntitiesOfType(IfcClassId.IfcExternalReferenceRelationship)
                .Select(x => (IfcExternalReferenceRelationship)x)
                .Where(x => x.RelatedResourceObjects.Data == DataEntry.Value && x.RelatedResourceObjects.Value != null && x.RelatedResourceObjects.Value.Contains(this.IfcId));

        /// <summary>
        /// All IfcRelAssociatesApproval entities pointing to this IfcApproval.
        ///<p>Inverse of <see cref="IfcRelAssociatesApproval.RelatingApproval"/></p>
        /// </summary>
        public IEnumerable<IfcRelAssociatesApproval> ApprovedObjects => this.Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssociatesApproval)
                .Select(x => (IfcRelAssociatesApproval)x)
                .Where(x => x.RelatingApproval.Data == DataEntry.Value && x.RelatingApproval.Value == this.IfcId);

        /// <summary>
        /// All IfcResourceApprovalRelationship entities pointing to this IfcApproval.
        ///<p>Inverse of <see cref="IfcResourceApprovalRelationship.RelatingApproval"/></p>
        /// </summary>
        public IEnumerable<IfcResourceApprovalRelationship> ApprovedResources => this.Database.GetAllEntitiesOfType(IfcClassId.IfcResourceApprovalRelationship)
                .Select(x => (IfcResourceApprovalRelationship)x)
                .Where(x => x.RelatingApproval.Data == DataEntry.Value && x.RelatingApproval.Value == this.IfcId);

        /// <summary>
        /// All IfcApprovalRelationship entities pointing to this IfcApproval.
        ///<p>Inverse of <see cref="IfcApprovalRelationship.RelatedApprovals"/></p>
        /// </summary>
        public IEnumerable<IfcApprovalRelationship> IsRelatedWith => this.Database.GetAllEntitiesOfType(IfcClassId.IfcApprovalRelationship)
                .Select(x => (IfcApprovalRelationship)x)
                .Where(x => x.RelatedApprovals.Data == DataEntry.Value && x.RelatedApprovals.Value != null && x.RelatedApprovals.Value.Contains(this.IfcId));

        /// <summary>
        /// All IfcApprovalRelationship entities pointing to this IfcApproval.
        ///<p>Inverse of <see cref="IfcApprovalRelationship.RelatingApproval"/></p>
        /// </summary>
        public IEnumerable<IfcApprovalRelationship> Relates => this.Database.GetAllEntitiesOfType(IfcClassId.IfcApprovalRelationship)
                .Select(x => (IfcApprovalRelationship)x)
                .Where(x => x.RelatingApproval.Data == DataEntry.Value && x.RelatingApproval.Value == this.IfcId);

        #endregion      // Ifc4 class specific addition.

        // End of Ifc4 class specific addition.

    }

}
