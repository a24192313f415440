/*
 * Holds one blob-texture record in an IfcDatabase: the repeat flags, mode, texture transform and
 * parameter list passed to the surface-texture base, plus raster format and raster code entries.
 * Records come from parsed text fields, from Spawn, which reuses a matching record, or from copy
 * methods that remap ids into another database. A CRC32 content hash over all seven fields is
 * computed before construction and handed to the base, and the database's ExistingIfcId lookup is
 * called with probe objects carrying that hash. Deep hashing and deep equality follow referenced
 * ids and attached add-on lists, and SpawnDeepCopyTo uses deep equality to reuse an equal target
 * record instead of creating a new one.
 */
using Obtevia;
using System.Collections.Generic;
using System;
using System.Collections.ObjectModel;
using System.Linq;
namespace NotIfc.Ifc4
{
    public sealed class IfcBlobTexture : IfcSurfaceTexture
    {
        /// <summary>
        /// ReferencedIfcIds reports these ids only when Data is DataEntry.Value and the id is not
        /// null, so unset or null entries add no reference.
        /// </summary>
        public readonly Entry<IfcId> RasterFormat;
        public readonly Entry<IfcId> RasterCode;
        public override IfcClassId ClassId() => IfcClassId.IfcBlobTexture;
        /// <summary>
        /// This overload registers the record through AddToDatabase as soon as it is built, under
        /// the id the caller gives; the parser and AddCopyTo both use it.
        /// </summary>
        public IfcBlobTexture(IfcDatabase database, IfcId id, Entry<bool> repeatS_1, Entry<bool> repeatT_2, Entry<IfcId> mode_3, Entry<IfcId> textureTransform_4, Entry<ReadOnlyCollection<IfcId>> parameter_5, Entry<IfcId> rasterFormat_6, Entry<IfcId> rasterCode_7) : this(database, id, repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, rasterFormat_6, rasterCode_7, ComputeContentHash(repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, rasterFormat_6, rasterCode_7)) => AddToDatabase();
        /// <summary>
        /// This overload does not register anything, which lets Spawn and SpawnDeepCopyTo build
        /// probe objects with a null database and IfcId.Null, and register real records only after
        /// choosing their id.
        /// </summary>
        IfcBlobTexture(IfcDatabase database, IfcId id, Entry<bool> repeatS_1, Entry<bool> repeatT_2, Entry<IfcId> mode_3, Entry<IfcId> textureTransform_4, Entry<ReadOnlyCollection<IfcId>> parameter_5, Entry<IfcId> rasterFormat_6, Entry<IfcId> rasterCode_7, uint contentHash) : base(database, id, repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, contentHash)
        {
            RasterFormat = rasterFormat_6;
            RasterCode = rasterCode_7;
        }
        public static IfcBlobTexture Spawn(IfcDatabase db, Entry<bool> repeatS_1, Entry<bool> repeatT_2, Entry<IfcId> mode_3, Entry<IfcId> textureTransform_4, Entry<ReadOnlyCollection<IfcId>> parameter_5, Entry<IfcId> rasterFormat_6, Entry<IfcId> rasterCode_7)
        {
            var contentHash = ComputeContentHash(repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, rasterFormat_6, rasterCode_7);
            var existing = db.ExistingIfcId(new IfcBlobTexture(null, IfcId.Null, repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, rasterFormat_6, rasterCode_7, contentHash));
            // When several records match, the smallest numeric id wins, so matches 12 and 7 return
            // record 7; no deep comparison is made here, unlike in SpawnDeepCopyTo.
            if (!(existing is null)) return (IfcBlobTexture)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            // A new id is one past the database's current maximum, so a maximum of 40 gives the
            // new record id 41.
            var created = new IfcBlobTexture(db, new IfcId(db.MaxIfcId() + 1), repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, rasterFormat_6, rasterCode_7, contentHash);
            created.AddToDatabase();
            return created;
        }
        /// <summary>
        /// Reads the seven positional fields in order; a parse failure logs an error, substitutes a
        /// null entry and clears the returned flag, but the record is still built and registered.
        /// </summary>
        public static (bool toBeKept, IfcBase item) TryBlobTextureFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            var ok = true;
            string str;
            // A missing trailing field is parsed as "$", so a list of five strings leaves both
            // raster fields to be parsed from "$".
            str = 0 < data.Count ? data[0] : "$";
            if (!str.TryFromIfcString(out Entry<bool> repeatS)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcBlobTexture {id.ToIfcString()} : Cannot parse Entry<bool> from {str}"); repeatS = new Entry<bool>(DataEntry.Null, false); }
            str = 1 < data.Count ? data[1] : "$";
            if (!str.TryFromIfcString(out Entry<bool> repeatT)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcBlobTexture {id.ToIfcString()} : Cannot parse Entry<bool> from {str}"); repeatT = new Entry<bool>(DataEntry.Null, false); }
            str = 2 < data.Count ? data[2] : "$";
            if (!str.TryFromIfcString(out Entry<IfcId> mode)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcBlobTexture {id.ToIfcString()} : Cannot parse Entry<IfcId> from {str}"); mode = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            str = 3 < data.Count ? data[3] : "$";
            if (!str.TryFromIfcString(out Entry<IfcId> textureTransform)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcBlobTexture {id.ToIfcString()} : Cannot parse Entry<IfcId> from {str}"); textureTransform = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            str = 4 < data.Count ? data[4] : "$";
            // On failure the list falls back to ImportIO.EmptyIfcIdCollection rather than null, so
            // later code that walks Parameter still has a collection.
            if (!str.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> parameter)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcBlobTexture {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {str}"); parameter = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            str = 5 < data.Count ? data[5] : "$";
            if (!str.TryFromIfcString(out Entry<IfcId> rasterFormat)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcBlobTexture {id.ToIfcString()} : Cannot parse Entry<IfcId> from {str}"); rasterFormat = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            str = 6 < data.Count ? data[6] : "$";
            if (!str.TryFromIfcString(out Entry<IfcId> rasterCode)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcBlobTexture {id.ToIfcString()} : Cannot parse Entry<IfcId> from {str}"); rasterCode = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            // The record goes through the registering constructor, so it is in the database
            // whether or not the flag is true.
            return (ok, new IfcBlobTexture(database, id, repeatS, repeatT, mode, textureTransform, parameter, rasterFormat, rasterCode));
        }
        /// <summary>
        /// Fields are written in the same order TryBlobTextureFromIfcString reads them; Mode,
        /// Parameter and both raster fields go through SelectToIfcString with the database, the
        /// others through plain ToIfcString.
        /// </summary>
        public override string ToString() => $"{IfcId.ToIfcString()}= IFCBLOBTEXTURE({RepeatS.ToIfcString()},{RepeatT.ToIfcString()},{Mode.SelectToIfcString(Database)},{TextureTransform.ToIfcString()},{Parameter.SelectToIfcString(Database)},{RasterFormat.SelectToIfcString(Database)},{RasterCode.SelectToIfcString(Database)});";
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Base-class references come first, then the two raster references.
            foreach (var x in base.ReferencedIfcIds()) yield return x;
            if (RasterFormat.Data == DataEntry.Value && !RasterFormat.Value.IsNull) yield return RasterFormat.Value;
            if (RasterCode.Data == DataEntry.Value && !RasterCode.Value.IsNull) yield return RasterCode.Value;
        }
        /// <summary>
        /// Copies without a duplicate check: the record id and each id-valued field are remapped
        /// through map, the two flags are copied as they are, and the registering constructor adds
        /// the copy to other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var mode = Mode.IfcIdCopy(map);
            var textureTransform = TextureTransform.IfcIdCopy(map);
            var parameter = Parameter.IfcIdCopy(map);
            var rasterFormat = RasterFormat.IfcIdCopy(map);
            var rasterCode = RasterCode.IfcIdCopy(map);
            new IfcBlobTexture(other, id, RepeatS, RepeatT, mode, textureTransform, parameter, rasterFormat, rasterCode);
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // A record already in map was copied before, so one reached twice through shared
            // references is copied only once.
            if (map.ContainsKey(IfcId)) return;
            // Referenced records are spawned first, so the hash and probe below use
            // target-database ids rather than source ids.
            var mode = Mode.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var textureTransform = TextureTransform.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var parameter = Parameter.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var rasterFormat = RasterFormat.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var rasterCode = RasterCode.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var contentHash = ComputeContentHash(RepeatS, RepeatT, mode, textureTransform, parameter, rasterFormat, rasterCode);
            var existing = target.ExistingIfcId(new IfcBlobTexture(null, IfcId.Null, RepeatS, RepeatT, mode, textureTransform, parameter, rasterFormat, rasterCode, contentHash));
            if (!(existing is null))
            {
                // Candidates are tried in ascending id order and the first deep match wins; an
                // equal content hash alone does not count as a match.
                foreach (var existingId in existing.OrderBy(x => x.Id))
                {
                    var candidate = (IfcBlobTexture)target.GetObject(existingId);
                    if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
                    {
                        map.Add(IfcId, existingId);
                        return;
                    }
                }
            }
            var created = new IfcBlobTexture(target, new IfcId(target.MaxIfcId() + 1), RepeatS, RepeatT, mode, textureTransform, parameter, rasterFormat, rasterCode, contentHash);
            created.AddToDatabase();
            // The map entry is stored before add-ons are spawned, so add-ons that refer back to
            // this record resolve to the new id.
            map.Add(IfcId, created.IfcId);
            // Add-ons are carried over only for a newly created record; a matched record keeps its
            // own add-ons, which DeepEquals has already compared.
            if (thisAddOns.TryGetValue(IfcId, out List<IfcId> ids) && !(ids is null))
                foreach (var addOn in ids.Select(id => Database.GetObject(id)).Where(x => !(x is null)))
                    addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, created.IfcId);
        }
        /// <summary>
        /// Does nothing, which agrees with AddOnTo returning no hooks for this type.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }
        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <summary>
        /// A shallow check: referenced ids are compared by value and not followed, and Parameter is
        /// compared through ContentEquals instead of ==.
        /// </summary>
        public override bool SameContent(IIfcBase item) => !(item is null) && item is IfcBlobTexture other && RepeatS == other.RepeatS && RepeatT == other.RepeatT && Mode == other.Mode && TextureTransform == other.TextureTransform && Parameter.ContentEquals(other.Parameter) && RasterFormat == other.RasterFormat && RasterCode == other.RasterCode;
        /// <summary>
        /// Hashes the fields in constructor order; Spawn and SpawnDeepCopyTo recompute it from
        /// their arguments to build lookup probes.
        /// </summary>
        static uint ComputeContentHash(Entry<bool> repeatS_1, Entry<bool> repeatT_2, Entry<IfcId> mode_3, Entry<IfcId> textureTransform_4, Entry<ReadOnlyCollection<IfcId>> parameter_5, Entry<IfcId> rasterFormat_6, Entry<IfcId> rasterCode_7)
        {
            var crc = new Crc32();
            crc.Add(repeatS_1); crc.Add(repeatT_2); crc.Add(mode_3); crc.Add(textureTransform_4); crc.Add(parameter_5); crc.Add(rasterFormat_6); crc.Add(rasterCode_7);
            return crc.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Flags are hashed directly, id-valued fields through AddDeepHash, which takes the
        /// database and add-on lists, and the record's own add-ons last; the steps mirror the
        /// comparisons in DeepEquals.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.Add(RepeatS);
            crc.Add(RepeatT);
            crc.AddDeepHash(Database, Mode, addOns);
            crc.AddDeepHash(Database, TextureTransform, addOns);
            crc.AddDeepHash(Database, Parameter, addOns);
            crc.AddDeepHash(Database, RasterFormat, addOns);
            crc.AddDeepHash(Database, RasterCode, addOns);
            // A null map or a record with no entry passes null as its add-on list.
            var ids = !(addOns is null) && addOns.TryGetValue(IfcId, out List<IfcId> tmp) ? tmp : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ids, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Returns false at the first field that differs, then compares the two records' add-on
        /// lists, each looked up in its own map, through DeepEqualsExpressSet.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if (!(item is IfcBlobTexture other)) return false;
            if (!(RepeatS == other.RepeatS)) return false;
            if (!(RepeatT == other.RepeatT)) return false;
            if (!Database.DeepEquals(Mode, thisAddOns, other.Database, other.Mode, itemAddOns)) return false;
            if (!Database.DeepEquals(TextureTransform, thisAddOns, other.Database, other.TextureTransform, itemAddOns)) return false;
            if (!Database.DeepEquals(Parameter, thisAddOns, other.Database, other.Parameter, itemAddOns)) return false;
            if (!Database.DeepEquals(RasterFormat, thisAddOns, other.Database, other.RasterFormat, itemAddOns)) return false;
            if (!Database.DeepEquals(RasterCode, thisAddOns, other.Database, other.RasterCode, itemAddOns)) return false;
            var ids = !(thisAddOns is null) && thisAddOns.TryGetValue(IfcId, out List<IfcId> tmp) ? tmp : null;
            var ids_1 = !(itemAddOns is null) && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> tmp_1) ? tmp_1 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, ids, thisAddOns, other.Database, ids_1, itemAddOns, true);
        }
    }
}
