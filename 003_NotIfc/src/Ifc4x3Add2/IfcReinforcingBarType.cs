/*
 * Represents one reinforcing bar type entity of the IFC 4.3 schema and moves it between the text
 * file format, an in-memory IfcDatabase and other databases. Objects are created by parsing
 * (TryReinforcingBarTypeFromIfcString), by Spawn with a fresh id, or by AddCopyTo. Each path ends
 * in the public constructor, which computes a content hash before the base constructor runs and
 * then registers the finished object with AddToDatabase. ToString writes the attributes back in
 * the order the parser reads them. SameData, SameContent and ComputeContentHash work on stored
 * ids, while DeepHash and DeepEquals follow references and add-on lists through the database.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static NotIfc.ImportDeepComparison;
using static NotIfc.ImportExtensions;
using static NotIfc.ImportIO;
using static NotIfc.SharedDeepComparison;
using static NotIfc.SharedExtensions;
using static System.Linq.Enumerable;

namespace NotIfc.Ifc4x3Add2 {
    /// <summary>
    /// EXPRESS ENTITY: <see href="https://standards.buildingsmart.org/MVD/RELEASE/IFC4_3/ADD2_TC1/HTML/schema/ifcproductextension/lexical/ifcreinforcingbartype.htm"/>
    /// </summary>
    public sealed class IfcReinforcingBarType : IfcReinforcingElementType {
        /// <summary>
        /// Attributes 10 to 16 of the entity, read-only after construction; the parser, ToString
        /// and both hashes handle them in this order. Each Entry carries a Data state beside its
        /// Value, so a Null entry can still hold a placeholder such as 0 or NULL.
        /// </summary>
        public readonly Entry<IfcReinforcingBarTypeEnum> PredefinedType;
        public readonly Entry<double> NominalDiameter;
        public readonly Entry<double> CrossSectionArea;
        public readonly Entry<double> BarLength;
        public readonly Entry<IfcReinforcingBarSurfaceEnum> BarSurface;
        public readonly Entry<IfcId> BendingShapeCode;
        public readonly Entry<ReadOnlyCollection<IfcId>> BendingParameters;

        public override IfcClassId ClassId() { return IfcClassId.IfcReinforcingBarType; }

        /// <summary>
        /// The static hash call in the initializer runs before any field is assigned, so the hash
        /// is built from the arguments rather than from fields. AddToDatabase sits in the body so
        /// that the object is registered only after the private constructor has set every field.
        /// Parsing, Spawn and AddCopyTo all come through here, so each of them registers what it
        /// creates.
        /// </summary>
        public IfcReinforcingBarType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcReinforcingBarTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> crossSectionArea_12, Entry<double> barLength_13, Entry<IfcReinforcingBarSurfaceEnum> barSurface_14, Entry<IfcId> bendingShapeCode_15, Entry<ReadOnlyCollection<IfcId>> bendingParameters_16)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, nominalDiameter_11, crossSectionArea_12, barLength_13, barSurface_14, bendingShapeCode_15, bendingParameters_16, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, nominalDiameter_11, crossSectionArea_12, barLength_13, barSurface_14, bendingShapeCode_15, bendingParameters_16)) {
            AddToDatabase();
        }

        /// <summary>
        /// Stores the bar-specific attributes and passes the shared ones plus the precomputed hash
        /// to IfcReinforcingElementType; it registers nothing, which is why only the public
        /// constructor calls it.
        /// </summary>
        private IfcReinforcingBarType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcReinforcingBarTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> crossSectionArea_12, Entry<double> barLength_13, Entry<IfcReinforcingBarSurfaceEnum> barSurface_14, Entry<IfcId> bendingShapeCode_15, Entry<ReadOnlyCollection<IfcId>> bendingParameters_16, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
            PredefinedType = predefinedType_10;
            NominalDiameter = nominalDiameter_11;
            CrossSectionArea = crossSectionArea_12;
            BarLength = barLength_13;
            BarSurface = barSurface_14;
            BendingShapeCode = bendingShapeCode_15;
            BendingParameters = bendingParameters_16;
        }

        /// <summary>
        /// The new id is one above db.MaxIfcId(), e.g. 41 when the largest id is 40. The GUID check
        /// runs first and throws if db already maps globalId_1 to an id, so on a duplicate nothing
        /// is created or added.
        /// </summary>
        public static IfcReinforcingBarType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcReinforcingBarTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> crossSectionArea_12, Entry<double> barLength_13, Entry<IfcReinforcingBarSurfaceEnum> barSurface_14, Entry<IfcId> bendingShapeCode_15, Entry<ReadOnlyCollection<IfcId>> bendingParameters_16) {
            if (db.GetIfcIdForGuid(globalId_1) != null) {
                throw new Exception("IfcReinforcingBarType.Spawn : database already contains guid " + globalId_1.IfcGuid); }
            return new IfcReinforcingBarType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, nominalDiameter_11, crossSectionArea_12, barLength_13, barSurface_14, bendingShapeCode_15, bendingParameters_16);
        }

        /// <summary>
        /// data[0] is not read here; the GUID arrives already parsed as globalId_1, and data[i]
        /// feeds attribute i+1. A field that fails to parse logs an error, sets ok to false and
        /// gets a Null entry with a default value, and parsing continues, so one call reports every
        /// bad field. The object is still built and registered when ok is false; the flag only
        /// tells the caller.
        /// </summary>
        public static (bool, IfcBase) TryReinforcingBarTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
            string val;
            var ok = true;
            // Missing trailing attributes are read as "$", the unset marker of the text format;
            // with data.Count of 10, indices 10 to 15 all fall back to it, so NominalDiameter
            // through BendingParameters are parsed from "$".
            val = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(val, out Entry<IfcId> ownerHistory_2)) {
                ok = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + val);
                // Replaces whatever the failed parse left in the out value with a Null entry
                // holding IfcId.Null; the same pattern repeats below with 0, NULL or the shared
                // empty collection.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            val = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(val, out Entry<IfcId> name_3)) {
                ok = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + val);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            val = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(val, out Entry<IfcId> description_4)) {
                ok = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + val);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            val = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(val, out Entry<IfcId> applicableOccurrence_5)) {
                ok = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + val);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            val = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(val, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) {
                ok = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + val);
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            val = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(val, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) {
                ok = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + val);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            val = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(val, out Entry<IfcId> tag_8)) {
                ok = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + val);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            val = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(val, out Entry<IfcId> elementType_9)) {
                ok = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + val);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            val = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(val, out Entry<IfcReinforcingBarTypeEnum> predefinedType_10)) {
                ok = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcReinforcingBarTypeEnum> from " + val);
                predefinedType_10 = new Entry<IfcReinforcingBarTypeEnum>(DataEntry.Null, IfcReinforcingBarTypeEnum.NULL); }
            val = 10 < data.Count ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(val, out Entry<double> nominalDiameter_11)) {
                ok = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + val);
                // A number that fails to parse is stored as Null with 0, so the Data state, not
                // the 0, marks it as unset.
                nominalDiameter_11 = new Entry<double>(DataEntry.Null, 0); }
            val = 11 < data.Count ? data[11] : "$";
            if (!ImportIO.TryFromIfcString(val, out Entry<double> crossSectionArea_12)) {
                ok = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + val);
                crossSectionArea_12 = new Entry<double>(DataEntry.Null, 0); }
            val = 12 < data.Count ? data[12] : "$";
            if (!ImportIO.TryFromIfcString(val, out Entry<double> barLength_13)) {
                ok = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + val);
                barLength_13 = new Entry<double>(DataEntry.Null, 0); }
            val = 13 < data.Count ? data[13] : "$";
            if (!ImportIO.TryFromIfcString(val, out Entry<IfcReinforcingBarSurfaceEnum> barSurface_14)) {
                ok = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcReinforcingBarSurfaceEnum> from " + val);
                barSurface_14 = new Entry<IfcReinforcingBarSurfaceEnum>(DataEntry.Null, IfcReinforcingBarSurfaceEnum.NULL); }
            val = 14 < data.Count ? data[14] : "$";
            if (!ImportIO.TryFromIfcString(val, out Entry<IfcId> bendingShapeCode_15)) {
                ok = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + val);
                bendingShapeCode_15 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            val = 15 < data.Count ? data[15] : "$";
            // BendingParameters holds SELECT values, so it goes through TrySelectFromIfcString,
            // which is given the database, unlike the plain reference fields above.
            if (!ImportIO.TrySelectFromIfcString(val, database, out Entry<ReadOnlyCollection<IfcId>> bendingParameters_16)) {
                ok = false; Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + val);
                bendingParameters_16 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            return (ok, new IfcReinforcingBarType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, nominalDiameter_11, crossSectionArea_12, barLength_13, barSurface_14, bendingShapeCode_15, bendingParameters_16));
        }

        /// <summary>
        /// Writes the entity as one line of the text format, in the order the parser reads. Name,
        /// Description, ApplicableOccurrence, Tag, ElementType, BendingShapeCode and
        /// BendingParameters use SelectToIfcString with the Database. OwnerHistory, the two lists,
        /// the enums and the numbers use ToIfcString.
        /// </summary>
        public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCREINFORCINGBARTYPE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ApplicableOccurrence.SelectToIfcString(Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + ElementType.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + "," + NominalDiameter.ToIfcString() + "," + CrossSectionArea.ToIfcString() + "," + BarLength.ToIfcString() + "," + BarSurface.ToIfcString() + "," + BendingShapeCode.SelectToIfcString(Database) + "," + BendingParameters.SelectToIfcString(Database) + ");"; }

        /// <summary>
        /// Yields the base types' ids first, then BendingShapeCode, then each BendingParameters id.
        /// Entries whose Data is not Value, and null ids, are skipped, so a list holding ids 5,
        /// null and 7 yields just 5 and 7. Duplicates are not removed.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            foreach (var id in base.ReferencedIfcIds()) {
                yield return id; }
            if (BendingShapeCode.Data == DataEntry.Value) {
                var id = BendingShapeCode.Value; 
                if (!id.IsNull) {
                    yield return BendingShapeCode.Value; } }
            if (BendingParameters.Data == DataEntry.Value && BendingParameters.Value != null) {
                foreach (var id in BendingParameters.Value.Where(id => !id.IsNull)) {
                    yield return id; } }
        }

        /// <summary>
        /// Recreates this entity in other. Its own id and every reference-bearing attribute are
        /// translated through map with IfcIdCopy, while GlobalId, the enums and the doubles are
        /// carried over unchanged. Nothing is returned; the public constructor registers the copy
        /// in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            var ifcId = this.IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            var elementType_9 = ElementType.IfcIdCopy(map);
            var bendingShapeCode_15 = BendingShapeCode.IfcIdCopy(map);
            var bendingParameters_16 = BendingParameters.IfcIdCopy(map);
            new IfcReinforcingBarType(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, NominalDiameter, CrossSectionArea, BarLength, BarSurface, bendingShapeCode_15, bendingParameters_16);
        }

        /// <summary>
        /// Full equality: the same GlobalId and OwnerHistory, then everything SameContent checks; a
        /// null item or an object of another class gives false.
        /// </summary>
        public override bool SameData(IIfcBase item) {
            if (item != null && item is IfcReinforcingBarType typ && GlobalId == typ.GlobalId && OwnerHistory == typ.OwnerHistory) { 
                return SameContent(typ); }
            return false; }

        /// <summary>
        /// Compares every attribute except GlobalId and OwnerHistory, the same set
        /// ComputeContentHash covers. References are compared by stored id, not by what they point
        /// to. HasPropertySets uses the EXPRESS set comparison and the two lists use ContentEquals,
        /// as the hash uses AddExpressSet and Add. Two bar types that differ only in GUID or owner
        /// history therefore match.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            if (item != null && item is IfcReinforcingBarType typ && Name == typ.Name && Description == typ.Description && ApplicableOccurrence == typ.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(typ.HasPropertySets) && RepresentationMaps.ContentEquals(typ.RepresentationMaps) && Tag == typ.Tag && ElementType == typ.ElementType && PredefinedType == typ.PredefinedType && NominalDiameter == typ.NominalDiameter && CrossSectionArea == typ.CrossSectionArea && BarLength == typ.BarLength && BarSurface == typ.BarSurface && BendingShapeCode == typ.BendingShapeCode && BendingParameters.ContentEquals(typ.BendingParameters)) { 
                return true; }
            return false; }

        /// <summary>
        /// Hashes the attributes SameContent compares, in field order, so reordering the calls
        /// changes every hash. Each enum adds its Data byte, and adds its value byte only when Data
        /// is Value, so every unset enum hashes alike whatever placeholder it holds. For example, a
        /// Null PredefinedType adds one byte and a set one adds two.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcReinforcingBarTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> crossSectionArea_12, Entry<double> barLength_13, Entry<IfcReinforcingBarSurfaceEnum> barSurface_14, Entry<IfcId> bendingShapeCode_15, Entry<ReadOnlyCollection<IfcId>> bendingParameters_16) {
            var hash = new Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(applicableOccurrence_5);
            hash.AddExpressSet(hasPropertySets_6);
            hash.Add(representationMaps_7);
            hash.Add(tag_8);
            hash.Add(elementType_9);
            hash.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) hash.Add((byte)predefinedType_10.Value);
            hash.Add(nominalDiameter_11);
            hash.Add(crossSectionArea_12);
            hash.Add(barLength_13);
            hash.Add((byte)barSurface_14.Data);
            if (barSurface_14.Data == DataEntry.Value) hash.Add((byte)barSurface_14.Value);
            hash.Add(bendingShapeCode_15);
            hash.Add(bendingParameters_16);
            return hash.Inverse;
        }

        /// <summary>
        /// Returns no ids: this entity attaches to no other as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() {
            return Empty<IfcId>(); }

        /// <summary>
        /// Hashes each reference-bearing attribute by what it points to, through AddDeepHash,
        /// instead of by its stored id; enums and doubles are added as in ComputeContentHash, and
        /// GlobalId and OwnerHistory are left out. The add-on list stored in addOns under this
        /// IfcId is then hashed as a set. When addOns is null or has no entry for this IfcId, a
        /// null list is hashed instead.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            var hash = new Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ApplicableOccurrence, addOns);
            hash.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            hash.AddDeepHash(Database, RepresentationMaps, addOns);
            hash.AddDeepHash(Database, Tag, addOns);
            hash.AddDeepHash(Database, ElementType, addOns);
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
            hash.Add(NominalDiameter);
            hash.Add(CrossSectionArea);
            hash.Add(BarLength);
            hash.Add((byte)BarSurface.Data);
            if (BarSurface.Data == DataEntry.Value) hash.Add((byte)BarSurface.Value);
            hash.AddDeepHash(Database, BendingShapeCode, addOns);
            hash.AddDeepHash(Database, BendingParameters, addOns);
            if (addOns != null && addOns.TryGetValue(IfcId, out var addOn)){
                hash.Add(Database.DeepHashExpressSet(addOn, addOns, true));
            } else {
                hash.Add(Database.DeepHashExpressSet(null as List<IfcId>, addOns, true));
            }
            return hash.Inverse;
        }

        /// <summary>
        /// Deep counterpart of SameContent that checks attributes in DeepHash's order and returns
        /// at the first difference. References are compared through Database.DeepEquals against
        /// typ.Database, so the two objects may live in different databases; enums and doubles are
        /// compared directly. Last, the add-on lists found under each object's own IfcId, or null
        /// where there is none, are compared as sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item == null) return false;
            if (!(item is IfcReinforcingBarType typ)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, typ.Database, typ.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, typ.Database, typ.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, typ.Database, typ.ApplicableOccurrence, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, typ.Database, typ.HasPropertySets, itemAddOns)) return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, typ.Database, typ.RepresentationMaps, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, typ.Database, typ.Tag, itemAddOns)) return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, typ.Database, typ.ElementType, itemAddOns)) return false;
            if (PredefinedType != typ.PredefinedType) return false;
            if (NominalDiameter != typ.NominalDiameter) return false;
            if (CrossSectionArea != typ.CrossSectionArea) return false;
            if (BarLength != typ.BarLength) return false;
            if (BarSurface != typ.BarSurface) return false;
            if (!Database.DeepEquals(BendingShapeCode, thisAddOns, typ.Database, typ.BendingShapeCode, itemAddOns)) return false;
            if (!Database.DeepEquals(BendingParameters, thisAddOns, typ.Database, typ.BendingParameters, itemAddOns)) return false;
            var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var foundThisAddOn) ? foundThisAddOn : null;
            var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(typ.IfcId, out var foundItemAddOn) ? foundItemAddOn : null;
            return Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, typ.Database, itemAddOn, itemAddOns, true);
        }
    }
}
