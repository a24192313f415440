/*
 * Defines the controller-type record of an IFC model. It builds instances from parsed STEP fields
 * or from scratch, writes them back as a STEP line, and copies them between databases. Both
 * parsing in TryControllerTypeFromIfcString and creation in Spawn go through the public
 * constructor, which computes a content hash from the non-identity fields and registers the object
 * with its database. SameContent, ComputeContentHash, DeepHash and DeepEquals all cover the same
 * fields and treat HasPropertySets with their set variants, so changing one of them needs matching
 * changes in the others. SpawnDeepCopyTo uses the hash and DeepEquals to reuse an equal object
 * already in a target database before it creates a new one.
 */
using System.Linq;

namespace NotIfc.Ifc4 
{

    /// <summary>
    /// Adds only PredefinedType to the attributes held by the base class; every other attribute is
    /// handed to the base constructor unchanged.
    /// </summary>
    public sealed class IfcControllerType : IfcDistributionControlElementType
    {
        /// <summary>
        /// Entry pairs a DataEntry state with a value; when parsing fails the state is Null and the
        /// value is IfcControllerTypeEnum.NULL.
        /// </summary>
        public readonly Entry<IfcControllerTypeEnum> PredefinedType;

        #region IIfcBase

        public override IfcClassId ClassId() => IfcClassId.IfcControllerType;

        #endregion

        #region Constructor

        /// <summary>
        /// Computes the content hash from the arguments and then registers the object with
        /// AddToDatabase. The hash leaves out GlobalId and OwnerHistory, so objects differing only
        /// in those two hash alike. The caller chooses the id.
        /// </summary>
        public IfcControllerType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcControllerTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Stores the fields without registering anything, which lets SpawnDeepCopyTo build a
        /// lookup probe with a null database and a precomputed hash.
        /// </summary>
        private IfcControllerType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcControllerTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Rejects a GlobalId the database already maps to an id, then takes the next id after the
        /// current maximum: with MaxIfcId() at 41 the new object gets id 42. The public constructor
        /// adds it to db.
        /// </summary>
        public static IfcControllerType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcControllerTypeEnum> predefinedType_10)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcControllerType.Spawn : database already contains guid " + globalId_1.IfcGuid);
        	return new IfcControllerType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Parses attributes 2 to 10 from data[1] to data[9]; data[0] is not read because the
        /// GlobalId arrives already parsed. A field that fails to parse is reported as an error and
        /// replaced with a Null entry, and parsing goes on, so an object is built in every case and
        /// the bool only says whether every field was read.
        /// </summary>
        public static (bool, IfcBase) TryControllerTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
        {
        	bool returnvalue = true;
            // A missing trailing field is treated as "$", the STEP unset marker, instead of
            // indexing past the end of data.
            System.String s0 = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s0, out Entry<IfcId> ownerHistory_2))
            {
                returnvalue = false;
                var msg = $"IfcControllerType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s0}";
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, msg);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            } 
            System.String s1 = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s1, out Entry<IfcId> name_3))
            {
                returnvalue = false;
                var msg = $"IfcControllerType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s1}";
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, msg);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            } 
            System.String s2 = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s2, out Entry<IfcId> description_4))
            {
                returnvalue = false;
                var msg = $"IfcControllerType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s2}";
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, msg);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            } 
            System.String s3 = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s3, out Entry<IfcId> applicableOccurrence_5))
            {
                returnvalue = false;
                var msg = $"IfcControllerType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s3}";
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, msg);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            } 
            System.String s4 = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s4, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                returnvalue = false;
                var msg = $"IfcControllerType {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s4}";
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, msg);
                // Collections fall back to the shared empty collection rather than to a null
                // reference.
                hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            } 
            System.String s5 = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s5, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                returnvalue = false;
                var msg = $"IfcControllerType {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s5}";
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, msg);
                representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            } 
            System.String s6 = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s6, out Entry<IfcId> tag_8))
            {
                returnvalue = false;
                var msg = $"IfcControllerType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s6}";
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, msg);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            } 
            System.String s7 = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s7, out Entry<IfcId> elementType_9))
            {
                returnvalue = false;
                var msg = $"IfcControllerType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s7}";
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, msg);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            } 
            System.String s8 = (9 < data.Count) ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(s8, out Entry<IfcControllerTypeEnum> predefinedType_10))
            {
                returnvalue = false;
                var msg = $"IfcControllerType {id.ToIfcString()} : Cannot parse Entry<Ifc4.IfcControllerTypeEnum> from {s8}";
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, msg);
                // The enum fallback pairs a Null state with IfcControllerTypeEnum.NULL.
                predefinedType_10 = new Entry<IfcControllerTypeEnum>(DataEntry.Null, IfcControllerTypeEnum.NULL);
            } 
               
            // The object is constructed and registered even when returnvalue is false, so the
            // caller gets the partly filled object together with the failure flag.
            return (returnvalue, new IfcControllerType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        #endregion

        #region Output

        /// <summary>
        /// Fields are written in the same order the parser reads them; Name, Description,
        /// ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with the
        /// database, the others through ToIfcString.
        /// </summary>
        public override string ToString() => $"{IfcId.ToIfcString()}= IFCCONTROLLERTYPE({(global::ImportIO.ToIfcString(GlobalId))},{ImportIO.ToIfcString(OwnerHistory)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(ApplicableOccurrence, Database)},{ImportIO.ToIfcString(HasPropertySets)},{ImportIO.ToIfcString(RepresentationMaps)},{ImportIO.SelectToIfcString(Tag, Database)},{ImportIO.SelectToIfcString(ElementType, Database)},{ImportIO.ToIfcString(PredefinedType)});";


        #endregion

        #region Content


        /// <summary>
        /// PredefinedType holds an enum rather than a reference, so there are no ids to add to
        /// those the base reports.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Rewrites this object's id and each referenced id through map with IfcIdCopy, keeps
        /// GlobalId and PredefinedType as they are, and builds the copy with the public constructor
        /// so it is registered in other.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
        	var copy_IfcId = IfcId.IfcIdCopy(map);
        	var copy_OwnerHistory = OwnerHistory.IfcIdCopy(map);
        	var copy_Name = Name.IfcIdCopy(map);
        	var copy_Description = Description.IfcIdCopy(map);
        	var copy_ApplicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
        	var copy_HasPropertySets = HasPropertySets.IfcIdCopy(map);
        	var copy_RepresentationMaps = RepresentationMaps.IfcIdCopy(map);
        	var copy_Tag = Tag.IfcIdCopy(map);
        	var copy_ElementType = ElementType.IfcIdCopy(map);
        	new IfcControllerType(other, copy_IfcId, GlobalId, copy_OwnerHistory, copy_Name, copy_Description, copy_ApplicableOccurrence, copy_HasPropertySets, copy_RepresentationMaps, copy_Tag, copy_ElementType, PredefinedType);
        }

        public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns)
        {
            // An entry in map means this object was already handled for target, so repeated or
            // recursive visits return at once.
            if (!map.ContainsKey(IfcId))
            {
                // Referenced objects are spawned first so their target ids are known before this
                // object's fields and hash are built.
                var IfcId_copy_OwnerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var IfcId_copy_Name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var IfcId_copy_Description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var IfcId_copy_ApplicableOccurrence = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var IfcId_copy_HasPropertySets = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var IfcId_copy_RepresentationMaps = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var IfcId_copy_Tag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var IfcId_copy_ElementType = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // A GlobalId already used in target is replaced by a fresh one from SpawnGuid.
                var RIC_GuidNul = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                // The hash is computed over the mapped ids, so it can be set against the hashes of
                // objects already in target.
                var contentHash = ComputeContentHash(IfcId_copy_Name, IfcId_copy_Description, IfcId_copy_ApplicableOccurrence, IfcId_copy_HasPropertySets, IfcId_copy_RepresentationMaps, IfcId_copy_Tag, IfcId_copy_ElementType, PredefinedType);
            
                // The probe has a null database and is never registered; it exists only to look up
                // candidate ids in target through ExistingIfcId, whose result may be null.
                var candidates = target.ExistingIfcId(new IfcControllerType(null, IfcId.Null, RIC_GuidNul, IfcId_copy_OwnerHistory, IfcId_copy_Name, IfcId_copy_Description, IfcId_copy_ApplicableOccurrence, IfcId_copy_HasPropertySets, IfcId_copy_RepresentationMaps, IfcId_copy_Tag, IfcId_copy_ElementType, PredefinedType, contentHash));
                // Candidates are tried in ascending id order, so the lowest id that is deeply
                // equal, add-ons included, is mapped and reused and nothing new is created.
                if (candidates != null)
                    foreach (var id in candidates.OrderBy(x=>x.Id))
                        if (DeepEquals(thisAddOns, (IfcControllerType)target.GetObject(id), targetAddOns, false))
                        {
                            map.Add(IfcId, id);
                            return;
                        }

                // With no match, the copy gets the next id after target's maximum and is
                // registered.
                var copy = new IfcControllerType(target, new IfcId(target.MaxIfcId() + 1), RIC_GuidNul, IfcId_copy_OwnerHistory, IfcId_copy_Name, IfcId_copy_Description, IfcId_copy_ApplicableOccurrence, IfcId_copy_HasPropertySets, IfcId_copy_RepresentationMaps, IfcId_copy_Tag, IfcId_copy_ElementType, PredefinedType, contentHash);
                copy.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so any later visit to this
                // object through them returns early at the map check.
                map.Add(IfcId, copy.IfcId);
                // Add-ons listed for this id in thisAddOns are looked up in the source database,
                // null results are skipped, and each one is spawned into target hooked onto the
                // copy's id.
                if (thisAddOns.TryGetValue(IfcId, out var addons) && addons!=null)
                   foreach (var addon in addons.Select(id=>Database.GetObject(id)).Where(x=>x!=null))
                       addon.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
            }
        }

        /// <summary>
        /// AddOnTo returns no ids for this type, and being asked to spawn as an add-on does
        /// nothing.
        /// </summary>
        public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId) { }

        public override bool SameData(IIfcBase item)
        { 
        	// Adds the identity fields GlobalId and OwnerHistory to the checks made by
        	// SameContent.
        	if (item is IfcControllerType c && GlobalId == c.GlobalId && OwnerHistory == c.OwnerHistory)
        		return SameContent(c);
        	return false;
        } 

        public override bool SameContent(IIfcBase item)
        {
            // Compares referenced ids directly, not the objects behind them; HasPropertySets uses
            // the set comparison and RepresentationMaps the ordinary one, matching how
            // ComputeContentHash feeds them.
            if (item is IfcControllerType c &&
            	Name == c.Name &&
            	Description == c.Description &&
            	ApplicableOccurrence == c.ApplicableOccurrence &&
            	HasPropertySets.ContentEqualsExpressSet(c.HasPropertySets) &&
            	RepresentationMaps.ContentEquals(c.RepresentationMaps) &&
            	Tag == c.Tag &&
            	ElementType == c.ElementType &&
				PredefinedType == c.PredefinedType )
                return true;
            return false;
        }
		/// <summary>
		/// Feeds the fields SameContent compares, in the same order and with the same set
		/// treatment, into a CRC-32 and returns hash.Inverse, so the hash can filter candidates
		/// before a full comparison.
		/// </summary>
		private static uint ComputeContentHash(
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcControllerTypeEnum> predefinedType_10)
        {
            var hash = new Obtevia.Crc32();
            ImportIO.Add(hash, name_3);
            ImportIO.Add(hash, description_4);
            ImportIO.Add(hash, applicableOccurrence_5);
            hash.AddExpressSet(hasPropertySets_6);
            hash.Add(representationMaps_7);
            ImportIO.Add(hash, tag_8);
            ImportIO.Add(hash, elementType_9);
            // The enum adds its DataEntry state byte, plus the value byte only when the state is
            // Value, so a Null entry hashes the same whatever value it carries.
            hash.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) hash.Add((byte)predefinedType_10.Value);
            return hash.Inverse;
        }

        #endregion

        #region Deep Comparison

        /// <summary>
        /// Returns no ids: this object is not attached to any other as an add-on.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

        /// <summary>
        /// Unlike the content hash, each reference is followed into Database through AddDeepHash,
        /// so the result depends on the referenced objects' content rather than on their ids. The
        /// deep hash of the add-ons listed for this id is mixed in last, and none are used when
        /// addOns is null or has no entry.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Obtevia.Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ApplicableOccurrence, addOns);
            hash.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            hash.AddDeepHash(Database, RepresentationMaps, addOns);
            hash.AddDeepHash(Database, Tag, addOns);
            hash.AddDeepHash(Database, ElementType, addOns);
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
            var targetList = (addOns != null && addOns.TryGetValue(IfcId, out var list)) ? list : null; hash.Add(Database.DeepHashExpressSet(targetList, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Compares field by field across the two databases, following references, and returns
        /// false at the first difference; PredefinedType is compared directly because it holds no
        /// reference. callAsAddOn is not read here.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcControllerType copy)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, copy.Database, copy.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, copy.Database, copy.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, copy.Database, copy.ApplicableOccurrence, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, copy.Database, copy.HasPropertySets, itemAddOns)) return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, copy.Database, copy.RepresentationMaps, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, copy.Database, copy.Tag, itemAddOns)) return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, copy.Database, copy.ElementType, itemAddOns)) return false;
            if (PredefinedType != copy.PredefinedType) return false;
            // The add-on lists of both objects are compared as sets, and a null dictionary or a
            // missing entry counts as no list on that side.
            var targetListThis = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var listThis)) ? listThis : null; var targetListItem = (itemAddOns != null && itemAddOns.TryGetValue(copy.IfcId, out var listItem)) ? listItem : null; if (!Database.DeepEqualsExpressSet(targetListThis, thisAddOns, copy.Database, targetListItem, itemAddOns, true)) return false;
            return true;
        }

        #endregion
    }
}
