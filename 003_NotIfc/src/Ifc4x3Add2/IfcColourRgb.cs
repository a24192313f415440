/*
 * Models an RGB colour record: three double components plus an inherited Name reference, with no
 * GlobalId. Spawn returns an existing object with equal content from the database when there is
 * one, instead of creating a duplicate. Parsing, step output, copying, content hashing and the
 * deep comparisons follow the same pattern as the other entity classes. Because there is no
 * GlobalId or OwnerHistory, SameData is the same check as SameContent.
 */
namespace NotIfc.Ifc4x3Add2
{
    using System;
    using System.Collections.Generic;
    using NotIfc;
    using System.Linq;

    public sealed class IfcColourRgb : IfcColourSpecification, IIfcColourOrFactor
    {
        /// <summary>
        /// The components are stored exactly as parsed or supplied. This class applies no range
        /// check to them.
        /// </summary>
        public readonly Entry<double> Red;
        public readonly Entry<double> Green;
        public readonly Entry<double> Blue;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcColourRgb;
        }

        /// <summary>
        /// Computes the hash from all four arguments, so Name counts toward content identity here,
        /// then registers the object through AddToDatabase.
        /// </summary>
        public IfcColourRgb(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> red_2, Entry<double> green_3, Entry<double> blue_4) : this(database, id, name_1, red_2, green_3, blue_4, ComputeContentHash(name_1, red_2, green_3, blue_4))
        {
            AddToDatabase();
        }

        private IfcColourRgb(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> red_2, Entry<double> green_3, Entry<double> blue_4, uint contentHash) : base(database, id, name_1, contentHash)
        {
            this.Red = red_2;
            this.Green = green_3;
            this.Blue = blue_4;
        }

        /// <summary>
        /// Builds a throwaway probe with a null database and IfcId.Null through the private
        /// constructor, so the probe is never registered. It then asks db.ExistingIfcId for objects
        /// with matching content. If any exist, the lowest id among them is returned; otherwise a
        /// new object gets MaxIfcId() + 1.
        /// </summary>
        public static IfcColourRgb Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<double> red_2, Entry<double> green_3, Entry<double> blue_4)
        {
            uint hash = ComputeContentHash(name_1, red_2, green_3, blue_4);
            var existingObjects = db.ExistingIfcId(new IfcColourRgb(null, IfcId.Null, name_1, red_2, green_3, blue_4, hash));
            if (!(existingObjects is null))
            {
                // If the matches have ids 17 and 9, the object stored under id 9 is returned.
                return (IfcColourRgb)db.GetObject(new IfcId(existingObjects.Select(x => x.Id).Min()));
            }

            var result = new IfcColourRgb(db, new IfcId(db.MaxIfcId() + 1), name_1, red_2, green_3, blue_4, hash);
            // This call is needed because the private constructor skips AddToDatabase.
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// Argument parsing starts at index 0 because this entity has no GlobalId. A component that
        /// fails to parse becomes a Null entry holding 0.0, a warning is logged, and OK is cleared.
        /// The object is still built and added to the database.
        /// </summary>
        public static (bool OK, IfcBase Result) TryColourRgbFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            string Argument;
            bool OK = true;
            Argument = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(Argument, out Entry<IfcId> name_1))
            {
                OK = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcColourRgb " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + Argument);
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            Argument = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(Argument, out Entry<double> red_2))
            {
                OK = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcColourRgb " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + Argument);
                red_2 = new Entry<double>(DataEntry.Null, 0.0d);
            }

            Argument = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(Argument, out Entry<double> green_3))
            {
                OK = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcColourRgb " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + Argument);
                green_3 = new Entry<double>(DataEntry.Null, 0.0d);
            }

            Argument = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(Argument, out Entry<double> blue_4))
            {
                OK = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcColourRgb " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + Argument);
                blue_4 = new Entry<double>(DataEntry.Null, 0.0d);
            }

            return (OK, new IfcColourRgb(database, id, name_1, red_2, green_3, blue_4));
        }

        /// <summary>
        /// Name is written through SelectToIfcString with the Database, and the three components
        /// through ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCCOLOURRGB("
                + ImportIO.SelectToIfcString(Name, Database) + ","
                + ImportIO.ToIfcString(Red) + ","
                + ImportIO.ToIfcString(Green) + ","
                + ImportIO.ToIfcString(Blue) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var ifcId in base.ReferencedIfcIds())
            {
                yield return ifcId;
            }

        }

        /// <summary>
        /// Only this object's id and Name are translated through map. The colour components hold no
        /// ids and are passed on unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId Copy_id = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> Copy_Name = ImportExtensions.IfcIdCopy(Name, map);

            _ = new IfcColourRgb(other, Copy_id, Copy_Name, Red, Green, Blue);
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (!(item is null))
            {
                if (item is IfcColourRgb other)
                {
                    // Name and all three components must match. The components are compared as
                    // stored entries, with no tolerance applied here.
                    if (Name == other.Name && Red == other.Red && Green == other.Green)
                    {
                        return Blue == other.Blue;
                    }
                }
            }

            return false;
        }

        static private uint ComputeContentHash(Entry<IfcId> name_1, Entry<double> red_2, Entry<double> green_3, Entry<double> blue_4)
        {
            var hash = new Obtevia.Crc32();
            ImportIO.Add(hash, name_1);
            ImportIO.Add(hash, red_2);
            ImportIO.Add(hash, green_3);
            ImportIO.Add(hash, blue_4);
            return hash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Name is hashed through the database, and the components are added as raw entries. The
        /// hash then takes in the add-on list stored under this object's IfcId, which is null when
        /// there is none.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportIO.Add(hash, Red);
            ImportIO.Add(hash, Green);
            ImportIO.Add(hash, Blue);
            List<IfcId> addOnList;
            addOnList = (!(addOns is null) && addOns.TryGetValue(this.IfcId, out var tmpIfcIds)) ? tmpIfcIds : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Compares Name through the database and the components directly, returning false at the
        /// first difference. It then compares the add-on lists looked up for each object in its own
        /// dictionary.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
            {
                return false;
            }
            if (!(item is IfcColourRgb other))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
            {
                return false;
            }
            if (Red != other.Red) return false;
            if (Green != other.Green) return false;
            if (Blue != other.Blue) return false;
            List<IfcId> thisAddOnList;
            thisAddOnList = (!(thisAddOns is null) && thisAddOns.TryGetValue(this.IfcId, out var thisTmpIfcIds)) ? thisTmpIfcIds : null;
            List<IfcId> otherAddOnList;
            otherAddOnList = (!(itemAddOns is null) && itemAddOns.TryGetValue(other.IfcId, out var otherTmpIfcIds)) ? otherTmpIfcIds : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnList, thisAddOns, other.Database, otherAddOnList, itemAddOns, true);
        }
    }
}
