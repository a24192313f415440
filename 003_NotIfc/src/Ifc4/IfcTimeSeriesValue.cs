/*
 * Represents a time series value entity that holds one list of ids, and keeps each such object
 * registered in an IfcDatabase. Objects come from three routes: parsing a record's field strings,
 * Spawn (which reuses the lowest-id object the database reports for the same content before
 * allocating a new id), or copying into another database, either id-mapped or deep. The content
 * hash built at construction, SameContent, DeepHash and DeepEquals all read the single ListValues
 * field, so they must change together if fields are added. Add-ons listed under its id are carried
 * along in deep copies, but it never attaches to another object as one.
 */
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcTimeSeriesValue : IfcBase
    {
        /// <summary>
        /// Single attribute; ReferencedIfcIds only reads its ids when the entry's Data is
        /// DataEntry.Value.
        /// </summary>
        public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> ListValues;
        public override IfcClassId ClassId() => IfcClassId.IfcTimeSeriesValue;
        /// <summary>
        /// Public constructor computes the content hash from the value and registers the object in
        /// the given database at once, so every object built through it is already stored.
        /// </summary>
        public IfcTimeSeriesValue(IfcDatabase database, IfcId id
            , Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> listValues_1) : this(database, id,
            listValues_1, ComputeContentHash(listValues_1))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Private constructor only stores the value and hash without registering, which lets Spawn
        /// and SpawnDeepCopyTo build detached probe objects with a null database and IfcId.Null for
        /// lookups.
        /// </summary>
        private IfcTimeSeriesValue(IfcDatabase database, IfcId id
            , Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> listValues_1
            , uint contentHash) : base(database, id, contentHash)
        {
            this.ListValues = listValues_1;
        }
        public static IfcTimeSeriesValue Spawn(IfcDatabase db
            , Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> listValues_1) {
            var contentHash = ComputeContentHash(listValues_1);
            // The probe only serves as a search key; it is never added to any database.
            var existing = db.ExistingIfcId(new IfcTimeSeriesValue(null, IfcId.Null, listValues_1, contentHash));
            // When matches are reported the smallest numeric id wins, e.g. matches 12 and 7 return
            // object 7, so repeated Spawn calls with equal content keep returning the same object.
            if (existing != null)
                return (IfcTimeSeriesValue)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            // Otherwise the new id is one past the current maximum, e.g. 41 when the highest id is
            // 40; AddToDatabase is needed because the private constructor does not register.
            var obj = new IfcTimeSeriesValue(db, new IfcId(db.MaxIfcId() + 1), listValues_1, contentHash);
            obj.AddToDatabase();
            return obj;
        }

        public static (bool result, IfcBase obj) TryTimeSeriesValueFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, System.Collections.Generic.List<string> data)
        {
            bool result = true;
            string s;
            // A missing first field falls back to "$", so a short data list is parsed instead of
            // being indexed out of range.
            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> listValues_1))
            {
                // A parse failure is logged and replaced by a Null entry with an empty collection;
                // the object is still built and registered, and the false flag tells the caller
                // the record was incomplete.
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                    "IfcTimeSeriesValue " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
                listValues_1 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO
                    .EmptyIfcIdCollection);
            }
            return (result, new IfcTimeSeriesValue(database, id, listValues_1));
        }

        /// <summary>
        /// Writes the object's id followed by IFCTIMESERIESVALUE with the list written as a select
        /// value resolved against this object's database.
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(this.IfcId) + "= IFCTIMESERIESVALUE(" + ImportIO.SelectToIfcString(ListValues, this.Database) + ");";

        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Nothing is yielded for an entry whose Data is not DataEntry.Value or for a null
            // collection, and null ids inside the list are skipped.
            if (ListValues.Data == DataEntry.Value && ListValues.Value != null)
                foreach (var id in ListValues.Value.Where(id => !id.IsNull))
                    yield return id;
        }
        
        /// <summary>
        /// Translates the id and the list through map, then the public constructor registers the
        /// copy in other; the new object itself is not returned.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            var id = IfcId.IfcIdCopy(map);
            var listValues_1 = ListValues.IfcIdCopy(map); 
            new IfcTimeSeriesValue(other, id, listValues_1);
        }

        public override void SpawnDeepCopyTo(
            System.Collections.Generic.Dictionary<IfcId, IfcId> map,
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
            IfcDatabase target,
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns) {
            // An object already in map was copied earlier in this run, which keeps shared or
            // repeated references from producing duplicates.
            if (!map.ContainsKey(IfcId))
            {
                // Referenced objects are spawned first so that the list holds target ids before
                // hashing and the equality search.
                var listValues_1 = ListValues.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map); 
                var contentHash = ComputeContentHash(listValues_1);
                var existing = target.ExistingIfcId(new IfcTimeSeriesValue(null,IfcId.Null,listValues_1, contentHash ));
                if (existing != null) {
                    // Candidates are tried in ascending id order and the first deep match, add-ons
                    // included, is reused, so the choice among several equal objects is
                    // repeatable.
                    foreach (var ex in existing.OrderBy(x => x.Id)) {
                        var other = (IfcTimeSeriesValue)target.GetObject(ex);
                        if (DeepEquals(thisAddOns, other, targetAddOns, false )) {
                            map.Add(IfcId, ex);
                            return;
                        }
                    }
                }
                // No deep match: allocate the next free id, register, and record the mapping
                // before spawning add-ons so they can find this object through map.
                var obj = new IfcTimeSeriesValue(target, new IfcId(target.MaxIfcId() + 1), listValues_1, contentHash );
                obj.AddToDatabase();
                map.Add(IfcId, obj.IfcId);
                // Add-ons listed under the source id are spawned onto the new object via
                // obj.IfcId; ids that no longer resolve in the source database are skipped.
                if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null) {
                    foreach (var addOnObj in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                        addOnObj.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, obj.IfcId);
                }
            }
        }
        /// <summary>
        /// Empty: this type does not attach itself to a host when spawned as an add-on.
        /// </summary>
        public override void SpawnAddOnTo(
            System.Collections.Generic.Dictionary<IfcId, IfcId> map,
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
            IfcDatabase target,
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns,
            IfcId hookId){ }
	
        /// <summary>
        /// Both equality levels reduce to comparing the one list value.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item) {
            if (item is IfcTimeSeriesValue other) return ListValues.ContentEquals(other.ListValues);
            return false;
        }

        /// <summary>
        /// Must cover the same field as SameContent, since Spawn and SpawnDeepCopyTo pass this hash
        /// with the probe to ExistingIfcId.
        /// </summary>
        private static uint ComputeContentHash(Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> listValues_1)
        {
            var crc = new Obtevia.Crc32();
            crc.Add(listValues_1);
            return crc.Inverse;
        }

        /// <summary>
        /// No host ids, so the object is never an add-on of another.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => 
            System.Linq.Enumerable.Empty<IfcId>();

        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();

            // The list is deep-hashed against this object's database, then the add-on list stored
            // under this id is added; a null dictionary and a missing entry both pass a null set
            // and so hash alike.
            crc.AddDeepHash(this.Database, ListValues, addOns);

            System.Collections.Generic.List<IfcId> addedAddOns = null;
            var addOnExists = addOns != null && addOns.TryGetValue(IfcId, out addedAddOns);
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnExists ? addedAddOns : null, addOns, true));

            return crc.Inverse;
        }
        
        public override bool DeepEquals(
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
            IIfcBase item,
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns,
            bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcTimeSeriesValue other)) return false;


            // The field comparison runs first and short-circuits; only then are the two add-on
            // lists compared.
            if (!ImportDeepComparison.DeepEquals(Database, ListValues, thisAddOns, other.Database, other.ListValues, itemAddOns))
                return false;

            System.Collections.Generic.List<IfcId> thisAddOn = null;
            System.Collections.Generic.List<IfcId> itemAddOn = null;
            // Each side's add-ons are looked up by its own id in its own dictionary; a missing
            // dictionary or entry is passed as null to the set comparison.
            var thisAddOnExists = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisAddOn);
            var otherAddOnExists = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out itemAddOn);
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnExists ? thisAddOn : null, thisAddOns,
                other.Database, otherAddOnExists ? itemAddOn : null, itemAddOns, true)
                ;
        }        
    }
}
