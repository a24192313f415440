/*
 * Represents an ambient light entity stored in an IfcDatabase: a name reference, a colour
 * reference and two optional intensity numbers, all held by the base class. Objects enter the
 * database in two ways. The public constructor hashes the four entries and registers itself. Spawn
 * first reuses an existing object with equal content and only otherwise allocates a new id. The
 * parser turns positional string arguments into entries and always builds an object, reporting
 * failures through a flag and warnings. Equality, hashing and deep comparison all walk the same
 * four entries, and the deep variants resolve reference entries through the owning database.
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
        /// Adds no fields of its own, so this type only fixes the class id, the output keyword and
        /// the per-type comparison rules over the base class values.
        /// </summary>
        public sealed class IfcLightSourceAmbient : IfcLightSource
        {
            public override IfcClassId ClassId()
            {
                return IfcClassId.IfcLightSourceAmbient;
            }
            #region Constructors
            /// <summary>
            /// Computes the content hash before delegating, then registers the finished object, so
            /// any instance built this way is already in the database it was given.
            /// </summary>
            public IfcLightSourceAmbient(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4)
                : this(database, id, name_1, lightColour_2, ambientIntensity_3, intensity_4, ComputeContentHash(name_1, lightColour_2, ambientIntensity_3, intensity_4))
            {
                AddToDatabase();
            }
            /// <summary>
            /// Builds an object without registering it. Spawn uses this both for a throwaway probe
            /// with a null database and for the new instance it adds itself.
            /// </summary>
            private IfcLightSourceAmbient(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, uint contentHash)
                : base(database, id, name_1, lightColour_2, ambientIntensity_3, intensity_4, contentHash) { }
            #endregion Constructors
            #region Methods
            /// <summary>
            /// Returns an existing equal object instead of creating a duplicate. For example, if
            /// ids 12 and 7 both hold the same content, the object at id 7 is returned.
            /// </summary>
            public static IfcLightSourceAmbient Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4)
            {
                uint hash = ComputeContentHash(name_1, lightColour_2, ambientIntensity_3, intensity_4);
                // The probe carries the precomputed hash and content so the database can match it
                // without the probe ever being stored.
                IEnumerable<IfcId> ids = db.ExistingIfcId(new IfcLightSourceAmbient(null, IfcId.Null, name_1, lightColour_2, ambientIntensity_3, intensity_4, hash));
                if (ids != null)
                    return (IfcLightSourceAmbient)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
                // A new object takes the id one above the current maximum, so spawning into a
                // database whose highest id is 40 yields id 41.
                IfcLightSourceAmbient def = new IfcLightSourceAmbient(db, new IfcId(db.MaxIfcId() + 1), name_1, lightColour_2, ambientIntensity_3, intensity_4, hash);
                def.AddToDatabase();
                return def;
            }
            /// <summary>
            /// Arguments are read by position, and a list shorter than four treats the missing ones
            /// as "$". Any entry that fails to parse is replaced by a null entry, clears parsedOK
            /// and logs a warning, so a partial object is still returned.
            /// </summary>
            public static (bool parsedOK, IfcBase @base) TryLightSourceAmbientFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
            {
                string s;
                bool parsedOK = true;
                //Parse ENTITY ArgumentsIfcLightSourceAmbient( Name,LightColour,AmbientIntensity,Intensity)
                //1.ARGUMENT Name IfcLabel OPT
                s = data.Count > 0 ? data[0] : "$";
                if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1))
                {
                    parsedOK = false;
                    Messages.Handle(Messages.Type.Warning, "IfcLightSourceAmbient " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                    name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
                //2.ARGUMENT LightColour IfcColourRgb MANDATORY
                s = data.Count > 1 ? data[1] : "$";
                if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> lightColour_2))
                {
                    parsedOK = false;
                    Messages.Handle(Messages.Type.Warning, "IfcLightSourceAmbient " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                    lightColour_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
                //3.ARGUMENT AmbientIntensity IfcNormalisedRatioMeasure OPT
                s = data.Count > 2 ? data[2] : "$";
                if (!ImportIO.TryFromIfcString(s, out Entry<double> ambientIntensity_3))
                {
                    parsedOK = false;
                    Messages.Handle(Messages.Type.Warning, "IfcLightSourceAmbient " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                    ambientIntensity_3 = new Entry<double>(DataEntry.Null, 0);
                }
                //4.ARGUMENT Intensity IfcNormalisedRatioMeasure OPT
                s = data.Count > 3 ? data[3] : "$";
                if (!ImportIO.TryFromIfcString(s, out Entry<double> intensity_4))
                {
                    parsedOK = false;
                    Messages.Handle(Messages.Type.Warning, "IfcLightSourceAmbient " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                    intensity_4 = new Entry<double>(DataEntry.Null, 0);
                }
                // The public constructor registers the object in the database even when parsedOK
                // is false.
                IfcBase def = new IfcLightSourceAmbient(database, id, name_1, lightColour_2, ambientIntensity_3, intensity_4);
                return (parsedOK, def);
            }
            public override string ToString()
            {
                // Name is written through the database, while the other entries are written
                // directly. The fields appear in the same order the parser reads them.
                return IfcId.ToIfcString() + "= IFCLIGHTSOURCEAMBIENT(" + Name.SelectToIfcString(Database) + "," + LightColour.ToIfcString() + "," + AmbientIntensity.ToIfcString() + "," + Intensity.ToIfcString() + ");";
            }
            /// <summary>
            /// Reports no references beyond those the base class reports.
            /// </summary>
            public override IEnumerable<IfcId> ReferencedIfcIds()
            {
                return base.ReferencedIfcIds();
            }
            /// <summary>
            /// Reference entries and the object's own id are translated through map, while the two
            /// numeric entries carry over unchanged. Constructing the copy registers it in other.
            /// </summary>
            public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
            {
                IfcId copyIfcId = IfcId.IfcIdCopy(map);
                Entry<IfcId> copyName = Name.IfcIdCopy(map);
                Entry<IfcId> copyLightColour = LightColour.IfcIdCopy(map);
                IfcLightSourceAmbient copy = new IfcLightSourceAmbient(other, copyIfcId, copyName, copyLightColour, AmbientIntensity, Intensity);
            }
            #endregion Methods
            #region Interfaces
            /// <summary>
            /// Plain data equality here is the same test as content equality.
            /// </summary>
            public override bool SameData(IIfcBase item)
            {
                return SameContent(item);
            }
            /// <summary>
            /// Compares entries directly, so two objects pointing at different but equal colour
            /// objects count as different. DeepEquals is the test that follows references.
            /// </summary>
            public override bool SameContent(IIfcBase item)
            {
                if (item is null) return false;
                if (!(item is IfcLightSourceAmbient casted)) return false;
                if (Name != casted.Name) return false;
                if (LightColour != casted.LightColour) return false;
                if (AmbientIntensity != casted.AmbientIntensity) return false;
                if (Intensity != casted.Intensity) return false;
                return true;
            }
            #endregion Interfaces
            #region Inside Classes
            /// <summary>
            /// Feeds the four entries into a CRC32 in parameter order. The order must match in
            /// every caller so that equal content produces an equal hash for Spawn's lookup.
            /// </summary>
            private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4)
            {
                Crc32 crc = new Crc32();
                crc.Add(name_1);
                crc.Add(lightColour_2);
                crc.Add(ambientIntensity_3);
                crc.Add(intensity_4);
                return crc.Inverse;
            }
            #endregion Inside Classes
            #region AddOn
            /// <summary>
            /// This entity is not attached as an add-on to any other object.
            /// </summary>
            public override IEnumerable<IfcId> AddOnTo()
            {
                return Enumerable.Empty<IfcId>();
            }
            /// <summary>
            /// Reference entries are hashed through the database so the referenced objects' content
            /// counts. Numeric entries are hashed by value, and the add-ons registered under this
            /// object's id, if any, are hashed last as a set.
            /// </summary>
            public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
            {
                Crc32 crc = new Crc32();
                crc.AddDeepHash(Database, Name, addOns);
                crc.AddDeepHash(Database, LightColour, addOns);
                crc.Add(AmbientIntensity);
                crc.Add(Intensity);
                // A null addOns map or a missing key both lead to a null list.
                List<IfcId> thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> t) ? t : null;
                crc.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
                return crc.Inverse;
            }
            /// <summary>
            /// Mirrors DeepHash: references are compared across the two databases and numbers by
            /// value. Then each side's add-on list, looked up by its own id, is compared as a set.
            /// </summary>
            public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
            {
                if (item is null) return false;
                if (!(item is IfcLightSourceAmbient casted)) return false;
                if (!Database.DeepEquals(Name, thisAddOns, casted.Database, casted.Name, itemAddOns)) return false;
                if (!Database.DeepEquals(LightColour, thisAddOns, casted.Database, casted.LightColour, itemAddOns)) return false;
                if (AmbientIntensity != casted.AmbientIntensity) return false;
                if (Intensity != casted.Intensity) return false;
                List<IfcId> thisAddOns1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> t) ? t : null;
                List<IfcId> casteditemAddOns1 = itemAddOns != null && itemAddOns.TryGetValue(casted.IfcId, out List<IfcId> c) ? c : null;
                if (!Database.DeepEqualsExpressSet(thisAddOns1, thisAddOns, casted.Database, casteditemAddOns1, itemAddOns, true)) return false;
                return true;
            }
            #endregion
        }
    }
}
