/*
 * Represents one first-level space boundary in an IFC database and handles its whole life there:
 * creating it, reading it from a STEP attribute list, writing it back, copying it into another
 * database, rebuilding it after referenced objects are deprecated, and comparing or hashing it.
 * Every creation path goes through the public constructor, which computes a content hash and
 * registers the object in the database as a side effect. The hash and SameContent both leave out
 * GlobalId and OwnerHistory, while SameData adds those two on top. DeepHash and DeepEquals follow
 * references through the database and compare add-on lists, instead of comparing raw ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using QGuid = Obtevia.QGuid;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Connects a space and possibly a building element which surrounds the space, physically or virtually. The attribute ParentBoundary allows to relate an inner boundary to the parent boundary of type IfcRelSpaceBoundary1stLevel.
    /// </summary>
    public class IfcRelSpaceBoundary1stLevel : IfcRelSpaceBoundary
    {
        //Attributes
        public readonly Entry<IfcId> ParentBoundary;
        ////////////////////////////////////////////////////////////////////////////////
        /// IIfcBase

        /// <summary>
        /// Returns the ifc type name.
        /// </summary>
        public override IfcClassId ClassId()
        {
            // SameContent and DeepEquals test this value as well as the runtime type, so a
            // subclass that returns a different ClassId never counts as equal, even though the
            // is-check accepts it.
            return IfcClassId.IfcRelSpaceBoundary1stLevel;
        }

        ////////////////////////////////////////////////////////////////////////////////
        /// NEW

        public IfcRelSpaceBoundary1stLevel(IfcDatabase database, IfcId id,
            QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<IfcId> relatedBuildingElement_6, Entry<IfcId> connectionGeometry_7, Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8, Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9, Entry<IfcId> parentBoundary_10)
            : this(database, id,
            globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9, parentBoundary_10, ComputeContentHash(name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9, parentBoundary_10))
        {
            // Runs only after the protected constructor chain has set every field, ParentBoundary
            // included, so the object is fully built when it is registered. Spawn, the parser,
            // AddCopyTo and RespawnRelationship all create objects through this constructor, so
            // each of them adds the new object to its target database.
            AddToDatabase();
        }

        /// <summary>
        /// Takes an already computed content hash and does not register the object. The public
        /// constructor hashes every attribute except GlobalId and OwnerHistory, which matches the
        /// fields that SameContent compares.
        /// </summary>
        protected IfcRelSpaceBoundary1stLevel(IfcDatabase database, IfcId id,
            QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<IfcId> relatedBuildingElement_6, Entry<IfcId> connectionGeometry_7, Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8, Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9, Entry<IfcId> parentBoundary_10, uint contentHash)
            : base(database, id,
            globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9, contentHash)
        {
            // Only ParentBoundary is stored at this level; the base constructor keeps the other
            // nine attributes.
            this.ParentBoundary = parentBoundary_10;
        }

        /// <summary>
        /// Builds a new boundary with a fresh id in db, as opposed to the parser, which keeps an id
        /// taken from the file.
        /// </summary>
        public static IfcRelSpaceBoundary1stLevel Spawn(IfcDatabase db,
            QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<IfcId> relatedBuildingElement_6, Entry<IfcId> connectionGeometry_7, Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8, Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9, Entry<IfcId> parentBoundary_10)
        {
            // A GlobalId that is already in the database stops creation with an exception before
            // any id is used up.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new System.Exception("IfcRelSpaceBoundary1stLevel.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one more than the current maximum; for example, if MaxIfcId() returns
            // 41, the boundary gets id 42.
            return new IfcRelSpaceBoundary1stLevel(db, new IfcId(db.MaxIfcId() + 1),
                globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9, parentBoundary_10);
        }

        /// <summary>
        /// Maps each list index to an attribute that sits one place further on in the written form.
        /// data[0] is not read here because the GlobalId arrives already parsed as globalId_1, so
        /// data[1] is OwnerHistory and data[9] is ParentBoundary.
        /// </summary>
        public static ValueTuple<bool, IfcBase> TryRelSpaceBoundary1stLevelFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // A missing trailing position is read as "$". A field that fails to parse sets b to
            // false, logs an error message and becomes a Null entry. The entity is still built and
            // registered, so the caller must check the bool.
            var b = true; var t = data.Count > 1 ? data[1] : "$"; Entry<IfcId> ownerHistory_2; if (!ImportIO.TryFromIfcString(t, out ownerHistory_2)) { b = false; Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary1stLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            t = data.Count > 2 ? data[2] : "$"; Entry<IfcId> name_3; if (!ImportIO.TryFromIfcString(t, out name_3)) { b = false; Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary1stLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            t = data.Count > 3 ? data[3] : "$"; Entry<IfcId> description_4; if (!ImportIO.TryFromIfcString(t, out description_4)) { b = false; Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary1stLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            // RelatingSpace is the only attribute in this list parsed through the select reader,
            // and that reader needs the database; the other references are parsed without it.
            t = data.Count > 4 ? data[4] : "$"; Entry<IfcId> relatingSpace_5; if (!ImportIO.TrySelectFromIfcString(t, database, out relatingSpace_5)) { b = false; Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary1stLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + t); relatingSpace_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            t = data.Count > 5 ? data[5] : "$"; Entry<IfcId> relatedBuildingElement_6; if (!ImportIO.TryFromIfcString(t, out relatedBuildingElement_6)) { b = false; Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary1stLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t); relatedBuildingElement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            t = data.Count > 6 ? data[6] : "$"; Entry<IfcId> connectionGeometry_7; if (!ImportIO.TryFromIfcString(t, out connectionGeometry_7)) { b = false; Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary1stLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t); connectionGeometry_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            // The enum fallback pairs the Null flag with the enum's NULL member, in the same way
            // that reference fallbacks pair it with IfcId.Null.
            t = data.Count > 7 ? data[7] : "$"; Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8; if (!ImportIO.TryFromIfcString(t, out physicalOrVirtualBoundary_8)) { b = false; Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary1stLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcPhysicalOrVirtualEnum> from " + t); physicalOrVirtualBoundary_8 = new Entry<IfcPhysicalOrVirtualEnum>(DataEntry.Null, IfcPhysicalOrVirtualEnum.NULL); }
            t = data.Count > 8 ? data[8] : "$"; Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9; if (!ImportIO.TryFromIfcString(t, out internalOrExternalBoundary_9)) { b = false; Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary1stLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcInternalOrExternalEnum> from " + t); internalOrExternalBoundary_9 = new Entry<IfcInternalOrExternalEnum>(DataEntry.Null, IfcInternalOrExternalEnum.NULL); }
            t = data.Count > 9 ? data[9] : "$"; Entry<IfcId> parentBoundary_10; if (!ImportIO.TryFromIfcString(t, out parentBoundary_10)) { b = false; Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary1stLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t); parentBoundary_10 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            // The id from the caller is used as is, and unlike Spawn there is no check for a
            // duplicate GlobalId.
            return new ValueTuple<bool, IfcBase>(b, new IfcRelSpaceBoundary1stLevel(database, id,
                globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9, parentBoundary_10));
        }

        /// <summary>
        /// Writes one STEP instance line in the form id= IFCRELSPACEBOUNDARY1STLEVEL(...);, with
        /// attributes in the same order the parser reads them.
        /// </summary>
        public override string ToString()
        {
            // Each marker is one more than the data index the parser reads; for example, marker 10
            // (ParentBoundary) is read back from data[9], and marker 0 is the entity's own id on
            // the left of the equals sign.
            return
            /*0*/ ImportIO.ToIfcString(this.IfcId) + "= IFCRELSPACEBOUNDARY1STLEVEL(" +
            /*1*/ global::ImportIO.ToIfcString(GlobalId) + "," +
            /*2*/ ImportIO.ToIfcString(OwnerHistory) + "," +
            /*3*/ ImportIO.SelectToIfcString(Name, Database) + "," +
            /*4*/ ImportIO.SelectToIfcString(Description, Database) + "," +
            /*5*/ ImportIO.SelectToIfcString(RelatingSpace, Database) + "," +
            /*6*/ ImportIO.ToIfcString(RelatedBuildingElement) + "," +
            /*7*/ ImportIO.ToIfcString(ConnectionGeometry) + "," +
            /*8*/ ImportIO.ToIfcString(PhysicalOrVirtualBoundary) + "," +
            /*9*/ ImportIO.ToIfcString(InternalOrExternalBoundary) + "," +
            /*10*/ ImportIO.ToIfcString(ParentBoundary) + ");";
        }

        /// <summary>
        /// Reads RelatingSpace.Value directly, whatever the Data flag says.
        /// </summary>
        public override IfcId GetRelatingObjectId()
        {
            return RelatingSpace.Value;
        }

        /// <summary>
        /// Yields at most one id: the building element, and only when it is set and not the null
        /// id. An empty result means the relationship has no related object.
        /// </summary>
        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            if (RelatedBuildingElement.Data == DataEntry.Value)
                if (!RelatedBuildingElement.Value.IsNull)
                    yield return RelatedBuildingElement.Value;
            yield break;
        }

        /// <summary>
        /// Adds ParentBoundary on top of the base class references. It counts as a reference but
        /// not as a related object.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var i in base.ReferencedIfcIds())
                yield return i;
            // An unset or null parent adds nothing, so a boundary with no parent yields only the
            // base ids.
            if (ParentBoundary.Data == DataEntry.Value)
                if (!ParentBoundary.Value.IsNull)
                    yield return ParentBoundary.Value;
            yield break;
        }

        /// <summary>
        /// Translates each id, including the object's own, through map before building the copy in
        /// other. GlobalId and the two enum attributes carry no ids and are copied unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId this_ifcId = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> relatingSpace_5 = ImportExtensions.IfcIdCopy(RelatingSpace, map);
            Entry<IfcId> relatedBuildingElement_6 = ImportExtensions.IfcIdCopy(RelatedBuildingElement, map);
            Entry<IfcId> connectionGeometry_7 = ImportExtensions.IfcIdCopy(ConnectionGeometry, map);
            Entry<IfcId> parentBoundary_8 = ImportExtensions.IfcIdCopy(ParentBoundary, map);
            IfcRelSpaceBoundary1stLevel npc = new IfcRelSpaceBoundary1stLevel(other,
            this_ifcId, GlobalId, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, PhysicalOrVirtualBoundary, InternalOrExternalBoundary, parentBoundary_8);
        }

        /// <summary>
        /// Gives three kinds of result: IfcId.Null when the relationship was removed, null when
        /// nothing needed to change, or the id of a replacement when an optional reference had to
        /// be cleared.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            var modified = false;
            // RelatingSpace is a required end of the relationship, so if it is unset, null or
            // deprecated, the whole boundary is removed instead of repaired.
            if (RelatingSpace.Data != DataEntry.Value || RelatingSpace.Value.IsNull || deprecations.Contains(RelatingSpace.Value))
            {
                Database.RemoveObject(IfcId);
                return NotIfc.IfcId.Null;
            }
            // The building element is treated the same way as the space: without a live element
            // this relationship is dropped.
            if (RelatedBuildingElement.Data != DataEntry.Value || RelatedBuildingElement.Value.IsNull || deprecations.Contains(RelatedBuildingElement.Value))
            {
                Database.RemoveObject(IfcId);
                return NotIfc.IfcId.Null;
            }
            Entry<IfcId> connectionGeometry_7 = ConnectionGeometry;
            // An optional reference to a deprecated object is turned into a Null entry.
            if (ConnectionGeometry.Data == DataEntry.Value)
                if (deprecations.Contains(ConnectionGeometry.Value))
                {
                    modified = true;
                    connectionGeometry_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
            // ParentBoundary follows the same rule as ConnectionGeometry: a deprecated parent is
            // cleared, and this boundary is kept.
            Entry<IfcId> parentBoundary_8 = ParentBoundary;
            if (ParentBoundary.Data == DataEntry.Value)
                if (deprecations.Contains(ParentBoundary.Value))
                {
                    modified = true;
                    parentBoundary_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
            // When no optional reference points at a deprecated object, the existing object stays
            // in place and the caller gets null.
            if (!modified)
                return null;
            // The old object is removed first, and the replacement is then created with a new id
            // from MaxIfcId()+1. It keeps the same GlobalId and every attribute that was not
            // cleared.
            Database.RemoveObject(IfcId);
            return new IfcRelSpaceBoundary1stLevel(Database, new IfcId(Database.MaxIfcId() + 1),
                GlobalId, OwnerHistory, Name, Description, RelatingSpace, RelatedBuildingElement, connectionGeometry_7, PhysicalOrVirtualBoundary, InternalOrExternalBoundary, parentBoundary_8).IfcId;
        }

        /// <summary>
        /// Equal data means the same identity fields (GlobalId and OwnerHistory) as well as equal
        /// content.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
                if (item is IfcRelSpaceBoundary1stLevel x)
                    if (this.GlobalId == x.GlobalId)
                        if (this.OwnerHistory == x.OwnerHistory)
                            return SameContent(x);
            return false;
        }

        /// <summary>
        /// Compares attribute entries with ==, so two references count as equal only when the ids
        /// match; DeepEquals is the method that compares the objects those ids point to.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
                if (item is IfcRelSpaceBoundary1stLevel x)
                    if (IfcClassId.IfcRelSpaceBoundary1stLevel == x.ClassId())
                        if (this.Name == x.Name)
                            if (this.Description == x.Description)
                                if (this.RelatingSpace == x.RelatingSpace)
                                    if (this.RelatedBuildingElement == x.RelatedBuildingElement)
                                        if (this.ConnectionGeometry == x.ConnectionGeometry)
                                            if (this.PhysicalOrVirtualBoundary == x.PhysicalOrVirtualBoundary)
                                                if (this.InternalOrExternalBoundary == x.InternalOrExternalBoundary)
                                                    if (this.ParentBoundary == x.ParentBoundary)
                                                        return true;
            return false;
        }

        /// <summary>
        /// Hashes attributes in a fixed order, so reordering the Add calls changes every stored
        /// hash. Each enum writes its Data flag byte before its value byte, so an unset entry and a
        /// set one cannot hash alike just because their value bytes match.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<IfcId> relatedBuildingElement_6, Entry<IfcId> connectionGeometry_7, Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8, Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9, Entry<IfcId> parentBoundary_10)
        {
            var x = new Crc32();
            ImportIO.Add(x, name_3); ImportIO.Add(x, description_4); ImportIO.Add(x, relatingSpace_5); ImportIO.Add(x, relatedBuildingElement_6); ImportIO.Add(x, connectionGeometry_7); x.Add(((byte)physicalOrVirtualBoundary_8.Data)); if (physicalOrVirtualBoundary_8.Data == DataEntry.Value) x.Add((byte)physicalOrVirtualBoundary_8.Value); x.Add(((byte)internalOrExternalBoundary_9.Data)); if (internalOrExternalBoundary_9.Data == DataEntry.Value) x.Add((byte)internalOrExternalBoundary_9.Value); ImportIO.Add(x, parentBoundary_10); return x.Inverse;
        }

        /// <summary>
        /// Returns an empty sequence, so this entity is never listed in another entity's add-on
        /// set.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the same attributes in the same order as ComputeContentHash, but resolves each
        /// reference through the database so that equal structures with different ids hash alike.
        /// It then folds in the hash of any add-ons registered under this object's id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var x = new Crc32();
            ImportDeepComparison.AddDeepHash(x, Database, Name, addOns); ImportDeepComparison.AddDeepHash(x, Database, Description, addOns); ImportDeepComparison.AddDeepHash(x, Database, RelatingSpace, addOns); ImportDeepComparison.AddDeepHash(x, Database, RelatedBuildingElement, addOns); ImportDeepComparison.AddDeepHash(x, Database, ConnectionGeometry, addOns); x.Add(((byte)PhysicalOrVirtualBoundary.Data)); if (PhysicalOrVirtualBoundary.Data == DataEntry.Value) x.Add((byte)PhysicalOrVirtualBoundary.Value); x.Add(((byte)InternalOrExternalBoundary.Data)); if (InternalOrExternalBoundary.Data == DataEntry.Value) x.Add((byte)InternalOrExternalBoundary.Value); ImportDeepComparison.AddDeepHash(x, Database, ParentBoundary, addOns);
            List<IfcId> innerHash;
            // A null addOns dictionary, or no entry for this id, leaves innerHash null, and that
            // null is passed on to the set hash.
            if (addOns != null)
                addOns.TryGetValue(IfcId, out innerHash);
            else
                innerHash = null;
            x.Add(SharedDeepComparison.DeepHashExpressSet(Database, innerHash, addOns, true));
            return x.Inverse;
        }

        /// <summary>
        /// Follows the same attribute order as DeepHash, so objects that are deeply equal also get
        /// equal deep hashes. References are compared structurally across the two databases, while
        /// the enum attributes are compared directly.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcRelSpaceBoundary1stLevel x))
                return false;
            if (IfcClassId.IfcRelSpaceBoundary1stLevel != x.ClassId())
                return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, x.Database, x.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, x.Database, x.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.RelatingSpace, thisAddOns, x.Database, x.RelatingSpace, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.RelatedBuildingElement, thisAddOns, x.Database, x.RelatedBuildingElement, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.ConnectionGeometry, thisAddOns, x.Database, x.ConnectionGeometry, itemAddOns))
                return false;
            if (this.PhysicalOrVirtualBoundary != x.PhysicalOrVirtualBoundary)
                return false;
            if (this.InternalOrExternalBoundary != x.InternalOrExternalBoundary)
                return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.ParentBoundary, thisAddOns, x.Database, x.ParentBoundary, itemAddOns))
                return false;
            // Each side looks up add-ons by its own id in its own dictionary, because the same
            // object can have different ids in the two databases.
            List<IfcId> thisInner;
            if (thisAddOns != null)
                thisAddOns.TryGetValue(IfcId, out thisInner);
            else
                thisInner = null;
            List<IfcId> itemInner;
            if (itemAddOns != null)
                itemAddOns.TryGetValue(x.IfcId, out itemInner);
            else
                itemInner = null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisInner, thisAddOns, x.Database, itemInner, itemAddOns, true))
                return false;
            return true;
        }

        /// <summary>
        /// Scans every boundary of this class in the database each time it is enumerated and keeps
        /// those whose ParentBoundary is set to this object's id; no index or cached list is used.
        /// </summary>
        public IEnumerable<IfcRelSpaceBoundary1stLevel> InnerBoundaries => Database.GetAllEntitiesOfType(IfcClassId.IfcRelSpaceBoundary1stLevel).Select(x => (IfcRelSpaceBoundary1stLevel)x).Where(x => x.ParentBoundary.Data == DataEntry.Value && x.ParentBoundary.Value == IfcId);
    }
}
