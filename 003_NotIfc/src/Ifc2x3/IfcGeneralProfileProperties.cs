/*
 * Holds one general profile properties record in an IfcDatabase: two id references, ProfileName
 * and ProfileDefinition, plus five double measures, each wrapped in an Entry that records whether
 * it is set. Records are built by parsing the attribute strings of an IFC line, by Spawn (which
 * reuses an existing equal record), or by AddCopyTo into another database. A content hash over the
 * seven attributes, always in the same order, goes to the base class, and SameContent compares the
 * same seven. AddOnTo names the ProfileDefinition as the object this record attaches to. DeepHash
 * and DeepEquals therefore skip that reference when called for an add-on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public class IfcGeneralProfileProperties : IfcProfileProperties
    {
        /// <summary>
        /// Readonly, set once in the protected constructor, so a record's content cannot drift from
        /// the hash computed when it was built.
        /// </summary>
        public readonly Entry<double> PhysicalWeight, Perimeter, MinimumPlateThickness, MaximumPlateThickness, CrossSectionArea;

        public override IfcClassId ClassId() { return IfcClassId.IfcGeneralProfileProperties; }
        /// <summary>
        /// Computes the content hash itself and registers the new record in the database after the
        /// chained constructor has filled every field; parsing and AddCopyTo both create records
        /// through this path.
        /// </summary>
        public IfcGeneralProfileProperties(IfcDatabase database, IfcId id, Entry<IfcId> profileName_1, Entry<IfcId> profileDefinition_2, Entry<double> physicalWeight_3, Entry<double> perimeter_4, Entry<double> minimumPlateThickness_5, Entry<double> maximumPlateThickness_6, Entry<double> crossSectionArea_7)
            : this(database, id, profileName_1, profileDefinition_2, physicalWeight_3, perimeter_4, minimumPlateThickness_5, maximumPlateThickness_6, crossSectionArea_7, ComputeContentHash(profileName_1, profileDefinition_2, physicalWeight_3, perimeter_4, minimumPlateThickness_5, maximumPlateThickness_6, crossSectionArea_7))
        { AddToDatabase(); }
        /// <summary>
        /// Does not register the record; Spawn uses it with a null database to build a throwaway
        /// probe for the lookup, and later to build the real record before adding it itself.
        /// </summary>
        protected IfcGeneralProfileProperties(IfcDatabase database, IfcId id, Entry<IfcId> profileName_1, Entry<IfcId> profileDefinition_2, Entry<double> physicalWeight_3, Entry<double> perimeter_4, Entry<double> minimumPlateThickness_5, Entry<double> maximumPlateThickness_6, Entry<double> crossSectionArea_7, uint contentHash)
            : base(database, id, profileName_1, profileDefinition_2, contentHash)
        {
            PhysicalWeight = physicalWeight_3;
            Perimeter = perimeter_4;
            MinimumPlateThickness = minimumPlateThickness_5;
            MaximumPlateThickness = maximumPlateThickness_6;
            CrossSectionArea = crossSectionArea_7;
        }
        public static IfcGeneralProfileProperties Spawn(IfcDatabase db, Entry<IfcId> profileName_1, Entry<IfcId> profileDefinition_2, Entry<double> physicalWeight_3, Entry<double> perimeter_4, Entry<double> minimumPlateThickness_5, Entry<double> maximumPlateThickness_6, Entry<double> crossSectionArea_7)
        {
            // The hash is computed once and shared by the probe and the new record, so both carry
            // the same value.
            uint hash = ComputeContentHash(profileName_1, profileDefinition_2, physicalWeight_3, perimeter_4, minimumPlateThickness_5, maximumPlateThickness_6, crossSectionArea_7);
            // The probe has IfcId.Null and no database; it exists only so the database can search
            // for records with equal content.
            IEnumerable<IfcId> similar = db.ExistingIfcId(new IfcGeneralProfileProperties(null, IfcId.Null, profileName_1, profileDefinition_2, physicalWeight_3, perimeter_4, minimumPlateThickness_5, maximumPlateThickness_6, crossSectionArea_7, hash));
            // When matches exist the one with the lowest id is returned, so repeated Spawn calls
            // with the same values give the same object.
            if (similar != null)
                return (IfcGeneralProfileProperties)db.GetObject(new IfcId(similar.Select(x => x.Id).Min()));
            // The new id is one past the current highest, e.g. a highest id of 120 gives 121.
            IfcGeneralProfileProperties ifcGeneralProfileProperties = new IfcGeneralProfileProperties(db, new IfcId(db.MaxIfcId() + 1), profileName_1, profileDefinition_2, physicalWeight_3, perimeter_4, minimumPlateThickness_5, maximumPlateThickness_6, crossSectionArea_7, hash);
            ifcGeneralProfileProperties.AddToDatabase();
            return ifcGeneralProfileProperties;
        }

        /// <summary>
        /// Each attribute string is parsed in constructor order, and a failure does not stop the
        /// parse: it logs an error, sets ok to false and substitutes a Null entry, with IfcId.Null
        /// for references and 0 for measures. The record is therefore always built and registered,
        /// even when ok is false.
        /// </summary>
        public static (bool ok, IfcBase item) TryGeneralProfilePropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            string s;
            bool ok = true;

            // Positions past the end of the list are read as "$", the unset marker; with five
            // strings, for example, the last two measures are parsed from "$".
            s = 0 < data.Count ? data[0] : "$";
            Entry<IfcId> profileName_1;
            if (!ImportIO.TryFromIfcString(s, out profileName_1)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcGeneralProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); profileName_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            s = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> profileDefinition_2;
            if (!ImportIO.TryFromIfcString(s, out profileDefinition_2)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcGeneralProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); profileDefinition_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            s = 2 < data.Count ? data[2] : "$";
            Entry<double> physicalWeight_3;
            if (!ImportIO.TryFromIfcString(s, out physicalWeight_3)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcGeneralProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); physicalWeight_3 = new Entry<double>(DataEntry.Null, 0d); }

            s = 3 < data.Count ? data[3] : "$";
            Entry<double> perimeter_4;
            if (!ImportIO.TryFromIfcString(s, out perimeter_4)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcGeneralProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); perimeter_4 = new Entry<double>(DataEntry.Null, 0d); }

            s = 4 < data.Count ? data[4] : "$";
            Entry<double> minimumPlateThickness_5;
            if (!ImportIO.TryFromIfcString(s, out minimumPlateThickness_5)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcGeneralProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); minimumPlateThickness_5 = new Entry<double>(DataEntry.Null, 0d); }

            s = 5 < data.Count ? data[5] : "$";
            Entry<double> maximumPlateThickness_6;
            if (!ImportIO.TryFromIfcString(s, out maximumPlateThickness_6)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcGeneralProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); maximumPlateThickness_6 = new Entry<double>(DataEntry.Null, 0d); }

            s = 6 < data.Count ? data[6] : "$";
            Entry<double> crossSectionArea_7;
            if (!ImportIO.TryFromIfcString(s, out crossSectionArea_7)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcGeneralProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); crossSectionArea_7 = new Entry<double>(DataEntry.Null, 0d); }

            return (ok, new IfcGeneralProfileProperties(database, id, profileName_1, profileDefinition_2, physicalWeight_3, perimeter_4, minimumPlateThickness_5, maximumPlateThickness_6, crossSectionArea_7));
        }

        /// <summary>
        /// Writes the attributes in the same order the parser reads them, so output can be parsed
        /// back into an equal record. ProfileName is written through the database because it is
        /// written as a select value.
        /// </summary>
        public override string ToString()
        {
            return
                this.IfcId.ToIfcString() + "= IFCGENERALPROFILEPROPERTIES(" +
                ProfileName.SelectToIfcString(Database) + "," +
                ProfileDefinition.ToIfcString() + "," +
                PhysicalWeight.ToIfcString() + "," +
                Perimeter.ToIfcString() + "," +
                MinimumPlateThickness.ToIfcString() + "," +
                MaximumPlateThickness.ToIfcString() + "," +
                CrossSectionArea.ToIfcString() +
                ");";
        }

        /// <summary>
        /// This class adds no references of its own beyond those the base reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        { return base.ReferencedIfcIds(); }

        /// <summary>
        /// Only the record's own id and the two references are translated through the map; the
        /// measures are plain values and are passed over as they are. The public constructor
        /// registers the copy in the other database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = this.IfcId.IfcIdCopy(map);
            var profileName_1 = ProfileName.IfcIdCopy(map);
            var profileDefinition_2 = ProfileDefinition.IfcIdCopy(map);
            new IfcGeneralProfileProperties(other, id, profileName_1, profileDefinition_2, PhysicalWeight, Perimeter, MinimumPlateThickness, MaximumPlateThickness, CrossSectionArea);
        }

        public override bool SameData(IIfcBase item)
        { return SameContent(item); }
        /// <summary>
        /// Requires the exact class id, so a record whose ClassId reports another class never
        /// matches, even if it passes the type test. The seven compared attributes are the same
        /// ones that feed the content hash.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcGeneralProfileProperties ifcGeneralProfileProperties &&
                IfcClassId.IfcGeneralProfileProperties == ifcGeneralProfileProperties.ClassId())
            {
                return (ProfileName == ifcGeneralProfileProperties.ProfileName &&
                    ProfileDefinition == ifcGeneralProfileProperties.ProfileDefinition &&
                    PhysicalWeight == ifcGeneralProfileProperties.PhysicalWeight &&
                    Perimeter == ifcGeneralProfileProperties.Perimeter &&
                    MinimumPlateThickness == ifcGeneralProfileProperties.MinimumPlateThickness &&
                    MaximumPlateThickness == ifcGeneralProfileProperties.MaximumPlateThickness &&
                    CrossSectionArea == ifcGeneralProfileProperties.CrossSectionArea);
            }
            return false;
        }

        /// <summary>
        /// The order of the Add calls fixes the hash value; reordering them would change every
        /// computed hash and stop equal records from being found by hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> profileName_1, Entry<IfcId> profileDefinition_2, Entry<double> physicalWeight_3, Entry<double> perimeter_4, Entry<double> minimumPlateThickness_5, Entry<double> maximumPlateThickness_6, Entry<double> crossSectionArea_7)
        {
            Crc32 crc32 = new Crc32();
            crc32.Add(profileName_1);
            crc32.Add(profileDefinition_2);
            crc32.Add(physicalWeight_3);
            crc32.Add(perimeter_4);
            crc32.Add(minimumPlateThickness_5);
            crc32.Add(maximumPlateThickness_6);
            crc32.Add(crossSectionArea_7);
            return crc32.Inverse;
        }

        /// <summary>
        /// Yields the ProfileDefinition only when it is set to a value that is not the null id;
        /// otherwise the record attaches to nothing.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (ProfileDefinition.Data == DataEntry.Value)
            {
                IfcId idSet = ProfileDefinition.Value;
                if (!idSet.IsNull)
                    return new[] { ProfileDefinition.Value };
            }
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// The ProfileName is hashed through the referenced object rather than its id, so equal
        /// records in different databases can hash the same. When callAsAddOn is true, the
        /// ProfileDefinition is left out, so hashing this record as an add-on does not fold its
        /// target back in. The add-ons listed for this record are then hashed as one set.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc32 = new Crc32();
            crc32.AddDeepHash(Database, ProfileName, addOns);
            if (!callAsAddOn)
                crc32.AddDeepHash(Database, ProfileDefinition, addOns);
            crc32.Add(PhysicalWeight);
            crc32.Add(Perimeter);
            crc32.Add(MinimumPlateThickness);
            crc32.Add(MaximumPlateThickness);
            crc32.Add(CrossSectionArea);
            // A null dictionary or a missing entry both give a null list, which is passed on to
            // the set hash.
            List<IfcId> thisAddOns = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> tmpThisAddOns) ? tmpThisAddOns : null);
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, (thisAddOns), (addOns), true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Follows the same steps as DeepHash so that deep-equal records hash alike. Cheap type and
        /// class checks come first, and the ProfileDefinition is skipped when callAsAddOn is true.
        /// The doubles are compared directly, and the add-on sets are compared last.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }
            if (!(item is IfcGeneralProfileProperties ifcGeneralProfileProperties)) { return false; }
            if (IfcClassId.IfcGeneralProfileProperties != ifcGeneralProfileProperties.ClassId()) { return false; }
            if (!Database.DeepEquals(ProfileName, thisAddOns, ifcGeneralProfileProperties.Database, ifcGeneralProfileProperties.ProfileName, itemAddOns)) { return false; }
            if (!callAsAddOn && !Database.DeepEquals(ProfileDefinition, thisAddOns, ifcGeneralProfileProperties.Database, ifcGeneralProfileProperties.ProfileDefinition, itemAddOns)) { return false; }
            if (PhysicalWeight != ifcGeneralProfileProperties.PhysicalWeight) { return false; }
            if (Perimeter != ifcGeneralProfileProperties.Perimeter) { return false; }
            if (MinimumPlateThickness != ifcGeneralProfileProperties.MinimumPlateThickness) { return false; }
            if (MaximumPlateThickness != ifcGeneralProfileProperties.MaximumPlateThickness) { return false; }
            if (CrossSectionArea != ifcGeneralProfileProperties.CrossSectionArea) { return false; }
            // Each side's add-ons are looked up in its own dictionary under its own id, since the
            // two records may sit in different databases with different ids.
            List<IfcId> thisAddOns_ = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisAddOns__) ? thisAddOns__ : null);
            List<IfcId> itemAddOns_ = (itemAddOns != null && itemAddOns.TryGetValue(ifcGeneralProfileProperties.IfcId, out List<IfcId> itemAddOns__) ? itemAddOns__ : null);
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns_, thisAddOns, ifcGeneralProfileProperties.Database, itemAddOns_, itemAddOns, true);
        }
    }
}
