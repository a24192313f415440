/*
 * Holds one positional light source record in an IfcDatabase. Four attributes go to IfcLightSource
 * and five more are stored here in readonly fields. The class is not sealed and has a protected
 * constructor, so SameContent and DeepEquals also check ClassId() to turn away objects that pass
 * the type test but report another class. Spawn reuses a stored object with equal content or adds
 * a new one. The parser builds one from the strings of a file record. AddCopyTo rebuilds one in
 * another database with remapped ids. A CRC32 content hash over all nine attributes is computed
 * before construction and passed to the base constructor.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public class IfcLightSourcePositional : IfcLightSource
    { 
        /// <summary>
        /// Position is the only reference among this type's own fields. It alone is yielded by
        /// ReferencedIfcIds, remapped by AddCopyTo and deep-compared as an id. Radius and the three
        /// attenuation entries are plain values, copied and compared as they are.
        /// </summary>
        public readonly Entry<IfcId> Position;
        public readonly Entry<double> Radius;
        public readonly Entry<double> ConstantAttenuation;
        public readonly Entry<double> DistanceAttenuation;
        public readonly Entry<double> QuadricAttenuation;

        /// <summary>
        /// SameContent and DeepEquals compare comp.ClassId() with this value. A derived class that
        /// overrides ClassId therefore never compares equal to an instance of this class.
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcLightSourcePositional;

        /// <summary>
        /// It hashes the nine attributes, lets the protected constructor store them, and then
        /// registers itself. Constructing one therefore adds it to the database, and the parser and
        /// AddCopyTo rely on that.
        /// </summary>
        public IfcLightSourcePositional(
            IfcDatabase database, 
            IfcId id, 
            Entry<IfcId> name_1, 
            Entry<IfcId> lightColour_2, 
            Entry<double> ambientIntensity_3, 
            Entry<double> intensity_4, 
            Entry<IfcId> position_5, 
            Entry<double> radius_6, 
            Entry<double> constantAttenuation_7, 
            Entry<double> distanceAttenuation_8, 
            Entry<double> quadricAttenuation_9) : this(database, id,
                name_1, 
                lightColour_2, 
                ambientIntensity_3, 
                intensity_4,
                position_5, 
                radius_6, 
                constantAttenuation_7, 
                distanceAttenuation_8, 
                quadricAttenuation_9,
                ComputeContentHash(
                name_1, 
                lightColour_2, 
                ambientIntensity_3, 
                intensity_4,
                position_5, 
                radius_6, 
                constantAttenuation_7, 
                distanceAttenuation_8, 
                quadricAttenuation_9))
        { 
            // Runs after every field has been assigned, so the database receives a complete
            // object.
            AddToDatabase();
        }

        /// <summary>
        /// Protected, so derived constructors can chain to it. It stores fields only and never
        /// registers the object. The caller supplies the hash, which must be the one
        /// ComputeContentHash gives for the same nine arguments.
        /// </summary>
        protected IfcLightSourcePositional(
            IfcDatabase database,
            IfcId id,
            Entry<IfcId> name_1,
            Entry<IfcId> lightColour_2,
            Entry<double> ambientIntensity_3,
            Entry<double> intensity_4,
            Entry<IfcId> position_5,
            Entry<double> radius_6,
            Entry<double> constantAttenuation_7,
            Entry<double> distanceAttenuation_8,
            Entry<double> quadricAttenuation_9,
        uint contentHash) : base(database, id,
                name_1,
                lightColour_2,
                ambientIntensity_3,
                intensity_4, 
                contentHash)
        { 
            Position = position_5;
            Radius = radius_6;
            ConstantAttenuation = constantAttenuation_7;
            DistanceAttenuation = distanceAttenuation_8;
            QuadricAttenuation = quadricAttenuation_9;
        }

        public static IfcLightSourcePositional Spawn(
            IfcDatabase db, 
            Entry<IfcId> name_1, 
            Entry<IfcId> lightColour_2, 
            Entry<double> ambientIntensity_3, 
            Entry<double> intensity_4, 
            Entry<IfcId> position_5, 
            Entry<double> radius_6, 
            Entry<double> constantAttenuation_7, 
            Entry<double> distanceAttenuation_8, 
            Entry<double> quadricAttenuation_9)
        { 
            // Computed once and shared by the probe and by any new object.
            uint content_Hash_ = ComputeContentHash(
                name_1, 
                lightColour_2, 
                ambientIntensity_3, 
                intensity_4,
                position_5, 
                radius_6, 
                constantAttenuation_7, 
                distanceAttenuation_8, 
                quadricAttenuation_9);
            // A detached probe with a null database and a null id, never registered. It only lets
            // ExistingIfcId find stored objects with the same content.
            IEnumerable<IfcId> matches = db.ExistingIfcId(new IfcLightSourcePositional(
                null, 
                NotIfc.IfcId.Null, 
                name_1, 
                lightColour_2, 
                ambientIntensity_3, 
                intensity_4,
                position_5, 
                radius_6, 
                constantAttenuation_7, 
                distanceAttenuation_8, 
                quadricAttenuation_9,
                content_Hash_));
            // The lowest matching id is returned, for example 5 when ids 9 and 5 match. The cast
            // throws if the object stored under that id is not of this type.
            if (matches != null) return (IfcLightSourcePositional)db.GetObject(new IfcId(matches.Select(x => x.Id).Min()));
            // The new id is one above the current maximum, for example 18 when MaxIfcId() returns
            // 17.
            var item = new IfcLightSourcePositional(
                db, 
                new IfcId(db.MaxIfcId() + 1), 
                name_1, 
                lightColour_2, 
                ambientIntensity_3, 
                intensity_4,
                position_5, 
                radius_6, 
                constantAttenuation_7, 
                distanceAttenuation_8, 
                quadricAttenuation_9, 
                content_Hash_);
            // Needed because the protected constructor used above does not register the object.
            item.AddToDatabase();
            return item; 
        } 

        /// <summary>
        /// Reads the nine attributes of one record in positional order. Each failure logs an error,
        /// sets con to false and substitutes a Null entry. An object is always built and is already
        /// registered by the public constructor when returned.
        /// </summary>
        public static (bool con, IfcBase obj) TryLightSourcePositionalFromIfcString(
            IfcDatabase database, 
            IfcId id,
            QGuid globalId, 
            List<string> data)
        {
            var con = true;
            string raw;
            // A missing position reads as "$", the STEP unset mark. A record with 6 strings
            // therefore gets "$" for the three attenuation attributes.
            raw = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<IfcId> name_1))
            {
                con = false;
                Messages.Handle(Messages.Type.Error, 
                    "IfcLightSourcePositional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + raw);
                // The placeholder id sits in a Null entry, so ReferencedIfcIds ignores it.
                name_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            raw = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<IfcId> lightColour_2))
            {
                con = false;
                Messages.Handle(Messages.Type.Error, 
                    "IfcLightSourcePositional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + raw);
                lightColour_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            raw = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<double> ambientIntensity_3))
            {
                con = false;
                Messages.Handle(Messages.Type.Error, 
                    "IfcLightSourcePositional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + raw);
                ambientIntensity_3 = new Entry<double>(DataEntry.Null, 0);
            }
            raw = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<double> intensity_4))
            {
                con = false;
                Messages.Handle(Messages.Type.Error, 
                    "IfcLightSourcePositional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + raw);
                intensity_4 = new Entry<double>(DataEntry.Null, 0);
            }
            raw = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<IfcId> position_5))
            {
                con = false;
                Messages.Handle(Messages.Type.Error, 
                    "IfcLightSourcePositional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + raw);
                position_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            raw = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<double> radius_6))
            {
                con = false;
                Messages.Handle(Messages.Type.Error, 
                    "IfcLightSourcePositional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + raw);
                radius_6 = new Entry<double>(DataEntry.Null, 0);
            }
            raw = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<double> constantAttenuation_7))
            {
                con = false;
                Messages.Handle(Messages.Type.Error, 
                    "IfcLightSourcePositional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + raw);
                constantAttenuation_7 = new Entry<double>(DataEntry.Null, 0);
            }
            raw = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<double> distanceAttenuation_8))
            {
                con = false;
                Messages.Handle(Messages.Type.Error, 
                    "IfcLightSourcePositional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + raw);
                distanceAttenuation_8 = new Entry<double>(DataEntry.Null, 0);
            }
            raw = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<double> quadricAttenuation_9))
            {
                con = false;
                Messages.Handle(Messages.Type.Error, 
                    "IfcLightSourcePositional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + raw);
                quadricAttenuation_9 = new Entry<double>(DataEntry.Null, 0);
            }
            // Built even when con is false, with Null entries in place of any attributes that
            // failed to parse.
            return (con, new IfcLightSourcePositional(database, 
                id, 
                name_1, 
                lightColour_2, 
                ambientIntensity_3, 
                intensity_4,
                position_5, 
                radius_6, 
                constantAttenuation_7, 
                distanceAttenuation_8, 
                quadricAttenuation_9));
        }
        #region IFC export

        /// <summary>
        /// String that may be written in an Ifc file. 
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCLIGHTSOURCEPOSITIONAL(" + 
            ImportIO.SelectToIfcString(Name, Database) + "," + 
            ImportIO.ToIfcString(LightColour) + "," + 
            ImportIO.ToIfcString(AmbientIntensity) + "," + 
            ImportIO.ToIfcString(Intensity) + "," + 
            ImportIO.ToIfcString(Position) + "," + 
            ImportIO.ToIfcString(Radius) + "," + 
            ImportIO.ToIfcString(ConstantAttenuation) + "," + 
            ImportIO.ToIfcString(DistanceAttenuation) + "," + 
            ImportIO.ToIfcString(QuadricAttenuation) + ");";
        #endregion

        /// <summary>
        /// Enumerate all ifc ids that are reference in any field. 
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // After the base references, Position is yielded only when it holds a value with a
            // non-null id.
            foreach (var item in base.ReferencedIfcIds()) yield return item;
            if (Position.Data == DataEntry.Value && !Position.Value.IsNull)
                yield return Position.Value;
        } 
        /// <summary>
        /// The object's own id, Name, LightColour and Position are remapped through map; the
        /// doubles are carried over unchanged. The copy always has this class's type, and the
        /// public constructor registers it in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var ifcId = this.IfcId.IfcIdCopy(map);
            var name_1 = Name.IfcIdCopy(map);
            var lightColour_2 = LightColour.IfcIdCopy(map);
            var ambientIntensity_3 = AmbientIntensity;
            var intensity_4 = Intensity;
            var position_5 = Position.IfcIdCopy(map);
            var radius_6 = Radius;
            var constantAttenuation_7 = ConstantAttenuation;
            var distanceAttenuation_8 = DistanceAttenuation;
            var quadricAttenuation_9 = QuadricAttenuation;
            new IfcLightSourcePositional(
                other, 
                ifcId,
                name_1, 
                lightColour_2, 
                ambientIntensity_3, 
                intensity_4,
                position_5, 
                radius_6, 
                constantAttenuation_7, 
                distanceAttenuation_8, 
                quadricAttenuation_9);
        }

        /// <summary>
        /// True if other object contains the same data in the same order. 
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);

        /// <summary>
        /// True if other object contains the same data, but order may vary. 
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // Null or an object that is not of this type gives false. Each attribute is then
            // compared with the entries' != operator, so references match by id only.
            if (item == null) return false;
            if (!(item is IfcLightSourcePositional comp)) return false;
            // Needed because the type test also accepts derived instances; one whose ClassId()
            // reports another class is rejected here.
            if (IfcClassId.IfcLightSourcePositional != comp.ClassId()) return false;
            if (Name != comp.Name) return false;
            if (LightColour != comp.LightColour) return false;
            if (AmbientIntensity != comp.AmbientIntensity) return false;
            if (Intensity != comp.Intensity) return false;
            if (Position != comp.Position) return false;
            if (Radius != comp.Radius) return false;
            if (ConstantAttenuation != comp.ConstantAttenuation) return false;
            if (DistanceAttenuation != comp.DistanceAttenuation) return false;
            if (QuadricAttenuation != comp.QuadricAttenuation) return false;
            return true;
        }

        #region ContentHash

        /// <summary>
        /// CRC32 over the nine attributes in constructor order, returned as Inverse. Reordering the
        /// Add calls changes the hash for the same content.
        /// </summary>
        private static UInt32 ComputeContentHash(
            Entry<IfcId> name_1, 
            Entry<IfcId> lightColour_2, 
            Entry<double> ambientIntensity_3, 
            Entry<double> intensity_4, 
            Entry<IfcId> position_5, 
            Entry<double> radius_6, 
            Entry<double> constantAttenuation_7, 
            Entry<double> distanceAttenuation_8, 
            Entry<double> quadricAttenuation_9)
        {
            var contentHash = new Crc32();
            contentHash.Add(name_1);
            contentHash.Add(lightColour_2);
            contentHash.Add(ambientIntensity_3);
            contentHash.Add(intensity_4);
            contentHash.Add(position_5);
            contentHash.Add(radius_6);
            contentHash.Add(constantAttenuation_7);
            contentHash.Add(distanceAttenuation_8);
            contentHash.Add(quadricAttenuation_9);
            return contentHash.Inverse;
        }
        #endregion

        #region Deep Comparison

        /// <summary>
        /// Find object(s) that refers to the current object as part of its data but is not part of the data/attributes of the current object. 
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// A hash value that is supposed to give the same value for 
        /// object that returns true in method DeepEquals
        /// and different values with high chance for object that return false
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Follows DeepEquals field by field. The three id entries go through AddDeepHash with
            // the database and add-ons, and the six value entries are added directly.
            var deepHash = new Crc32();
            deepHash.AddDeepHash(Database, Name, addOns);
            deepHash.AddDeepHash(Database, LightColour, addOns);
            deepHash.Add(AmbientIntensity);
            deepHash.Add(Intensity);
            deepHash.AddDeepHash(Database, Position, addOns);
            deepHash.Add(Radius);
            deepHash.Add(ConstantAttenuation);
            deepHash.Add(DistanceAttenuation);
            deepHash.Add(QuadricAttenuation);
            // Takes the add-ons listed under this object's id, or null when addOns is null or has
            // no entry. DeepHashExpressSet hashes them and the result goes into the final value.
            var addOnsOfCurrent = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
            deepHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsOfCurrent, addOns, true));
            return deepHash.Inverse;
        }

        /// <summary>
        /// Returns true if thisAddOns is null or thisAddOns.TryGetValue(thisIfcId, out List<IfcId> thisAddOnData)(true)
        /// and itemAddOns is null or itemAddOns.TryGetValue(thisIfcId, out List<IfcId> itemAddOnData)(true)
        ///and "{thisAddOnData|New List<IfcId>()} and {itemAddOnData|new List<IfcId>()} do not differ in items (items in thisAddOnData not part of itemAddOnData and items in itemAddOnData not part of thisAddOnData)
        ///and thisAddOns and itemAddOns do not differ
        /// and AttributeA and item.AttributeA are (considered to) contain the same value(s) and 
        /// AttributeB and item.AttributeB are (considered to) contain the same value(s) and 
        /// .
        /// </summary>
        /// <param name="thisAddOns">Contains any and all AddOn objects that refer to object on same Database (take for example IfcProperyValues)</param>
        /// <param name="item">Item that is the target for the comparison, if it is not the same type the result will be false</param>
        /// <param name="itemAddOns">Contains any and all AddOn objects that refer to item.Database</param>
        /// <param name="callAsAddOn">true if comparison is carried from another object</param>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Type and ClassId are checked first, as in SameContent. The id entries are then
            // compared through ImportDeepComparison across both databases, and the values with !=.
            // The first difference returns false.
            if (item == null) return false;
            if (!(item is IfcLightSourcePositional comp)) return false;
            if (IfcClassId.IfcLightSourcePositional != comp.ClassId()) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, comp.Database, comp.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, LightColour, thisAddOns, comp.Database, comp.LightColour, itemAddOns)) return false;
            if (AmbientIntensity != comp.AmbientIntensity) return false;
            if (Intensity != comp.Intensity) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, comp.Database, comp.Position, itemAddOns)) return false;
            if (Radius != comp.Radius) return false;
            if (ConstantAttenuation != comp.ConstantAttenuation) return false;
            if (DistanceAttenuation != comp.DistanceAttenuation) return false;
            if (QuadricAttenuation != comp.QuadricAttenuation) return false;
            // Each side looks up its add-on list under its own id, using comp.IfcId for the other
            // object, with null when absent. The result is the comparison of those lists.
            var addOnsOfCurrent = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> vThis) ? vThis : null;
            var addOnsOfItem = itemAddOns != null && itemAddOns.TryGetValue(comp.IfcId, out List<IfcId> vItem) ? vItem : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsOfCurrent, thisAddOns, comp.Database, addOnsOfItem, itemAddOns, true);

        }
        #endregion
    }
}
