/*
 * Holds one connection between two path elements as a record in an IfcDatabase. It extends the
 * base connection record with two integer priority lists and two connection-type enums. The public
 * constructor computes a CRC content hash from every attribute except GlobalId and OwnerHistory,
 * hands it to the base through the private constructor, and then registers the finished object
 * with the database. Records come from Spawn, from the string importer, from AddCopyTo or from
 * RespawnRelationship, and each of these goes through the registering constructor. SameContent,
 * ComputeContentHash, DeepHash and DeepEquals all cover the same attributes, and each list must
 * change whenever an attribute is added.
 */
namespace NotIfc.Ifc4x3Add2
{
    using System.Linq;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Obtevia;

    /// <summary>
    /// Sealed relationship record that adds the priority lists and connection types to the shared
    /// element-connection fields held by the base class.
    /// </summary>
    public sealed class IfcRelConnectsPathElements : IfcRelConnectsElements
    {
        /// <summary>
        /// The priority lists and connection types are stored as Entry values, whose Data flag
        /// tells a real value (DataEntry.Value) apart from a Null entry; hashing and comparison
        /// check that flag as well as the payload.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<int>> RelatingPriorities;
        public readonly Entry<ReadOnlyCollection<int>> RelatedPriorities;
        public readonly Entry<IfcConnectionTypeEnum> RelatedConnectionType;
        public readonly Entry<IfcConnectionTypeEnum> RelatingConnectionType;

        public override IfcClassId ClassId() { return IfcClassId.IfcRelConnectsPathElements; }
        
        /// <summary>
        /// Every call through this constructor registers the new object in the given database, so
        /// callers such as AddCopyTo and RespawnRelationship need not keep or register the returned
        /// instance themselves.
        /// </summary>
        public IfcRelConnectsPathElements(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7, Entry<ReadOnlyCollection<int>> relatingPriorities_8, Entry<ReadOnlyCollection<int>> relatedPriorities_9, Entry<IfcConnectionTypeEnum> relatedConnectionType_10, Entry<IfcConnectionTypeEnum> relatingConnectionType_11)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, relatingPriorities_8, relatedPriorities_9, relatedConnectionType_10, relatingConnectionType_11, ComputeContentHash(name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, relatingPriorities_8, relatedPriorities_9, relatedConnectionType_10, relatingConnectionType_11))
        {
            // This runs only after the private constructor has assigned all four fields of this
            // class, so the object is complete when the database receives it.
            AddToDatabase();
            return;
        }

        /// <summary>
        /// Takes the precomputed hash and does not register the object; only the public constructor
        /// calls it, and registration happens there.
        /// </summary>
        private IfcRelConnectsPathElements(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7, Entry<ReadOnlyCollection<int>> relatingPriorities_8, Entry<ReadOnlyCollection<int>> relatedPriorities_9, Entry<IfcConnectionTypeEnum> relatedConnectionType_10, Entry<IfcConnectionTypeEnum> relatingConnectionType_11, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, contentHash)
        {
            RelatingPriorities = relatingPriorities_8;
            RelatedPriorities = relatedPriorities_9;
            RelatedConnectionType = relatedConnectionType_10;
            RelatingConnectionType = relatingConnectionType_11;
            return;
        }

        /// <summary>
        /// Creates a new record with a fresh id after checking that the GlobalId is not already in
        /// use; a duplicate guid throws instead of returning an existing record.
        /// </summary>
        public static IfcRelConnectsPathElements Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7, Entry<ReadOnlyCollection<int>> relatingPriorities_8, Entry<ReadOnlyCollection<int>> relatedPriorities_9, Entry<IfcConnectionTypeEnum> relatedConnectionType_10, Entry<IfcConnectionTypeEnum> relatingConnectionType_11)
        {
            var existing = db.GetIfcIdForGuid(globalId_1);
            if (existing != null)
                throw new System.Exception("IfcRelConnectsPathElements.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one above the current maximum: with a largest id of 120, the record
            // gets 121.
            var id = new IfcId(db.MaxIfcId() + 1);
            return new IfcRelConnectsPathElements(db, id, globalId_1, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, relatingPriorities_8, relatedPriorities_9, relatedConnectionType_10, relatingConnectionType_11);
        }

        /// <summary>
        /// Parses positional attribute strings into a new record. Index 0 is not read here because
        /// the GlobalId arrives already parsed, and indices 1 to 10 map in order to owner history
        /// through relating connection type. A failed attribute logs an error, takes a Null
        /// fallback and lets parsing go on, so one pass reports every bad attribute.
        /// </summary>
        public static (bool, IfcBase) TryRelConnectsPathElementsFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var success = true;
            // Attributes past the end of a short list are read as "$"; with eight entries, indices
            // 8, 9 and 10 all go to the parser as "$".
            var dataIndex = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(dataIndex, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelConnectsPathElements {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataIndex}");
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataIndex = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(dataIndex, out Entry<IfcId> name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelConnectsPathElements {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataIndex}");
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataIndex = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(dataIndex, out Entry<IfcId> description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelConnectsPathElements {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataIndex}");
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataIndex = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(dataIndex, out Entry<IfcId> connectionGeometry_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelConnectsPathElements {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataIndex}");
                connectionGeometry_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataIndex = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(dataIndex, out Entry<IfcId> relatingElement_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelConnectsPathElements {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataIndex}");
                relatingElement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataIndex = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(dataIndex, out Entry<IfcId> relatedElement_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelConnectsPathElements {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataIndex}");
                relatedElement_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataIndex = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(dataIndex, out Entry<ReadOnlyCollection<int>> relatingPriorities_8))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelConnectsPathElements {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<int>> from {dataIndex}");
                // On failure the fallback pairs a Null flag with the shared empty int collection
                // as its payload.
                relatingPriorities_8 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection);
            }
            dataIndex = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(dataIndex, out Entry<ReadOnlyCollection<int>> relatedPriorities_9))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelConnectsPathElements {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<int>> from {dataIndex}");
                relatedPriorities_9 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection);
            }
            dataIndex = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(dataIndex, out Entry<IfcConnectionTypeEnum> relatedConnectionType_10))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelConnectsPathElements {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcConnectionTypeEnum> from {dataIndex}");
                // Enum fallbacks pair the Null flag with IfcConnectionTypeEnum.NULL.
                relatedConnectionType_10 = new Entry<IfcConnectionTypeEnum>(DataEntry.Null, IfcConnectionTypeEnum.NULL);
            }
            dataIndex = 10 < data.Count ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(dataIndex, out Entry<IfcConnectionTypeEnum> relatingConnectionType_11))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelConnectsPathElements {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcConnectionTypeEnum> from {dataIndex}");
                relatingConnectionType_11 = new Entry<IfcConnectionTypeEnum>(DataEntry.Null, IfcConnectionTypeEnum.NULL);
            }
            // The record is built and registered even when success is false, so the caller gets a
            // usable object with Null fields and the flag tells it that parsing went wrong.
            return (success, new IfcRelConnectsPathElements(database, id, globalId_1, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, relatingPriorities_8, relatedPriorities_9, relatedConnectionType_10, relatingConnectionType_11));
        }

        public override string ToString()
        {
            // Writes the record as one line in the same attribute order the importer reads: id,
            // GlobalId, then the ten attributes. Name and Description go through SelectToIfcString
            // with the database, and the other attributes through plain ToIfcString.
            var str = $"{ImportIO.ToIfcString(IfcId)}= IFCRELCONNECTSPATHELEMENTS(" +
                $"{(global::ImportIO.ToIfcString(GlobalId))}," + 
                $"{ImportIO.ToIfcString(OwnerHistory)}," +
                $"{ImportIO.SelectToIfcString(Name, Database)}," +
                $"{ImportIO.SelectToIfcString(Description, Database)}," +
                $"{ImportIO.ToIfcString(ConnectionGeometry)}," + 
                $"{ImportIO.ToIfcString(RelatingElement)}," +
                $"{ImportIO.ToIfcString(RelatedElement)}," +
                $"{ImportIO.ToIfcString(RelatingPriorities)}," +
                $"{ImportIO.ToIfcString(RelatedPriorities)}," +
                $"{ImportIO.ToIfcString(RelatedConnectionType)}," +
                $"{ImportIO.ToIfcString(RelatingConnectionType)});";
            return str;
        }

        /// <summary>
        /// Returns the stored relating id directly, without checking its Data flag, whereas
        /// GetRelatedObjectIds filters on that flag.
        /// </summary>
        public override IfcId GetRelatingObjectId()
        {
            return RelatingElement.Value;
        }

        /// <summary>
        /// Yields at most one id: the related element, and only when its entry holds a value and
        /// that id is not null. A Null entry or a null id yields an empty sequence.
        /// </summary>
        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            if (RelatedElement.Data == DataEntry.Value)
            {
                var i = RelatedElement.Value;
                if (!i.IsNull)
                    yield return RelatedElement.Value;
            }
        }

        /// <summary>
        /// Adds no references of its own because the priority lists and connection types are plain
        /// values, not ids, so the result equals the base class's.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
                yield return id;
        }

        /// <summary>
        /// Recreates this record in another database. Each id-valued attribute and the record's own
        /// id are translated through the map. GlobalId, the priority lists and the enums are reused
        /// unchanged because they hold no database ids.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copy_IfcId = this.IfcId.IfcIdCopy(map);
            var copy_OwnerHistory = OwnerHistory.IfcIdCopy(map);
            var copy_Name = Name.IfcIdCopy(map);
            var copy_Description = Description.IfcIdCopy(map);
            var copy_ConnectionGeometry = ConnectionGeometry.IfcIdCopy(map);
            var copy_RelatingElement = RelatingElement.IfcIdCopy(map);
            var copy_RelatedElement = RelatedElement.IfcIdCopy(map);
            // The result is discarded because the public constructor has already registered the
            // copy in the other database.
            new IfcRelConnectsPathElements(other, copy_IfcId, GlobalId, copy_OwnerHistory, copy_Name, copy_Description, copy_ConnectionGeometry, copy_RelatingElement, copy_RelatedElement, RelatingPriorities, RelatedPriorities, RelatedConnectionType, RelatingConnectionType);
            return;
        }

        /// <summary>
        /// Rebuilds or drops this relationship after some objects become deprecated. It returns
        /// IfcId.Null when the record was removed, null when nothing changed, and the new id when a
        /// replacement was built.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            bool replaceSelf = false;
            // A deprecated connection geometry does not drop the relationship; it is replaced by a
            // Null entry, and the record is rebuilt.
            var copy_ConnectionGeometry = ConnectionGeometry;
            // A deprecated geometry only marks the record for rebuilding; the element checks below
            // run afterwards, and a removal there wins over the rebuild.
            if (ConnectionGeometry.Data == DataEntry.Value)
                if (deprecations.Contains(ConnectionGeometry.Value))
                {
                    replaceSelf = true;
                    copy_ConnectionGeometry = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            // The relating element must hold a value, be non-null and not be deprecated; otherwise
            // the whole relationship is removed, because a connection without both ends has no
            // meaning.
            if (RelatingElement.Data != DataEntry.Value || RelatingElement.Value.IsNull || deprecations.Contains(RelatingElement.Value))
            {
                Database.RemoveObject(this.IfcId);
                return IfcId.Null;
            }
            if (RelatedElement.Data != DataEntry.Value || RelatedElement.Value.IsNull || deprecations.Contains(RelatedElement.Value))
            {
                Database.RemoveObject(this.IfcId);
                return IfcId.Null;
            }

            // No deprecated geometry and both elements intact: the record stays as it is.
            if (!replaceSelf)
                return null;

            // The old record is removed before the replacement is built; the replacement keeps the
            // same GlobalId and all other attributes, and only the geometry is set to Null.
            Database.RemoveObject(this.IfcId);
            // Example: with the current maximum at 300, the rebuilt record gets id 301 rather than
            // its old id.
            IfcId newIfcId = new IfcId(Database.MaxIfcId() + 1);
            var newThis = new IfcRelConnectsPathElements(Database, newIfcId, GlobalId, OwnerHistory, Name, Description, copy_ConnectionGeometry, RelatingElement, RelatedElement, RelatingPriorities, RelatedPriorities, RelatedConnectionType, RelatingConnectionType);
            return newThis.IfcId;
        }

        /// <summary>
        /// Full identity check: GlobalId and OwnerHistory must match, and then every attribute
        /// checked by SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcRelConnectsPathElements b)
                if (GlobalId == b.GlobalId)
                    if (OwnerHistory == b.OwnerHistory)
                        return SameContent(b);
            return false;
        }

        /// <summary>
        /// Compares every attribute except GlobalId and OwnerHistory, the same set that feeds
        /// ComputeContentHash. The priority lists use ContentEquals instead of ==, and a different
        /// runtime type returns false.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcRelConnectsPathElements b)
                if (Name == b.Name)
                    if(Description == b.Description)
                        if (ConnectionGeometry == b.ConnectionGeometry)
                            if (RelatingElement == b.RelatingElement)
                                if (RelatedElement == b.RelatedElement)
                                    if (RelatingPriorities.ContentEquals(b.RelatingPriorities))
                                        if (RelatedPriorities.ContentEquals(b.RelatedPriorities))
                                            if (RelatedConnectionType == b.RelatedConnectionType)
                                                if (RelatingConnectionType == b.RelatingConnectionType)
                                                    return true;
            return false;
        }

        /// <summary>
        /// Builds the content hash passed to the base class. The order of the Add calls defines the
        /// hash, so reordering them changes every stored hash.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7, Entry<ReadOnlyCollection<int>> relatingPriorities_8, Entry<ReadOnlyCollection<int>> relatedPriorities_9, Entry<IfcConnectionTypeEnum> relatedConnectionType_10, Entry<IfcConnectionTypeEnum> relatingConnectionType_11)
        {
            var crc = new Obtevia.Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, connectionGeometry_5);
            ImportIO.Add(crc, relatingElement_6);
            ImportIO.Add(crc, relatedElement_7);
            ImportExtensions.Add(crc, relatingPriorities_8);
            ImportExtensions.Add(crc, relatedPriorities_9);
            // Each enum adds its Data flag byte, then its value byte only when a value is present,
            // so a Null entry and a value entry hash differently.
            crc.Add((byte)relatedConnectionType_10.Data);
            if (relatedConnectionType_10.Data == DataEntry.Value)
                crc.Add((byte)relatedConnectionType_10.Value);
            crc.Add((byte)relatingConnectionType_11.Data);
            if (relatingConnectionType_11.Data == DataEntry.Value)
                crc.Add((byte)relatingConnectionType_11.Value);
            // The finished hash is the CRC's Inverse.
            return crc.Inverse;
        }

        /// <summary>
        /// This relationship is never an add-on to another object, so it reports no targets.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }


        /// <summary>
        /// Structural hash across databases. Unlike ComputeContentHash, the five id attributes go
        /// through AddDeepHash with the database and the add-on map. The priority lists and enum
        /// bytes are hashed exactly as in ComputeContentHash, and the hash of this record's own
        /// add-on set is mixed in last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();

            // Crc directly represented data
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ConnectionGeometry, addOns);
            crc.AddDeepHash(Database, RelatingElement, addOns);
            crc.AddDeepHash(Database, RelatedElement, addOns);

            ImportExtensions.Add(crc, RelatingPriorities);
            ImportExtensions.Add(crc, RelatedPriorities);
            // The same flag-then-value pattern as ComputeContentHash, so Null and valued enums
            // stay distinct.
            crc.Add((byte)RelatedConnectionType.Data);
            if (RelatedConnectionType.Data == DataEntry.Value)
                crc.Add((byte)RelatedConnectionType.Value);
            crc.Add((byte)RelatingConnectionType.Data);
            if (RelatingConnectionType.Data == DataEntry.Value)
                crc.Add((byte)RelatingConnectionType.Value);

            // Get addons
            var ownAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> foundAddOns) ? foundAddOns : null;

            // Crc addons
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOns, addOns, true));

            return crc.Inverse;
        }

        /// <summary>
        /// Structural equality that may span two databases. It checks attributes in the same order
        /// as DeepHash and returns false at the first mismatch, so records that compare equal here
        /// also agree on every attribute DeepHash reads.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // A null item or a different record type is never equal.
            if (item == null)
                return false;
            if (!(item is IfcRelConnectsPathElements other))
                return false;

            // direct data attributes
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) 
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ConnectionGeometry, thisAddOns, other.Database, other.ConnectionGeometry, itemAddOns)) 
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, RelatingElement, thisAddOns, other.Database, other.RelatingElement, itemAddOns)) 
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, RelatedElement, thisAddOns, other.Database, other.RelatedElement, itemAddOns)) 
                return false;
            // The priority lists and enums hold no ids, so they compare directly, as in
            // SameContent.
            if (!RelatingPriorities.ContentEquals(other.RelatingPriorities))
                return false;
            if (!RelatedPriorities.ContentEquals(other.RelatedPriorities))
                return false;
            if (RelatedConnectionType != other.RelatedConnectionType)
                return false;
            if (RelatingConnectionType != other.RelatingConnectionType)
                return false;

            // addons
            var ownAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> foundOwnAddOns) ? foundOwnAddOns : null;
            var itemAddOns_ = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> foundItemAddOns) ? foundItemAddOns : null;
            // Add-on sets are compared last, after every attribute has matched.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, ownAddOns, thisAddOns, other.Database, itemAddOns_, itemAddOns, true);
        }
    }
}
