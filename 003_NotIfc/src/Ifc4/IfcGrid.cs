/*
 * Builds, parses, prints, compares, hashes and copies grid records that live in an IfcDatabase.
 * Records come from a parsed attribute list (TryGridFromIfcString), from Spawn, or from the copy
 * methods, and ToString writes them back in the same attribute order. The public constructor
 * computes the content hash and calls AddToDatabase. The private one takes a ready hash and does
 * not register the record, so SpawnDeepCopyTo can build an unregistered probe to look up matches
 * and then register the real copy itself. SameContent, ComputeContentHash and DeepHash all leave
 * out GlobalId and OwnerHistory, so records that differ only in those can be matched as
 * duplicates.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Assign grid reference on the coordinate system in the spatial context network, and define their relation to the spatial structural hierarchy.
    /// 
    /// Definition from IAI: Grid establishes a reference system that consists of a two or three dimensional network of grid axes to enable to locate elements through hierarchical spatial structure. The grid can be an orthogonal or radial grid, see enumeration type IfcGridType.
    /// </summary>
    public sealed class IfcGrid : IfcProduct
    {
        /// <summary>
        /// Indicates a set of axes geometrically defined in the U-axes direction of the grid.
        ///  
        /// NOTE UAxes corresponds to the x-coordinate axes for an orthogonal grid type. NOTE UAxes corresponds to the radial direction for a radial grid type.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> UAxes;
        /// <summary>
        /// Indicates a set of axes geometrically defined in the V-axes direction for the grid.
        ///  
        /// NOTE VAxes corresponds to the y-coordinate axes for an orthogonal grid type. NOTE VAxes corresponds to the tangential direction for a radial grid type.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> VAxes;
        /// <summary>
        /// Indicates a set of axes geometrically defined in the W-axes direction for the grid.
        ///  
        /// NOTE WAxes corresponds to the z-coordinate axes for an orthogonal grid type. NOTE WAxes corresponds to the vertical height direction for a radial grid type.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> WAxes;
        /// <summary>
        /// Predefined generic types for a grid that are specified in an enumeration. There may be a property set given specifically for the predefined types.
        /// </summary>
        public readonly Entry<IfcGridTypeEnum> PredefinedType;

        /// <summary>
        /// Lets code holding only a base reference tell the entity type without a cast test.
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcGrid;

        /// <summary>
        /// Every object built through this constructor is hashed over the attributes from Name to
        /// PredefinedType and then registered through AddToDatabase. Spawn, TryGridFromIfcString,
        /// UpdateWithGeometry and AddCopyTo all build their objects this way.
        /// </summary>
        public IfcGrid(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<ReadOnlyCollection<IfcId>> uAxes_8, Entry<ReadOnlyCollection<IfcId>> vAxes_9, Entry<ReadOnlyCollection<IfcId>> wAxes_10, Entry<IfcGridTypeEnum> predefinedType_11) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, uAxes_8, vAxes_9, wAxes_10, predefinedType_11, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, uAxes_8, vAxes_9, wAxes_10, predefinedType_11))
        {
            // Registration runs only after the base and private constructors have set every field,
            // so the database sees a fully built grid.
            AddToDatabase();
        }

        /// <summary>
        /// Takes the content hash from the caller and leaves AddToDatabase uncalled.
        /// SpawnDeepCopyTo relies on this to build a probe with a null database, and to register
        /// its real copy only after the id is fixed.
        /// </summary>
        IfcGrid(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<ReadOnlyCollection<IfcId>> uAxes_8, Entry<ReadOnlyCollection<IfcId>> vAxes_9, Entry<ReadOnlyCollection<IfcId>> wAxes_10, Entry<IfcGridTypeEnum> predefinedType_11, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
        {
            this.UAxes = uAxes_8;
            this.VAxes = vAxes_9;
            this.WAxes = wAxes_10;
            this.PredefinedType = predefinedType_11;
        }

        /// <summary>
        /// Creates a grid under a fresh id one above the database's current maximum. For example,
        /// if MaxIfcId() is 41, the new grid gets 42.
        /// </summary>
        public static IfcGrid Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<ReadOnlyCollection<IfcId>> uAxes_8, Entry<ReadOnlyCollection<IfcId>> vAxes_9, Entry<ReadOnlyCollection<IfcId>> wAxes_10, Entry<IfcGridTypeEnum> predefinedType_11)
        {
            // A GlobalId may appear only once per database; a repeat throws before any id is
            // allocated.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcGrid.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // Uses the public constructor, so the new grid is hashed and registered in db before
            // it is returned.
            return new IfcGrid(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, uAxes_8, vAxes_9, wAxes_10, predefinedType_11);
        }

        /// <summary>
        /// data[0] is not read here, because the GlobalId comes in separately as globalId_1. Items
        /// 1 to 10 map in order to OwnerHistory through PredefinedType. A parse failure does not
        /// stop the parse: it logs an error, puts in a null entry and sets the returned flag to
        /// false.
        /// </summary>
        public static (bool, IfcBase) TryGridFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string text;
            var result = true;

            // A list that ends early is read as if the missing items were "$". For example, with
            // data.Count of 5, items 5 through 10 all take this default.
            text = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> ownerHistory_2))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcGrid " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
                // The fallback entry is marked Null, so ReferencedIfcIds and ToString treat it as
                // an absent attribute rather than a reference.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            text = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> name_3))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcGrid " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            text = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> description_4))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcGrid " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            text = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> objectType_5))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcGrid " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            text = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> objectPlacement_6))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcGrid " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            text = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> representation_7))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcGrid " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            text = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<ReadOnlyCollection<IfcId>> uAxes_8))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcGrid " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text);
                // An empty shared collection keeps the axis entry non-null, even though its Data
                // flag is Null.
                uAxes_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            text = data.Count > 8 ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<ReadOnlyCollection<IfcId>> vAxes_9))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcGrid " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text);
                vAxes_9 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            text = data.Count > 9 ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<ReadOnlyCollection<IfcId>> wAxes_10))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcGrid " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text);
                wAxes_10 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            text = data.Count > 10 ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcGridTypeEnum> predefinedType_11))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcGrid " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcGridTypeEnum> from " + text);
                // The enum fallback carries IfcGridTypeEnum.NULL. ComputeContentHash adds only the
                // Data byte for it, because its Data flag is Null.
                predefinedType_11 = new Entry<IfcGridTypeEnum>(DataEntry.Null, IfcGridTypeEnum.NULL);
            }

            // The grid is built and registered even when the flag is false, so a partly invalid
            // record still reaches the database.
            return (result, new IfcGrid(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, uAxes_8, vAxes_9, wAxes_10, predefinedType_11));
        }

        /// <summary>
        /// Writes the attributes in the order TryGridFromIfcString reads them. Name, Description
        /// and ObjectType go through SelectToIfcString with the database, while the others are
        /// written from their entries alone.
        /// </summary>
        public override string ToString() => this.IfcId.ToIfcString() + "= IFCGRID(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + UAxes.ToIfcString() + "," + VAxes.ToIfcString() + "," + WAxes.ToIfcString() + "," + PredefinedType.ToIfcString() + ");";

        /// <summary>
        /// Gives back a new grid under the same IfcId and GlobalId, with only placement and
        /// representation swapped in. Each new entry is marked Null when its id is null and Value
        /// otherwise. The parameter order is representation then placement, but the constructor
        /// takes placement first. The public constructor recomputes the hash and calls
        /// AddToDatabase for this id again.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) => new IfcGrid(Database, this.IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), UAxes, VAxes, WAxes, PredefinedType);

        /// <summary>
        /// Yields the base class references first, then the ids in each axis set. PredefinedType is
        /// left out because it holds no reference.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
                yield return id;
            // Axis ids are yielded only when the entry is Value and its collection is non-null,
            // and null ids inside it are skipped. An id that appears in two axis sets is yielded
            // twice.
            if (this.UAxes.Data == DataEntry.Value && this.UAxes.Value != null)
                foreach (var id in this.UAxes.Value.Where(id => !id.IsNull))
                    yield return id;
            if (this.VAxes.Data == DataEntry.Value && this.VAxes.Value != null)
                foreach (var id in this.VAxes.Value.Where(id => !id.IsNull))
                    yield return id;
            if (this.WAxes.Data == DataEntry.Value && this.WAxes.Value != null)
                foreach (var id in this.WAxes.Value.Where(id => !id.IsNull))
                    yield return id;
        }

        /// <summary>
        /// Copies the grid into other, mapping its own id and every reference through map with
        /// IfcIdCopy. GlobalId and PredefinedType are carried over unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = this.IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var representation_7 = Representation.IfcIdCopy(map);
            var uAxes_8 = UAxes.IfcIdCopy(map);
            var vAxes_9 = VAxes.IfcIdCopy(map);
            var wAxes_10 = WAxes.IfcIdCopy(map);
            // The result is thrown away: the public constructor has already registered the copy in
            // other.
            new IfcGrid(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, uAxes_8, vAxes_9, wAxes_10, PredefinedType);
        }

        /// <summary>
        /// Copies this grid into target at most once for each source id, because map records each
        /// id already handled. An existing target grid that matches is reused; otherwise a new one
        /// is created and this grid's add-ons are copied onto it.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // if not yet mapped
            if (!map.ContainsKey(this.IfcId))
            {
                // Referenced entities are copied first, so every spawned entry holds ids valid in
                // target before the hash and the candidate lookup use them.
                var spawnedOwnerHistoryTarget = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var spawnedNameTarget = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var spawnedDescriptionTarget = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var spawnedObjectTypeTarget = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var spawnedObjectPlacementTarget = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var spawnedRepresentationTarget = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var spawnedUAxesTarget = UAxes.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var spawnedVAxesTarget = VAxes.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var spawnedWAxesTarget = WAxes.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                // Keeps the source GlobalId unless target already uses it; in that case a new guid
                // is taken, so the GlobalId stays unique in target.
                var globalIdTarget = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                // The hash is over the spawned target-side references, so it can equal the hash of
                // a grid already in target.
                var contentHash = ComputeContentHash(spawnedNameTarget, spawnedDescriptionTarget, spawnedObjectTypeTarget, spawnedObjectPlacementTarget, spawnedRepresentationTarget, spawnedUAxesTarget, spawnedVAxesTarget, spawnedWAxesTarget, PredefinedType);
                // The probe has a null database and a null id and is never registered. It serves
                // only as the key for ExistingIfcId.
                var candidates = target.ExistingIfcId(new IfcGrid(null, NotIfc.IfcId.Null, globalIdTarget, spawnedOwnerHistoryTarget, spawnedNameTarget, spawnedDescriptionTarget, spawnedObjectTypeTarget, spawnedObjectPlacementTarget, spawnedRepresentationTarget, spawnedUAxesTarget, spawnedVAxesTarget, spawnedWAxesTarget, PredefinedType, contentHash));
                if (candidates != null)
                    foreach (var candidateId in candidates.OrderBy(x => x.Id))
                    {
                        // Candidates are tried in ascending id order, so when several target grids
                        // match, the lowest id is reused every time.
                        var candidate = (IfcGrid)target.GetObject(candidateId);
                        // A full deep comparison confirms the match, since equal content hashes do
                        // not prove equal content.
                        if (this.DeepEquals(thisAddOns, candidate, targetAddOns, false))
                        {
                            // Reusing a match returns before any add-on is copied, because the
                            // matched grid's add-ons already passed DeepEquals.
                            map.Add(this.IfcId, candidateId);
                            return;
                        }
                    }

                // The private constructor is used with the hash already computed, and the grid
                // gets the next id above target's maximum.
                var spawned = new IfcGrid(target, new IfcId(target.MaxIfcId() + 1), globalIdTarget, spawnedOwnerHistoryTarget, spawnedNameTarget, spawnedDescriptionTarget, spawnedObjectTypeTarget, spawnedObjectPlacementTarget, spawnedRepresentationTarget, spawnedUAxesTarget, spawnedVAxesTarget, spawnedWAxesTarget, PredefinedType, contentHash);
                // Registration has to be explicit here, because the private constructor does not
                // register anything.
                spawned.AddToDatabase();
                // The mapping is recorded before add-ons are copied, so any add-on that looks up
                // this grid in map finds its new id.
                map.Add(this.IfcId, spawned.IfcId);
                // Add-on ids that do not resolve to an object in this database are skipped. Each
                // remaining one is attached with the new grid's id as its hook.
                if (thisAddOns.TryGetValue(this.IfcId, out var addOnIds) && addOnIds != null)
                    foreach (var x in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
                        x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawned.IfcId);
            }
        }

        /// <summary>
        /// AddOnTo yields no hosts for a grid, so this method has nothing to attach and leaves map
        /// and target as they are.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {

        }

        /// <summary>
        /// Full equality: same GlobalId and OwnerHistory, plus everything SameContent checks.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcGrid o && GlobalId == o.GlobalId && OwnerHistory == o.OwnerHistory)
                return SameContent(o);
            return false;
        }

        /// <summary>
        /// Compares every attribute except GlobalId and OwnerHistory, the same set
        /// ComputeContentHash covers. Axis sets go through ContentEquals; the other entries use ==.
        /// </summary>
        public override bool SameContent(IIfcBase item) => item is IfcGrid o && Name == o.Name && Description == o.Description && ObjectType == o.ObjectType && ObjectPlacement == o.ObjectPlacement && Representation == o.Representation && UAxes.ContentEquals(o.UAxes) && VAxes.ContentEquals(o.VAxes) && WAxes.ContentEquals(o.WAxes) && PredefinedType == o.PredefinedType;

        /// <summary>
        /// A CRC-32 over the same attributes SameContent compares, in a fixed order. Two grids that
        /// SameContent counts as equal get the same hash whatever their GlobalId or OwnerHistory.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<ReadOnlyCollection<IfcId>> uAxes_8, Entry<ReadOnlyCollection<IfcId>> vAxes_9, Entry<ReadOnlyCollection<IfcId>> wAxes_10, Entry<IfcGridTypeEnum> predefinedType_11)
        {
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(uAxes_8);
            crc.Add(vAxes_9);
            crc.Add(wAxes_10);
            // The Data flag is always hashed, so a Null entry and a Value entry give different
            // hashes.
            crc.Add((byte)predefinedType_11.Data);
            // The enum byte is added only for a Value entry, so a Null entry hashes the same
            // whatever value it carries.
            if (predefinedType_11.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_11.Value);
            return crc.Inverse;
        }

        /// <summary>
        /// A grid hangs from no host, so SpawnDeepCopyTo and the add-on maps never hook it under
        /// another entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Unlike ComputeContentHash, this follows each reference into the database through
        /// AddDeepHash, so the hash is built from referenced content rather than ids. The enum is
        /// hashed as in ComputeContentHash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, ObjectPlacement, addOns);
            crc.AddDeepHash(Database, Representation, addOns);
            crc.AddDeepHash(Database, UAxes, addOns);
            crc.AddDeepHash(Database, VAxes, addOns);
            crc.AddDeepHash(Database, WAxes, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc.Add((byte)PredefinedType.Value);

            // A grid with no entry in addOns, or a null addOns, passes a null list. The add-on set
            // still adds a hash value in every case.
            var list = (addOns != null && addOns.TryGetValue(this.IfcId, out var x) ? x : null);
            crc.Add(Database.DeepHashExpressSet(list, addOns, true));

            return crc.Inverse;
        }

        /// <summary>
        /// Checks the same attributes as DeepHash, in the same order, following references in each
        /// grid's own database. It returns false at the first difference, and compares the add-on
        /// sets last.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcGrid other))
                return false;
            // Each grid's references are looked up in its own database, so grids in different
            // databases can still compare equal.
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns))
                return false;
            if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns))
                return false;
            if (!Database.DeepEquals(UAxes, thisAddOns, other.Database, other.UAxes, itemAddOns))
                return false;
            if (!Database.DeepEquals(VAxes, thisAddOns, other.Database, other.VAxes, itemAddOns))
                return false;
            if (!Database.DeepEquals(WAxes, thisAddOns, other.Database, other.WAxes, itemAddOns))
                return false;
            // The enum entry is compared directly, since it holds no reference to follow.
            if (PredefinedType != other.PredefinedType)
                return false;

            // Missing add-on lists on either side go in as null, so DeepEqualsExpressSet decides
            // how an absent set compares with an empty one.
            var list = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var x) ? x : null);
            var itemList = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var y) ? y : null);
            return Database.DeepEqualsExpressSet(list, thisAddOns, other.Database, itemList, itemAddOns, true);
        }

        #region Inverse References

        /// <summary>
        /// Association to the containing structure, with the indication of the level of the containment.
        /// </summary>
        /// <remarks>Inverse attribute of IfcRelContainedInSpatialStructure.RelatedElements</remarks>
        public IEnumerable<IfcRelContainedInSpatialStructure> ContainedInStructure => Database.GetAllEntitiesOfType(IfcClassId.IfcRelContainedInSpatialStructure).Select(x => (IfcRelContainedInSpatialStructure)x).Where(x => x.RelatedElements.Data == DataEntry.Value && x.RelatedElements.Value != null && x.RelatedElements.Value.Contains(this.IfcId));

        #endregion Inverse References
    }
}
