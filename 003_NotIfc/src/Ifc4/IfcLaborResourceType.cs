/*
 * Models one IFC4 labor resource type record that lives in an IfcDatabase, and moves it between
 * STEP text, database instances and hashes. Records are read from parsed STEP attribute strings by
 * TryLaborResourceTypeFromIfcString and written back by ToString, with the same attribute order
 * both ways. Spawn, AddCopyTo and SpawnDeepCopyTo create new records and register them with
 * AddToDatabase. The deep copy reuses an equal record already in the target when it finds one. A
 * content hash, computed once at construction, and the SameContent, DeepHash and DeepEquals
 * comparisons all cover the same content attributes, so a change to one must be mirrored in the
 * others.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// <para>
    ///    This entity defines the characteristics of a resource that is designated to be labor.
    ///   
    /// </para>
    /// ENTITY <see href="http://www.buildingsmart-tech.org/ifc/IFC4/final/HTML/link/ifclaborresourcetype.htm">IfcLaborResourceType</see>; 
    /// <para>
    /// HISTORY: New entity in <see href="http://www.buildingsmart-tech.org/ifc/IFC4/final/HTML/link/notes/resource-additions.htm">IFC4</see>. 
    ///  <br /> Formal Propositions: <br />
    /// 
    ///  
    /// <br />
    /// The Entity IfcLaborResourceType is specifically designed to define a labor resource independent of IfcTask and IfcCostItem.
    /// <br />
    /// </para>
    /// </summary>
    public sealed class IfcLaborResourceType : IfcConstructionResourceType
    {
        /// <summary>
        /// Optional attribute. <br />
        /// SELECT <see cref="IfcLaborResourceTypeEnum"/>
        /// <para>
        /// A description specifying the predefined type for labor resources. If the attribute ResourceType of the supertype IfcResource is empty, then it shall be asserted that ResourceType equals the supplied predefined type.
        /// </para>
        /// </summary>
        public readonly Entry<IfcLaborResourceTypeEnum> PredefinedType;

        // Database
        public override IfcClassId ClassId()
        {
            // The database uses this id to tell entity kinds apart, for example when it parses or
            // looks up records by class.
            return IfcClassId.IfcLaborResourceType;
        }

        /// <summary>
        /// Computes the content hash from the ten content attributes before chaining to the private
        /// constructor. GlobalId and OwnerHistory are left out of the hash, so two records that
        /// differ only in those two values hash alike.
        /// </summary>
        public IfcLaborResourceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<IfcLaborResourceTypeEnum> predefinedType_12)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12))
        {
            // Registration runs only after every field, PredefinedType included, has been assigned
            // by the chained constructor. Any object built through this constructor therefore
            // lands in the database. The private constructor skips this step, which lets callers
            // build unregistered probe objects.
            AddToDatabase();
        }

        // Database SpawnCopy
        private IfcLaborResourceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<IfcLaborResourceTypeEnum> predefinedType_12, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, contentHash)
        {
            // This is the only attribute that belongs to this type; the base constructor stores
            // all the others, plus the precomputed hash.
            this.PredefinedType = predefinedType_12;
        }

        /// <summary>
        /// Constructs <c>IfcLaborResourceType</c>.<br />
        /// Important! Spawn doesn't set all optional inverse attributes.
        /// </summary>
        public static IfcLaborResourceType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<IfcLaborResourceTypeEnum> predefinedType_12)
        {
            // A non-null id means the guid is already taken. Spawning stops here rather than
            // creating a second record with the same GlobalId.
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new Exception("IfcLaborResourceType.Spawn : database already contains guid " + globalId_1.IfcGuid);

            // The new id is one past the current maximum; for example, when the highest id is 41,
            // the new record gets 42. The public constructor then hashes and registers it.
            return new IfcLaborResourceType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12);
        }

        /// <summary>
        /// Constructs <c>IfcLaborResourceType</c> from IFC-file string.
        /// </summary>
        public static (bool allOk, IfcBase ifcObject) TryLaborResourceTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // Stays true only when every attribute parses. A failure does not abort the loop: each
            // bad field is logged, replaced by a Null entry, and the remaining fields are still
            // parsed, so one pass reports every error.
            bool allOk = true;
            string d;
            #pragma warning disable CS0219
            // data[i] holds attribute i+1. data[0] would be the GlobalId, which the caller has
            // already parsed and passed in as globalId_1, so reading starts at index 1. Missing
            // trailing attributes fall back to "$", the STEP mark for an unset value, so a short
            // list still yields a record.
            d = 1 < data.Count ? data[1] : "$";
            // OwnerHistory_2 : Entry<IfcId>
            Entry<IfcId> ownerHistory_2;
            // On failure the out value is not used. The block below overwrites it with an explicit
            // Null entry.
            if (!ImportIO.TryFromIfcString(d, out ownerHistory_2))
            {
                allOk = false;
                Messages.Handle(Messages.Type.Error, "IfcLaborResourceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d = 2 < data.Count ? data[2] : "$";
            // Name_3 : Entry<IfcId>
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(d, out name_3))
            {
                allOk = false;
                Messages.Handle(Messages.Type.Error, "IfcLaborResourceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d = 3 < data.Count ? data[3] : "$";
            // Description_4 : Entry<IfcId>
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(d, out description_4))
            {
                allOk = false;
                Messages.Handle(Messages.Type.Error, "IfcLaborResourceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d = 4 < data.Count ? data[4] : "$";
            // ApplicableOccurrence_5 : Entry<IfcId>
            Entry<IfcId> applicableOccurrence_5;
            if (!ImportIO.TryFromIfcString(d, out applicableOccurrence_5))
            {
                allOk = false;
                Messages.Handle(Messages.Type.Error, "IfcLaborResourceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d = 5 < data.Count ? data[5] : "$";
            // HasPropertySets_6 : Entry<ReadOnlyCollection<IfcId>>
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
            if (!ImportIO.TryFromIfcString(d, out hasPropertySets_6))
            {
                allOk = false;
                Messages.Handle(Messages.Type.Error, "IfcLaborResourceType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + d);
                // Collection attributes fall back to a shared empty id collection rather than a
                // null reference, so later copy, hash and compare code can walk them without a
                // null check.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            d = 6 < data.Count ? data[6] : "$";
            // Identification_7 : Entry<IfcId>
            Entry<IfcId> identification_7;
            if (!ImportIO.TryFromIfcString(d, out identification_7))
            {
                allOk = false;
                Messages.Handle(Messages.Type.Error, "IfcLaborResourceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
                identification_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d = 7 < data.Count ? data[7] : "$";
            // LongDescription_8 : Entry<IfcId>
            Entry<IfcId> longDescription_8;
            if (!ImportIO.TryFromIfcString(d, out longDescription_8))
            {
                allOk = false;
                Messages.Handle(Messages.Type.Error, "IfcLaborResourceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
                longDescription_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d = 8 < data.Count ? data[8] : "$";
            // ResourceType_9 : Entry<IfcId>
            Entry<IfcId> resourceType_9;
            if (!ImportIO.TryFromIfcString(d, out resourceType_9))
            {
                allOk = false;
                Messages.Handle(Messages.Type.Error, "IfcLaborResourceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
                resourceType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d = 9 < data.Count ? data[9] : "$";
            // BaseCosts_10 : Entry<ReadOnlyCollection<IfcId>>
            Entry<ReadOnlyCollection<IfcId>> baseCosts_10;
            if (!ImportIO.TryFromIfcString(d, out baseCosts_10))
            {
                allOk = false;
                Messages.Handle(Messages.Type.Error, "IfcLaborResourceType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + d);
                baseCosts_10 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            d = 10 < data.Count ? data[10] : "$";
            // BaseQuantity_11 : Entry<IfcId>
            Entry<IfcId> baseQuantity_11;
            if (!ImportIO.TryFromIfcString(d, out baseQuantity_11))
            {
                allOk = false;
                Messages.Handle(Messages.Type.Error, "IfcLaborResourceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
                baseQuantity_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d = 11 < data.Count ? data[11] : "$";
            // PredefinedType_12 : Entry<IfcLaborResourceTypeEnum>
            Entry<IfcLaborResourceTypeEnum> predefinedType_12;
            if (!ImportIO.TryFromIfcString(d, out predefinedType_12))
            {
                allOk = false;
                Messages.Handle(Messages.Type.Error, "IfcLaborResourceType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcLaborResourceTypeEnum> from " + d);
                // The enum fallback pairs DataEntry.Null with the NULL member. The hashes then add
                // only the Null flag byte for this attribute.
                predefinedType_12 = new Entry<IfcLaborResourceTypeEnum>(DataEntry.Null, IfcLaborResourceTypeEnum.NULL);
            }
            #pragma warning restore CS0219

            // The record is built through the public constructor, so it is added to the database
            // even when allOk is false. Callers must check allOk to learn that some attributes
            // were replaced by Null.
            IfcLaborResourceType laborResourceType = new IfcLaborResourceType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12);
            return (allOk, laborResourceType);
        }

        // IIfcBase
        public override string ToString()
        {
            // The attribute order here must match the data index order the parser reads: GlobalId
            // first and PredefinedType last. Id-valued attributes passed through SelectToIfcString
            // are resolved against this record's Database, while the collections, BaseQuantity and
            // the enum use their plain ToIfcString.
            return this.IfcId.ToIfcString()
                 + "= IFCLABORRESOURCETYPE("
                 + GlobalId.ToIfcString() + ","
                 + OwnerHistory.ToIfcString() + ","
                 + Name.SelectToIfcString(Database) + ","
                 + Description.SelectToIfcString(Database) + ","
                 + ApplicableOccurrence.SelectToIfcString(Database) + ","
                 + HasPropertySets.ToIfcString() + ","
                 + Identification.SelectToIfcString(Database) + ","
                 + LongDescription.SelectToIfcString(Database) + ","
                 + ResourceType.SelectToIfcString(Database) + ","
                 + BaseCosts.ToIfcString() + ","
                 + BaseQuantity.ToIfcString() + ","
                 + PredefinedType.ToIfcString()
                 + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType is an enum and refers to no other record, so this type adds no
            // references beyond those the base reports.
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id-bearing attribute is translated through map into the other database's ids.
            // PredefinedType and GlobalId carry no ids and are passed through unchanged below.
            IfcId copyIfcId = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> copyOwnerHistory = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> copyName = Name.IfcIdCopy(map);
            Entry<IfcId> copyDescription = Description.IfcIdCopy(map);
            Entry<IfcId> copyApplicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> copyHasPropertySets = HasPropertySets.IfcIdCopy(map);
            Entry<IfcId> copyIdentification = Identification.IfcIdCopy(map);
            Entry<IfcId> copyLongDescription = LongDescription.IfcIdCopy(map);
            Entry<IfcId> copyResourceType = ResourceType.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> copyBaseCosts = BaseCosts.IfcIdCopy(map);
            Entry<IfcId> copyBaseQuantity = BaseQuantity.IfcIdCopy(map);
            // The public constructor recomputes the hash from the mapped values and registers the
            // copy in other. The instance is not kept because registration already places it
            // there.
            new IfcLaborResourceType(other, copyIfcId, GlobalId, copyOwnerHistory, copyName, copyDescription, copyApplicableOccurrence, copyHasPropertySets, copyIdentification, copyLongDescription, copyResourceType, copyBaseCosts, copyBaseQuantity, PredefinedType);
        }

        // IIfcBase
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An id already in map has been copied or matched earlier in this deep copy, so the
            // method does nothing. This also stops repeated work when several records reference
            // this one.
            if (!map.ContainsKey(this.IfcId))
            {
                // References are spawned first, depth first, so every copy* value already holds
                // ids that are valid in target before this record's own copy or match is decided.
                Entry<IfcId> copyOwnerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> copyName = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> copyDescription = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> copyApplicableOccurrence = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> copyHasPropertySets = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> copyIdentification = Identification.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> copyLongDescription = LongDescription.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> copyResourceType = ResourceType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> copyBaseCosts = BaseCosts.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> copyBaseQuantity = BaseQuantity.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // The original GlobalId is kept when target does not have it yet; otherwise
                // target.SpawnGuid supplies another one, so the target never ends up with two
                // records sharing a guid.
                QGuid spawnGuid = target.GetIfcIdForGuid(GlobalId) == null
                    ? GlobalId
                    : target.SpawnGuid();
                // The hash is taken over the translated references. It then matches the content
                // hash that a record in target with the same content would hold.
                uint contentHash = ComputeContentHash(copyName, copyDescription, copyApplicableOccurrence, copyHasPropertySets, copyIdentification, copyLongDescription, copyResourceType, copyBaseCosts, copyBaseQuantity, PredefinedType);
                // The probe is built through the private constructor with a null database and
                // IfcId.Null. It is therefore never registered and serves only as the lookup key
                // for ExistingIfcId.
                IEnumerable<IfcId> existingIfcId = target.ExistingIfcId(new IfcLaborResourceType(null, IfcId.Null, spawnGuid, copyOwnerHistory, copyName, copyDescription, copyApplicableOccurrence, copyHasPropertySets, copyIdentification, copyLongDescription, copyResourceType, copyBaseCosts, copyBaseQuantity, PredefinedType, contentHash));
                if (existingIfcId != null)
                {
                    // Candidates are tried in ascending id order, so when several existing records
                    // match, the one with the lowest id is always chosen and repeated runs map the
                    // same way.
                    foreach (IfcId existingId in existingIfcId.OrderBy(x => x.Id))
                    {
                        IfcLaborResourceType existingItem = (IfcLaborResourceType)target.GetObject(existingId);
                        // Passing false compares the record as a main entity, not as an add-on.
                        // Equality here also covers add-ons through the two add-on dictionaries.
                        if (DeepEquals(thisAddOns, existingItem, targetAddOns, false))
                        {
                            // Fast forward add mapping if existing object exist.
                            map.Add(this.IfcId, existingId);
                            // On a match no new record is made; later references to this record
                            // are redirected to the existing one through map.
                            return;
                        }
                    }
                }
                // Uses the private constructor with the hash already computed. Unlike the public
                // constructor, it does not register the object, hence the explicit call on the
                // next line.
                IfcLaborResourceType copy = new IfcLaborResourceType(target, new IfcId(target.MaxIfcId() + 1), spawnGuid, copyOwnerHistory, copyName, copyDescription, copyApplicableOccurrence, copyHasPropertySets, copyIdentification, copyLongDescription, copyResourceType, copyBaseCosts, copyBaseQuantity, PredefinedType, contentHash);
                copy.AddToDatabase();
                // The mapping is stored before add-ons are spawned so that any add-on path that
                // looks up this record through map finds the new copy.
                map.Add(this.IfcId, copy.IfcId);
                List<IfcId> addOn;
                // Add-ons listed for this record in the source are re-created against copy.IfcId
                // as their hook. Ids that no longer resolve to an object in Database are skipped
                // by the null filter.
                if (thisAddOns.TryGetValue(this.IfcId, out addOn) && addOn != null)
                {
                    foreach (IfcBase subObject in addOn.Select(id => Database.GetObject(id)).Where(x => x != null))
                        subObject.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
                }
            }
        }


        // IIfcBase
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }


        /// <summary>
        /// Stricter than SameContent: it also requires the same GlobalId and OwnerHistory, which
        /// the content check and content hash leave out.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null)
                return false;

            if (!(item is IfcLaborResourceType other))
                return false;

            return this.GlobalId == other.GlobalId
                && this.OwnerHistory == other.OwnerHistory
                && this.SameContent(other);
        }

        // IIfcBase
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;

            if (!(item is IfcLaborResourceType other))
                return false;

            // The attributes checked here are exactly those fed to ComputeContentHash.
            // HasPropertySets uses the Express set comparison in both places, while BaseCosts uses
            // the plain comparison in both. Keep the two methods in step when adding attributes.
            return this.Name == other.Name
                && this.Description == other.Description
                && this.ApplicableOccurrence == other.ApplicableOccurrence
                && this.HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)
                && this.Identification == other.Identification
                && this.LongDescription == other.LongDescription
                && this.ResourceType == other.ResourceType
                && this.BaseCosts.ContentEquals(other.BaseCosts)
                && this.BaseQuantity == other.BaseQuantity
                && this.PredefinedType == other.PredefinedType;
        }

        // IIfcBase
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<IfcLaborResourceTypeEnum> predefinedType_12)
        {
            // Hashes only the content attributes in a fixed order; reordering these calls changes
            // every stored hash.
            Crc32 hashCrc32 = new Crc32();
            hashCrc32.Add(name_3);
            hashCrc32.Add(description_4);
            hashCrc32.Add(applicableOccurrence_5);
            hashCrc32.AddExpressSet(hasPropertySets_6);
            hashCrc32.Add(identification_7);
            hashCrc32.Add(longDescription_8);
            hashCrc32.Add(resourceType_9);
            hashCrc32.Add(baseCosts_10);
            hashCrc32.Add(baseQuantity_11);
            // The Data flag is always hashed, but the enum value only when Data is Value. An unset
            // entry contributes one byte and a set entry two, so unset entries hash alike whatever
            // their placeholder value.
            hashCrc32.Add((byte)predefinedType_12.Data);
            if (predefinedType_12.Data == DataEntry.Value)
                hashCrc32.Add((byte)predefinedType_12.Value);

            return hashCrc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // This type lists no records that it hooks onto as an add-on.
            return Enumerable.Empty<IfcId>();
        }

        // IIfcBase
        /// <summary>
        /// Computes a Crc32 hash from the values of this entity.
        /// </summary>
        /// <param name="addOns">Dictionary contains lists of the entity's add-on entities.</param>
        /// <param name="callAsAddOn">False (recommended). Method determines if the item is an add-on itself or not.</param>
        /// <returns>Returns an unsigned integer hash based on Crc32 contents in this entity.</returns>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Mirrors ComputeContentHash, but each reference is resolved through Database and the
            // referenced record's deep hash is added, so equal structures in different databases
            // give equal hashes even when their ids differ.
            Crc32 hashCrc32 = new Crc32();
            ImportDeepComparison.AddDeepHash(hashCrc32, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hashCrc32, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hashCrc32, Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(hashCrc32, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(hashCrc32, Database, Identification, addOns);
            ImportDeepComparison.AddDeepHash(hashCrc32, Database, LongDescription, addOns);
            ImportDeepComparison.AddDeepHash(hashCrc32, Database, ResourceType, addOns);
            ImportDeepComparison.AddDeepHash(hashCrc32, Database, BaseCosts, addOns);
            ImportDeepComparison.AddDeepHash(hashCrc32, Database, BaseQuantity, addOns);
            // The enum carries no reference, so it is hashed directly, using the same
            // flag-then-value rule as ComputeContentHash.
            hashCrc32.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                hashCrc32.Add((byte)PredefinedType.Value);
            // A record with no entry in addOns, or a null addOns dictionary, yields a null list.
            // That null list is still hashed in the next step, so records with and without add-ons
            // are folded in the same way.
            List<IfcId> addOn = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> thisAddOn)) ? thisAddOn : null;
            hashCrc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
            return hashCrc32.Inverse;
        }

        /// <summary>
        /// Makes a deep compare of the values in this entity.
        /// </summary>
        /// <param name="thisAddOns">Collection of add-on entities for this entity.</param>
        /// <param name="item">Item to compare with.</param>
        /// <param name="itemAddOns">optional collection of add.ons for item to compare with.</param>
        /// The optional collection makes comparison possible between different datasets.
        /// <param name="callAsAddOn">False (recommended), item compared as an add-on itself.</param>
        /// <returns>Returns <c>true</c> value if all entries are equal</returns>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;

            if (!(item is IfcLaborResourceType entity))
                return false;

            // Each side resolves its references in its own database, which is what lets
            // SpawnDeepCopyTo compare a source record against candidates in the target. The first
            // difference found returns false without checking the rest.
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, entity.Database, entity.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, entity.Database, entity.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, entity.Database, entity.ApplicableOccurrence, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, entity.Database, entity.HasPropertySets, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, entity.Database, entity.Identification, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, LongDescription, thisAddOns, entity.Database, entity.LongDescription, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ResourceType, thisAddOns, entity.Database, entity.ResourceType, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, BaseCosts, thisAddOns, entity.Database, entity.BaseCosts, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, BaseQuantity, thisAddOns, entity.Database, entity.BaseQuantity, itemAddOns))
                return false;
            // Entry equality is used directly here because the enum refers to no other record.
            if (PredefinedType != entity.PredefinedType)
                return false;
            // Add-on lists are looked up per side, each in its own dictionary. A missing entry or
            // a null dictionary gives null, which is then compared as a set against the other
            // side's list.
            List<IfcId> addOn = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> _thisAddOn)) ? _thisAddOn : null;
            List<IfcId> addOnItem = (itemAddOns != null && itemAddOns.TryGetValue(entity.IfcId, out List<IfcId> _itemAddOn)) ? _itemAddOn : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, entity.Database, addOnItem, itemAddOns, true))
                return false;
            return true;
        }

    }
}
