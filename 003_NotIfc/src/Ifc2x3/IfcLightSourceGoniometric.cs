/*
 * Holds one goniometric light source record in an IfcDatabase. Four attributes go to
 * IfcLightSource and six more are stored here in readonly fields. An object can enter a database
 * in three ways. Spawn reuses a stored object with equal content or adds a new one. The parser
 * builds one from the positional attribute strings of a file record. AddCopyTo rebuilds one in
 * another database with remapped ids. A CRC32 content hash over all ten attributes is computed
 * before construction and handed to the base constructor. ToString writes the attributes back in
 * the order the parser reads them. The comparison and hash methods treat IfcId entries as
 * references and the other entries as values.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcLightSourceGoniometric : IfcLightSource
    { 
        /// <summary>
        /// The IfcId entries refer to other objects by id; ReferencedIfcIds, AddCopyTo and the deep
        /// comparison follow them. The double and enum entries are copied and compared by value.
        /// All six fields are assigned only in the private constructor.
        /// </summary>
        public readonly Entry<IfcId> Position;
        public readonly Entry<IfcId> ColourAppearance;
        public readonly Entry<double> ColourTemperature;
        public readonly Entry<double> LuminousFlux;
        public readonly Entry<IfcLightEmissionSourceEnum> LightEmissionSource;
        public readonly Entry<IfcId> LightDistributionDataSource;

        /// <summary>
        /// The class is sealed, so SameContent and DeepEquals need only the type test and no
        /// ClassId check.
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcLightSourceGoniometric;

        /// <summary>
        /// For callers that already have an id. It hashes the ten attributes, lets the private
        /// constructor store them, and then registers itself. Constructing one therefore adds it to
        /// the database, and the parser and AddCopyTo rely on that.
        /// </summary>
        public IfcLightSourceGoniometric(
            IfcDatabase database, 
            IfcId id, 
            Entry<IfcId> name_1, 
            Entry<IfcId> lightColour_2, 
            Entry<double> ambientIntensity_3, 
            Entry<double> intensity_4, 
            Entry<IfcId> position_5, 
            Entry<IfcId> colourAppearance_6, 
            Entry<double> colourTemperature_7, 
            Entry<double> luminousFlux_8, 
            Entry<IfcLightEmissionSourceEnum> lightEmissionSource_9, 
            Entry<IfcId> lightDistributionDataSource_10) : this(database, id,
                name_1, 
                lightColour_2, 
                ambientIntensity_3, 
                intensity_4,
                position_5, 
                colourAppearance_6, 
                colourTemperature_7, 
                luminousFlux_8, 
                lightEmissionSource_9, 
                lightDistributionDataSource_10,
                ComputeContentHash(
                name_1, 
                lightColour_2, 
                ambientIntensity_3, 
                intensity_4,
                position_5, 
                colourAppearance_6, 
                colourTemperature_7, 
                luminousFlux_8, 
                lightEmissionSource_9, 
                lightDistributionDataSource_10))
        { 
            // Runs after the private constructor has filled every field, so the database receives
            // a complete object.
            AddToDatabase();
        }

        /// <summary>
        /// Stores fields only and never calls AddToDatabase. Spawn uses it for a detached probe
        /// with a null database and for the new object it registers itself. The caller must pass
        /// the hash that ComputeContentHash gives for the same ten arguments.
        /// </summary>
        private IfcLightSourceGoniometric(
            IfcDatabase database,
            IfcId id,
            Entry<IfcId> name_1,
            Entry<IfcId> lightColour_2,
            Entry<double> ambientIntensity_3,
            Entry<double> intensity_4,
            Entry<IfcId> position_5,
            Entry<IfcId> colourAppearance_6,
            Entry<double> colourTemperature_7,
            Entry<double> luminousFlux_8,
            Entry<IfcLightEmissionSourceEnum> lightEmissionSource_9,
            Entry<IfcId> lightDistributionDataSource_10,
        uint contentHash) : base(database, id,
                name_1,
                lightColour_2,
                ambientIntensity_3,
                intensity_4, 
                contentHash)
        { 
            Position = position_5;
            ColourAppearance = colourAppearance_6;
            ColourTemperature = colourTemperature_7;
            LuminousFlux = luminousFlux_8;
            LightEmissionSource = lightEmissionSource_9;
            LightDistributionDataSource = lightDistributionDataSource_10;
        }

        public static IfcLightSourceGoniometric Spawn(
            IfcDatabase db, 
            Entry<IfcId> name_1, 
            Entry<IfcId> lightColour_2, 
            Entry<double> ambientIntensity_3, 
            Entry<double> intensity_4, 
            Entry<IfcId> position_5, 
            Entry<IfcId> colourAppearance_6, 
            Entry<double> colourTemperature_7, 
            Entry<double> luminousFlux_8, 
            Entry<IfcLightEmissionSourceEnum> lightEmissionSource_9, 
            Entry<IfcId> lightDistributionDataSource_10)
        { 
            // Computed once and reused for the probe and for any new object, so both carry the
            // same hash.
            uint content_Hash_ = ComputeContentHash(
                name_1, 
                lightColour_2, 
                ambientIntensity_3, 
                intensity_4,
                position_5, 
                colourAppearance_6, 
                colourTemperature_7, 
                luminousFlux_8, 
                lightEmissionSource_9, 
                lightDistributionDataSource_10);
            // The probe has no database and a null id and is never registered. It only lets
            // ExistingIfcId look for stored objects with the same content.
            IEnumerable<IfcId> matches = db.ExistingIfcId(new IfcLightSourceGoniometric(
                null, 
                NotIfc.IfcId.Null, 
                name_1, 
                lightColour_2, 
                ambientIntensity_3, 
                intensity_4,
                position_5, 
                colourAppearance_6, 
                colourTemperature_7, 
                luminousFlux_8, 
                lightEmissionSource_9, 
                lightDistributionDataSource_10,
                content_Hash_));
            // On a match the lowest id wins, so repeated spawns of equal content return one
            // object; for matching ids 12 and 7, object 7 is returned. The cast throws if
            // GetObject returns another type for that id.
            if (matches != null) return (IfcLightSourceGoniometric)db.GetObject(new IfcId(matches.Select(x => x.Id).Min()));
            // The new id is one above the current maximum, for example 41 when MaxIfcId() returns
            // 40.
            var item = new IfcLightSourceGoniometric(
                db, 
                new IfcId(db.MaxIfcId() + 1), 
                name_1, 
                lightColour_2, 
                ambientIntensity_3, 
                intensity_4,
                position_5, 
                colourAppearance_6, 
                colourTemperature_7, 
                luminousFlux_8, 
                lightEmissionSource_9, 
                lightDistributionDataSource_10, 
                content_Hash_);
            // Registered here explicitly, because the private constructor used above does not
            // register the object.
            item.AddToDatabase();
            return item; 
        } 

        /// <summary>
        /// Reads the ten attributes of one record in positional order. Each failure logs an error,
        /// sets con to false and substitutes a Null entry, so an object is always returned together
        /// with whether every attribute parsed. The public constructor builds it, so it is already
        /// in the database when this returns.
        /// </summary>
        public static (bool con, IfcBase obj) TryLightSourceGoniometricFromIfcString(
            IfcDatabase database, 
            IfcId id,
            QGuid globalId, 
            List<string> data)
        {
            var con = true;
            string raw;
            // A missing position reads as "$", the STEP mark for an unset value. A record with
            // only 8 strings therefore gets "$" for the last two attributes.
            raw = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<IfcId> name_1))
            {
                con = false;
                Messages.Handle(Messages.Type.Error, 
                    "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + raw);
                // Data is DataEntry.Null, so ReferencedIfcIds skips this placeholder id.
                name_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            raw = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<IfcId> lightColour_2))
            {
                con = false;
                Messages.Handle(Messages.Type.Error, 
                    "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + raw);
                lightColour_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            raw = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<double> ambientIntensity_3))
            {
                con = false;
                Messages.Handle(Messages.Type.Error, 
                    "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + raw);
                ambientIntensity_3 = new Entry<double>(DataEntry.Null, 0);
            }
            raw = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<double> intensity_4))
            {
                con = false;
                Messages.Handle(Messages.Type.Error, 
                    "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + raw);
                intensity_4 = new Entry<double>(DataEntry.Null, 0);
            }
            raw = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<IfcId> position_5))
            {
                con = false;
                Messages.Handle(Messages.Type.Error, 
                    "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + raw);
                position_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            raw = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<IfcId> colourAppearance_6))
            {
                con = false;
                Messages.Handle(Messages.Type.Error, 
                    "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + raw);
                colourAppearance_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            raw = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<double> colourTemperature_7))
            {
                con = false;
                Messages.Handle(Messages.Type.Error, 
                    "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + raw);
                colourTemperature_7 = new Entry<double>(DataEntry.Null, 0);
            }
            raw = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<double> luminousFlux_8))
            {
                con = false;
                Messages.Handle(Messages.Type.Error, 
                    "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + raw);
                luminousFlux_8 = new Entry<double>(DataEntry.Null, 0);
            }
            raw = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<IfcLightEmissionSourceEnum> lightEmissionSource_9))
            {
                con = false;
                Messages.Handle(Messages.Type.Error, 
                    "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<" + 
                    "Ifc2x3.IfcLightEmissionSourceEnum" + "> from " + raw);
                // The fallback uses the NULL member. ComputeContentHash then hashes only the Data
                // byte, because Data is not Value.
                lightEmissionSource_9 = new Entry<IfcLightEmissionSourceEnum>(DataEntry.Null, IfcLightEmissionSourceEnum.NULL);
            }
            raw = 9 < data.Count ? data[9] : "$";
            // Unlike the other attributes, this one is parsed as a select, which needs the
            // database.
            if (!ImportIO.TrySelectFromIfcString(raw, database, out Entry<IfcId> lightDistributionDataSource_10))
            {
                con = false;
                Messages.Handle(Messages.Type.Error, 
                    "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (" + 
                    "IfcId" + ")> from " + raw);
                lightDistributionDataSource_10 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            return (con, new IfcLightSourceGoniometric(database, 
                id, 
                name_1, 
                lightColour_2, 
                ambientIntensity_3, 
                intensity_4,
                position_5, 
                colourAppearance_6, 
                colourTemperature_7, 
                luminousFlux_8, 
                lightEmissionSource_9, 
                lightDistributionDataSource_10));
        }
        #region IFC export

        /// <summary>
        /// String that may be written in an Ifc file. 
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCLIGHTSOURCEGONIOMETRIC(" + 
            ImportIO.SelectToIfcString(Name, Database) + "," + 
            ImportIO.ToIfcString(LightColour) + "," + 
            ImportIO.ToIfcString(AmbientIntensity) + "," + 
            ImportIO.ToIfcString(Intensity) + "," + 
            ImportIO.ToIfcString(Position) + "," + 
            ImportIO.ToIfcString(ColourAppearance) + "," + 
            ImportIO.ToIfcString(ColourTemperature) + "," + 
            ImportIO.ToIfcString(LuminousFlux) + "," + 
            ImportIO.ToIfcString(LightEmissionSource) + "," + 
            ImportIO.SelectToIfcString(LightDistributionDataSource, Database) + ");";
        #endregion

        /// <summary>
        /// Enumerate all ifc ids that are reference in any field. 
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Base references come first. After them each id entry is yielded only when it holds a
            // value and a non-null id, so Null entries and parser fallbacks yield nothing.
            foreach (var item in base.ReferencedIfcIds()) yield return item;
            if (Position.Data == DataEntry.Value && !Position.Value.IsNull)
                yield return Position.Value;
            if (ColourAppearance.Data == DataEntry.Value && !ColourAppearance.Value.IsNull)
                yield return ColourAppearance.Value;
            if (LightDistributionDataSource.Data == DataEntry.Value && !LightDistributionDataSource.Value.IsNull)
                yield return LightDistributionDataSource.Value;
        } 
        /// <summary>
        /// The object's own id and every IfcId entry pass through IfcIdCopy with map; doubles and
        /// the enum are carried over unchanged. Nothing is returned because the public constructor
        /// registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var ifcId = this.IfcId.IfcIdCopy(map);
            var name_1 = Name.IfcIdCopy(map);
            var lightColour_2 = LightColour.IfcIdCopy(map);
            var ambientIntensity_3 = AmbientIntensity;
            var intensity_4 = Intensity;
            var position_5 = Position.IfcIdCopy(map);
            var colourAppearance_6 = ColourAppearance.IfcIdCopy(map);
            var colourTemperature_7 = ColourTemperature;
            var luminousFlux_8 = LuminousFlux;
            var lightEmissionSource_9 = LightEmissionSource;
            var lightDistributionDataSource_10 = LightDistributionDataSource.IfcIdCopy(map);
            new IfcLightSourceGoniometric(
                other, 
                ifcId,
                name_1, 
                lightColour_2, 
                ambientIntensity_3, 
                intensity_4,
                position_5, 
                colourAppearance_6, 
                colourTemperature_7, 
                luminousFlux_8, 
                lightEmissionSource_9, 
                lightDistributionDataSource_10);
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
            // Null or any other type gives false. Every attribute, including the four base ones,
            // is compared with the entries' != operator, so references match only when the ids
            // match, not the objects they point to.
            if (item == null) return false;
            if (!(item is IfcLightSourceGoniometric comp)) return false;
            if (Name != comp.Name) return false;
            if (LightColour != comp.LightColour) return false;
            if (AmbientIntensity != comp.AmbientIntensity) return false;
            if (Intensity != comp.Intensity) return false;
            if (Position != comp.Position) return false;
            if (ColourAppearance != comp.ColourAppearance) return false;
            if (ColourTemperature != comp.ColourTemperature) return false;
            if (LuminousFlux != comp.LuminousFlux) return false;
            if (LightEmissionSource != comp.LightEmissionSource) return false;
            if (LightDistributionDataSource != comp.LightDistributionDataSource) return false;
            return true;
        }

        #region ContentHash

        /// <summary>
        /// CRC32 over the ten attributes in constructor order, returned as Inverse. Changing the
        /// order or the set of attributes changes the hash for the same content.
        /// </summary>
        private static UInt32 ComputeContentHash(
            Entry<IfcId> name_1, 
            Entry<IfcId> lightColour_2, 
            Entry<double> ambientIntensity_3, 
            Entry<double> intensity_4, 
            Entry<IfcId> position_5, 
            Entry<IfcId> colourAppearance_6, 
            Entry<double> colourTemperature_7, 
            Entry<double> luminousFlux_8, 
            Entry<IfcLightEmissionSourceEnum> lightEmissionSource_9, 
            Entry<IfcId> lightDistributionDataSource_10)
        {
            var contentHash = new Crc32();
            contentHash.Add(name_1);
            contentHash.Add(lightColour_2);
            contentHash.Add(ambientIntensity_3);
            contentHash.Add(intensity_4);
            contentHash.Add(position_5);
            contentHash.Add(colourAppearance_6);
            contentHash.Add(colourTemperature_7);
            contentHash.Add(luminousFlux_8);
            // The enum entry is hashed by hand. Its Data byte is always added, but its value byte
            // only when Data is Value, so a Null entry hashes the same whatever value it carries.
            contentHash.Add((byte)lightEmissionSource_9.Data);
            if (lightEmissionSource_9.Data == DataEntry.Value) 
                contentHash.Add((byte)lightEmissionSource_9.Value);
            contentHash.Add(lightDistributionDataSource_10);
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
            // Follows DeepEquals field by field. Id entries go through AddDeepHash with the
            // database and add-ons, values are added directly, and the enum uses the same
            // Data-then-value pattern as ComputeContentHash.
            var deepHash = new Crc32();
            deepHash.AddDeepHash(Database, Name, addOns);
            deepHash.AddDeepHash(Database, LightColour, addOns);
            deepHash.Add(AmbientIntensity);
            deepHash.Add(Intensity);
            deepHash.AddDeepHash(Database, Position, addOns);
            deepHash.AddDeepHash(Database, ColourAppearance, addOns);
            deepHash.Add(ColourTemperature);
            deepHash.Add(LuminousFlux);
            deepHash.Add((byte)LightEmissionSource.Data);
            if (LightEmissionSource.Data == DataEntry.Value) 
                deepHash.Add((byte)LightEmissionSource.Value);
            deepHash.AddDeepHash(Database, LightDistributionDataSource, addOns);
            // Takes the add-ons listed under this object's id, or null when addOns is null or has
            // no entry. DeepHashExpressSet hashes them and the result is added last.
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
            // Same null and type tests as SameContent. Id entries are compared through
            // ImportDeepComparison across both databases with their add-on maps; doubles and the
            // enum must be equal as entries. The first difference returns false.
            if (item == null) return false;
            if (!(item is IfcLightSourceGoniometric comp)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, comp.Database, comp.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, LightColour, thisAddOns, comp.Database, comp.LightColour, itemAddOns)) return false;
            if (AmbientIntensity != comp.AmbientIntensity) return false;
            if (Intensity != comp.Intensity) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, comp.Database, comp.Position, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ColourAppearance, thisAddOns, comp.Database, comp.ColourAppearance, itemAddOns)) return false;
            if (ColourTemperature != comp.ColourTemperature) return false;
            if (LuminousFlux != comp.LuminousFlux) return false;
            if (LightEmissionSource != comp.LightEmissionSource) return false;
            if (!ImportDeepComparison.DeepEquals(Database, LightDistributionDataSource, thisAddOns, comp.Database, comp.LightDistributionDataSource, itemAddOns)) return false;
            // Each side's add-on list is looked up under its own object's id, comp.IfcId for the
            // other side, and is null when absent. The result is the comparison of those two
            // lists.
            var addOnsOfCurrent = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> vThis) ? vThis : null;
            var addOnsOfItem = itemAddOns != null && itemAddOns.TryGetValue(comp.IfcId, out List<IfcId> vItem) ? vItem : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsOfCurrent, thisAddOns, comp.Database, addOnsOfItem, itemAddOns, true);

        }
        #endregion
    }
}
