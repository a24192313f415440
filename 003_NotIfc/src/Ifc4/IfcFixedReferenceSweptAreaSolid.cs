/*
 * Represents a solid made by sweeping a profile along a directrix curve under a fixed reference
 * direction, stored as six attributes in an IfcDatabase. Instances come from parsing a STEP
 * attribute list, from Spawn (which reuses an object the database reports as holding the same
 * content), or from copying into another database. A CRC32 content hash over all six attributes
 * lets the database find candidates, and SameContent compares them by id. DeepHash and DeepEquals
 * instead follow references and add-ons across databases. The public constructor registers the
 * object, while the private one builds unregistered probes for lookups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using QGuid = Obtevia.QGuid;
using Obtevia;
namespace NotIfc.Ifc4
{
    /// <summary>
    /// <b>IfcFixedReferenceSweptAreaSolid</b> (ENTITY)
    /// <para>One swept area gets swept along a directrix, its orientation kept by a fixed reference direction.</para>
    /// <i>The entity IfcFixedReferenceSweptAreaSolid defines a solid for which a planar profile is swept along a directrix. The swept solid subtype adds a directrix curve, a fixed reference direction for the orientation of the profile and optionally a start and end parameter.</i>
    /// <para>List [SELECT] of IfcAttributes. Access with .AttributeAt(int index)</para>
    /// <para>0: SweptArea (1x, mandatory), IfcProfileDef (with ToTransformedProfile, ToBounded2d, ToCurve2d, ToProductSet and ToShape), <br />1: Position (0..1x, optional), IfcAxis2Placement3D, <br />2: Directrix (1x, mandatory), IfcCurve, <br />3: StartParam (0..1x, optional), IfcParameterValue, <br />4: EndParam (0..1x, optional), IfcParameterValue, <br />5: FixedReference (1x, mandatory), IfcDirection <br /></para>
    /// <para>List [SELECT] of supertypes. Access with .Select&lt;T&gt;(Func&lt;IfcFixedReferenceSweptAreaSolid, T&gt; function)</para>
    /// <para>1: SubTypeOf: IfcSweptAreaSolid (IfcSolidModel, IfcGeometricRepresentationItem, IfcRepresentationItem)</para>
    /// </summary>
    public sealed class IfcFixedReferenceSweptAreaSolid : IfcSweptAreaSolid
    {
        /// <summary>
        /// Id of the directrix curve. It counts as a reference only when its Data is
        /// DataEntry.Value and the id is not null.
        /// </summary>
        public readonly Entry<IfcId> Directrix;
        /// <summary>
        /// The optional parameters are plain doubles rather than references, so copying passes them
        /// through unchanged and comparisons use Entry equality directly.
        /// </summary>
        public readonly Entry<double> StartParam;
        public readonly Entry<double> EndParam;
        /// <summary>
        /// Id of the fixed reference direction, remapped like the other references when copied
        /// between databases.
        /// </summary>
        public readonly Entry<IfcId> FixedReference;
        public override IfcClassId ClassId() => IfcClassId.IfcFixedReferenceSweptAreaSolid;
        /// <summary>
        /// Computes the content hash from the raw attributes, chains to the private constructor,
        /// then registers the object. Every object built here ends up in its database, including
        /// ones produced by parsing and by AddCopyTo.
        /// </summary>
        public IfcFixedReferenceSweptAreaSolid(IfcDatabase database, IfcId id, Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> directrix_3, Entry<double> startParam_4, Entry<double> endParam_5, Entry<IfcId> fixedReference_6)
            : this(database, id, sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, fixedReference_6, ComputeContentHash(sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, fixedReference_6))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Stores the attributes without registering, so Spawn and SpawnDeepCopyTo can build probes
        /// with a null database and IfcId.Null.
        /// </summary>
        private IfcFixedReferenceSweptAreaSolid(IfcDatabase database, IfcId id, Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> directrix_3, Entry<double> startParam_4, Entry<double> endParam_5, Entry<IfcId> fixedReference_6, uint contentHash)
            : base(database, id, sweptArea_1, position_2, contentHash)
        {
            this.Directrix = directrix_3;
            this.StartParam = startParam_4;
            this.EndParam = endParam_5;
            this.FixedReference = fixedReference_6;
        }
        public static IfcFixedReferenceSweptAreaSolid Spawn(IfcDatabase db, Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> directrix_3, Entry<double> startParam_4, Entry<double> endParam_5, Entry<IfcId> fixedReference_6)
        {
            uint contentHash = ComputeContentHash(sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, fixedReference_6);
            // The probe carries the same content hash a real instance would, so ExistingIfcId can
            // search for it without the probe being added anywhere.
            IEnumerable<IfcId> ids = db.ExistingIfcId(new IfcFixedReferenceSweptAreaSolid(null, IfcId.Null, sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, fixedReference_6, contentHash));
            if (ids != null)
                return (IfcFixedReferenceSweptAreaSolid)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
            // A new id is the current maximum plus one, so a maximum of 40 gives 41. The private
            // constructor is used so that AddToDatabase runs exactly once, right after.
            var s = new IfcFixedReferenceSweptAreaSolid(db, new IfcId(db.MaxIfcId() + 1), sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, fixedReference_6, contentHash);
            s.AddToDatabase();
            return s;
        }
        /// <summary>
        /// Reads the six attributes in record order, and an index past the end of data is read as
        /// "$". Each failed attribute logs an error, clears success and falls back to a Null entry
        /// (0 for the doubles). The object is constructed and registered either way, and the caller
        /// judges the partial result by the flag.
        /// </summary>
        public static (bool, IfcBase) TryFixedReferenceSweptAreaSolidFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string s = "$";
            bool success = true;
            s = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> sweptArea_1))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcFixedReferenceSweptAreaSolid)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + s);
                sweptArea_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> position_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcFixedReferenceSweptAreaSolid)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + s);
                position_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> directrix_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcFixedReferenceSweptAreaSolid)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + s);
                directrix_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> startParam_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcFixedReferenceSweptAreaSolid)} {id.ToIfcString()} : Cannot parse Entry<double> from " + s);
                startParam_4 = new Entry<double>(DataEntry.Null, 0);
            }
            s = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> endParam_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcFixedReferenceSweptAreaSolid)} {id.ToIfcString()} : Cannot parse Entry<double> from " + s);
                endParam_5 = new Entry<double>(DataEntry.Null, 0);
            }
            s = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> fixedReference_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcFixedReferenceSweptAreaSolid)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + s);
                fixedReference_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (success, new IfcFixedReferenceSweptAreaSolid(database, id, sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, fixedReference_6));
        }
        /// <summary>
        /// Writes the id, the entity keyword and the six attributes in the same positions the
        /// parser reads them.
        /// </summary>
        public override string ToString() =>
            $"{IfcId.ToIfcString()}= IFCFIXEDREFERENCESWEPTAREASOLID(" +
            $"{SweptArea.ToIfcString()}," +
            $"{Position.ToIfcString()}," +
            $"{Directrix.ToIfcString()}," +
            $"{StartParam.ToIfcString()}," +
            $"{EndParam.ToIfcString()}," +
            $"{FixedReference.ToIfcString()});";

        /// <summary>
        /// Yields the supertype's references first, then the directrix and fixed reference,
        /// skipping unset entries and null ids. The two numeric parameters never contribute.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var r in base.ReferencedIfcIds()) { yield return r; }
            if (Directrix.Data == DataEntry.Value) { var x = Directrix.Value; if (!x.IsNull) yield return Directrix.Value; }
            if (FixedReference.Data == DataEntry.Value) { var x = FixedReference.Value; if (!x.IsNull) yield return FixedReference.Value; }
        }
        /// <summary>
        /// Rebuilds this object in other with its id and each reference translated through map,
        /// keeps the parameters as they are, and registers the copy through the public constructor.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId local_id = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> local_sweptArea_1 = SweptArea.IfcIdCopy(map);
            Entry<IfcId> local_position_2 = Position.IfcIdCopy(map);
            Entry<IfcId> local_directrix_3 = Directrix.IfcIdCopy(map);
            Entry<IfcId> local_fixedReference_6 = FixedReference.IfcIdCopy(map);
            new IfcFixedReferenceSweptAreaSolid(other, local_id, local_sweptArea_1, local_position_2, local_directrix_3, StartParam, EndParam, local_fixedReference_6);
        }
        /// <summary>
        /// Returns at once when map already holds this id, which stops repeated work during
        /// recursive copying. Otherwise each reference is spawned into target first, so the hash
        /// and probe use target-side ids.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                Entry<IfcId> spawn_sweptArea_1 = SweptArea.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> spawn_position_2 = Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> spawn_directrix_3 = Directrix.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> spawn_fixedReference_6 = FixedReference.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var contentHash = ComputeContentHash(spawn_sweptArea_1, spawn_position_2, spawn_directrix_3, StartParam, EndParam, spawn_fixedReference_6);
                IEnumerable < IfcId > ids = target.ExistingIfcId(new IfcFixedReferenceSweptAreaSolid(null, IfcId.Null, spawn_sweptArea_1, spawn_position_2, spawn_directrix_3, StartParam, EndParam, spawn_fixedReference_6, contentHash));
                if (ids != null)
                {
                    // Candidates sharing the content hash are tried in ascending id order (9
                    // before 15). The first that is deep-equal, add-ons included, is recorded in
                    // map and reused, and no add-ons are spawned for it.
                    foreach (IfcId id2 in ids.OrderBy(x => x.Id))
                    {
                        IfcFixedReferenceSweptAreaSolid deepTest = (IfcFixedReferenceSweptAreaSolid)target.GetObject(id2);
                        if (this.DeepEquals(thisAddOns, deepTest, targetAddOns, false))
                        {
                            map.Add(this.IfcId, id2);
                            return;
                        }
                    }
                }
                // When no equal object exists, a new one takes the next free id and is registered
                // and mapped. Only then are this object's add-ons spawned with the new id as their
                // hook.
                IfcFixedReferenceSweptAreaSolid spawn = new IfcFixedReferenceSweptAreaSolid(target, new IfcId(target.MaxIfcId() + 1), spawn_sweptArea_1, spawn_position_2, spawn_directrix_3, StartParam, EndParam, spawn_fixedReference_6, contentHash);
                spawn.AddToDatabase();
                map.Add(this.IfcId, spawn.IfcId);
                if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOn) && addOn != null)
                    foreach (var add in addOn.Select((id) => this.Database.GetObject(id)).Where(x => x != null)) add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawn.IfcId);
            }
        }
        /// <summary>
        /// Left empty: AddOnTo reports nothing, and being copied as another object's add-on has no
        /// effect.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        /// <summary>
        /// There are no identity attributes besides content, so data equality is content equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        /// <summary>
        /// References match only when they hold the same ids, not when they point at equal objects;
        /// DeepEquals covers that case.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            return item is IfcFixedReferenceSweptAreaSolid o &&
                SweptArea == o.SweptArea &&
                Position == o.Position &&
                Directrix == o.Directrix &&
                StartParam == o.StartParam &&
                EndParam == o.EndParam &&
                FixedReference == o.FixedReference;
        }
        /// <summary>
        /// Feeds the six attributes into a CRC32 in attribute order and returns its Inverse.
        /// Changing the order or set of attributes changes every hash that the constructors and
        /// probes compare.
        /// </summary>
        static private uint ComputeContentHash(Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> directrix_3, Entry<double> startParam_4, Entry<double> endParam_5, Entry<IfcId> fixedReference_6)
        {
            var h = new Obtevia.Crc32();
            ImportIO.Add(h, sweptArea_1);
            ImportIO.Add(h, position_2);
            ImportIO.Add(h, directrix_3);
            ImportIO.Add(h, startParam_4);
            ImportIO.Add(h, endParam_5);
            ImportIO.Add(h, fixedReference_6);
            return h.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Unlike the content hash, references contribute the deep hash of the objects they point
        /// at in Database, and the add-ons listed for this id are folded in last. The parameters
        /// are hashed as values.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 c = new Obtevia.Crc32();
            c.AddDeepHash(Database, SweptArea, addOns);
            c.AddDeepHash(Database, Position, addOns);
            c.AddDeepHash(Database, Directrix, addOns);
            ImportIO.Add(c, StartParam);
            ImportIO.Add(c, EndParam);
            c.AddDeepHash(Database, FixedReference, addOns);
            List<IfcId> adreses = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> adres)) ? adres : null;
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, adreses, addOns, true));
            return c.Inverse;
        }
        /// <summary>
        /// Covers the same attributes in the same order as DeepHash, following each reference into
        /// its own database so objects in different databases can compare equal. The parameters
        /// compare by value, and the add-on lists of both ids are compared last.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcFixedReferenceSweptAreaSolid o)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.SweptArea, thisAddOns, o.Database, o.SweptArea, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.Position, thisAddOns, o.Database, o.Position, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.Directrix, thisAddOns, o.Database, o.Directrix, itemAddOns)) return false;
            if (this.StartParam != o.StartParam) return false;
            if (this.EndParam != o.EndParam) return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.FixedReference, thisAddOns, o.Database, o.FixedReference, itemAddOns)) return false;
            List<IfcId> adres1 = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> _adres1)) ? _adres1 : null;
            List<IfcId> adres2 = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> _adres2)) ? _adres2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, adres1, thisAddOns, o.Database, adres2, itemAddOns, true);
        }
    }
}
