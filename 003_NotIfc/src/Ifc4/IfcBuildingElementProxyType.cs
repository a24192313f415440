/*
 * Holds one IFC4 building element proxy type record inside an IfcDatabase, adding a
 * predefined-type enum to the attributes carried by its base classes. Objects are made in three
 * ways: by parsing a list of attribute strings, by Spawn with a fresh id, or by copying from
 * another database. The public constructor registers the object through AddToDatabase, but the
 * private one does not. A CRC32 content hash over every attribute except GlobalId and OwnerHistory
 * is computed before construction and handed to the base. SameContent, DeepHash and DeepEquals all
 * work on that same attribute set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcBuildingElementProxyType : IfcBuildingElementType
    {
        /// <summary>
        /// Kept as an Entry rather than a bare enum so it can also hold a Null state, which is the
        /// fallback when parsing fails; it is set once in the private constructor.
        /// </summary>
        public readonly Entry<IfcBuildingElementProxyTypeEnum> PredefinedType;

        public override IfcClassId ClassId() { return IfcClassId.IfcBuildingElementProxyType; }

        /// <summary>
        /// Computes the content hash from the attributes first, because the private constructor and
        /// the base need it, then registers the finished object in the database. Spawn, the parser
        /// and AddCopyTo all create objects through this path.
        /// </summary>
        public IfcBuildingElementProxyType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBuildingElementProxyTypeEnum> predefinedType_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and does not register the object. SpawnDeepCopyTo relies on
        /// this both for a throwaway probe with a null database and for a new object it adds
        /// explicitly afterwards.
        /// </summary>
        private IfcBuildingElementProxyType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBuildingElementProxyTypeEnum> predefinedType_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Creates and registers a new object under the next free id. For example, if the
        /// database's highest id is 41, the new object gets 42.
        /// </summary>
        public static IfcBuildingElementProxyType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBuildingElementProxyTypeEnum> predefinedType_10)
        {
            // A guid that is already present is refused with an exception rather than producing a
            // second object with the same global id.
            if (db.GetIfcIdForGuid(globalId_1) != null)
            {
                throw new Exception("IfcBuildingElementProxyType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            else
            {
                return new IfcBuildingElementProxyType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
            }
        }

        /// <summary>
        /// The global id arrives already parsed as globalId_1, and data[0] is not read here.
        /// Indexes 1 to 9 feed attributes 2 to 10 in order. A parse failure logs an error, sets
        /// result to false and substitutes a Null entry, then parsing carries on so that every bad
        /// attribute is reported. The object is still built and registered even when result is
        /// false.
        /// </summary>
        public static (bool, IfcBase) TryBuildingElementProxyTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            const string funcName = "IfcBuildingElementProxyType";
            bool result = true;
            string tmp;
            // An index past the end of data is read as "$". For example, with only 5 items,
            // indexes 5 to 9 all take "$".
            tmp = (1 < data.Count) ? data[1] : "$";
            if (!tmp.TryFromIfcString(out Entry<IfcId> ownerHistory_2))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, funcName + " " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + tmp);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            tmp = (2 < data.Count) ? data[2] : "$";
            if (!tmp.TryFromIfcString(out Entry<IfcId> name_3))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, funcName + " " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + tmp);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            tmp = (3 < data.Count) ? data[3] : "$";
            if (!tmp.TryFromIfcString(out Entry<IfcId> description_4))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, funcName + " " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + tmp);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            tmp = (4 < data.Count) ? data[4] : "$";
            if (!tmp.TryFromIfcString(out Entry<IfcId> applicableOccurrence_5))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, funcName + " " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + tmp);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            tmp = (5 < data.Count) ? data[5] : "$";
            if (!tmp.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, funcName + " " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + tmp);
                // For lists, the fallback value is the shared empty id collection instead of a
                // null collection.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            tmp = (6 < data.Count) ? data[6] : "$";
            if (!tmp.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, funcName + " " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + tmp);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            tmp = (7 < data.Count) ? data[7] : "$";
            if (!tmp.TryFromIfcString(out Entry<IfcId> tag_8))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, funcName + " " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + tmp);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            tmp = (8 < data.Count) ? data[8] : "$";
            if (!tmp.TryFromIfcString(out Entry<IfcId> elementType_9))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, funcName + " " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + tmp);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            tmp = (9 < data.Count) ? data[9] : "$";
            if (!tmp.TryFromIfcString(out Entry<IfcBuildingElementProxyTypeEnum> predefinedType_10))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, funcName + " " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcBuildingElementProxyTypeEnum> from " + tmp);
                // The enum fallback pairs DataEntry.Null with the NULL member, so the later hash
                // and equality code sees the Null state.
                predefinedType_10 = new Entry<IfcBuildingElementProxyTypeEnum>(DataEntry.Null, IfcBuildingElementProxyTypeEnum.NULL);
            }

            // Goes through the public constructor, so even a partly failed parse ends up in the
            // database.
            return (result, new IfcBuildingElementProxyType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        public override string ToString()
        {
            // Writes the attributes in the same order the parser reads them. The select-valued
            // attributes (Name, Description, ApplicableOccurrence, Tag and ElementType) are
            // written with the owning Database, unlike the plain id references.
            return IfcId.ToIfcString()
                + "= IFCBUILDINGELEMENTPROXYTYPE("
                + GlobalId.ToIfcString() + ","
                + OwnerHistory.ToIfcString() + ","
                + Name.SelectToIfcString(Database) + ","
                + Description.SelectToIfcString(Database) + ","
                + ApplicableOccurrence.SelectToIfcString(Database) + ","
                + HasPropertySets.ToIfcString() + ","
                + RepresentationMaps.ToIfcString() + ","
                + Tag.SelectToIfcString(Database) + ","
                + ElementType.SelectToIfcString(Database) + ","
                + PredefinedType.ToIfcString() + ");";
        }

        /// <summary>
        /// Adds no references beyond those of the base, because the only attribute declared here is
        /// an enum, not an id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Translates this object's own id and every id-valued attribute through map. GlobalId and
        /// PredefinedType are carried over unchanged, and the copy is registered in other by the
        /// public constructor.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId ifcId_1 = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
            new IfcBuildingElementProxyType(other, ifcId_1, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }

        /// <summary>
        /// Spawns every referenced object into target first, so that the mapped ids exist there. It
        /// then either reuses an equal object already in target or creates a new one.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An object that is already mapped is skipped. This stops duplicate copies when the
            // same object is reached along several paths.
            if (!map.ContainsKey(this.IfcId))
            {
                Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                // duplicated globalId in target
                QGuid globalId_1 = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();
                // Computed once and shared by the probe below and by any newly created object.
                uint contentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
                // The probe has a null database and IfcId.Null and is never registered. It only
                // serves as the query object for target.ExistingIfcId, which returns candidate ids
                // or null.
                IEnumerable<IfcId> commonId = target.ExistingIfcId(new IfcBuildingElementProxyType(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash));

                if (commonId != null)
                {
                    // Sorting by Id means that when several candidates are deep-equal, the lowest
                    // id is reused, whatever order the candidates came back in.
                    foreach (var co in commonId.OrderBy(x => x.Id))
                    {
                        var current = (IfcBuildingElementProxyType)target.GetObject(co);
                        // The candidate's add-ons are looked up in targetAddOns, and this object's
                        // add-ons in thisAddOns.
                        if (DeepEquals(thisAddOns, current, targetAddOns, false))
                        { 
                            // On reuse, no object is created and this object's add-ons are not
                            // spawned again.
                            map.Add(this.IfcId, co);
                            return;
                        }
                    }
                }

                // Uses the private constructor with the hash already computed, so registration
                // happens explicitly on the next line.
                var ifcBuildingElementProxyType_10 = new IfcBuildingElementProxyType(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash);
                ifcBuildingElementProxyType_10.AddToDatabase();
                // The mapping is recorded before the add-ons are spawned, so calls made from them
                // find this object already mapped and do not copy it again.
                map.Add(this.IfcId, ifcBuildingElementProxyType_10.IfcId);
                // A missing key or a null list means there are no add-ons. Ids that no longer
                // resolve to an object are filtered out before spawning.
                if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> listOfAddOnIds) && listOfAddOnIds != null)
                {
                    foreach (var addOn in listOfAddOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifcBuildingElementProxyType_10.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Empty because this type reports no AddOnTo targets, so there is nothing to attach when
        /// it is asked to spawn as an add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Stricter than SameContent: it also requires an equal GlobalId and OwnerHistory before
        /// comparing the content.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcBuildingElementProxyType other)
                {
                    if (GlobalId == other.GlobalId)
                    {
                        if (OwnerHistory == other.OwnerHistory)
                        {
                            return SameContent(other);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Compares the same attributes that feed ComputeContentHash. HasPropertySets uses the
        /// ExpressSet comparison, while RepresentationMaps uses plain ContentEquals, matching how
        /// the hash treats the two lists.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcBuildingElementProxyType other)
                {
                    if (Name == other.Name)
                    {
                        if (Description == other.Description)
                        {
                            if (ApplicableOccurrence == other.ApplicableOccurrence)
                            {
                                if (HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets))
                                {
                                    if (RepresentationMaps.ContentEquals(other.RepresentationMaps))
                                    {
                                        if (Tag == other.Tag)
                                        {
                                            if (ElementType == other.ElementType)
                                            {
                                                if (PredefinedType == other.PredefinedType)
                                                {
                                                    return true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Leaves out GlobalId and OwnerHistory, so two objects that differ only in identity get
        /// the same value.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBuildingElementProxyTypeEnum> predefinedType_10)
        {
            var hash = new Crc32();
            ImportIO.Add(hash, name_3);
            ImportIO.Add(hash, description_4);
            ImportIO.Add(hash, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(hash, hasPropertySets_6);
            ImportExtensions.Add(hash, representationMaps_7);
            ImportIO.Add(hash, tag_8);
            ImportIO.Add(hash, elementType_9);
            // The state byte is always added, but the value byte only when the state is Value. As
            // a result, a Null entry and a Value entry never feed the same bytes.
            hash.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) { hash.Add((byte)predefinedType_10.Value); }
            return hash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Follows the same attribute order as ComputeContentHash. However, referenced objects are
        /// hashed by their resolved content in Database instead of by id, and the add-ons attached
        /// to this object are mixed in at the end.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(hash, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ElementType, addOns);
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) { hash.Add((byte)PredefinedType.Value); }

            // The add-on list is null when addOns is null or has no entry for this id.
            var otherSide = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
            hash.Add(Database.DeepHashExpressSet(otherSide, addOns, true));

            return hash.Inverse;
        }

        /// <summary>
        /// Checks the same attributes in the same order as DeepHash, resolving references on each
        /// side in its own database. It stops at the first mismatch, and finally compares the two
        /// objects' add-on lists as sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcBuildingElementProxyType other))
                return false;

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns))
                return false;
            if (PredefinedType != other.PredefinedType)
                return false;

            // Either list is null when its dictionary is missing or has no entry for that object's
            // id.
            var thisSpecificIfcAddonList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisSpecificIfcAddonListTemp) ? thisSpecificIfcAddonListTemp : null;
            var otherSpecificIfcAddonList = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherSpecificIfcAddonListTemp) ? otherSpecificIfcAddonListTemp : null;
            return Database.DeepEqualsExpressSet(thisSpecificIfcAddonList, thisAddOns, other.Database, otherSpecificIfcAddonList, itemAddOns, true);
        }
    }
}
