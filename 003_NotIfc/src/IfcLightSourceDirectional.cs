/*
 * Represents a directional light entity in an IfcDatabase: the four light entries kept by the base
 * class plus an orientation reference stored here. Construction follows two paths. The public
 * constructor hashes all five entries and registers the object. Spawn probes the database with an
 * unregistered instance and reuses the lowest-id match before creating a new one. Parsing reads
 * five positional arguments, substituting null entries and warning on failures, and still builds
 * the object. Output, reference listing, copying, hashing and comparison each extend the four
 * shared entries with Orientation in fifth place, and Orientation is treated as a reference like
 * the name and colour.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc
{
    namespace Ifc4x3Add2
    {
        /// <summary>
        /// Differs from the ambient light only by the Orientation entry, which every hash,
        /// comparison, copy and output path must include alongside the inherited entries.
        /// </summary>
        public sealed class IfcLightSourceDirectional : IfcLightSource
        {
            /// <summary>
            /// Holds a reference to another object rather than inline direction data. It is set
            /// once in the private constructor and never changed.
            /// </summary>
            public readonly Entry<IfcId> Orientation;
            public override IfcClassId ClassId()
            {
                return IfcClassId.IfcLightSourceDirectional;
            }
            #region Constructors
            /// <summary>
            /// Hashes all five entries, including Orientation, before delegating, then registers
            /// the object in the given database.
            /// </summary>
            public IfcLightSourceDirectional(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, Entry<IfcId> orientation_5)
                : this(database, id, name_1, lightColour_2, ambientIntensity_3, intensity_4, orientation_5, ComputeContentHash(name_1, lightColour_2, ambientIntensity_3, intensity_4, orientation_5))
            {
                AddToDatabase();
            }
            /// <summary>
            /// Passes the shared entries and the precomputed hash to the base class, then stores
            /// Orientation. No registration happens here.
            /// </summary>
            private IfcLightSourceDirectional(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, Entry<IfcId> orientation_5, uint contentHash)
                : base(database, id, name_1, lightColour_2, ambientIntensity_3, intensity_4, contentHash)
            {
                Orientation = orientation_5;
            }
            #endregion Constructors
            #region Methods
            /// <summary>
            /// Spawn with equal content returns the existing object with the smallest matching id
            /// rather than a new copy.
            /// </summary>
            public static IfcLightSourceDirectional Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, Entry<IfcId> orientation_5)
            {
                uint hash = ComputeContentHash(name_1, lightColour_2, ambientIntensity_3, intensity_4, orientation_5);
                // The probe has no database and a null id, so it is used only for matching and
                // never stored.
                IEnumerable<IfcId> ids = db.ExistingIfcId(new IfcLightSourceDirectional(null, IfcId.Null, name_1, lightColour_2, ambientIntensity_3, intensity_4, orientation_5, hash));
                if (ids != null)
                    return (IfcLightSourceDirectional)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
                // The new id is the database maximum plus one. With a highest id of 99 the object
                // becomes 100.
                IfcLightSourceDirectional def = new IfcLightSourceDirectional(db, new IfcId(db.MaxIfcId() + 1), name_1, lightColour_2, ambientIntensity_3, intensity_4, orientation_5, hash);
                def.AddToDatabase();
                return def;
            }
            /// <summary>
            /// Each of the five positions falls back to "$" when the list is too short. A failed
            /// entry clears parsedOK, logs a warning naming this object's id and becomes a null
            /// entry, so parsing continues through all arguments.
            /// </summary>
            public static (bool parsedOK, IfcBase @base) TryLightSourceDirectionalFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
            {
                string s;
                bool parsedOK = true;
                //Parse ENTITY ArgumentsIfcLightSourceDirectional( Name,LightColour,AmbientIntensity,Intensity,Orientation)
                //1.ARGUMENT Name IfcLabel OPT
                s = data.Count > 0 ? data[0] : "$";
                if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1))
                {
                    parsedOK = false;
                    Messages.Handle(Messages.Type.Warning, "IfcLightSourceDirectional " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                    name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
                //2.ARGUMENT LightColour IfcColourRgb MANDATORY
                s = data.Count > 1 ? data[1] : "$";
                if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> lightColour_2))
                {
                    parsedOK = false;
                    Messages.Handle(Messages.Type.Warning, "IfcLightSourceDirectional " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                    lightColour_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
                //3.ARGUMENT AmbientIntensity IfcNormalisedRatioMeasure OPT
                s = data.Count > 2 ? data[2] : "$";
                if (!ImportIO.TryFromIfcString(s, out Entry<double> ambientIntensity_3))
                {
                    parsedOK = false;
                    Messages.Handle(Messages.Type.Warning, "IfcLightSourceDirectional " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                    ambientIntensity_3 = new Entry<double>(DataEntry.Null, 0);
                }
                //4.ARGUMENT Intensity IfcNormalisedRatioMeasure OPT
                s = data.Count > 3 ? data[3] : "$";
                if (!ImportIO.TryFromIfcString(s, out Entry<double> intensity_4))
                {
                    parsedOK = false;
                    Messages.Handle(Messages.Type.Warning, "IfcLightSourceDirectional " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                    intensity_4 = new Entry<double>(DataEntry.Null, 0);
                }
                //5.ARGUMENT Orientation IfcDirection MANDATORY
                s = data.Count > 4 ? data[4] : "$";
                // Orientation is parsed as a reference entry, like Name and LightColour.
                if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> orientation_5))
                {
                    parsedOK = false;
                    Messages.Handle(Messages.Type.Warning, "IfcLightSourceDirectional " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                    orientation_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
                // Built with the public constructor, so the object is registered whether or not
                // parsing succeeded.
                IfcBase def = new IfcLightSourceDirectional(database, id, name_1, lightColour_2, ambientIntensity_3, intensity_4, orientation_5);
                return (parsedOK, def);
            }
            public override string ToString()
            {
                // Orientation is written last, after the four shared entries, matching the order
                // the parser expects.
                return IfcId.ToIfcString() + "= IFCLIGHTSOURCEDIRECTIONAL(" + Name.SelectToIfcString(Database) + "," + LightColour.ToIfcString() + "," + AmbientIntensity.ToIfcString() + "," + Intensity.ToIfcString() + "," + Orientation.ToIfcString() + ");";
            }
            /// <summary>
            /// Lists the base class references first, then this object's own reference.
            /// </summary>
            public override IEnumerable<IfcId> ReferencedIfcIds()
            {
                foreach (IfcId id in base.ReferencedIfcIds())
                    yield return id;
                // Orientation is yielded only when the entry holds a value and that id is not
                // null, so an unset orientation adds nothing.
                if (Orientation.Data == DataEntry.Value)
                {
                    IfcId _orientation = Orientation.Value;
                    if (!_orientation.IsNull) yield return Orientation.Value;
                }
            }
            /// <summary>
            /// Maps the own id and all three reference entries through map, keeps the numeric
            /// entries as they are, and registers the copy in other through the constructor.
            /// </summary>
            public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
            {
                IfcId copyIfcId = IfcId.IfcIdCopy(map);
                Entry<IfcId> copyName = Name.IfcIdCopy(map);
                Entry<IfcId> copyLightColour = LightColour.IfcIdCopy(map);
                // Orientation must be remapped like the other references, or the copy would point
                // at an id from the source database.
                Entry<IfcId> copyOrientation = Orientation.IfcIdCopy(map);
                IfcLightSourceDirectional copy = new IfcLightSourceDirectional(other, copyIfcId, copyName, copyLightColour, AmbientIntensity, Intensity, copyOrientation);
            }
            #endregion Methods
            #region Interfaces
            public override bool SameData(IIfcBase item)
            {
                return SameContent(item);
            }
            /// <summary>
            /// Exact type match is required, then the five entries are compared directly without
            /// following references.
            /// </summary>
            public override bool SameContent(IIfcBase item)
            {
                if (item is null) return false;
                if (!(item is IfcLightSourceDirectional casted)) return false;
                if (Name != casted.Name) return false;
                if (LightColour != casted.LightColour) return false;
                if (AmbientIntensity != casted.AmbientIntensity) return false;
                if (Intensity != casted.Intensity) return false;
                if (Orientation != casted.Orientation) return false;
                return true;
            }
            #endregion Interfaces
            #region Inside Classes
            /// <summary>
            /// CRC32 over the five entries in parameter order. Orientation is hashed last, so
            /// reordering would change every hash.
            /// </summary>
            private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, Entry<IfcId> orientation_5)
            {
                Crc32 crc = new Crc32();
                crc.Add(name_1);
                crc.Add(lightColour_2);
                crc.Add(ambientIntensity_3);
                crc.Add(intensity_4);
                crc.Add(orientation_5);
                return crc.Inverse;
            }
            #endregion Inside Classes
            #region AddOn
            /// <summary>
            /// Never attaches itself as an add-on to another object.
            /// </summary>
            public override IEnumerable<IfcId> AddOnTo()
            {
                return Enumerable.Empty<IfcId>();
            }
            /// <summary>
            /// Name, LightColour and Orientation are hashed through the database so referenced
            /// content counts. The intensities are hashed by value, then the add-ons registered
            /// under this id are hashed as a set.
            /// </summary>
            public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
            {
                Crc32 crc = new Crc32();
                crc.AddDeepHash(Database, Name, addOns);
                crc.AddDeepHash(Database, LightColour, addOns);
                crc.Add(AmbientIntensity);
                crc.Add(Intensity);
                crc.AddDeepHash(Database, Orientation, addOns);
                // Yields null when addOns is null or has no entry for this id.
                List<IfcId> thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> t) ? t : null;
                crc.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
                return crc.Inverse;
            }
            /// <summary>
            /// Follows the same entry order as DeepHash, comparing references across both databases
            /// and numbers by value, then each side's add-ons found under its own id.
            /// </summary>
            public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
            {
                if (item is null) return false;
                if (!(item is IfcLightSourceDirectional casted)) return false;
                if (!Database.DeepEquals(Name, thisAddOns, casted.Database, casted.Name, itemAddOns)) return false;
                if (!Database.DeepEquals(LightColour, thisAddOns, casted.Database, casted.LightColour, itemAddOns)) return false;
                if (AmbientIntensity != casted.AmbientIntensity) return false;
                if (Intensity != casted.Intensity) return false;
                // Orientation is compared deeply, so two different ids pointing at equal direction
                // content can still match.
                if (!Database.DeepEquals(Orientation, thisAddOns, casted.Database, casted.Orientation, itemAddOns)) return false;
                List<IfcId> thisAddOns1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> t) ? t : null;
                List<IfcId> casteditemAddOns1 = itemAddOns != null && itemAddOns.TryGetValue(casted.IfcId, out List<IfcId> c) ? c : null;
                if (!Database.DeepEqualsExpressSet(thisAddOns1, thisAddOns, casted.Database, casteditemAddOns1, itemAddOns, true)) return false;
                return true;
            }
            #endregion
        }
    }
}
