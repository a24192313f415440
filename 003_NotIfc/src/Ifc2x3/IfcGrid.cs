/*
 * Represents a grid product: the inherited product attributes plus three id collections for the U,
 * V and W axes. Objects enter a database through the public constructor, Spawn (which refuses a
 * duplicate GlobalId), parsing of an exchange-file attribute list, or AddCopyTo. Identity is split
 * into two levels: SameContent and the content hash cover Name through WAxes, while SameData also
 * requires equal GlobalId and OwnerHistory. DeepHash and DeepEquals walk the same content fields
 * plus any add-on ids through the database, and ContainedInStructure finds the containment
 * relations that list this grid among their related elements.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcGrid : IfcProduct
    {
        public override IfcClassId ClassId() => IfcClassId.IfcGrid;

        /// <summary>
        /// The content hash deliberately leaves out globalId_1 and ownerHistory_2, matching
        /// SameContent, and the object adds itself to the database once the private constructor has
        /// set the axis fields.
        /// </summary>
        public IfcGrid(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<ReadOnlyCollection<IfcId>> uAxes_8, Entry<ReadOnlyCollection<IfcId>> vAxes_9, Entry<ReadOnlyCollection<IfcId>> wAxes_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, uAxes_8, vAxes_9, wAxes_10, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, uAxes_8, vAxes_9, wAxes_10))
        {
            AddToDatabase();
        }

        #region constructor and fields
        /// <summary>
        /// Only this constructor assigns the axis collections; it performs no database
        /// registration, which the public overload does afterwards.
        /// </summary>
        private IfcGrid(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<ReadOnlyCollection<IfcId>> uAxes_8, Entry<ReadOnlyCollection<IfcId>> vAxes_9, Entry<ReadOnlyCollection<IfcId>> wAxes_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
        {
            UAxes = uAxes_8;
            VAxes = vAxes_9;
            WAxes = wAxes_10;
        }

        public readonly Entry<ReadOnlyCollection<IfcId>> UAxes;
        public readonly Entry<ReadOnlyCollection<IfcId>> VAxes;
        public readonly Entry<ReadOnlyCollection<IfcId>> WAxes;
        #endregion

        #region static spawn & parse

        /// <summary>
        /// Unlike geometric-set spawning there is no content deduplication here; the only guard is
        /// on the GlobalId, and a collision throws instead of returning the existing grid.
        /// </summary>
        public static IfcGrid Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<ReadOnlyCollection<IfcId>> uAxes_8, Entry<ReadOnlyCollection<IfcId>> vAxes_9, Entry<ReadOnlyCollection<IfcId>> wAxes_10)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcGrid.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the current maximum id, and the public constructor registers
            // the grid.
            return new IfcGrid(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, uAxes_8, vAxes_9, wAxes_10);
        }

        /// <summary>
        /// data[0] holds the GlobalId, which arrives already parsed as globalId_1, so parsing
        /// starts at index 1; any index beyond data.Count is read as "$".
        /// </summary>
        public static (bool, IfcBase) TryGridFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {

            var any = true;
            var s = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> OwnerHistory;
            // Every attribute follows the same pattern: on failure an error is reported, a Null
            // entry is substituted, and parsing continues so that later attributes are still read.
            if (!ImportIO.TryFromIfcString(s, out OwnerHistory))
            {
                any = false;
                Messages.Handle(Messages.Type.Error, "IfcGrid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                OwnerHistory = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> Name;
            if (!ImportIO.TryFromIfcString(s, out Name))
            {
                any = false;
                Messages.Handle(Messages.Type.Error, "IfcGrid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                Name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> Description;
            if (!ImportIO.TryFromIfcString(s, out Description))
            {
                any = false;
                Messages.Handle(Messages.Type.Error, "IfcGrid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                Description = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$";
            Entry<IfcId> ObjectType;
            if (!ImportIO.TryFromIfcString(s, out ObjectType))
            {
                any = false;
                Messages.Handle(Messages.Type.Error, "IfcGrid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                ObjectType = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 5 < data.Count ? data[5] : "$";
            Entry<IfcId> ObjectPlacement;
            if (!ImportIO.TryFromIfcString(s, out ObjectPlacement))
            {
                any = false;
                Messages.Handle(Messages.Type.Error, "IfcGrid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                ObjectPlacement = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 6 < data.Count ? data[6] : "$";
            Entry<IfcId> Representation;
            if (!ImportIO.TryFromIfcString(s, out Representation))
            {
                any = false;
                Messages.Handle(Messages.Type.Error, "IfcGrid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                Representation = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 7 < data.Count ? data[7] : "$";
            Entry<ReadOnlyCollection<IfcId>> UAxes;
            // The three axis collections fall back to an empty collection rather than a null one,
            // so later code can enumerate Value without a null check after a failed parse.
            if (!ImportIO.TryFromIfcString(s, out UAxes))
            {
                any = false;
                Messages.Handle(Messages.Type.Error, "IfcGrid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                UAxes = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = 8 < data.Count ? data[8] : "$";
            Entry<ReadOnlyCollection<IfcId>> VAxes;
            if (!ImportIO.TryFromIfcString(s, out VAxes))
            {
                any = false;
                Messages.Handle(Messages.Type.Error, "IfcGrid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                VAxes = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = 9 < data.Count ? data[9] : "$";
            Entry<ReadOnlyCollection<IfcId>> WAxes;
            if (!ImportIO.TryFromIfcString(s, out WAxes))
            {
                any = false;
                Messages.Handle(Messages.Type.Error, "IfcGrid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                WAxes = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            // The grid is constructed and registered even when any is false, so callers should
            // inspect the flag rather than rely on the object being complete.
            return (any, new IfcGrid(database, id, globalId_1, OwnerHistory, Name, Description, ObjectType, ObjectPlacement, Representation, UAxes, VAxes, WAxes));
        }

        #endregion

        //https://www.buildingsmart-tech.org/ifc/IFC2x3/TC1/html/ifcproductextension/lexical/ifcgrid.htm
        public override string ToString() =>
              ImportIO.ToIfcString(IfcId) + "= IFCGRID("
            + global::ImportIO.ToIfcString(GlobalId) + ","
            + ImportIO.ToIfcString(OwnerHistory) + ","
            + ImportIO.SelectToIfcString(Name, Database) + ","
            + ImportIO.SelectToIfcString(Description, Database) + ","
            + ImportIO.SelectToIfcString(ObjectType, Database) + ","
            + ImportIO.ToIfcString(ObjectPlacement) + ","
            + ImportIO.ToIfcString(Representation) + ","
            + ImportIO.ToIfcString(UAxes) + ","
            + ImportIO.ToIfcString(VAxes) + ","
            + ImportIO.ToIfcString(WAxes)
            + ");";


        /// <summary>
        /// Inherited references come first, then the U, V and W axis ids; an unset or null
        /// collection contributes nothing and null ids are skipped.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var x in base.ReferencedIfcIds())
                yield return x;
            if (UAxes.Data == DataEntry.Value && UAxes.Value != null)
                foreach (var x in UAxes.Value.Where(id => !id.IsNull))
                    yield return x;
            if (VAxes.Data == DataEntry.Value && VAxes.Value != null)
                foreach (var x in VAxes.Value.Where(id => !id.IsNull))
                    yield return x;
            if (WAxes.Data == DataEntry.Value && WAxes.Value != null)
                foreach (var x in WAxes.Value.Where(id => !id.IsNull))
                    yield return x;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id-valued field is remapped through map, but GlobalId is carried over
            // unchanged, so copying into a database that already holds that guid would give two
            // grids with the same GlobalId.
            var newIfcId = this.IfcId.IfcIdCopy(map);
            var newOwnerHistory = OwnerHistory.IfcIdCopy(map);
            var newName = Name.IfcIdCopy(map);
            var newDescription = Description.IfcIdCopy(map);
            var newObjectType = ObjectType.IfcIdCopy(map);
            var newObjectPlacement = ObjectPlacement.IfcIdCopy(map);
            var newRepresentation = Representation.IfcIdCopy(map);
            var newUAxes = UAxes.IfcIdCopy(map);
            var newVAxes = VAxes.IfcIdCopy(map);
            var newWAxes = WAxes.IfcIdCopy(map);
            new IfcGrid(other, newIfcId, GlobalId, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newUAxes, newVAxes, newWAxes);
        }

        public override bool SameData(IIfcBase item)
        {
            // Adds the GlobalId and OwnerHistory checks on top of SameContent; the content
            // comparison itself ignores both.
            return item is IfcGrid item_ && GlobalId == item_.GlobalId && OwnerHistory == item_.OwnerHistory && SameContent(item_);
        }

        public override bool SameContent(IIfcBase item)
        {
            // The axis collections are compared with ContentEquals, not the ExpressSet variant
            // that geometric sets use, so this must stay consistent with the plain Add calls in
            // ComputeContentHash.
            return item is IfcGrid item_
                && Name == item_.Name && Description == item_.Description && ObjectType == item_.ObjectType && ObjectPlacement == item_.ObjectPlacement && Representation == item_.Representation && UAxes.ContentEquals(item_.UAxes) && VAxes.ContentEquals(item_.VAxes) && WAxes.ContentEquals(item_.WAxes);
        }

        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<ReadOnlyCollection<IfcId>> uAxes_8, Entry<ReadOnlyCollection<IfcId>> vAxes_9, Entry<ReadOnlyCollection<IfcId>> wAxes_10)
        {
            // The fields are fed in a fixed order, so reordering these calls changes every stored
            // hash even when the data is identical.
            var A_ = new Crc32();
            A_.Add(name_3);
            A_.Add(description_4);
            A_.Add(objectType_5);
            A_.Add(objectPlacement_6);
            A_.Add(representation_7);
            A_.Add(uAxes_8);
            A_.Add(vAxes_9);
            A_.Add(wAxes_10);
            return A_.Inverse;
        }


        #region Interface


        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Hashes the referenced content of each field through the database instead of raw ids, so
        /// grids in different databases can hash alike; callAsAddOn is not used here.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns,
                                      bool callAsAddOn)
        {
            var A_ = new Crc32();
            A_.AddDeepHash(Database, Name, addOns);
            A_.AddDeepHash(Database, Description, addOns);
            A_.AddDeepHash(Database, ObjectType, addOns);
            A_.AddDeepHash(Database, ObjectPlacement, addOns);
            A_.AddDeepHash(Database, Representation, addOns);
            A_.AddDeepHash(Database, UAxes, addOns);
            A_.AddDeepHash(Database, VAxes, addOns);
            A_.AddDeepHash(Database, WAxes, addOns);
            // A missing add-on dictionary or a missing entry both give null, which is then hashed
            // the same way as the "no add-ons" case.
            var thisAddOn = addOns != null && addOns.TryGetValue(IfcId, out var thisThick) ? thisThick : null;
            A_.Add(Database.DeepHashExpressSet(thisAddOn, addOns, true));
            return A_.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,
                                        IIfcBase item,
                                        Dictionary<IfcId, List<IfcId>> itemAddOns,
                                        bool callAsAddOn)
        {
            if (item == null)
                return false;
            // The class is sealed, so the type test alone fixes the class and no separate ClassId
            // check is needed.
            if (!(item is IfcGrid item_))
                return false;
            // Fields are compared in the same order as DeepHash and stop at the first mismatch;
            // GlobalId and OwnerHistory are not compared, in line with SameContent.
            if (!Database.DeepEquals(Name, thisAddOns, item_.Database, item_.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, item_.Database, item_.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, item_.Database, item_.ObjectType, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, item_.Database, item_.ObjectPlacement, itemAddOns))
                return false;
            if (!Database.DeepEquals(Representation, thisAddOns, item_.Database, item_.Representation, itemAddOns))
                return false;
            if (!Database.DeepEquals(UAxes, thisAddOns, item_.Database, item_.UAxes, itemAddOns))
                return false;
            if (!Database.DeepEquals(VAxes, thisAddOns, item_.Database, item_.VAxes, itemAddOns))
                return false;
            if (!Database.DeepEquals(WAxes, thisAddOns, item_.Database, item_.WAxes, itemAddOns))
                return false;

            var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisThick) ? thisThick : null;
            var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(item_.IfcId, out var itemThick) ? itemThick : null;
            // Add-on lists are looked up under each side's own IfcId and compared as sets, so the
            // grids are equal only if their attached add-ons also match.
            return Database.DeepEqualsExpressSet(thisAddOn, thisAddOns,
                item_.Database, itemAddOn, itemAddOns, true);
        }


        #endregion

        #region relation caches
        /// <summary>
        /// Scans every containment relation in the database each time it is enumerated, so the cost
        /// grows with the number of relations, and relations with an unset or null RelatedElements
        /// are skipped.
        /// </summary>
        public IEnumerable<IfcRelContainedInSpatialStructure> ContainedInStructure =>
            Database.GetAllEntitiesOfType(IfcClassId.IfcRelContainedInSpatialStructure)
            .Select(x => (IfcRelContainedInSpatialStructure)x)
            .Where(x => x.RelatedElements.Data == DataEntry.Value && x.RelatedElements.Value != null && x.RelatedElements.Value.Contains(IfcId));

        #endregion
    }
}
