/*
 * Represents an optical material property record: one material reference plus nine numeric values,
 * each an Entry<double>. Objects come from the public constructor, which registers itself in the
 * given database; from Spawn, which first looks for an existing record with the same content; or
 * from the import parser, which reads ten text tokens. A CRC32 content hash is computed from all
 * ten attributes in a fixed order and handed to the base class. Deep hashing and deep equality
 * compare the nine numbers directly, follow the material reference, and fold in any add-on ids
 * recorded under this object's id.
 */
namespace NotIfc.Ifc2x3
{
    using System.Collections.Generic;
    using System.Linq;
    using Obtevia;

    public sealed class IfcOpticalMaterialProperties : IfcMaterialProperties
    {
        /// <summary>
        /// The nine numeric attributes are readonly and set only by the private constructor. Their
        /// order here matches positions 2 to 10 in the parse, ToString, hash and comparison
        /// methods.
        /// </summary>
        public readonly Entry<double> VisibleTransmittance;
        public readonly Entry<double> SolarTransmittance;
        public readonly Entry<double> ThermalIrTransmittance;
        public readonly Entry<double> ThermalIrEmissivityBack;
        public readonly Entry<double> ThermalIrEmissivityFront;
        public readonly Entry<double> VisibleReflectanceBack;
        public readonly Entry<double> VisibleReflectanceFront;
        public readonly Entry<double> SolarReflectanceFront;
        public readonly Entry<double> SolarReflectanceBack;

#pragma warning disable 1591
        public override IfcClassId ClassId() => IfcClassId.IfcOpticalMaterialProperties;
#pragma warning restore 1591

        /// <summary>
        /// Builds and registers a record under a caller-chosen id. The content hash is computed
        /// from the arguments before the private constructor runs, and AddToDatabase is called once
        /// the fields are assigned. Both the parser and AddCopyTo use this path, so every object
        /// they build is added to its database at once.
        /// </summary>
        public IfcOpticalMaterialProperties(
            IfcDatabase database, IfcId id, Entry<IfcId> material_1, Entry<double> visibleTransmittance_2, Entry<double> solarTransmittance_3, Entry<double> thermalIrTransmittance_4, Entry<double> thermalIrEmissivityBack_5, Entry<double> thermalIrEmissivityFront_6, Entry<double> visibleReflectanceBack_7, Entry<double> visibleReflectanceFront_8, Entry<double> solarReflectanceFront_9, Entry<double> solarReflectanceBack_10) :
            this(database, id, material_1, visibleTransmittance_2, solarTransmittance_3, thermalIrTransmittance_4, thermalIrEmissivityBack_5, thermalIrEmissivityFront_6, visibleReflectanceBack_7, visibleReflectanceFront_8, solarReflectanceFront_9, solarReflectanceBack_10, ComputeContentHash(material_1, visibleTransmittance_2, solarTransmittance_3, thermalIrTransmittance_4, thermalIrEmissivityBack_5, thermalIrEmissivityFront_6, visibleReflectanceBack_7, visibleReflectanceFront_8, solarReflectanceFront_9, solarReflectanceBack_10))
        {
            this.AddToDatabase();
        }

        /// <summary>
        /// Only assigns fields and passes the material and hash to the base, without registering
        /// anything. This lets Spawn build a throwaway probe with a null database and IfcId.Null
        /// purely for lookup.
        /// </summary>
        private IfcOpticalMaterialProperties(
            IfcDatabase database, IfcId id, Entry<IfcId> material_1, Entry<double> visibleTransmittance_2, Entry<double> solarTransmittance_3, Entry<double> thermalIrTransmittance_4, Entry<double> thermalIrEmissivityBack_5, Entry<double> thermalIrEmissivityFront_6, Entry<double> visibleReflectanceBack_7, Entry<double> visibleReflectanceFront_8, Entry<double> solarReflectanceFront_9, Entry<double> solarReflectanceBack_10, uint contentHash) :
            base(database, id, material_1, contentHash)
        {
            this.VisibleTransmittance = visibleTransmittance_2;
            this.SolarTransmittance = solarTransmittance_3;
            this.ThermalIrTransmittance = thermalIrTransmittance_4;
            this.ThermalIrEmissivityBack = thermalIrEmissivityBack_5;
            this.ThermalIrEmissivityFront = thermalIrEmissivityFront_6;
            this.VisibleReflectanceBack = visibleReflectanceBack_7;
            this.VisibleReflectanceFront = visibleReflectanceFront_8;
            this.SolarReflectanceFront = solarReflectanceFront_9;
            this.SolarReflectanceBack = solarReflectanceBack_10;
        }

        /// <summary>
        /// Returns an existing equal record where one exists, otherwise creates and registers a new
        /// one. The hash is computed once and reused for both the probe and the final object.
        /// </summary>
        public static IfcOpticalMaterialProperties Spawn(
            IfcDatabase db, Entry<IfcId> material_1, Entry<double> visibleTransmittance_2, Entry<double> solarTransmittance_3, Entry<double> thermalIrTransmittance_4, Entry<double> thermalIrEmissivityBack_5, Entry<double> thermalIrEmissivityFront_6, Entry<double> visibleReflectanceBack_7, Entry<double> visibleReflectanceFront_8, Entry<double> solarReflectanceFront_9, Entry<double> solarReflectanceBack_10)
        {
            var h = ComputeContentHash(material_1, visibleTransmittance_2, solarTransmittance_3, thermalIrTransmittance_4, thermalIrEmissivityBack_5, thermalIrEmissivityFront_6, visibleReflectanceBack_7, visibleReflectanceFront_8, solarReflectanceFront_9, solarReflectanceBack_10);
            // The probe goes through the private constructor, so it is never added to the
            // database. ExistingIfcId gets both its content and its precomputed hash.
            IEnumerable<IfcId> ids = db.ExistingIfcId(new IfcOpticalMaterialProperties(
                null,
                IfcId.Null, material_1, visibleTransmittance_2, solarTransmittance_3, thermalIrTransmittance_4, thermalIrEmissivityBack_5, thermalIrEmissivityFront_6, visibleReflectanceBack_7, visibleReflectanceFront_8, solarReflectanceFront_9, solarReflectanceBack_10, h));
            // When matches are reported, the one with the smallest numeric Id is returned. For
            // example, matches with ids 17 and 9 give back the object with id 9.
            if (ids != null)
            {
                return (IfcOpticalMaterialProperties)db.GetObject(new IfcId(
                    ids.Select(x => x.Id).Min()));
            }
            // New ids are one past the database's current maximum. For example, a maximum of 41
            // gives 42.
            IfcId id = new IfcId(db.MaxIfcId() + 1);
            var result = new IfcOpticalMaterialProperties(
                db, id, material_1, visibleTransmittance_2, solarTransmittance_3, thermalIrTransmittance_4, thermalIrEmissivityBack_5, thermalIrEmissivityFront_6, visibleReflectanceBack_7, visibleReflectanceFront_8, solarReflectanceFront_9, solarReflectanceBack_10, h);
            // The private constructor does not register, so the registration has to happen here
            // before the object is returned.
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// Parses the ten attribute tokens of an imported line, in order. A list shorter than ten
        /// uses "$" for each missing position. With three tokens, for example, positions 3 to 9 are
        /// read as "$".
        /// </summary>
        public static (bool, IfcBase) TryOpticalMaterialPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            // Becomes false on the first failure, but parsing carries on so that each bad token
            // gets its own error message.
            bool result = true;
            string dataEntry;
            dataEntry = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(dataEntry, out Entry<IfcId> material_1))
            {
                result = false;
                Messages.Handle(Messages.Type.ERROR, "IfcOpticalMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataEntry);
                // After a failed parse the attribute falls back to a Null entry, so the object can
                // still be built. Each double attribute below does the same with a value of 0.
                material_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataEntry = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(dataEntry, out Entry<double> visibleTransmittance_2))
            {
                result = false;
                Messages.Handle(Messages.Type.ERROR, "IfcOpticalMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataEntry);
                visibleTransmittance_2 = new Entry<double>(DataEntry.Null, 0);
            }
            dataEntry = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(dataEntry, out Entry<double> solarTransmittance_3))
            {
                result = false;
                Messages.Handle(Messages.Type.ERROR, "IfcOpticalMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataEntry);
                solarTransmittance_3 = new Entry<double>(DataEntry.Null, 0);
            }
            dataEntry = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(dataEntry, out Entry<double> thermalIrTransmittance_4))
            {
                result = false;
                Messages.Handle(Messages.Type.ERROR, "IfcOpticalMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataEntry);
                thermalIrTransmittance_4 = new Entry<double>(DataEntry.Null, 0);
            }
            dataEntry = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(dataEntry, out Entry<double> thermalIrEmissivityBack_5))
            {
                result = false;
                Messages.Handle(Messages.Type.ERROR, "IfcOpticalMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataEntry);
                thermalIrEmissivityBack_5 = new Entry<double>(DataEntry.Null, 0);
            }
            dataEntry = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(dataEntry, out Entry<double> thermalIrEmissivityFront_6))
            {
                result = false;
                Messages.Handle(Messages.Type.ERROR, "IfcOpticalMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataEntry);
                thermalIrEmissivityFront_6 = new Entry<double>(DataEntry.Null, 0);
            }
            dataEntry = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(dataEntry, out Entry<double> visibleReflectanceBack_7))
            {
                result = false;
                Messages.Handle(Messages.Type.ERROR, "IfcOpticalMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataEntry);
                visibleReflectanceBack_7 = new Entry<double>(DataEntry.Null, 0);
            }
            dataEntry = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(dataEntry, out Entry<double> visibleReflectanceFront_8))
            {
                result = false;
                Messages.Handle(Messages.Type.ERROR, "IfcOpticalMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataEntry);
                visibleReflectanceFront_8 = new Entry<double>(DataEntry.Null, 0);
            }
            dataEntry = data.Count > 8 ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(dataEntry, out Entry<double> solarReflectanceFront_9))
            {
                result = false;
                Messages.Handle(Messages.Type.ERROR, "IfcOpticalMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataEntry);
                solarReflectanceFront_9 = new Entry<double>(DataEntry.Null, 0);
            }
            dataEntry = data.Count > 9 ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(dataEntry, out Entry<double> solarReflectanceBack_10))
            {
                result = false;
                Messages.Handle(Messages.Type.ERROR, "IfcOpticalMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataEntry);
                solarReflectanceBack_10 = new Entry<double>(DataEntry.Null, 0);
            }
            // The object is built and registered even when result is false. The caller gets both
            // the flag and the object.
            return (result, new IfcOpticalMaterialProperties(
                database,
                id, material_1, visibleTransmittance_2, solarTransmittance_3, thermalIrTransmittance_4, thermalIrEmissivityBack_5, thermalIrEmissivityFront_6, visibleReflectanceBack_7, visibleReflectanceFront_8, solarReflectanceFront_9, solarReflectanceBack_10));
        }

        /// <summary>
        /// Writes the object's id text, then "= IFCOPTICALMATERIALPROPERTIES(", then the ten
        /// attributes separated by commas in parse order, ending with ");".
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCOPTICALMATERIALPROPERTIES(" +
            ImportIO.ToIfcString(Material) + "," +
            ImportIO.ToIfcString(VisibleTransmittance) + "," +
            ImportIO.ToIfcString(SolarTransmittance) + "," +
            ImportIO.ToIfcString(ThermalIrTransmittance) + "," +
            ImportIO.ToIfcString(ThermalIrEmissivityBack) + "," +
            ImportIO.ToIfcString(ThermalIrEmissivityFront) + "," +
            ImportIO.ToIfcString(VisibleReflectanceBack) + "," +
            ImportIO.ToIfcString(VisibleReflectanceFront) + "," +
            ImportIO.ToIfcString(SolarReflectanceFront) + "," +
            ImportIO.ToIfcString(SolarReflectanceBack) + ");";

        /// <summary>
        /// Adds nothing to the base list, since the nine attributes added here are plain numbers
        /// rather than references.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Recreates this record inside another database. Its own id and the material reference are
        /// translated through the map, and the nine numeric entries are passed on unchanged. The
        /// public constructor then registers the copy in the other database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = SharedExtensions.IfcIdCopy(this.IfcId, map);
            Entry<IfcId> iFCOPTICALMATERIALPROPERTIES_MATERIAL_1 = ImportExtensions.IfcIdCopy(Material, map);
            new IfcOpticalMaterialProperties(
                other, id, iFCOPTICALMATERIALPROPERTIES_MATERIAL_1, VisibleTransmittance, SolarTransmittance, ThermalIrTransmittance, ThermalIrEmissivityBack, ThermalIrEmissivityFront, VisibleReflectanceBack, VisibleReflectanceFront, SolarReflectanceFront, SolarReflectanceBack);
        }

        /// <summary>
        /// For this class, plain data equality and content equality are the same test.
        /// </summary>
        public override bool SameData(IIfcBase item) => this.SameContent(item);

        /// <summary>
        /// Requires the same concrete type, then compares the material and all nine entries with
        /// ==. The ids of the two objects are not compared.
        /// </summary>
        public override bool SameContent(IIfcBase item) =>
            item != null &&
            item is IfcOpticalMaterialProperties other &&
            (this.Material == other.Material &&
            this.VisibleTransmittance == other.VisibleTransmittance &&
            this.SolarTransmittance == other.SolarTransmittance &&
            this.ThermalIrTransmittance == other.ThermalIrTransmittance &&
            this.ThermalIrEmissivityBack == other.ThermalIrEmissivityBack &&
            this.ThermalIrEmissivityFront == other.ThermalIrEmissivityFront &&
            this.VisibleReflectanceBack == other.VisibleReflectanceBack &&
            this.VisibleReflectanceFront == other.VisibleReflectanceFront &&
            this.SolarReflectanceFront == other.SolarReflectanceFront &&
            this.SolarReflectanceBack == other.SolarReflectanceBack);

        /// <summary>
        /// Feeds the ten attributes into a CRC32 in attribute order and returns crc.Inverse.
        /// Swapping two arguments here gives a different hash for the same data. The order
        /// therefore has to stay in step with the constructors and with Spawn's duplicate lookup.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> material_1, Entry<double> visibleTransmittance_2, Entry<double> solarTransmittance_3, Entry<double> thermalIrTransmittance_4, Entry<double> thermalIrEmissivityBack_5, Entry<double> thermalIrEmissivityFront_6, Entry<double> visibleReflectanceBack_7, Entry<double> visibleReflectanceFront_8, Entry<double> solarReflectanceFront_9, Entry<double> solarReflectanceBack_10)
        {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, material_1);
            ImportIO.Add(crc, visibleTransmittance_2);
            ImportIO.Add(crc, solarTransmittance_3);
            ImportIO.Add(crc, thermalIrTransmittance_4);
            ImportIO.Add(crc, thermalIrEmissivityBack_5);
            ImportIO.Add(crc, thermalIrEmissivityFront_6);
            ImportIO.Add(crc, visibleReflectanceBack_7);
            ImportIO.Add(crc, visibleReflectanceFront_8);
            ImportIO.Add(crc, solarReflectanceFront_9);
            ImportIO.Add(crc, solarReflectanceBack_10);
            return crc.Inverse;
        }

        /// <summary>
        /// Reports the material as the object this record attaches to. It is returned only when the
        /// entry holds a value and the id is not null; otherwise the result is empty.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (this.Material.Data == DataEntry.Value)
            {
                IfcId id = this.Material.Value;
                if (!id.IsNull)
                {
                    IEnumerable<IfcId> result = new IfcId[] { this.Material.Value };
                    return result;
                }
            }
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Builds a content hash that follows references instead of using raw ids. Equal graphs
        /// stored under different ids in different databases can therefore hash alike.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            // When this object is hashed as an add-on of another object, the material reference is
            // left out. Otherwise it is hashed deeply, using the addOns map.
            if (!callAsAddOn)
            {
                ImportDeepComparison.AddDeepHash(crc, this.Database, this.Material, addOns);
            }
            ImportIO.Add(crc, this.VisibleTransmittance);
            ImportIO.Add(crc, this.SolarTransmittance);
            ImportIO.Add(crc, this.ThermalIrTransmittance);
            ImportIO.Add(crc, this.ThermalIrEmissivityBack);
            ImportIO.Add(crc, this.ThermalIrEmissivityFront);
            ImportIO.Add(crc, this.VisibleReflectanceBack);
            ImportIO.Add(crc, this.VisibleReflectanceFront);
            ImportIO.Add(crc, this.SolarReflectanceFront);
            ImportIO.Add(crc, this.SolarReflectanceBack);
            // Picks the add-on id list recorded under this object's own id. The list is null when
            // the map is missing or has no entry for this id.
            List<IfcId> addOns_IfcPropertySet_HasProperties_10;
            if (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> iFCOPTICALMATERIALPROPERTIES_IFCPROPERTYSET_HASPROPERTIES_10))
            {
                addOns_IfcPropertySet_HasProperties_10 = iFCOPTICALMATERIALPROPERTIES_IFCPROPERTYSET_HASPROPERTIES_10;
            }
            else
            {
                addOns_IfcPropertySet_HasProperties_10 = null;
            }
            // The add-on list is hashed as a set, and its hash is folded in last. The fields
            // hashed here need to match those compared in DeepEquals, or equal objects could hash
            // differently.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, addOns_IfcPropertySet_HasProperties_10, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Deep counterpart of SameContent that works across two databases. A null item or an item
        /// of another type is never equal.
        /// </summary>
        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcOpticalMaterialProperties other))
            {
                return false;
            }
            // The material is compared deeply in each object's own database, and this is skipped
            // when callAsAddOn is set, matching DeepHash.
            if (!callAsAddOn && !ImportDeepComparison.DeepEquals(this.Database, Material, thisAddOns, other.Database, other.Material, itemAddOns))
            {
                return false;
            }
            // The nine numeric entries are compared directly and in order, and the first mismatch
            // returns false.
            if (this.VisibleTransmittance != other.VisibleTransmittance)
            {
                return false;
            }
            if (this.SolarTransmittance != other.SolarTransmittance)
            {
                return false;
            }
            if (this.ThermalIrTransmittance != other.ThermalIrTransmittance)
            {
                return false;
            }
            if (this.ThermalIrEmissivityBack != other.ThermalIrEmissivityBack)
            {
                return false;
            }
            if (this.ThermalIrEmissivityFront != other.ThermalIrEmissivityFront)
            {
                return false;
            }
            if (this.VisibleReflectanceBack != other.VisibleReflectanceBack)
            {
                return false;
            }
            if (this.VisibleReflectanceFront != other.VisibleReflectanceFront)
            {
                return false;
            }
            if (this.SolarReflectanceFront != other.SolarReflectanceFront)
            {
                return false;
            }
            if (this.SolarReflectanceBack != other.SolarReflectanceBack)
            {
                return false;
            }
            // Each side's add-on list is looked up by that side's own id in its own map. The list
            // is null when nothing is recorded.
            List<IfcId> thisAddOns_IfcPropertySet_HasProperties_10;
            if (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> iFCOPTICALMATERIALPROPERTIES_IFCPROPERTYSET_HASPROPERTIES_10))
            {
                thisAddOns_IfcPropertySet_HasProperties_10 = iFCOPTICALMATERIALPROPERTIES_IFCPROPERTYSET_HASPROPERTIES_10;
            }
            else
            {
                thisAddOns_IfcPropertySet_HasProperties_10 = null;
            }
            List<IfcId> itemAddOns_IfcPropertySet_HasProperties_10;
            if (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> iFCOPTICALMATERIALPROPERTIES_IFCPROPERTYSET_HASPROPERTIES_102))
            {
                itemAddOns_IfcPropertySet_HasProperties_10 = iFCOPTICALMATERIALPROPERTIES_IFCPROPERTYSET_HASPROPERTIES_102;
            }
            else
            {
                itemAddOns_IfcPropertySet_HasProperties_10 = null;
            }
            // The final answer is whether the two add-on id lists are equal as sets, compared
            // deeply across the two databases.
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOns_IfcPropertySet_HasProperties_10, thisAddOns, other.Database, itemAddOns_IfcPropertySet_HasProperties_10, itemAddOns, true);
        }
    }
}
