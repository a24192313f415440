/*
 * Models a list of RGB triples stored as nested read-only collections of doubles, with no name and
 * no references to other objects. Spawn reuses an existing object with equal content, as the
 * single-colour class does. Because nothing in it refers to another object, the deep hash and deep
 * equality reduce to the content checks plus the add-on lists.
 */
namespace NotIfc.Ifc4x3Add2
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using NotIfc;
    using System.Linq;

    public sealed class IfcColourRgbList : IfcPresentationItem
    {
        /// <summary>
        /// The outer collection holds one inner collection of doubles per entry. The values are
        /// stored as parsed, without checks on the inner collection lengths or value ranges.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> ColourList;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcColourRgbList;
        }

        public IfcColourRgbList(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> colourList_1) : this(database, id, colourList_1, ComputeContentHash(colourList_1))
        {
            AddToDatabase();
        }

        private IfcColourRgbList(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> colourList_1, uint contentHash) : base(database, id, contentHash)
        {
            this.ColourList = colourList_1;
        }

        /// <summary>
        /// Probes the database with an unregistered instance carrying the content hash. It returns
        /// the lowest existing id with matching content, or else creates, registers and returns a
        /// new object at MaxIfcId() + 1.
        /// </summary>
        public static IfcColourRgbList Spawn(IfcDatabase db, Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> colourList_1)
        {
            uint hash = ComputeContentHash(colourList_1);
            var existingObjects = db.ExistingIfcId(new IfcColourRgbList(null, IfcId.Null, colourList_1, hash));
            if (!(existingObjects is null))
            {
                return (IfcColourRgbList)db.GetObject(new IfcId(existingObjects.Select(x => x.Id).Min()));
            }

            var result = new IfcColourRgbList(db, new IfcId(db.MaxIfcId() + 1), colourList_1, hash);
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// Reads a single argument at index 0. On a parse failure it logs a warning, clears OK and
        /// substitutes a Null entry wrapping an empty collection of collections, then still builds
        /// and registers the object.
        /// </summary>
        public static (bool OK, IfcBase Result) TryColourRgbListFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            string Argument;
            bool OK = true;
            Argument = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(Argument, out Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> colourList_1))
            {
                OK = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcColourRgbList " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> from " + Argument);
                colourList_1 = new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>>(DataEntry.Null, ImportIO.EmptyDoubleCollectionCollection);
            }

            return (OK, new IfcColourRgbList(database, id, colourList_1));
        }

        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCCOLOURRGBLIST("
                + ImportIO.ToIfcString(ColourList) + ");";
        }

        /// <summary>
        /// Returns an empty sequence without consulting the base type, so the database sees no
        /// outgoing references from this object.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Only the object's own id is translated through map. ColourList holds no ids and is
        /// handed to the copy unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId Copy_id = SharedExtensions.IfcIdCopy(IfcId, map);

            _ = new IfcColourRgbList(other, Copy_id, ColourList);
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (!(item is null))
            {
                if (item is IfcColourRgbList other)
                {
                    // Uses the same ContentEquals routine that DeepEquals applies to this field.
                    return ImportExtensions.ContentEquals(ColourList, other.ColourList);
                }
            }

            return false;
        }

        static private uint ComputeContentHash(Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> colourList_1)
        {
            var hash = new Obtevia.Crc32();
            ImportExtensions.Add(hash, colourList_1);
            return hash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Equals the content hash with the add-on list folded in, since ColourList holds no
        /// references that would need resolving through Database.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Obtevia.Crc32();
            ImportExtensions.Add(hash, ColourList);
            List<IfcId> addOnList;
            addOnList = (!(addOns is null) && addOns.TryGetValue(this.IfcId, out var tmpIfcIds)) ? tmpIfcIds : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));
            return hash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
            {
                return false;
            }
            if (!(item is IfcColourRgbList other))
            {
                return false;
            }

            // Nested values are compared directly because nothing inside them needs resolving
            // through either database.
            if (!ImportExtensions.ContentEquals(ColourList, other.ColourList))
            {
                return false;
            }
            List<IfcId> thisAddOnList;
            thisAddOnList = (!(thisAddOns is null) && thisAddOns.TryGetValue(this.IfcId, out var thisTmpIfcIds)) ? thisTmpIfcIds : null;
            List<IfcId> otherAddOnList;
            otherAddOnList = (!(itemAddOns is null) && itemAddOns.TryGetValue(other.IfcId, out var otherTmpIfcIds)) ? otherTmpIfcIds : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnList, thisAddOns, other.Database, otherAddOnList, itemAddOns, true);
        }
    }
}
