/*
 * Builds, parses, copies, compares and hashes a relationship between a relating and a related
 * element, adding two priority lists and two connection types to the inherited attributes. New
 * objects come through Spawn, which picks a fresh id, or through the parse factory, which takes
 * the id from the file. Both reach the public constructor, which hashes the content and then calls
 * AddToDatabase. RespawnRelationship rebuilds or deletes the object when ids it refers to are
 * deprecated. SameContent, ComputeContentHash, DeepHash and DeepEquals cover the same attributes
 * from Name onward and leave GlobalId and OwnerHistory out.
 */
namespace NotIfc.Ifc2x3
{
    public sealed partial class IfcRelConnectsPathElements : IfcRelConnectsElements
    {
        /// <summary>
        /// Chains to the private constructor with a hash of every attribute except GlobalId and
        /// OwnerHistory, so two objects with the same content hash alike whatever their ids and
        /// guids.
        /// </summary>
        public IfcRelConnectsPathElements(IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7, Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>> relatingPriorities_8, Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>> relatedPriorities_9, Entry<IfcConnectionTypeEnum> relatedConnectionType_10, Entry<IfcConnectionTypeEnum> relatingConnectionType_11)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, relatingPriorities_8, relatedPriorities_9, relatedConnectionType_10, relatingConnectionType_11,
                  ComputeContentHash(name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, relatingPriorities_8, relatedPriorities_9, relatedConnectionType_10, relatingConnectionType_11))
        {
            // AddToDatabase runs only after the base and the private constructor have assigned
            // every field, including the four set below.
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and does not itself call AddToDatabase; the base receives the
        /// shared attributes and this constructor sets the four this class adds.
        /// </summary>
        private IfcRelConnectsPathElements(IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7, Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>> relatingPriorities_8, Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>> relatedPriorities_9, Entry<IfcConnectionTypeEnum> relatedConnectionType_10, Entry<IfcConnectionTypeEnum> relatingConnectionType_11, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, contentHash)
        {
            RelatingPriorities = relatingPriorities_8;
            RelatedPriorities = relatedPriorities_9;
            RelatedConnectionType = relatedConnectionType_10;
            RelatingConnectionType = relatingConnectionType_11;
        }

        /// <summary>
        /// Creates a new object whose id is one above the database's current maximum, e.g. 42 when
        /// MaxIfcId returns 41, and adds it through the public constructor.
        /// </summary>
        public static IfcRelConnectsPathElements Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7, Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>> relatingPriorities_8, Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>> relatedPriorities_9, Entry<IfcConnectionTypeEnum> relatedConnectionType_10, Entry<IfcConnectionTypeEnum> relatingConnectionType_11)
        {
            // A GlobalId already present in the database throws before anything is built, so this
            // path never gives one guid to two objects.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new System.Exception("IfcRelConnectsPathElements.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }

            return new IfcRelConnectsPathElements(db, new NotIfc.IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, relatingPriorities_8, relatedPriorities_9, relatedConnectionType_10, relatingConnectionType_11);
        }

        /// <summary>
        /// Factory for parsing
        /// </summary>
        /// <param name="database"></param>
        /// <returns> (ok, object) </returns>
        public static (bool, IfcBase) TryRelConnectsPathElementsFromIfcString(IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
        {
            Entry<IfcId> ownerHistory_2;
            Entry<IfcId> name_3;
            Entry<IfcId> description_4;
            Entry<IfcId> connectionGeometry_5;
            Entry<IfcId> relatingElement_6;
            Entry<IfcId> relatedElement_7;
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>> relatingPriorities_8;
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>> relatedPriorities_9;
            Entry<IfcConnectionTypeEnum> relatedConnectionType_10;
            Entry<IfcConnectionTypeEnum> relatingConnectionType_11;

            bool r = true;

            // Attribute k is read from index k-1; index 0 is not read here because GlobalId
            // arrives already parsed. A list shorter than needed does not throw: with 8 items, for
            // example, attributes 9 to 11 are read from the text "$" and parsed like any other
            // value.
            string s = (2 - 1) < data.Count ? data[2 - 1] : "$";
            // On failure the error is reported, the attribute falls back to a Null entry and r
            // becomes false, but parsing carries on, so every bad attribute in the row gets its
            // own message.
            if (!ImportIO.TryFromIfcString(s, out ownerHistory_2))
            {
                r = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsPathElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = (3 - 1) < data.Count ? data[3 - 1] : "$";
            if (!ImportIO.TryFromIfcString(s, out name_3))
            {
                r = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsPathElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = (4 - 1) < data.Count ? data[4 - 1] : "$";
            if (!ImportIO.TryFromIfcString(s, out description_4))
            {
                r = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsPathElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = (5 - 1) < data.Count ? data[5 - 1] : "$";
            if (!ImportIO.TryFromIfcString(s, out connectionGeometry_5))
            {
                r = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsPathElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                connectionGeometry_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = (6 - 1) < data.Count ? data[6 - 1] : "$";
            if (!ImportIO.TryFromIfcString(s, out relatingElement_6))
            {
                r = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsPathElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                relatingElement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = (7 - 1) < data.Count ? data[7 - 1] : "$";
            if (!ImportIO.TryFromIfcString(s, out relatedElement_7))
            {
                r = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsPathElements " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                relatedElement_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = (8 - 1) < data.Count ? data[8 - 1] : "$";
            if (!ImportIO.TryFromIfcString(s, out relatingPriorities_8))
            {
                r = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsPathElements " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<int>> from " + s);
                // Failed priority lists fall back to ImportIO.EmptyInt32Collection rather than to
                // null, so later ContentEquals calls and hashing still receive a collection.
                relatingPriorities_8 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection);
            }

            s = (9 - 1) < data.Count ? data[9 - 1] : "$";
            if (!ImportIO.TryFromIfcString(s, out relatedPriorities_9))
            {
                r = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsPathElements " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<int>> from " + s);
                relatedPriorities_9 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection);
            }

            s = (10 - 1) < data.Count ? data[10 - 1] : "$";
            if (!ImportIO.TryFromIfcString(s, out relatedConnectionType_10))
            {
                r = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsPathElements " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcConnectionTypeEnum> from " + s);
                relatedConnectionType_10 = new Entry<IfcConnectionTypeEnum>(DataEntry.Null, IfcConnectionTypeEnum.NULL);
            }

            s = (11 - 1) < data.Count ? data[11 - 1] : "$";
            if (!ImportIO.TryFromIfcString(s, out relatingConnectionType_11))
            {
                r = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsPathElements " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcConnectionTypeEnum> from " + s);
                relatingConnectionType_11 = new Entry<IfcConnectionTypeEnum>(DataEntry.Null, IfcConnectionTypeEnum.NULL);
            }

            // The object is built, and through the public constructor added to the database, even
            // when r is false; callers must check the flag to know whether the row parsed cleanly.
            return (r, new IfcRelConnectsPathElements(database, id, globalId_1, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, relatingPriorities_8, relatedPriorities_9, relatedConnectionType_10, relatingConnectionType_11));
        }

        /// <summary>
        /// For debugging
        /// </summary>
        public override string ToString() => IfcId.ToIfcString() + "= IFCRELCONNECTSPATHELEMENTS(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ConnectionGeometry.ToIfcString() + "," + RelatingElement.ToIfcString() + "," + RelatedElement.ToIfcString() + "," + RelatingPriorities.ToIfcString() + "," + RelatedPriorities.ToIfcString() + "," + RelatedConnectionType.ToIfcString() + "," + RelatingConnectionType.ToIfcString() + ");";
        
        // Implements IIfcRelationship (override required to respect the returned type)
        public override IfcId GetRelatingObjectId() => RelatingElement.Value;

        // Implements IIfcRelationship (override required to respect the returned type)
        public override System.Collections.Generic.IEnumerable<IfcId> GetRelatedObjectIds()
        {
            // Yields at most one id, and nothing when RelatedElement is unset or holds the null
            // id.
            if (RelatedElement.Data == DataEntry.Value && !RelatedElement.Value.IsNull) yield return RelatedElement.Value;
        }

        /// <summary>
        /// Delegates to the base because the priority lists and connection types hold no ids.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
        // Implements IIfcBase
        public override void AddCopyTo(System.Collections.Generic.Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, IfcDatabase other)
        {
            // Every id reference, the object's own id included, is translated through map.
            // GlobalId, the priority lists and the connection types are passed to the copy
            // unchanged. The public constructor then recomputes the hash and calls AddToDatabase
            // on other.
            NotIfc.IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> connectionGeometry_5 = ConnectionGeometry.IfcIdCopy(map);
            Entry<IfcId> relatingElement_6 = RelatingElement.IfcIdCopy(map);
            Entry<IfcId> relatedElement_7 = RelatedElement.IfcIdCopy(map);
            new IfcRelConnectsPathElements(other, id, GlobalId, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, RelatingPriorities, RelatedPriorities, RelatedConnectionType, RelatingConnectionType);
        }

        /// <summary>
        /// Returns null when nothing changes, IfcId.Null when the object is deleted, or the id of a
        /// rebuilt replacement. A deprecated ConnectionGeometry is only dropped, but a missing,
        /// null or deprecated relating or related element deletes the whole relationship.
        /// </summary>
        public override NotIfc.IfcId? RespawnRelationship(System.Collections.Generic.HashSet<NotIfc.IfcId> deprecations)
        {
            bool modified = false;

            Entry<IfcId> connectionGeometry = ConnectionGeometry;
            if (ConnectionGeometry.Data == DataEntry.Value && deprecations.Contains(ConnectionGeometry.Value))
            {
                modified = true;
                // The entry becomes unset, as if it was absent in the source.
                connectionGeometry = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            // These checks come after the geometry check, so a relationship whose geometry and one
            // end are both deprecated is deleted rather than rebuilt.
            if ((RelatingElement.Data != DataEntry.Value)
                || RelatingElement.Value.IsNull
                || deprecations.Contains(RelatingElement.Value)) { Database.RemoveObject(IfcId); return NotIfc.IfcId.Null; }

            if ((RelatedElement.Data != DataEntry.Value)
                || RelatedElement.Value.IsNull
                || deprecations.Contains(RelatedElement.Value)) { Database.RemoveObject(IfcId); return NotIfc.IfcId.Null; }

            // Returning null here leaves the object in the database untouched.
            if (!modified) return null;

            // The old object is removed before the replacement, which keeps the same GlobalId, is
            // built. The new id is read from MaxIfcId after that removal.
            Database.RemoveObject(IfcId);
            return new IfcRelConnectsPathElements(Database, new NotIfc.IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, connectionGeometry, RelatingElement, RelatedElement, RelatingPriorities, RelatedPriorities, RelatedConnectionType, RelatingConnectionType).IfcId;
        }

        /// <summary>
        /// Adds GlobalId and OwnerHistory to the checks made by SameContent; a null item or one of
        /// another class is never equal.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcRelConnectsPathElements typedItem)) return false;

            // Begin supertype data
            if (GlobalId != typedItem.GlobalId) return false;
            if (OwnerHistory != typedItem.OwnerHistory) return false;
            return SameContent(typedItem);
        }

        /// <summary>
        /// Compares exactly the attributes fed into ComputeContentHash, so objects judged equal
        /// here also have equal content hashes. Id references compare as entries and priority lists
        /// by their elements.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcRelConnectsPathElements typedItem)) return false;

            if (Name != typedItem.Name) return false;
            if (Description != typedItem.Description) return false;
            if (ConnectionGeometry != typedItem.ConnectionGeometry) return false;
            if (RelatingElement != typedItem.RelatingElement) return false;
            if (RelatedElement != typedItem.RelatedElement) return false;
            if (!RelatingPriorities.ContentEquals(typedItem.RelatingPriorities)) return false;
            if (!RelatedPriorities.ContentEquals(typedItem.RelatedPriorities)) return false;
            if (RelatedConnectionType != typedItem.RelatedConnectionType) return false;
            if (RelatingConnectionType != typedItem.RelatingConnectionType) return false;
            return true;
        }

        /// <summary>
        /// Id and list entries are added whole. Each enum adds its Data byte and then its value
        /// byte only when Data is Value, so an unset entry hashes the same whatever value it
        /// carries: an unset RelatedConnectionType adds one byte, a set one adds two.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7, Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>> relatingPriorities_8, Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>> relatedPriorities_9, Entry<IfcConnectionTypeEnum> relatedConnectionType_10, Entry<IfcConnectionTypeEnum> relatingConnectionType_11)
        {
            Obtevia.Crc32 crc32 = new Obtevia.Crc32();
            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.Add(connectionGeometry_5);
            crc32.Add(relatingElement_6);
            crc32.Add(relatedElement_7);
            crc32.Add(relatingPriorities_8);
            crc32.Add(relatedPriorities_9);
            crc32.Add((byte)relatedConnectionType_10.Data);
            if (relatedConnectionType_10.Data == DataEntry.Value) crc32.Add((byte)relatedConnectionType_10.Value);
            crc32.Add((byte)relatingConnectionType_11.Data);
            if (relatingConnectionType_11.Data == DataEntry.Value) crc32.Add((byte)relatingConnectionType_11.Value);
            return crc32.Inverse;
        }

        // For DeepComparison

        /// <summary>
        /// Return a list of IfcIds to which this is the AddOn. If it returns empty, it is regular IfcObject.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

        /// <summary>
        /// Unlike ComputeContentHash, references are hashed through the database by what they point
        /// to, so equal structures stored under different ids hash alike. The add-on ids listed for
        /// this object in addOns, if any, are hashed last as a set.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) // override required to respect the returned type
        {
            Obtevia.Crc32 crc32 = new Obtevia.Crc32();
            crc32.AddDeepHash(Database, Name, addOns);
            crc32.AddDeepHash(Database, Description, addOns);
            crc32.AddDeepHash(Database, ConnectionGeometry, addOns);
            crc32.AddDeepHash(Database, RelatingElement, addOns);
            crc32.AddDeepHash(Database, RelatedElement, addOns);
            crc32.Add(RelatingPriorities);
            crc32.Add(RelatedPriorities);
            crc32.Add((byte)RelatedConnectionType.Data);
            if (RelatedConnectionType.Data == DataEntry.Value) crc32.Add((byte)RelatedConnectionType.Value);
            crc32.Add((byte)RelatingConnectionType.Data);
            if (RelatingConnectionType.Data == DataEntry.Value) crc32.Add((byte)RelatingConnectionType.Value);
            // A null addOns dictionary or an id with no entry gives a null list, which is still
            // passed on to the set hash.
            var addOn = (addOns != null && addOns.TryGetValue(IfcId, out var a)) ? a : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Follows DeepHash step for step: referenced objects are compared across the two
        /// databases, plain values directly, and finally the add-on sets found under each object's
        /// own id. A change to one of these two methods needs the same change in the other.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) // override required to respect the returned type
        {
            if (item == null) return false;
            if (!(item is IfcRelConnectsPathElements typedItem)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ConnectionGeometry, thisAddOns, typedItem.Database, typedItem.ConnectionGeometry, itemAddOns)) return false;
            if (!Database.DeepEquals(RelatingElement, thisAddOns, typedItem.Database, typedItem.RelatingElement, itemAddOns)) return false;
            if (!Database.DeepEquals(RelatedElement, thisAddOns, typedItem.Database, typedItem.RelatedElement, itemAddOns)) return false;
            if (!RelatingPriorities.ContentEquals(typedItem.RelatingPriorities)) return false;
            if (!RelatedPriorities.ContentEquals(typedItem.RelatedPriorities)) return false;
            if (RelatedConnectionType != typedItem.RelatedConnectionType) return false;
            if (RelatingConnectionType != typedItem.RelatingConnectionType) return false;
            {
                // Mapping AddOn
                var thisAddOn = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var a)) ? a : null;
                var otherAddOn = (itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out var b)) ? b : null;
                // Either side's add-on list is null when its dictionary is null or holds no entry
                // for that object's id.
                if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, typedItem.Database, otherAddOn, itemAddOns, true)) return false;
            }
            return true;
        }
    }
}
