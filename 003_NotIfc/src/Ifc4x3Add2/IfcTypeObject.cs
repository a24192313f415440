// ## This file was generated ##
using ImportIO = NotIfc.ImportIO;
using SharedExtensions = NotIfc.SharedExtensions;
using ImportExtensions = NotIfc.ImportExtensions;
using SharedDeepComparison = NotIfc.SharedDeepComparison;
using ImportDeepComparison = NotIfc.ImportDeepComparison;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;
using System.Linq;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Not abstract, so it can exist as a plain type object, and it is also the base that
    /// IfcTypeProcess extends; it adds ApplicableOccurrence and HasPropertySets to what
    /// IfcObjectDefinition holds.
    /// </summary>
    public class IfcTypeObject : IfcObjectDefinition
    {
        public readonly Entry<IfcId> ApplicableOccurrence;
        public readonly Entry<ReadOnlyCollection<IfcId>> HasPropertySets;
        public override IfcClassId ClassId () { return IfcClassId.IfcTypeObject; }
        /// <summary>
        /// Builds the content hash from Name, Description and the two attributes added here, but
        /// not GlobalId or OwnerHistory, then adds the fully built object to the database.
        /// </summary>
        public IfcTypeObject (IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6) :
       this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6))  {
            AddToDatabase();
        }
        /// <summary>
        /// Used by subclasses, which pass their own wider content hash; it does not call
        /// AddToDatabase, so only the public constructor of the class being built adds the object.
        /// </summary>
        protected IfcTypeObject (IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, uint contentHash) :
             base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash) {
            ApplicableOccurrence = applicableOccurrence_5;
            HasPropertySets = hasPropertySets_6;
        }
        /// <summary>
        /// Fails with an exception if the guid is already mapped; otherwise the new entity takes
        /// MaxIfcId()+1, e.g. #42 when the highest id is 41.
        /// </summary>
        public static IfcTypeObject Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)
            {if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcTypeObject.Spawn : database already contains guid " + globalId_1.IfcGuid); }
            return new IfcTypeObject(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6); }
        /// <summary>
        /// Reads slots 1 to 5 of data and uses "$" for any slot past the end of the list; each
        /// failed slot is reported and replaced by a null entry, the flag is cleared, and the
        /// object is still created and added.
        /// </summary>
        public static (bool, IfcBase) TryTypeObjectFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) {
            string d; bool r = true;
            d = 1 < data.Count ? data[1] : "$"; Entry<IfcId> ownerHistory_2; if (!ImportIO.TryFromIfcString(d, out ownerHistory_2)) { r = false; Messages.Handle(Messages.Type.Error,
                       "IfcTypeObject " + (ImportIO.ToIfcString(id)) + " : Cannot parse Entry<IfcId> from " + d); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            d = 2 < data.Count ? data[2] : "$"; Entry<IfcId> name_3; if (!ImportIO.TryFromIfcString(d, out name_3)) { r = false; Messages.Handle(Messages.Type.Error,
                       "IfcTypeObject " + (ImportIO.ToIfcString(id)) + " : Cannot parse Entry<IfcId> from " + d); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            d = 3 < data.Count ? data[3] : "$"; Entry<IfcId> description_4; if (!ImportIO.TryFromIfcString(d, out description_4)) { r = false; Messages.Handle(Messages.Type.Error,
                       "IfcTypeObject " + (ImportIO.ToIfcString(id)) + " : Cannot parse Entry<IfcId> from " + d); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            d = 4 < data.Count ? data[4] : "$"; Entry<IfcId> applicableOccurrence_5; if (!ImportIO.TryFromIfcString(d, out applicableOccurrence_5)) { r = false; Messages.Handle(Messages.Type.Error,
                       "IfcTypeObject " + (ImportIO.ToIfcString(id)) + " : Cannot parse Entry<IfcId> from " + d); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            d = 5 < data.Count ? data[5] : "$"; Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6; if (!ImportIO.TryFromIfcString(d, out hasPropertySets_6)) { r = false; Messages.Handle(Messages.Type.Error,
                       "IfcTypeObject " + (ImportIO.ToIfcString(id)) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + d); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            return (r, new IfcTypeObject(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6));
        }
        /// <summary>
        /// Writes the STEP line "#id= IFCTYPEOBJECT(...);" with attributes in the order that
        /// TryTypeObjectFromIfcString reads them.
        /// </summary>
        public override string ToString() {
            return ImportIO.ToIfcString(IfcId) + "= IFCTYPEOBJECT(" + global::ImportIO.ToIfcString(this.GlobalId) + "," + ImportIO.ToIfcString(this.OwnerHistory) + "," + ImportIO.SelectToIfcString(this.Name, Database) + "," + ImportIO.SelectToIfcString(this.Description, Database) + "," + ImportIO.SelectToIfcString(this.ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(this.HasPropertySets) + ");"; }
        /// <summary>
        /// After the base ids, yields ApplicableOccurrence only when it is set and not a null id,
        /// then each non-null id in HasPropertySets; a set collection whose Value is a null
        /// reference yields nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            foreach (var x in base.ReferencedIfcIds()) yield return x;
            if (ApplicableOccurrence.Data == DataEntry.Value) { 
                var id = ApplicableOccurrence.Value;
                if (!id.IsNull) yield return ApplicableOccurrence.Value; }
            if (HasPropertySets.Data == DataEntry.Value && HasPropertySets.Value != null) {
                foreach (var x in HasPropertySets.Value.Where(id=>!id.IsNull)) yield return x; }
            yield break; }
        /// <summary>
        /// Remaps the ids through map for the other database and keeps GlobalId; the copy is built
        /// with the public constructor, so it is hashed and added there.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            var id = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            new IfcTypeObject(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6); }
        public override bool SameData(IIfcBase item) {
            if (item == null) { return false; }
            var c = item as IfcTypeObject;
            if (c == null) { return false; }
            if (GlobalId != c.GlobalId) { return false; }
            if (OwnerHistory != c.OwnerHistory) { return false; }
            return SameContent(c); }
        /// <summary>
        /// Subclasses also pass the cast, so the ClassId check stops a plain IfcTypeObject from
        /// matching an instance of a subclass such as one derived from IfcTypeProcess.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            if (item == null) { return false; }
            var c = item as IfcTypeObject;
            if (c == null) { return false; }
            if (IfcClassId.IfcTypeObject != c.ClassId()) { return false; }
            if (Name != c.Name) { return false; }
            if (Description != c.Description) { return false; }
            if (ApplicableOccurrence != c.ApplicableOccurrence) { return false; }
            if (!ImportExtensions.ContentEqualsExpressSet(HasPropertySets, c.HasPropertySets)) { return false; }
            return true; }

        /// <summary>
        /// CRC32 over Name, Description, ApplicableOccurrence and HasPropertySets, in that order;
        /// the property sets go through the ExpressSet variant to match SameContent.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6) {
            Obtevia.Crc32 r = new Obtevia.Crc32();
            ImportIO.Add(r, name_3);
            ImportIO.Add(r, description_4);
            ImportIO.Add(r, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(r, hasPropertySets_6);
            return r.Inverse; }
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        /// <summary>
        /// Hashes the resolved content of each attribute, then the add-ons keyed by this IfcId; a
        /// null addOns map means there are no add-ons.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            Obtevia.Crc32 r = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(r, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(r, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(r, Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(r, Database, HasPropertySets, addOns);

            var selfAddOns = addOns==null?null:addOns.TryGetValue(IfcId, out var x)?x:null;
            r.Add(SharedDeepComparison.DeepHashExpressSet(Database, selfAddOns, addOns, true));
            return r.Inverse; }
        /// <summary>
        /// Has the same exact-class guard as SameContent, then compares the resolved attributes
        /// across the two databases and finally the entities' own add-on lists.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item == null) { return false; }
            var c = item as IfcTypeObject;
            if (c == null) { return false; }
            if (IfcClassId.IfcTypeObject != c.ClassId()) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, c.Database, c.Name, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, c.Database, c.Description, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, c.Database, c.ApplicableOccurrence, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, c.Database, c.HasPropertySets, itemAddOns)) { return false; }

            var thisSelfAddOns = thisAddOns==null?null:thisAddOns.TryGetValue(IfcId, out var x)?x:null;
            var itemSelfAddOns = itemAddOns==null?null:itemAddOns.TryGetValue(c.IfcId, out var y)?y:null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisSelfAddOns, thisAddOns, c.Database, itemSelfAddOns, itemAddOns, true); }
        /// <summary>
        /// Scans every IfcRelDefinesByType in the database on each enumeration and keeps those
        /// whose RelatingType is set and equals this IfcId; the result is lazy, so it reflects the
        /// database at the time it is enumerated.
        /// </summary>
        public IEnumerable<IfcRelDefinesByType> Types {
            get { return Database.GetAllEntitiesOfType(IfcClassId.IfcRelDefinesByType).Select(x => (IfcRelDefinesByType) x).Where(x => x.RelatingType.Data==DataEntry.Value && x.RelatingType.Value == IfcId); }}
    }
}
