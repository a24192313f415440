/*
 * Represents one IFC spot light source as an immutable record of thirteen attributes: nine it
 * shares with its base class, then Orientation, ConcentrationExponent, SpreadAngle and
 * BeamWidthAngle. An instance can be built directly, parsed from a list of attribute strings,
 * written back as a STEP-style line, or looked up or created through Spawn, which reuses an equal
 * object that is already in the database. A CRC32 content hash is computed once from all thirteen
 * attributes and handed to the base class at construction. SameContent compares attribute values
 * as stored, while DeepHash and DeepEquals follow id references into each object's own database
 * and also fold in the add-on lists keyed by this object's id.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Obtevia;
using static NotIfc.ImportIO;
using static NotIfc.ImportExtensions;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Sealed, so the `as IfcLightSourceSpot` casts in SameContent and DeepEquals only accept this
    /// exact type. The nine leading attributes live in the base class and are read here through
    /// Name, LightColour, AmbientIntensity and the other inherited members.
    /// </summary>
    public sealed class IfcLightSourceSpot : IfcLightSourcePositional
    {
        /// <summary>
        /// Id reference to another object in the same database, or a null entry; it is the only
        /// reference attribute this class adds on top of the base class.
        /// </summary>
        public readonly Entry<IfcId> Orientation;
        /// <summary>
        /// This field and the two angle fields are plain numeric entries: they are hashed and
        /// compared by value and are never remapped when the object is copied.
        /// </summary>
        public readonly Entry<double> ConcentrationExponent;
        public readonly Entry<double> SpreadAngle;
        public readonly Entry<double> BeamWidthAngle;

        /// <summary>
        /// Fixed type tag; it does not depend on any attribute value.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcLightSourceSpot;
        }

        /// <summary>
        /// Public construction path. It computes the content hash, chains to the private
        /// constructor to store the attributes, then registers the object with AddToDatabase. Every
        /// caller of this constructor therefore puts the object into the given database, including
        /// TryLightSourceSpotFromIfcString and AddCopyTo.
        /// </summary>
        public IfcLightSourceSpot(
            IfcDatabase database, IfcId id,
            Entry<IfcId> name_1,
            Entry<IfcId> lightColour_2,
            Entry<double> ambientIntensity_3,
            Entry<double> intensity_4,
            Entry<IfcId> position_5,
            Entry<double> radius_6,
            Entry<double> constantAttenuation_7,
            Entry<double> distanceAttenuation_8,
            Entry<double> quadricAttenuation_9,
            Entry<IfcId> orientation_10,
            Entry<double> concentrationExponent_11,
            Entry<double> spreadAngle_12,
            Entry<double> beamWidthAngle_13
        ) : this(database, id,
            name_1,
            lightColour_2,
            ambientIntensity_3,
            intensity_4,
            position_5,
            radius_6,
            constantAttenuation_7,
            distanceAttenuation_8,
            quadricAttenuation_9,
            orientation_10,
            concentrationExponent_11,
            spreadAngle_12,
            beamWidthAngle_13,
            ComputeContentHash(name_1,
                               lightColour_2,
                               ambientIntensity_3,
                               intensity_4,
                               position_5,
                               radius_6,
                               constantAttenuation_7,
                               distanceAttenuation_8,
                               quadricAttenuation_9,
                               orientation_10,
                               concentrationExponent_11,
                               spreadAngle_12,
                               beamWidthAngle_13)
        )
        { AddToDatabase(); }

        /// <summary>
        /// Stores the attributes and the precomputed hash but does not call AddToDatabase. Spawn
        /// relies on this to build a detached probe object with a null database and IfcId.Null that
        /// is never registered.
        /// </summary>
        private IfcLightSourceSpot(
            IfcDatabase database, IfcId id,
            Entry<IfcId> name_1,
            Entry<IfcId> lightColour_2,
            Entry<double> ambientIntensity_3,
            Entry<double> intensity_4,
            Entry<IfcId> position_5,
            Entry<double> radius_6,
            Entry<double> constantAttenuation_7,
            Entry<double> distanceAttenuation_8,
            Entry<double> quadricAttenuation_9,
            Entry<IfcId> orientation_10,
            Entry<double> concentrationExponent_11,
            Entry<double> spreadAngle_12,
            Entry<double> beamWidthAngle_13,
            uint contentHash
        ) : base(database, id,
            name_1,
            lightColour_2,
            ambientIntensity_3,
            intensity_4,
            position_5,
            radius_6,
            constantAttenuation_7,
            distanceAttenuation_8,
            quadricAttenuation_9,
            contentHash)
        {
            // These four fields are only assigned after the base constructor runs, but the hash
            // passed to that constructor already covers them because ComputeContentHash received
            // all thirteen arguments beforehand.
            this.Orientation = orientation_10;
            this.ConcentrationExponent = concentrationExponent_11;
            this.SpreadAngle = spreadAngle_12;
            this.BeamWidthAngle = beamWidthAngle_13;
        }

        /// <summary>
        /// Returns an object with the given attribute values, reusing one that db already holds
        /// when possible. The hash is computed once and shared by the probe object and by any newly
        /// created object, so the two always carry the same hash for the same input.
        /// </summary>
        public static IfcLightSourceSpot Spawn(
            IfcDatabase db,
            Entry<IfcId> name_1,
            Entry<IfcId> lightColour_2,
            Entry<double> ambientIntensity_3,
            Entry<double> intensity_4,
            Entry<IfcId> position_5,
            Entry<double> radius_6,
            Entry<double> constantAttenuation_7,
            Entry<double> distanceAttenuation_8,
            Entry<double> quadricAttenuation_9,
            Entry<IfcId> orientation_10,
            Entry<double> concentrationExponent_11,
            Entry<double> spreadAngle_12,
            Entry<double> beamWidthAngle_13
        )
        {
            uint hash = ComputeContentHash(name_1,
                                           lightColour_2,
                                           ambientIntensity_3,
                                           intensity_4,
                                           position_5,
                                           radius_6,
                                           constantAttenuation_7,
                                           distanceAttenuation_8,
                                           quadricAttenuation_9,
                                           orientation_10,
                                           concentrationExponent_11,
                                           spreadAngle_12,
                                           beamWidthAngle_13);
            // The probe object only carries attribute values and the hash. A non-null result is
            // treated as a collection of matching objects whose Id values are compared.
            var obj_id = db.ExistingIfcId(new IfcLightSourceSpot(null, IfcId.Null,
                                                                 name_1,
                                                                 lightColour_2,
                                                                 ambientIntensity_3,
                                                                 intensity_4,
                                                                 position_5,
                                                                 radius_6,
                                                                 constantAttenuation_7,
                                                                 distanceAttenuation_8,
                                                                 quadricAttenuation_9,
                                                                 orientation_10,
                                                                 concentrationExponent_11,
                                                                 spreadAngle_12,
                                                                 beamWidthAngle_13,
                                                                 hash));
            // When several objects match, the one with the smallest Id is returned. For example,
            // matches with ids 7 and 12 give the object with id 7.
            if (obj_id != null)
                return (IfcLightSourceSpot)db.GetObject(new IfcId(obj_id.Select(x => x.Id).Min()));
            // The new id is one above the current maximum, so a database whose highest id is 40
            // gives the new object id 41.
            var obj = new IfcLightSourceSpot(db, new IfcId(db.MaxIfcId()+1),
                                             name_1,
                                             lightColour_2,
                                             ambientIntensity_3,
                                             intensity_4,
                                             position_5,
                                             radius_6,
                                             constantAttenuation_7,
                                             distanceAttenuation_8,
                                             quadricAttenuation_9,
                                             orientation_10,
                                             concentrationExponent_11,
                                             spreadAngle_12,
                                             beamWidthAngle_13,
                                             hash);
            // Required here because the private constructor does not register the object. Without
            // this call, Spawn would return an object that db cannot find.
            obj.AddToDatabase();
            return obj;
        }

        /// <summary>
        /// Parses the thirteen attributes in order from data, where data[i] holds attribute i+1.
        /// The parameter c is not read. Each attribute that fails to parse logs an error, clears
        /// the success flag and falls back to a null entry, so one bad field does not stop the
        /// others from being read.
        /// </summary>
        public static (bool, IfcBase) TryLightSourceSpotFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool ret = true;
            // An index past the end of data is read as `$`, which STEP uses for an unset
            // attribute. A list of 11 strings therefore has SpreadAngle and BeamWidthAngle read
            // from `$`.
            var read_string = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(read_string, out Entry<IfcId> name_1))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, $"IfcLightSourceSpot {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {read_string}");
                // For a failed reference, the fallback pairs DataEntry.Null with IfcId.Null, so
                // ReferencedIfcIds will not report it.
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            read_string = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(read_string, out Entry<IfcId> lightColour_2))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, $"IfcLightSourceSpot {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {read_string}");
                lightColour_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            read_string = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(read_string, out Entry<double> ambientIntensity_3))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, $"IfcLightSourceSpot {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {read_string}");
                // For a failed numeric attribute, the fallback pairs DataEntry.Null with 0, so the
                // 0 is only a placeholder and not a parsed value.
                ambientIntensity_3 = new Entry<double>(DataEntry.Null, 0d);
            }
            read_string = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(read_string, out Entry<double> intensity_4))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, $"IfcLightSourceSpot {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {read_string}");
                intensity_4 = new Entry<double>(DataEntry.Null, 0d);
            }
            read_string = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(read_string, out Entry<IfcId> position_5))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, $"IfcLightSourceSpot {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {read_string}");
                position_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            read_string = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(read_string, out Entry<double> radius_6))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, $"IfcLightSourceSpot {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {read_string}");
                radius_6 = new Entry<double>(DataEntry.Null, 0d);
            }
            read_string = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(read_string, out Entry<double> constantAttenuation_7))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, $"IfcLightSourceSpot {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {read_string}");
                constantAttenuation_7 = new Entry<double>(DataEntry.Null, 0d);
            }
            read_string = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(read_string, out Entry<double> distanceAttenuation_8))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, $"IfcLightSourceSpot {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {read_string}");
                distanceAttenuation_8 = new Entry<double>(DataEntry.Null, 0d);
            }
            read_string = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(read_string, out Entry<double> quadricAttenuation_9))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, $"IfcLightSourceSpot {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {read_string}");
                quadricAttenuation_9 = new Entry<double>(DataEntry.Null, 0d);
            }
            read_string = (9 < data.Count) ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(read_string, out Entry<IfcId> orientation_10))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, $"IfcLightSourceSpot {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {read_string}");
                orientation_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            read_string = (10 < data.Count) ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(read_string, out Entry<double> concentrationExponent_11))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, $"IfcLightSourceSpot {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {read_string}");
                concentrationExponent_11 = new Entry<double>(DataEntry.Null, 0d);
            }
            read_string = (11 < data.Count) ? data[11] : "$";
            if (!ImportIO.TryFromIfcString(read_string, out Entry<double> spreadAngle_12))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, $"IfcLightSourceSpot {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {read_string}");
                spreadAngle_12 = new Entry<double>(DataEntry.Null, 0d);
            }
            read_string = (12 < data.Count) ? data[12] : "$";
            if (!ImportIO.TryFromIfcString(read_string, out Entry<double> beamWidthAngle_13))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, $"IfcLightSourceSpot {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {read_string}");
                beamWidthAngle_13 = new Entry<double>(DataEntry.Null, 0d);
            }
            // The object is built, and registered through the public constructor, even when ret is
            // false. Callers must check the flag rather than whether an object was returned.
            return (ret, new IfcLightSourceSpot(database, id,
                                                name_1,
                                                lightColour_2,
                                                ambientIntensity_3,
                                                intensity_4,
                                                position_5,
                                                radius_6,
                                                constantAttenuation_7,
                                                distanceAttenuation_8,
                                                quadricAttenuation_9,
                                                orientation_10,
                                                concentrationExponent_11,
                                                spreadAngle_12,
                                                beamWidthAngle_13));
        }

        /// <summary>
        /// Writes the object as `#id= IFCLIGHTSOURCESPOT(...);`. The attributes appear in the same
        /// order as the indexes TryLightSourceSpotFromIfcString reads, so a written line can be
        /// parsed back into the same positions.
        /// </summary>
        public override string ToString()
        {
            // Name is the only attribute written through SelectToIfcString, which also receives
            // the database. All the other attributes are written with ToIfcString from their
            // stored entries alone.
            return ImportIO.ToIfcString(IfcId) + "= IFCLIGHTSOURCESPOT(" +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.ToIfcString(LightColour) + "," +
                ImportIO.ToIfcString(AmbientIntensity) + "," +
                ImportIO.ToIfcString(Intensity) + "," +
                ImportIO.ToIfcString(Position) + "," +
                ImportIO.ToIfcString(Radius) + "," +
                ImportIO.ToIfcString(ConstantAttenuation) + "," +
                ImportIO.ToIfcString(DistanceAttenuation) + "," +
                ImportIO.ToIfcString(QuadricAttenuation) + "," +
                ImportIO.ToIfcString(Orientation) + "," +
                ImportIO.ToIfcString(ConcentrationExponent) + "," +
                ImportIO.ToIfcString(SpreadAngle) + "," +
                ImportIO.ToIfcString(BeamWidthAngle) +
                ");";
        }

        /// <summary>
        /// Lists the ids this object points to: first the base class references, then Orientation.
        /// Orientation is included only when it holds an actual value and that value is not
        /// IfcId.Null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var refId in base.ReferencedIfcIds())
                yield return refId;
            if (Orientation.Data == DataEntry.Value)
            {
                var value = Orientation.Value;
                if (!value.IsNull)
                    yield return Orientation.Value;
            }
        }

        /// <summary>
        /// Rebuilds this object in other. Its own id and each reference attribute are translated
        /// through map by IfcIdCopy, while the numeric entries are passed on unchanged.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id_dest = SharedExtensions.IfcIdCopy(IfcId, map);
            var name_1_dest = Name.IfcIdCopy(map);
            var lightColour_2_dest = LightColour.IfcIdCopy(map);
            var position_5_dest = Position.IfcIdCopy(map);
            var orientation_10_dest = Orientation.IfcIdCopy(map);
            // The new object is not stored in a variable because the public constructor already
            // registers it in other.
            new IfcLightSourceSpot(other, id_dest,
                                  name_1_dest,
                                  lightColour_2_dest,
                                  AmbientIntensity,
                                  Intensity,
                                  position_5_dest,
                                  Radius,
                                  ConstantAttenuation,
                                  DistanceAttenuation,
                                  QuadricAttenuation,
                                  orientation_10_dest,
                                  ConcentrationExponent,
                                  SpreadAngle,
                                  BeamWidthAngle);
        }

        /// <summary>
        /// No separate data comparison exists for this class, so SameData gives the same result as
        /// SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return this.SameContent(item);
        }

        /// <summary>
        /// Shallow equality: compares all thirteen attributes with == in declaration order and
        /// returns false at the first difference. References are compared as raw ids, so equal
        /// objects from databases with different numbering count as different here.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;
            var b = item as IfcLightSourceSpot;
            if (b == null)
                return false;
            if (!(Name == b.Name))
                return false;
            if (!(LightColour == b.LightColour))
                return false;
            if (!(AmbientIntensity == b.AmbientIntensity))
                return false;
            if (!(Intensity == b.Intensity))
                return false;
            if (!(Position == b.Position))
                return false;
            if (!(Radius == b.Radius))
                return false;
            if (!(ConstantAttenuation == b.ConstantAttenuation))
                return false;
            if (!(DistanceAttenuation == b.DistanceAttenuation))
                return false;
            if (!(QuadricAttenuation == b.QuadricAttenuation))
                return false;
            if (!(Orientation == b.Orientation))
                return false;
            if (!(ConcentrationExponent == b.ConcentrationExponent))
                return false;
            if (!(SpreadAngle == b.SpreadAngle))
                return false;
            if (!(BeamWidthAngle == b.BeamWidthAngle))
                return false;
            return true;
        }

        /// <summary>
        /// Feeds the same thirteen attributes, in the same order as SameContent compares them, into
        /// a CRC32, so two objects that SameContent calls equal always get the same hash.
        /// Reordering the Add calls would change every hash while leaving equality unchanged.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name_1,
            Entry<IfcId> lightColour_2,
            Entry<double> ambientIntensity_3,
            Entry<double> intensity_4,
            Entry<IfcId> position_5,
            Entry<double> radius_6,
            Entry<double> constantAttenuation_7,
            Entry<double> distanceAttenuation_8,
            Entry<double> quadricAttenuation_9,
            Entry<IfcId> orientation_10,
            Entry<double> concentrationExponent_11,
            Entry<double> spreadAngle_12,
            Entry<double> beamWidthAngle_13
        )
        {
            Crc32 calc = new Crc32();
            calc.Add(name_1);
            calc.Add(lightColour_2);
            calc.Add(ambientIntensity_3);
            calc.Add(intensity_4);
            calc.Add(position_5);
            calc.Add(radius_6);
            calc.Add(constantAttenuation_7);
            calc.Add(distanceAttenuation_8);
            calc.Add(quadricAttenuation_9);
            calc.Add(orientation_10);
            calc.Add(concentrationExponent_11);
            calc.Add(spreadAngle_12);
            calc.Add(beamWidthAngle_13);
            return calc.Inverse;
        }

        /// <summary>
        /// Returns nothing, so this object is never listed as an add-on to any other object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Content hash that follows references. Each id attribute is hashed through AddDeepHash,
        /// which receives the database and the add-on map, while numeric attributes are hashed by
        /// value as in ComputeContentHash. The attribute order matches DeepEquals.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var calc = new Crc32();
            calc.AddDeepHash(Database, Name, addOns);
            calc.AddDeepHash(Database, LightColour, addOns);
            calc.Add(AmbientIntensity);
            calc.Add(Intensity);
            calc.AddDeepHash(Database, Position, addOns);
            calc.Add(Radius);
            calc.Add(ConstantAttenuation);
            calc.Add(DistanceAttenuation);
            calc.Add(QuadricAttenuation);
            calc.AddDeepHash(Database, Orientation, addOns);
            calc.Add(ConcentrationExponent);
            calc.Add(SpreadAngle);
            calc.Add(BeamWidthAngle);
            // Looks up the add-on ids recorded for this object. A null map and a missing key both
            // give null, and the result is still folded into the hash through DeepHashExpressSet.
            var aoTo = addOns != null && addOns.TryGetValue(IfcId, out var l) ? l : null;
            calc.Add(SharedDeepComparison.DeepHashExpressSet(Database, aoTo, addOns, true));
            return calc.Inverse;
        }

        /// <summary>
        /// Deep equality across two databases. Reference attributes are compared through
        /// ImportDeepComparison using each side's own database and add-on map, so different id
        /// numbering does not by itself make two objects differ. Numeric attributes are compared
        /// with ==, and the check returns false at the first mismatch.
        /// </summary>
        public override bool DeepEquals(
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
            IIfcBase item,
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns,
            bool callAsAddOn)
        {
            if (item == null)
                return false;
            var b = item as IfcLightSourceSpot;
            if (b == null)
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, b.Database, b.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, LightColour, thisAddOns, b.Database, b.LightColour, itemAddOns))
                return false;
            if (!(AmbientIntensity == b.AmbientIntensity))
                return false;
            if (!(Intensity == b.Intensity))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, b.Database, b.Position, itemAddOns))
                return false;
            if (!(Radius == b.Radius))
                return false;
            if (!(ConstantAttenuation == b.ConstantAttenuation))
                return false;
            if (!(DistanceAttenuation == b.DistanceAttenuation))
                return false;
            if (!(QuadricAttenuation == b.QuadricAttenuation))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Orientation, thisAddOns, b.Database, b.Orientation, itemAddOns))
                return false;
            if (!(ConcentrationExponent == b.ConcentrationExponent))
                return false;
            if (!(SpreadAngle == b.SpreadAngle))
                return false;
            if (!(BeamWidthAngle == b.BeamWidthAngle))
                return false;
            // Each side's add-on list is looked up by its own IfcId in its own map, with null when
            // the map or the key is absent, and the two lists are then compared as a set.
            var aoThis = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var l) ? l : null;
            var aoOther = itemAddOns != null && itemAddOns.TryGetValue(b.IfcId, out var l2) ? l2 : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, aoThis, thisAddOns, b.Database, aoOther, itemAddOns, true))
                return false;
            return true;
        }
    }
}
