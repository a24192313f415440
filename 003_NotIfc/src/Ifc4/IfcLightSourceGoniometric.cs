/*
 * Holds one goniometric light source record inside an IfcDatabase and adds six fields to the four
 * inherited from IfcLightSource. Instances come from three routes: the public constructor, which
 * registers itself at once; Spawn, which reuses an existing record with the same content; and the
 * text parser, which fills the ten positional arguments and puts Null entries in place of any it
 * cannot parse. ToString writes the arguments back in the order the parser reads them. The copy,
 * hash and deep-equality methods let a record move into another database, where matching records
 * are reused and referenced ids are remapped through a shared map.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
// https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/link/ifclightsourcegoniometric.htm
// https://standards.buildingsmart.org/IFC/DEV/IFC4_3/RC2/HTML/link/ifclightsourcegoniometric.htm

namespace NotIfc.Ifc4
{
    /// <summary>
    /// EntityDefinition [IfcPresentationOrganizationResource]: http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifclightsourcegoniometric.htm <br>
    /// <br>
    /// NOTES: <br>
    /// <ul>
    /// <li>IfcProperties: Position: IfcAxis2Placement3D position of the light source. </li>
    /// </ul>
    /// </summary>
    public sealed class IfcLightSourceGoniometric : IfcLightSource
    {
        /// <summary>
        /// Position, ColourAppearance and LightDistributionDataSource hold ids of other records.
        /// They are the entries that ReferencedIfcIds reports and that the copy methods pass
        /// through the id map.
        /// </summary>
        public readonly Entry<IfcId> Position; //IfcAxis2Placement3D
        public readonly Entry<IfcId> ColourAppearance; //IfcColourRgb
        /// <summary>
        /// The numeric and enum entries are copied unchanged into other databases and are compared
        /// by value in DeepEquals.
        /// </summary>
        public readonly Entry<double> ColourTemperature; //IfcThermodynamicTemperatureMeasure
        public readonly Entry<double> LuminousFlux; //IfcLuminousFluxMeasure
        public readonly Entry<IfcLightEmissionSourceEnum> LightEmissionSource;
        public readonly Entry<IfcId> LightDistributionDataSource;

        //ConstructorFunction
        public IfcLightSourceGoniometric(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, Entry<IfcId> position_5, Entry<IfcId> colourAppearance_6, Entry<double> colourTemperature_7, Entry<double> luminousFlux_8, Entry<IfcLightEmissionSourceEnum> lightEmissionSource_9, Entry<IfcId> lightDistributionDataSource_10) : this(database, id, name_1, lightColour_2, ambientIntensity_3, intensity_4, position_5, colourAppearance_6, colourTemperature_7, luminousFlux_8, lightEmissionSource_9, lightDistributionDataSource_10, ComputeContentHash(name_1, lightColour_2, ambientIntensity_3, intensity_4, position_5, colourAppearance_6, colourTemperature_7, luminousFlux_8, lightEmissionSource_9, lightDistributionDataSource_10))
        {
            // The base hash comes from the arguments through the private constructor, and only
            // this public path then registers the object. Every parsed record and every AddCopyTo
            // result therefore lands in its database.
            AddToDatabase();
        }

        /// <summary>
        /// This constructor never calls AddToDatabase. Spawn and SpawnDeepCopyTo use that to build
        /// a probe with a null database and IfcId.Null purely as a lookup key, and to register a
        /// real record exactly once themselves.
        /// </summary>
        private IfcLightSourceGoniometric(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, Entry<IfcId> position_5, Entry<IfcId> colourAppearance_6, Entry<double> colourTemperature_7, Entry<double> luminousFlux_8, Entry<IfcLightEmissionSourceEnum> lightEmissionSource_9, Entry<IfcId> lightDistributionDataSource_10, uint contentHash) : base(database, id, name_1, lightColour_2, ambientIntensity_3, intensity_4, contentHash)
        {
            Position = position_5;
            ColourAppearance = colourAppearance_6;
            ColourTemperature = colourTemperature_7;
            LuminousFlux = luminousFlux_8;
            LightEmissionSource = lightEmissionSource_9;
            LightDistributionDataSource = lightDistributionDataSource_10;
        }

        // Spawn
        public static IfcLightSourceGoniometric Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, Entry<IfcId> position_5, Entry<IfcId> colourAppearance_6, Entry<double> colourTemperature_7, Entry<double> luminousFlux_8, Entry<IfcLightEmissionSourceEnum> lightEmissionSource_9, Entry<IfcId> lightDistributionDataSource_10)
        {
            // The hash is computed once and shared by the lookup probe and by any new record, so
            // the stored hash matches the one used for the lookup.
            uint c = ComputeContentHash(name_1, lightColour_2, ambientIntensity_3, intensity_4, position_5, colourAppearance_6, colourTemperature_7, luminousFlux_8, lightEmissionSource_9, lightDistributionDataSource_10);
            // ExistingIfcId is queried with the unregistered probe. A non-null result is taken to
            // mean that matching records already exist.
            IEnumerable<IfcId> ids = db.ExistingIfcId(new IfcLightSourceGoniometric(null, IfcId.Null, name_1, lightColour_2, ambientIntensity_3, intensity_4, position_5, colourAppearance_6, colourTemperature_7, luminousFlux_8, lightEmissionSource_9, lightDistributionDataSource_10, c));
            if (ids != null)
            {
                // When several records match, the smallest numeric id wins. For example, matches
                // 12 and 7 give back record 7, so repeated Spawn calls with the same fields keep
                // returning the same object.
                return (IfcLightSourceGoniometric)(db.GetObject(new IfcId(ids.Select(x => x.Id).Min())));
            }
            // A new id is one above the current maximum: a maximum of 41 gives 42. The private
            // constructor is used so that AddToDatabase below runs only once.
            IfcLightSourceGoniometric l = new IfcLightSourceGoniometric(db, new IfcId(db.MaxIfcId() + 1), name_1, lightColour_2, ambientIntensity_3, intensity_4, position_5, colourAppearance_6, colourTemperature_7, luminousFlux_8, lightEmissionSource_9, lightDistributionDataSource_10, c);
            l.AddToDatabase();
            return l;
        }

        // Ifc String Constructor
        public static (bool, IfcBase) TryLightSourceGoniometricFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            // b becomes false on any parse failure, but parsing carries on. Every bad argument is
            // reported, and an object is still built.
            bool b = true;
            //Name
            string s1 = 0 < data.Count ? data[0] : "$";
            // On failure the warning names the record id and the raw text. The field then falls
            // back to a Null-tagged entry so construction can go on.
            if (!ImportIO.TryFromIfcString(s1, out Entry<IfcId> name_1))
            {
                b = false;
                Messages.Handle(Messages.Type.Warning, "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s1);
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            //LightColour
            s1 = 1 < data.Count ? data[1] : "$";
            // Ids come at argument indices 0, 1, 4, 5 and 9; each must stay at the index ToString
            // writes it to.
            if (!ImportIO.TryFromIfcString(s1, out Entry<IfcId> lightColour_2))
            {
                b = false;
                Messages.Handle(Messages.Type.Warning, "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s1);
                lightColour_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            //AmbientIntensity
            s1 = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s1, out Entry<double> ambientIntensity_3))
            {
                b = false;
                Messages.Handle(Messages.Type.Warning, "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s1);
                // The 0 is only a placeholder next to the Null tag. ComputeContentHash and
                // ToString go by the tag.
                ambientIntensity_3 = new Entry<double>(DataEntry.Null, 0d);
            }
            //Intensity
            s1 = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s1, out Entry<double> intensity_4))
            {
                b = false;
                Messages.Handle(Messages.Type.Warning, "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s1);
                intensity_4 = new Entry<double>(DataEntry.Null, 0d);
            }
            //Position
            s1 = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s1, out Entry<IfcId> position_5))
            {
                b = false;
                Messages.Handle(Messages.Type.Warning, "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s1);
                position_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            //ColourAppearance
            s1 = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s1, out Entry<IfcId> colourAppearance_6))
            {
                b = false;
                Messages.Handle(Messages.Type.Warning, "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s1);
                colourAppearance_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            //ColourTemperature
            s1 = 6 < data.Count ? data[6] : "$";
            // The numeric fallbacks use the same Null-tagged 0 pattern as AmbientIntensity and
            // Intensity.
            if (!ImportIO.TryFromIfcString(s1, out Entry<double> colourTemperature_7))
            {
                b = false;
                Messages.Handle(Messages.Type.Warning, "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s1);
                colourTemperature_7 = new Entry<double>(DataEntry.Null, 0d);
            }
            //LuminousFlux
            s1 = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s1, out Entry<double> luminousFlux_8))
            {
                b = false;
                Messages.Handle(Messages.Type.Warning, "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s1);
                luminousFlux_8 = new Entry<double>(DataEntry.Null, 0d);
            }
            //LightEmissionSource
            s1 = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s1, out Entry<IfcLightEmissionSourceEnum> lightEmissionSource_9))
            {
                b = false;
                Messages.Handle(Messages.Type.Warning, "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcLightEmissionSourceEnum> from " + s1);
                // The enum falls back to IfcLightEmissionSourceEnum.NULL under a Null tag. The
                // hash ignores that value because the tag is not Value.
                lightEmissionSource_9 = new Entry<IfcLightEmissionSourceEnum>(DataEntry.Null, IfcLightEmissionSourceEnum.NULL);
            }
            //LightDistributionDataSource
            s1 = 9 < data.Count ? data[9] : "$";
            // Only this argument goes through the select-aware parser that takes the database.
            // ToString writes it with SelectToIfcString in the same way.
            if (!ImportIO.TrySelectFromIfcString(s1, database, out Entry<IfcId> lightDistributionDataSource_10))
            {
                b = false;
                Messages.Handle(Messages.Type.Warning, "IfcLightSourceGoniometric " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s1);
                lightDistributionDataSource_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The object is built through the public constructor, so it joins the database under
            // the id from the input even when b is false. Callers read b to learn whether some
            // fields fell back to Null.
            return (b, new IfcLightSourceGoniometric(database, id, name_1, lightColour_2, ambientIntensity_3, intensity_4, position_5, colourAppearance_6, colourTemperature_7, luminousFlux_8, lightEmissionSource_9, lightDistributionDataSource_10));
        }

        //IfcClassId
        public override IfcClassId ClassId()
        {
            // Reports the concrete type identifier, used where records are handled through their
            // base type.
            return IfcClassId.IfcLightSourceGoniometric;
        }

        //ToString
        public override string ToString()
        {
            // The ten arguments appear in the same order as parser indices 0 to 9. Name and
            // LightDistributionDataSource are written with the select writer and Database; the
            // other eight use the plain writer.
            return ImportIO.ToIfcString(IfcId) + "= IFCLIGHTSOURCEGONIOMETRIC(" +  ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.ToIfcString(LightColour) + "," + ImportIO.ToIfcString(AmbientIntensity) + "," + ImportIO.ToIfcString(Intensity) + "," + ImportIO.ToIfcString(Position) + "," + ImportIO.ToIfcString(ColourAppearance) + "," + ImportIO.ToIfcString(ColourTemperature) + "," + ImportIO.ToIfcString(LuminousFlux) + "," + ImportIO.ToIfcString(LightEmissionSource) + "," + ImportIO.SelectToIfcString(LightDistributionDataSource, Database) + ");";
        }

        // IEnumerable<IfcId> ReferencedIfcIds()
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Inherited references are yielded first, then this type's three id fields.
            foreach (IfcId i in base.ReferencedIfcIds())
            {
                yield return i;
            }
            // An id is yielded only when its entry is tagged Value and holds a non-null id, so
            // unset or Null-tagged references are skipped.
            if (Position.Data == DataEntry.Value && !Position.Value.IsNull)
            {
                yield return Position.Value;
            }
            if (ColourAppearance.Data == DataEntry.Value && !ColourAppearance.Value.IsNull)
            {
                yield return ColourAppearance.Value;
            }
            if (LightDistributionDataSource.Data == DataEntry.Value && !LightDistributionDataSource.Value.IsNull)
            {
                yield return LightDistributionDataSource.Value;
            }

            yield break;
        }

        // add copy to other
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The copy takes its own id and each id field through map, while numeric and enum
            // fields carry over as they are. Building it with the public constructor registers it
            // in other.
            IfcId c = IfcId.IfcIdCopy(map);
            var imp = Name.IfcIdCopy(map);
            var impLightColour_2 = LightColour.IfcIdCopy(map);
            var impPosition = Position.IfcIdCopy(map);
            var impColourAppearance = ColourAppearance.IfcIdCopy(map);
            var impLightDistributionDataSource = LightDistributionDataSource.IfcIdCopy(map);
            new IfcLightSourceGoniometric(other, c, imp, impLightColour_2, AmbientIntensity, Intensity, impPosition, impColourAppearance, ColourTemperature, LuminousFlux, LightEmissionSource, impLightDistributionDataSource);
        }

        // spawn deep copy to other
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // A record already in map has been copied before, so a record referenced from several
            // places is copied only once.
            if (!map.ContainsKey(IfcId))
            {
                // Referenced records are spawned first, which adds their target ids to map. The
                // hash and duplicate search below can then use target-side ids.
                var impName = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var impLightColour_2 = LightColour.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var impPosition = Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var impColourAppearance = ColourAppearance.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var impLightDistributionDataSource = LightDistributionDataSource.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // This hash uses the remapped ids, so it is comparable with hashes of records
                // already stored in target.
                uint c = ComputeContentHash(impName, impLightColour_2, AmbientIntensity, Intensity, impPosition, impColourAppearance, ColourTemperature, LuminousFlux, LightEmissionSource, impLightDistributionDataSource);
                IEnumerable<IfcId> ids = target.ExistingIfcId(new IfcLightSourceGoniometric(null, IfcId.Null, impName, impLightColour_2, AmbientIntensity, Intensity, impPosition, impColourAppearance, ColourTemperature, LuminousFlux, LightEmissionSource, impLightDistributionDataSource, c));
                if (ids != null)
                {
                    // Candidates are tried in ascending id order, and the first that passes
                    // DeepEquals, add-ons included, is mapped and reused. A matching hash alone
                    // does not cause reuse.
                    foreach (IfcId id in ids.OrderBy(x => x.Id))
                    {
                        IfcLightSourceGoniometric IfcLightSourceGoniometricCopy = (IfcLightSourceGoniometric)target.GetObject(id);
                        // This record is compared with a record from target, so DeepEquals has to
                        // resolve references across two databases, each with its own add-on
                        // dictionary.
                        if (DeepEquals(thisAddOns, IfcLightSourceGoniometricCopy, targetAddOns, false))
                        {
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }
                // No equal record exists, so a new one is created one id above target's maximum
                // and registered once.
                IfcLightSourceGoniometric IfcLightSourceGoniometric = new IfcLightSourceGoniometric(target, new IfcId(target.MaxIfcId() + 1), impName, impLightColour_2, AmbientIntensity, Intensity, impPosition, impColourAppearance, ColourTemperature, LuminousFlux, LightEmissionSource, impLightDistributionDataSource, c);
                IfcLightSourceGoniometric.AddToDatabase();
                // The map entry is added before add-ons are spawned, so an add-on that looks this
                // record up in map already finds it.
                map.Add(IfcId, IfcLightSourceGoniometric.IfcId);
                // Add-ons listed for this id are spawned with the new record's id as hook. A
                // missing or null list skips this step, and add-on ids that resolve to no object
                // are left out.
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null)
                {
                    foreach (IfcBase item in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, IfcLightSourceGoniometric.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Calls after main object was spawned
        /// </summary>
        /// <param name="map"></param>
        /// <param name="thisAddOns"></param>
        /// <param name="target"></param>
        /// <param name="targetAddOns"></param>
        /// <param name="hookId"></param>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        // bool SameData(IIfc item)
        public override bool SameData(IIfcBase item)
        {
            // Data equality is the same as the field-by-field content check.
            return SameContent(item);
        }

        // bool SameContent(IIfc item)
        public override bool SameContent(IIfcBase item)
        {
            // All ten entries are compared with ==, so id fields must hold identical ids.
            // Referenced records are not looked into, which ties the result to a single database's
            // id numbering; DeepEquals is the cross-database comparison.
            if (item is IfcLightSourceGoniometric IfcLightSourceGoniometric &&
            Name == IfcLightSourceGoniometric.Name &&
            LightColour == IfcLightSourceGoniometric.LightColour &&
            AmbientIntensity == IfcLightSourceGoniometric.AmbientIntensity &&
            Intensity == IfcLightSourceGoniometric.Intensity &&
            Position == IfcLightSourceGoniometric.Position &&
            ColourAppearance == IfcLightSourceGoniometric.ColourAppearance &&
            ColourTemperature == IfcLightSourceGoniometric.ColourTemperature &&
            LuminousFlux == IfcLightSourceGoniometric.LuminousFlux &&
            LightEmissionSource == IfcLightSourceGoniometric.LightEmissionSource &&
            LightDistributionDataSource == IfcLightSourceGoniometric.LightDistributionDataSource)
            {
                return true;
            }
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, Entry<IfcId> position_5, Entry<IfcId> colourAppearance_6, Entry<double> colourTemperature_7, Entry<double> luminousFlux_8, Entry<IfcLightEmissionSourceEnum> lightEmissionSource_9, Entry<IfcId> lightDistributionDataSource_10)
        {
            // The ten arguments go into a CRC32 in constructor order. For a given record this
            // gives the same value as the hash stored through the constructors.
            Obtevia.Crc32 result = new Obtevia.Crc32();
            ImportIO.Add(result, name_1);
            ImportIO.Add(result, lightColour_2);
            ImportIO.Add(result, ambientIntensity_3);
            ImportIO.Add(result, intensity_4);
            ImportIO.Add(result, position_5);
            ImportIO.Add(result, colourAppearance_6);
            ImportIO.Add(result, colourTemperature_7);
            ImportIO.Add(result, luminousFlux_8);
            // The enum is added by hand: first its tag byte, then its value byte only when the tag
            // is Value. Two Null-tagged entries therefore hash alike whatever placeholder enum
            // they hold.
            result.Add((byte)lightEmissionSource_9.Data);
            if (lightEmissionSource_9.Data == DataEntry.Value)
            {
                result.Add((byte)lightEmissionSource_9.Value);
            }
            ImportIO.Add(result, lightDistributionDataSource_10);
            // The inverse of the CRC is returned, the form the constructors receive as
            // contentHash.
            return result.Inverse;
        }

        // IEnumerable<IfcId> AddOnTo()
        public override IEnumerable<IfcId> AddOnTo()
        {
            // This type attaches to no other record as an add-on.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Content hash that includes entities from external sources. No guarantee for equals implies same hash. 
        /// </summary>
        /// <param name="addOns">Dependencies : Child => Parents</param>
        /// <param name="callAsAddOn">Being called as AddOnClass to another entity</param>
        /// <returns>Inverse Crc32</returns>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Id fields are hashed by following the referenced records through AddDeepHash rather
            // than by their id numbers, while numeric fields are hashed by value. Equivalent
            // structures in different databases can then hash alike.
            Obtevia.Crc32 result = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(result, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(result, Database, LightColour, addOns);
            ImportIO.Add(result, AmbientIntensity);
            ImportIO.Add(result, Intensity);
            ImportDeepComparison.AddDeepHash(result, Database, Position, addOns);
            ImportDeepComparison.AddDeepHash(result, Database, ColourAppearance, addOns);
            ImportIO.Add(result, ColourTemperature);
            ImportIO.Add(result, LuminousFlux);
            // The enum is hashed the same way as in ComputeContentHash: tag byte, then value byte
            // only when the tag is Value.
            result.Add((byte)LightEmissionSource.Data);
            if (LightEmissionSource.Data == DataEntry.Value)
            {
                result.Add((byte)LightEmissionSource.Value);
            }
            ImportDeepComparison.AddDeepHash(result, Database, LightDistributionDataSource, addOns);
            // Without an add-on dictionary, or without an entry for this id, a null list is passed
            // on and the add-on set hashes as empty or absent.
            List<IfcId> localAddOns = null;
            if (addOns != null)
            {
                addOns.TryGetValue(IfcId, out localAddOns);
            }
            result.Add(SharedDeepComparison.DeepHashExpressSet(Database, localAddOns, addOns, true));
            return result.Inverse;
        }

        /// <summary>
        /// Deep comparison, possibly in diffrent databases
        /// </summary>
        /// <param name="thisAddOns">Dependencies in this database</param>
        /// <param name="item">IIfc value</param>
        /// <param name="itemAddOns">Dependencies in item' database</param>
        /// <param name="callAsAddOn"></param>
        /// <returns></returns>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Checks run in field order and stop at the first mismatch. Value comparisons sit
            // between the reference walks that resolve records in each side's own database.
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcLightSourceGoniometric IfcLightSourceGoniometric))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, IfcLightSourceGoniometric.Database, IfcLightSourceGoniometric.Name, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, LightColour, thisAddOns, IfcLightSourceGoniometric.Database, IfcLightSourceGoniometric.LightColour, itemAddOns))
            {
                return false;
            }
            // Numeric and enum entries are compared with the entry's own inequality operator, not
            // through references.
            if (AmbientIntensity != IfcLightSourceGoniometric.AmbientIntensity)
            {
                return false;
            }
            if (Intensity != IfcLightSourceGoniometric.Intensity)
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, IfcLightSourceGoniometric.Database, IfcLightSourceGoniometric.Position, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, ColourAppearance, thisAddOns, IfcLightSourceGoniometric.Database, IfcLightSourceGoniometric.ColourAppearance, itemAddOns))
            {
                return false;
            }
            if (ColourTemperature != IfcLightSourceGoniometric.ColourTemperature)
            {
                return false;
            }
            if (LuminousFlux != IfcLightSourceGoniometric.LuminousFlux)
            {
                return false;
            }
            if (LightEmissionSource != IfcLightSourceGoniometric.LightEmissionSource)
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, LightDistributionDataSource, thisAddOns, IfcLightSourceGoniometric.Database, IfcLightSourceGoniometric.LightDistributionDataSource, itemAddOns))
            {
                return false;
            }
            // Each side's add-on list is looked up in its own dictionary under its own id. A
            // missing dictionary or entry leaves null for DeepEqualsExpressSet.
            List<IfcId> local_this_AddOns = null;
            if (thisAddOns != null)
            {
                thisAddOns.TryGetValue(IfcId, out local_this_AddOns);
            }
            List<IfcId> local_AddOns = null;
            if (itemAddOns != null)
            {
                itemAddOns.TryGetValue(IfcLightSourceGoniometric.IfcId, out local_AddOns);
            }
            return SharedDeepComparison.DeepEqualsExpressSet(Database, local_this_AddOns, thisAddOns, IfcLightSourceGoniometric.Database, local_AddOns, itemAddOns, true);
        }
    }
}
