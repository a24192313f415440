/*
 * Models a relationship linking one relating element to one related feature element, stored as two
 * id entries on top of the inherited global id, owner history, name and description. Every `new`
 * in this class (in Spawn, the IFC-string parser, AddCopyTo and RespawnRelationship) goes through
 * the public constructor. That constructor hashes the content fields and then registers the object
 * with its database. The parser and ToString use the same attribute order, so a written line maps
 * back onto the same fields. Shallow comparison and the content hash cover the same four fields,
 * while DeepHash and DeepEquals follow referenced objects and add-ons, leaving out RelatingElement
 * when the object is handled as an add-on.
 */
namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcRelProjectsElement : IfcRelDecomposes
    {
        /// <summary>
        /// The element the feature belongs to; AddOnTo reports it as the attachment target, and
        /// RespawnRelationship removes the relationship when it is unset, null or deprecated.
        /// </summary>
        public readonly Entry<IfcId> RelatingElement;
        public readonly Entry<IfcId> RelatedFeatureElement;

        public override IfcClassId ClassId() { return IfcClassId.IfcRelProjectsElement; }

        /// <summary>
        /// Computes the content hash from the four content fields before construction, then calls
        /// AddToDatabase only after the private constructor has assigned every field, so
        /// registration happens on a fully built object.
        /// </summary>
        public IfcRelProjectsElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingElement_5, Entry<IfcId> relatedFeatureElement_6) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedFeatureElement_6, ComputeContentHash(name_3, description_4, relatingElement_5, relatedFeatureElement_6))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Assigns fields without registering anything; it is reached only through the public
        /// constructor.
        /// </summary>
        private IfcRelProjectsElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingElement_5, Entry<IfcId> relatedFeatureElement_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            this.RelatingElement = relatingElement_5;
            this.RelatedFeatureElement = relatedFeatureElement_6;
        }

        /// <summary>
        /// Creates a relationship with a fresh id one past the database's current maximum, e.g. 42
        /// when MaxIfcId returns 41. Throws when any object already carries this global id, so
        /// Spawn never adds a second object with the same guid.
        /// </summary>
        public static IfcRelProjectsElement Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingElement_5, Entry<IfcId> relatedFeatureElement_6) { 
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new System.Exception("IfcRelProjectsElement.Spawn : database already contains guid "+globalId_1.IfcGuid);
            }
            return new IfcRelProjectsElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedFeatureElement_6);
        }

        /// <summary>
        /// Parses positions 1 to 5 of a split IFC record; the global id arrives already decoded as
        /// globalId_1, so data[0] is not read here. A position past the end is treated as "$", e.g.
        /// with three strings, positions 3 to 5 all get "$" instead of indexing out of range. A
        /// value that cannot be parsed is logged, replaced by a null entry and parsing goes on, so
        /// an object is still built and registered; the first tuple item tells the caller whether
        /// every field parsed.
        /// </summary>
        public static (bool, IfcBase) TryRelProjectsElementFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
        {
            string param;
            bool noerrors = true;
            param = (1 < data.Count ? data[1] : "$");
            if (!ImportIO.TryFromIfcString(param, out Entry<IfcId> p_ownerHistory_2))
            {
                noerrors = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelProjectsElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + param);
                p_ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            param = (2 < data.Count ? data[2] : "$");
            if (!ImportIO.TryFromIfcString(param, out Entry<IfcId> p_name_3))
            {
                noerrors = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelProjectsElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + param);
                p_name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            param = (3 < data.Count ? data[3] : "$");
            if (!ImportIO.TryFromIfcString(param, out Entry<IfcId> p_description_4))
            {
                noerrors = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelProjectsElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + param);
                p_description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            param = (4 < data.Count ? data[4] : "$");
            if (!ImportIO.TryFromIfcString(param, out Entry<IfcId> p_relatingElement_5))
            {
                noerrors = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelProjectsElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + param);
                p_relatingElement_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            param = (5 < data.Count ? data[5] : "$");
            if (!ImportIO.TryFromIfcString(param, out Entry<IfcId> p_relatedFeatureElement_6))
            {
                noerrors = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelProjectsElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + param);
                p_relatedFeatureElement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (noerrors, new IfcRelProjectsElement(database, id, globalId_1, p_ownerHistory_2, p_name_3, p_description_4, p_relatingElement_5, p_relatedFeatureElement_6));
        }

        /// <summary>
        /// Writes the entity as one STEP instance line with attributes in the order the parser
        /// reads them; Name and Description go through SelectToIfcString with the database, the
        /// other references through ToIfcString.
        /// </summary>
        public override string ToString() { 
            return
            ImportIO.ToIfcString(IfcId) + "= " + "IFCRELPROJECTSELEMENT" + "(" +
            global::ImportIO.ToIfcString(GlobalId) + "," +
            ImportIO.ToIfcString(OwnerHistory) + "," +
            ImportIO.SelectToIfcString(Name, Database) + "," +
            ImportIO.SelectToIfcString(Description, Database) + "," +
            ImportIO.ToIfcString(RelatingElement) + "," + 
            ImportIO.ToIfcString(RelatedFeatureElement) + ");";
        }

        /// <summary>
        /// Returns the stored value without checking Data, so an unset entry gives whatever id it
        /// holds, such as IfcId.Null from the parser's fallback.
        /// </summary>
        public override IfcId GetRelatingObjectId()
        {
            return RelatingElement.Value;
        }

        /// <summary>
        /// Yields at most one id, and none when the feature entry is unset or holds a null id.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> GetRelatedObjectIds()
        {
            if (RelatedFeatureElement.Data == DataEntry.Value && !RelatedFeatureElement.Value.IsNull) { yield return RelatedFeatureElement.Value; }
        }

        /// <summary>
        /// Inherited references come first, then RelatingElement and RelatedFeatureElement, each
        /// skipped when unset or null.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds()) { yield return id; }

            if (RelatingElement.Data == DataEntry.Value && !RelatingElement.Value.IsNull) { yield return RelatingElement.Value; }
            if (RelatedFeatureElement.Data == DataEntry.Value && !RelatedFeatureElement.Value.IsNull) { yield return RelatedFeatureElement.Value; }
        }

        /// <summary>
        /// Copies into another database, translating this object's id and each referenced id
        /// through map while keeping the same GlobalId; the public constructor registers the copy
        /// in other.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copyId = SharedExtensions.IfcIdCopy(IfcId, map);
            var copyOwnerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            var copyName = ImportExtensions.IfcIdCopy(Name, map);
            var copyDescription = ImportExtensions.IfcIdCopy(Description, map);
            var copyRelatingElement = ImportExtensions.IfcIdCopy(RelatingElement, map);
            var copyRelatedFeatureElement = ImportExtensions.IfcIdCopy(RelatedFeatureElement, map);
            new IfcRelProjectsElement(other, copyId, GlobalId, copyOwnerHistory, copyName, copyDescription, copyRelatingElement, copyRelatedFeatureElement);
        }

        /// <summary>
        /// Returns IfcId.Null after removing this object, null when the relationship stays as it
        /// is, or the id of a replacement object; callers can tell removal from no change by Null
        /// id versus null.
        /// </summary>
        public override System.Nullable<IfcId> RespawnRelationship(System.Collections.Generic.HashSet<IfcId> deprecations)
        {
            bool change = false;

            // Both references are required: the relationship is removed as soon as the relating
            // element is gone, before the feature element is even looked at.
            if (RelatingElement.Data != DataEntry.Value || RelatingElement.Value.IsNull || deprecations.Contains(RelatingElement.Value))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }

            if (RelatedFeatureElement.Data != DataEntry.Value || RelatedFeatureElement.Value.IsNull || deprecations.Contains(RelatedFeatureElement.Value))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }

            if (!change)
            {
                return null;
            }

            Database.RemoveObject(IfcId);

            var newitem = new IfcRelProjectsElement(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingElement, RelatedFeatureElement);
            return newitem.IfcId;
        }

        /// <summary>
        /// Full equality adds GlobalId and OwnerHistory to the content comparison, so two objects
        /// that differ only in guid match in SameContent but not here.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null && item is IfcRelProjectsElement other && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
            {
                return SameContent(other);
            }
            return false;
        }
        /// <summary>
        /// Compares exactly the four fields that ComputeContentHash hashes, so the content hash and
        /// this check look at the same data.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcRelProjectsElement other && Name == other.Name && Description == other.Description && RelatingElement == other.RelatingElement && RelatedFeatureElement == other.RelatedFeatureElement)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// CRC32 over Name, Description, RelatingElement and RelatedFeatureElement in that order;
        /// GlobalId and OwnerHistory are left out, matching SameContent.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingElement_5, Entry<IfcId> relatedFeatureElement_6)
        {
            var crc = new Obtevia.Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, relatingElement_5);
            ImportIO.Add(crc, relatedFeatureElement_6);
            return crc.Inverse;
        }

        /// <summary>
        /// Names RelatingElement as the object this relationship is attached to as an add-on, or
        /// nothing when that entry is unset or null.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            if (RelatingElement.Data == DataEntry.Value && !RelatingElement.Value.IsNull)
            {
                return new[] { RelatingElement.Value };
            }
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the content fields by following their referenced objects, then folds in a hash of
        /// the add-ons recorded under this object's own id. When called as an add-on,
        /// RelatingElement is skipped because it is the object AddOnTo attaches this relationship
        /// to.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();

            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            if (!callAsAddOn)
            {
                ImportDeepComparison.AddDeepHash(crc, Database, RelatingElement, addOns);
            }
            ImportDeepComparison.AddDeepHash(crc, Database, RelatedFeatureElement, addOns);

            // Add-ons are looked up by this object's IfcId; a null dictionary or a missing key
            // passes null on.
            var thisaddons = addOns != null && addOns.TryGetValue(IfcId, out var referencingAddons) ? referencingAddons : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisaddons, addOns, true));

            return crc.Inverse;
        }

        /// <summary>
        /// Checks the same fields in the same order as DeepHash, including the skip of
        /// RelatingElement for add-on calls, returning false at the first mismatch before the
        /// add-on lists are compared.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcRelProjectsElement typeditem))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typeditem.Database, typeditem.Name, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typeditem.Database, typeditem.Description, itemAddOns))
            {
                return false;
            }
            if (!callAsAddOn && !ImportDeepComparison.DeepEquals(Database, RelatingElement, thisAddOns, typeditem.Database, typeditem.RelatingElement, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, RelatedFeatureElement, thisAddOns, typeditem.Database, typeditem.RelatedFeatureElement, itemAddOns))
            {
                return false;
            }

            // Each side's add-ons are looked up in its own dictionary under its own id.
            var thisaddons = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var referencingThisAddons) ? referencingThisAddons : null;
            var otheraddons = itemAddOns != null && itemAddOns.TryGetValue(typeditem.IfcId, out var referencingItemAddons) ? referencingItemAddons : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisaddons, thisAddOns, typeditem.Database, otheraddons, itemAddOns, true);
        }
    }
}
