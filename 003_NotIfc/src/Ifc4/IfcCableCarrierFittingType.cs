/*
 * Models an IFC4 cable carrier fitting type as an immutable record that lives in an IfcDatabase
 * and is identified by an IfcId and a GlobalId. Objects come from Spawn, from parsing a STEP
 * attribute list, or from copying out of another database. The public constructor registers the
 * new object in its database. The private constructor does not, so probe objects and deep copies
 * control their own registration. Equality is layered: SameData adds GlobalId and OwnerHistory to
 * SameContent, ComputeContentHash hashes the same fields as SameContent, and DeepHash and
 * DeepEquals follow referenced objects and add-ons through the database.
 */
namespace NotIfc.Ifc4
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// Definition from IFC4 documentation:
    /// A cable carrier fitting type specifies commonly shared information for occurrences of cable carrier fittings, this 
    /// includes their type name and their predefined type. The set of shared type information is related to all occurrences 
    /// of this type (and to subtypes if they exist).
    /// CableCarrierFitting types are provided by instantiating IfcCableCarrierFittingType, and assigning it to the 
    /// IfcCableCarrierFitting by using IfcRelDefinesByType.
    /// In case of a material usage definition is given only one single IfcMaterial is allowed to be assigned to 
    /// occurrences of that type, such as for example in case of extruded profiles that have a constant material 
    /// composition along the direction of the beam axis.
    /// If full representations are given, they define the specific three dimensional geometric shape of the cable carrier 
    /// fitting type, in its local coordinate system. Note that a type can only have RepresentationMaps for shape instances with 
    /// MappedRepresentation ("Body"), while the product (occurrence element) within its individual representation may 
    /// consist of different representation maps.
    /// </summary>
    public sealed class IfcCableCarrierFittingType : IfcFlowFittingType
    {
        /// <summary>
        /// Definition from IFC2x3 documentation: 
        /// The component type of a cable carrier.
        /// </summary>
        public readonly Entry<IfcCableCarrierFittingTypeEnum> PredefinedType;

        /// <summary>
        /// Fixed class tag for this entity, distinct from the per-object IfcId.
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcCableCarrierFittingType; }

        /// <summary>
        /// Public construction path: computes the content hash from the attributes, then registers
        /// the object via AddToDatabase. Any object built through this constructor, including
        /// parsed and AddCopyTo copies, ends up in the given database.
        /// </summary>
        public IfcCableCarrierFittingType(
            IfcDatabase database, IfcId id,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcCableCarrierFittingTypeEnum> predefinedType_10
            ) 
            : this(
            database, id, 
            globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10,
            ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)
            )
        { this.AddToDatabase(); }
        
        /// <summary>
        /// Takes a precomputed content hash and does not register the object. SpawnDeepCopyTo uses
        /// it both for an unregistered probe with a null database and for a copy it registers
        /// itself.
        /// </summary>
        private IfcCableCarrierFittingType(
            IfcDatabase database, IfcId id,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcCableCarrierFittingTypeEnum> predefinedType_10,
            uint contentHash
            ) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            // PredefinedType is the only attribute this class adds; all other attributes are
            // stored by the base class.
            this.PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Creates a brand-new object in db under a new id. It refuses to reuse a GlobalId that db
        /// already knows.
        /// </summary>
        public static IfcCableCarrierFittingType Spawn(
            IfcDatabase db,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcCableCarrierFittingTypeEnum> predefinedType_10
            )
        {
            // GlobalId uniqueness per database is enforced here by throwing instead of returning
            // null.
            if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcCableCarrierFittingType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one above the current maximum, for example a database whose highest id
            // is 41 gets #42. The public constructor then registers it.
            return new IfcCableCarrierFittingType(db, new IfcId(db.MaxIfcId() + 1),
             globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10
             );
        }
        
        /// <summary>
        /// Builds an object from the split STEP attribute strings. Index 0 is the GlobalId, already
        /// parsed by the caller, and indices 1 to 9 follow the attribute order used by ToString. A
        /// parse failure does not abort: it logs an error, substitutes a null entry, clears
        /// success, and the object is still created and registered.
        /// </summary>
        public static (bool success, IfcBase item) TryCableCarrierFittingTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
                string part;
                bool success = true;
                // A short attribute list is tolerated: a missing index is read as "$", the STEP
                // unset marker. For example, a list of 6 strings leaves attributes 6 to 9 unset.
                part = (1 < data.Count) ? data[1] : "$";
                // Every attribute below repeats this pattern. The fallback for a reference is
                // Entry with DataEntry.Null and IfcId.Null, and for a list it is the shared empty
                // id collection.
                if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> ownerHistory_2))
                { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + part); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
                part = (2 < data.Count) ? data[2] : "$";
                if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> name_3))
                { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + part); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
                part = (3 < data.Count) ? data[3] : "$";
                if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> description_4))
                { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + part); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
                part = (4 < data.Count) ? data[4] : "$";
                if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> applicableOccurrence_5))
                { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + part); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
                part = (5 < data.Count) ? data[5] : "$";
                if (!ImportIO.TryFromIfcString(part, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
                { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + part); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
                part = (6 < data.Count) ? data[6] : "$";
                if (!ImportIO.TryFromIfcString(part, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
                { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + part); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
                part = (7 < data.Count) ? data[7] : "$";
                if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> tag_8))
                { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + part); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
                part = (8 < data.Count) ? data[8] : "$";
                if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> elementType_9))
                { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + part); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
                part = (9 < data.Count) ? data[9] : "$";
                // The enum fallback uses IfcCableCarrierFittingTypeEnum.NULL so that a failed
                // parse still yields a null entry rather than a real fitting kind.
                if (!ImportIO.TryFromIfcString(part, out Entry<IfcCableCarrierFittingTypeEnum> predefinedType_10))
                { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcCableCarrierFittingTypeEnum> from " + part); predefinedType_10 = new Entry<IfcCableCarrierFittingTypeEnum>(DataEntry.Null, IfcCableCarrierFittingTypeEnum.NULL); }
            // The tuple reports whether all ten attributes parsed. The object is returned either
            // way, so callers must check success themselves.
            return (success, new IfcCableCarrierFittingType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }
        
        public override string ToString()
        {
            // Writes the STEP instance line, with attributes in the same order the parser reads
            // them. The single-reference attributes other than OwnerHistory go through
            // SelectToIfcString with the owning Database, so writing them depends on that
            // database.
            return ImportIO.ToIfcString(IfcId) + "= IFCCABLECARRIERFITTINGTYPE("
             + global::ImportIO.ToIfcString(GlobalId) + ","
             + ImportIO.ToIfcString(OwnerHistory) + ","
             + ImportIO.SelectToIfcString(Name, Database) + ","
             + ImportIO.SelectToIfcString(Description, Database) + ","
             + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
             + ImportIO.ToIfcString(HasPropertySets) + ","
             + ImportIO.ToIfcString(RepresentationMaps) + ","
             + ImportIO.SelectToIfcString(Tag, Database) + ","
             + ImportIO.SelectToIfcString(ElementType, Database) + ","
             + ImportIO.ToIfcString(PredefinedType)
             + ");";
        }

        /// <summary>
        /// PredefinedType is an enum and holds no ids, so the base set of references is complete.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Clones this object into another database under ids translated through map. GlobalId and
        /// PredefinedType are carried over unchanged. The public constructor registers the clone in
        /// other.
        /// </summary>
        public override void AddCopyTo(
            Dictionary<IfcId, IfcId> map,
            IfcDatabase other)
        {
            // The object's own id and every reference are remapped, so map should already cover
            // the ids this object points to.
            IfcId thisId = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory = this.OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name = this.Name.IfcIdCopy(map);
            Entry<IfcId> description = this.Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence = this.ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets = this.HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps = this.RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag = this.Tag.IfcIdCopy(map);
            Entry<IfcId> elementType = this.ElementType.IfcIdCopy(map);
            // Construction itself performs the insertion into other; the local is not needed
            // afterwards.
            IfcCableCarrierFittingType copied = new IfcCableCarrierFittingType(other, thisId, this.GlobalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, this.PredefinedType);
        }
        /// <summary>
        /// Deep-copies this object into target, reusing an equivalent existing object when one is
        /// found. map records source id to target id and doubles as the visited set. thisAddOns and
        /// targetAddOns list the objects attached to each id, and these are copied along with a
        /// newly created object.
        /// </summary>
        public override void SpawnDeepCopyTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An already mapped object is skipped entirely, which stops repeated copies of shared
            // references and cycles through the same object.
            if (!map.ContainsKey(this.IfcId))
            {
                // References are spawned first, so their target-side ids exist before the hash and
                // probe below are built from them.
                Entry<IfcId> ownerHistory = this.OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name = this.Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description = this.Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> applicableOccurrence = this.ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> hasPropertySets = this.HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> representationMaps = this.RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> tag = this.Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> elementType = this.ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // The source GlobalId is kept unless target already uses it, in which case a fresh
                // one is generated to keep GlobalIds unique in target.
                Obtevia.QGuid guid = (target.GetIfcIdForGuid(this.GlobalId) != null) ? target.SpawnGuid() : this.GlobalId;
                // The hash is computed over target-side ids, so it matches the hashes of objects
                // already stored in target.
                uint hash = ComputeContentHash(name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, this.PredefinedType);
                // The probe has no database and is never registered. It only carries the data and
                // hash for target to look up possible duplicates, and it may return null.
                IEnumerable<IfcId> candidates = target.ExistingIfcId(new IfcCableCarrierFittingType(null, IfcId.Null, guid, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, this.PredefinedType, hash));
                if (candidates != null)
                {
                    // Candidates are tried in ascending id order, so when several match, the
                    // lowest id is chosen every time.
                    foreach (IfcId candidate in candidates.OrderBy(x => x.Id))
                    {
                        IfcCableCarrierFittingType other = (IfcCableCarrierFittingType)target.GetObject(candidate);
                        // A match requires equal referenced contents and equal add-on sets.
                        // GlobalId and OwnerHistory take no part, so an existing object with other
                        // values for those can still be reused.
                        if (DeepEquals(thisAddOns, other, targetAddOns, false))
                        {
                            // On reuse, the source id is mapped to the existing object and this
                            // object's add-ons are not copied.
                            map.Add(this.IfcId, candidate);
                            return;
                        }
                    }
                }
                // No equivalent exists, so a new object is created one id above target's maximum
                // with the same precomputed hash.
                IfcCableCarrierFittingType copy = new IfcCableCarrierFittingType(target, new IfcId(target.MaxIfcId() + 1), guid, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, this.PredefinedType, hash);
                // Registration must happen here because the private constructor skips it. It also
                // has to come before the add-ons are spawned so they can hook onto a registered
                // object.
                copy.AddToDatabase();
                map.Add(this.IfcId, copy.IfcId);
                // Add-ons listed for this source id, if any, are copied and attached to the new
                // id. Ids that resolve to no object in the source database are skipped.
                if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOns) && addOns != null)
                {
                    foreach (IfcBase addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
                    }
                }
            }
        }
        /// <summary>
        /// Does nothing because this type never attaches to another object; AddOnTo below returns
        /// no hooks.
        /// </summary>
        public override void SpawnAddOnTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns,
            IfcId hookId)
        {
        }
        /// <summary>
        /// Full equality: same GlobalId and OwnerHistory, plus everything SameContent checks. Null
        /// or another type gives false.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                IfcCableCarrierFittingType other = item as IfcCableCarrierFittingType;
                if (other != null && this.GlobalId == other.GlobalId && this.OwnerHistory == other.OwnerHistory)
                {
                    return this.SameContent(other);
                }
            }
            return false;
        }
        /// <summary>
        /// Compares every attribute except GlobalId and OwnerHistory, which are the same fields
        /// ComputeContentHash covers. References are compared as ids, not by what they point to.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                IfcCableCarrierFittingType other = item as IfcCableCarrierFittingType;
                if (other != null)
                {
                    // HasPropertySets uses the ExpressSet variant here, in ComputeContentHash, in
                    // DeepHash and in DeepEquals. RepresentationMaps uses the plain variant in all
                    // four, and changing one place without the others would let equal objects hash
                    // differently.
                    if (this.Name == other.Name
                    && this.Description == other.Description
                    && this.ApplicableOccurrence == other.ApplicableOccurrence
                    && this.HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)
                    && this.RepresentationMaps.ContentEquals(other.RepresentationMaps)
                    && this.Tag == other.Tag
                    && this.ElementType == other.ElementType)
                    {
                        return this.PredefinedType == other.PredefinedType;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// CRC32 over the attributes that SameContent compares, in the same order. Two objects with
        /// equal content therefore get equal hashes whatever their GlobalId or OwnerHistory.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcCableCarrierFittingTypeEnum> predefinedType_10
                )
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
            ImportExtensions.Add(crc, representationMaps_7);
            ImportIO.Add(crc, tag_8);
            ImportIO.Add(crc, elementType_9);
            // The presence flag is hashed before the value, so an unset entry and a set one differ
            // even when the stored enum value is the same.
            crc.Add((byte)predefinedType_10.Data);
            // The enum value is added only when the entry holds a value. A null entry therefore
            // hashes the same whatever its Value field holds.
            if (predefinedType_10.Data == DataEntry.Value)
            {
                crc.Add((byte)predefinedType_10.Value);
            }
            // The finished checksum is taken from Inverse. DeepHash ends the same way.
            return crc.Inverse;
        }

        /// <summary>
        /// Empty because this type is never an add-on of another object; it agrees with the empty
        /// SpawnAddOnTo.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Like ComputeContentHash, but each reference contributes the deep hash of the object it
        /// points to, so equal structures in different databases hash alike. The hash of this
        /// object's own add-on set is folded in last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
            crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            crc.AddDeepHash(Database, RepresentationMaps, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.AddDeepHash(Database, ElementType, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                crc.Add((byte)PredefinedType.Value);
            }
            // A null addOns dictionary, or no entry for this id, yields null and is hashed as
            // having no add-ons.
            List<IfcId> addOnsThis = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> addOnsOfThis) ? addOnsOfThis : null;
            // The add-on set hash is computed with the add-on flag set to true, since these
            // objects are hashed in their role as add-ons.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsThis, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Structural equality across possibly different databases, checking the same attributes in
        /// the same order as DeepHash. It returns false at the first difference, and GlobalId and
        /// OwnerHistory are not compared.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }

            IfcCableCarrierFittingType other = item as IfcCableCarrierFittingType;
            if (other == null)
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns))
            {
                return false;
            }
            // The enum entry holds no reference, so direct comparison suffices.
            if (this.PredefinedType != other.PredefinedType)
            {
                return false;
            }
            // Add-on lists are looked up by each object's own id in its own dictionary. A missing
            // dictionary or entry counts as no add-ons.
            List<IfcId> addOnsThis = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOnsOfThis) ? addOnsOfThis : null;
            List<IfcId> addOnsOther = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> addOnsOfOther) ? addOnsOfOther : null;
            // The add-ons of both objects must match as sets of deep-equal objects, with the
            // add-on flag set as in DeepHash.
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsThis, thisAddOns, other.Database, addOnsOther, itemAddOns, true))
            {
                return false;
            }

            return true;
        }
    }
}
