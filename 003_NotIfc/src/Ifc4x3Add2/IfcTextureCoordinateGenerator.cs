/*
 * Defines a concrete texture-coordinate entity that adds a Mode reference and an optional
 * Parameter list of doubles to the inherited Maps list of ids. The public constructor hashes all
 * three fields and registers the object. Spawn reuses the content-equal object with the smallest
 * id or allocates one past the highest. The parser reads three positional arguments. Because
 * Parameter holds numbers rather than ids, it is left out of ReferencedIfcIds, passed through
 * unchanged by AddCopyTo, and hashed and compared by plain content in the deep checks.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// NotIfc class that has 1:1 correspondence to IfcTextureCoordinateGenerator, supertype of ENTITY
    /// </summary>
    public sealed class IfcTextureCoordinateGenerator : IfcTextureCoordinate
    {

        public readonly Entry<IfcId> Mode;
        public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> Parameter; // OPTIONAL
        #region IIfcBase
        public override IfcClassId ClassId() => IfcClassId.IfcTextureCoordinateGenerator;
        #endregion
        /// <summary>
        /// The content hash covers Maps as well, even though the base class stores Maps, so two
        /// objects differing only in Maps usually get different hashes.
        /// </summary>
        public IfcTextureCoordinateGenerator(IfcDatabase database, IfcId id, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> maps_1, Entry<IfcId> mode_2, Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> parameter_3)
        : this(database, id, maps_1, mode_2, parameter_3, ComputeContentHash(maps_1, mode_2, parameter_3))
        { // Entry Selects and references are NOT NULL marked. Lists without SIZE indicator may be empty, but not unset. Data may be set after construction.
        AddToDatabase(); // NOTE: If the entity or its supertype is an external reference type it is not directly added to or traversable from the database. Only referred to.
        }
        /// <summary>
        /// Hands Maps and the hash to the base constructor and stores Mode and Parameter. It does
        /// not register, which Spawn relies on for its probe.
        /// </summary>
        private IfcTextureCoordinateGenerator(IfcDatabase database, IfcId id, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> maps_1, Entry<IfcId> mode_2, Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> parameter_3, uint contentHash)
        : base(database, id, maps_1, contentHash)
        {
            Mode = mode_2;
            Parameter = parameter_3;
        }
        /// <summary>
        /// Create IfcTextureCoordinateGenerator in database with Data members specified. If identical IfcTextureCoordinateGenerator exists in database that instance is returned instead.
        /// </summary>
        public static IfcTextureCoordinateGenerator Spawn(IfcDatabase db, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> maps_1, Entry<IfcId> mode_2, Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> parameter_3)
        {
            uint contentHash = ComputeContentHash(maps_1, mode_2, parameter_3);
            // The unregistered probe, with a null database and IfcId.Null, is only the search key;
            // a null result means no content-equal object exists.
            var contentEqual = db.ExistingIfcId(new IfcTextureCoordinateGenerator(null, IfcId.Null, maps_1, mode_2, parameter_3, contentHash));
            if (contentEqual != null)
            {
                // Among several matches the lowest id is returned, e.g. #7 rather than #12.
                var minIfcId = contentEqual.Select(x => x.Id).Min();
                return (IfcTextureCoordinateGenerator)db.GetObject(new IfcId(minIfcId));
            }
            // The new id is MaxIfcId() + 1, and AddToDatabase follows because this constructor
            // does not register.
            var ifcTextureCoordinateGenerator = new IfcTextureCoordinateGenerator(db, new IfcId(db.MaxIfcId() + 1), maps_1, mode_2, parameter_3, contentHash);
            ifcTextureCoordinateGenerator.AddToDatabase();
            return ifcTextureCoordinateGenerator;
        }
        /// <summary>
        /// Construct IfcTextureCoordinateGenerator from the string representation in IFC (exchange) file format.
        /// </summary>
        public static (bool, IfcBase) TryTextureCoordinateGeneratorFromIfcString(IfcDatabase database, IfcId id, QGuid historyGuid, List<string> data)
        {
            bool ok = true;
            string s; // temporary string
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> maps_1;
            // Absent positions are parsed from "$", the unset token, so a one-argument list leaves
            // Mode and Parameter to be read from "$".
            s = 0 < data.Count ? data[0] : "$";
            // On failure Maps falls back to a Null entry holding an empty collection rather than
            // null, so code reading Maps.Value still gets a list.
            if (!ImportIO.TryFromIfcString(s, out maps_1)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcTextureCoordinateGenerator " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); /* error */ maps_1 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            Entry<IfcId> mode_2;
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out mode_2)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcTextureCoordinateGenerator " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); /* error */ mode_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> parameter_3;
            s = 2 < data.Count ? data[2] : "$";
            // Parameter likewise falls back to a Null entry with an empty double collection.
            if (!ImportIO.TryFromIfcString(s, out parameter_3)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcTextureCoordinateGenerator " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + s); /* error */ parameter_3 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection); }
            // The object is registered under the given id through the public constructor even when
            // ok is false.
            return (ok, new IfcTextureCoordinateGenerator(database, id, maps_1, mode_2, parameter_3));
        }
        /// <summary>
        /// String representation of data for IFC (exchange) file format.
        /// </summary>
        public override string ToString()
        {
            // The two lists are written with ToIfcString and Mode with SelectToIfcString, in the
            // same order the parser reads them.
            return ImportIO.ToIfcString(IfcId) + "= IFCTEXTURECOORDINATEGENERATOR(" +
              ImportIO.ToIfcString(Maps) + "," +
              ImportIO.SelectToIfcString(Mode, Database) + "," +
              ImportIO.ToIfcString(Parameter) + ");";
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Inherited Maps ids come first, then Mode: Maps = [#3, #8] with Mode = Value #9
            // yields #3, #8, #9. Parameter holds no ids and is not visited.
            foreach (var localId in base.ReferencedIfcIds())
            {
                yield return localId;
            }
            switch (Mode.Data)
            {
                case DataEntry.Value:
                {
                    var schemaTypeId = Mode.Value;
                    if (!schemaTypeId.IsNull)
                    {
                        yield return Mode.Value;
                    }
                    break;
                }
                case DataEntry.Null:
                {
                    break;
                }
                case DataEntry.Inheritance:
                {
                    break;
                }
            }
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId newIfcId = SharedExtensions.IfcIdCopy(this.IfcId, map);
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> maps_1 = ImportExtensions.IfcIdCopy(Maps, map);
            Entry<IfcId> mode_2 = ImportExtensions.IfcIdCopy(Mode, map);
            // Only Maps and Mode are translated through map. Parameter holds no ids and is passed
            // to the copy as is, and the public constructor then hashes and registers the copy in
            // other.
            new IfcTextureCoordinateGenerator(other, newIfcId, maps_1, mode_2, Parameter); // NOTE: If IfcId is not new the object in other is overwritten.
        }
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item); // Neither IfcId or IfcGuid are compared
        }
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) { return false; }
            var other = item as IfcTextureCoordinateGenerator;
            if (other == null) { return false; }
            // The lists use ContentEquals while Mode uses Entry's != operator; the first mismatch
            // returns false.
            if (!ImportExtensions.ContentEquals(this.Maps, other.Maps))
            {
                return false;
            }
            if (this.Mode != other.Mode)
            {
                return false;
            }
            if (!ImportExtensions.ContentEquals(this.Parameter, other.Parameter))
            {
                return false;
            }
            return true;
        }
        private static uint ComputeContentHash(Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> maps_1, Entry<IfcId> mode_2, Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> parameter_3)
        {
            // Crc is used in order to be deterministic. Moreover, Crc can be in memory and in file.
            // (Crc32 is not homomorph with AND operator. Thus the individual hash may not be xor'ed.)
            var crc = new Crc32();
            // The order Maps, Mode, Parameter is fixed, and reordering generally changes the hash.
            // List entries go through ImportExtensions.Add and the single reference through
            // ImportIO.Add.
            ImportExtensions.Add(crc, maps_1);
            ImportIO.Add(crc, mode_2);
            ImportExtensions.Add(crc, parameter_3);
            return crc.Inverse;
        }
        #region DeepCopy
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        #endregion
        #region DeepHash
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            // (Crc32 is not homomorph with AND operator. Thus the individual hash may not be xor'ed.)
            ImportDeepComparison.AddDeepHash(crc, Database, Maps, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Mode, addOns);
            // Parameter has no references to follow, so it is hashed by content, as in
            // ComputeContentHash.
            ImportExtensions.Add(crc, Parameter);
            List<IfcId> set;
            var addOn = addOns != null && addOns.TryGetValue(IfcId, out set) ? set : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
            return crc.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }
            var other = item as IfcTextureCoordinateGenerator;
            if (other == null) { return false; }
            // Maps and Mode are compared deeply, each side against its own Database and add-on
            // map.
            if (!ImportDeepComparison.DeepEquals(Database, this.Maps, thisAddOns, other.Database, other.Maps, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, this.Mode, thisAddOns, other.Database, other.Mode, itemAddOns))
            {
                return false;
            }
            // Parameter is compared by content only, as in SameContent.
            if (!ImportExtensions.ContentEquals(this.Parameter, other.Parameter))
            {
                return false;
            }
            List<IfcId> thisAddOn;
            List<IfcId> itemAddOn;
            if (thisAddOns != null)
            {
                // Add-on lists are looked up under each object's own IfcId; a null map or a
                // missing key gives null.
                thisAddOn = thisAddOns.TryGetValue(IfcId, out thisAddOn) ? thisAddOn : null;
            }
            else { thisAddOn = null; }
            if (itemAddOns != null)
            {
                itemAddOn = itemAddOns.TryGetValue(other.IfcId, out itemAddOn) ? itemAddOn : null;
            }
            else { itemAddOn = null; }
            // Reached only after the three fields match; the add-on lists then decide the result.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, other.Database, itemAddOn, itemAddOns, true);
        }
        #endregion
    }
}
