/*
 * Holds an eight-attribute IFC 2x3 record in an IfcDatabase: four id references (two users and two
 * applications), a state enum, a change-action enum and two integer dates. It has no GlobalId, so
 * Spawn identifies records by content: it computes the content hash, probes the database with an
 * unregistered instance and returns the lowest-id match before creating anything new. Parsing,
 * writing, copying and comparing follow the same pattern as other entity classes, with all eight
 * attributes in the content hash and in SameContent. Only the four id attributes count as
 * references for enumeration, copying and deep comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    #region IFC 2x3
    /// <summary>
    /// https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/schema/ifckernel/lexical/ifcownerhistory.htm
    /// </summary>
    public sealed class IfcOwnerHistory : IfcBase
    {
        #region Properties
        /// <summary>https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/schema/ifckernel/lexical/ifcownerhistory.htm#3781183126 </summary>
        public readonly Entry<IfcId> OwningUser;
        /// <summary>https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/schema/ifckernel/lexical/ifcownerhistory.htm#3101025344 </summary>
        public readonly Entry<IfcId> OwningApplication;
        /// <summary>https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/schema/ifckernel/lexical/ifcownerhistory.htm#3289493606 </summary>
        public readonly Entry<IfcStateEnum> State;
        /// <summary>https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/schema/ifckernel/lexical/ifcownerhistory.htm#830176390 </summary>
        public readonly Entry<IfcChangeActionEnum> ChangeAction;
        /// <summary>https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/schema/ifckernel/lexical/ifcownerhistory.htm#514466951 </summary>
        public readonly Entry<int> LastModifiedDate; // INTEGER
        /// <summary>https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/schema/ifckernel/lexical/ifcownerhistory.htm#3466519997 </summary>
        public readonly Entry<IfcId> LastModifyingUser;
        /// <summary>https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/schema/ifckernel/lexical/ifcownerhistory.htm#13981349 </summary>
        public readonly Entry<IfcId> LastModifyingApplication;
        /// <summary>https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/schema/ifckernel/lexical/ifcownerhistory.htm#3233629033 </summary>
        public readonly Entry<int> CreationDate; // INTEGER
        #endregion

        #region Database mandatory overrides
        /// <summary>
        /// https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/schema/ifckernel/lexical/ifcownerhistory.htm
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcOwnerHistory; }
        #endregion

        #region Constructor/End of Constructor/Spawn new
        /// <summary>
        /// Constructor is for creating new objects when parsing an file or IO stream. It adds the object to the database. Don't use it for copying.
        /// </summary>
        public IfcOwnerHistory(IfcDatabase database, IfcId id,
            Entry<IfcId> owningUser_1,
            Entry<IfcId> owningApplication_2,
            Entry<IfcStateEnum> state_3,
            Entry<IfcChangeActionEnum> changeAction_4,
            Entry<int> lastModifiedDate_5,
            Entry<IfcId> lastModifyingUser_6,
            Entry<IfcId> lastModifyingApplication_7,
            Entry<int> creationDate_8)
            : this(database, id
            , owningUser_1, owningApplication_2, state_3, changeAction_4, lastModifiedDate_5, lastModifyingUser_6, lastModifyingApplication_7, creationDate_8
            , ComputeContentHash(owningUser_1, owningApplication_2, state_3, changeAction_4, lastModifiedDate_5, lastModifyingUser_6, lastModifyingApplication_7, creationDate_8)
            )
        { AddToDatabase(); }

        /// <summary>
        /// Stores the attributes with a precomputed hash and, unlike the public constructor, does
        /// not register the object. Spawn relies on this twice: once for a probe with a null
        /// database and IfcId.Null that never enters any database, and once for the real instance,
        /// whose AddToDatabase it calls itself. The base type here takes no GlobalId.
        /// </summary>
        private IfcOwnerHistory(IfcDatabase database, IfcId id,
            Entry<IfcId> owningUser_1,
            Entry<IfcId> owningApplication_2,
            Entry<IfcStateEnum> state_3,
            Entry<IfcChangeActionEnum> changeAction_4,
            Entry<int> lastModifiedDate_5,
            Entry<IfcId> lastModifyingUser_6,
            Entry<IfcId> lastModifyingApplication_7,
            Entry<int> creationDate_8,
            uint contentHash)
            : base(database, id, contentHash)
        {
            OwningUser = owningUser_1;
            OwningApplication = owningApplication_2;
            State = state_3;
            ChangeAction = changeAction_4;
            LastModifiedDate = lastModifiedDate_5;
            LastModifyingUser = lastModifyingUser_6;
            LastModifyingApplication = lastModifyingApplication_7;
            CreationDate = creationDate_8;
        }

        /// <summary>
        /// Create a new IfcOwnerHistory in the provided database with the next available IfcId and provided data. Throws exceptions for null references.
        /// </summary>
        public static IfcOwnerHistory Spawn(IfcDatabase db,
            Entry<IfcId> owningUser_1,
            Entry<IfcId> owningApplication_2,
            Entry<IfcStateEnum> state_3,
            Entry<IfcChangeActionEnum> changeAction_4,
            Entry<int> lastModifiedDate_5,
            Entry<IfcId> lastModifyingUser_6,
            Entry<IfcId> lastModifyingApplication_7,
            Entry<int> creationDate_8)
        {
            // The hash is computed once and reused for both the probe and a new instance.
            var newHash = ComputeContentHash(owningUser_1, owningApplication_2, state_3, changeAction_4, lastModifiedDate_5, lastModifyingUser_6, lastModifyingApplication_7, creationDate_8);
            // The probe is built with the private constructor, so it is never added to db;
            // ExistingIfcId is asked for records matching it.
            var existing = db.ExistingIfcId(new IfcOwnerHistory(null, IfcId.Null, owningUser_1, owningApplication_2, state_3, changeAction_4, lastModifiedDate_5, lastModifyingUser_6, lastModifyingApplication_7, creationDate_8, newHash));
            // When matches exist, the one with the smallest Id is returned and nothing is added;
            // e.g. matches #7 and #12 give #7.
            if (existing is object) return (IfcOwnerHistory)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            // Otherwise the new id is MaxIfcId()+1. The explicit AddToDatabase below is required
            // because the private constructor does not register the object.
            var ownerHistory = new IfcOwnerHistory(db, new IfcId(db.MaxIfcId() + 1), owningUser_1, owningApplication_2, state_3, changeAction_4, lastModifiedDate_5, lastModifyingUser_6, lastModifyingApplication_7, creationDate_8, newHash);
            ownerHistory.AddToDatabase();
            return ownerHistory;
        }

        #endregion

        #region Read from string data, ToString()
        /// <summary>
        /// Parse item data from a split IFC string into this constructor. Every item must be handled, or return false
        /// </summary>
        public static (bool, IfcBase) TryOwnerHistoryFromIfcString(IfcDatabase database, IfcId id, QGuid _, List<string> data)
        {
            // Each failed attribute is logged, replaced by a Null entry, and parsing continues.
            // The object is still built and registered through the public constructor even when
            // success ends false.
            var success = true;
            string s;
            // With no GlobalId the QGuid argument is discarded and parsing starts at index 0, so
            // each attribute with suffix n sits at index n-1. Missing trailing items are read as
            // "$".
            s = (0 < data.Count ? data[0] : "$"); if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> owningUser_1)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOwnerHistory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); owningUser_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = (1 < data.Count ? data[1] : "$"); if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> owningApplication_2)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOwnerHistory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); owningApplication_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = (2 < data.Count ? data[2] : "$"); if (!ImportIO.TryFromIfcString(s, out Entry<IfcStateEnum> state_3)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOwnerHistory " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcStateEnum> from " + s); state_3 = new Entry<IfcStateEnum>(DataEntry.Null, IfcStateEnum.NULL); }
            s = (3 < data.Count ? data[3] : "$"); if (!ImportIO.TryFromIfcString(s, out Entry<IfcChangeActionEnum> changeAction_4)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOwnerHistory " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcChangeActionEnum> from " + s); changeAction_4 = new Entry<IfcChangeActionEnum>(DataEntry.Null, IfcChangeActionEnum.NULL); }
            // Integer dates fall back to a Null entry holding 0; CreationDate does the same below.
            s = (4 < data.Count ? data[4] : "$"); if (!ImportIO.TryFromIfcString(s, out Entry<int> lastModifiedDate_5)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOwnerHistory " + id.ToIfcString() + " : Cannot parse Entry<int> from " + s); lastModifiedDate_5 = new Entry<int>(DataEntry.Null, 0); }
            s = (5 < data.Count ? data[5] : "$"); if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> lastModifyingUser_6)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOwnerHistory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); lastModifyingUser_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = (6 < data.Count ? data[6] : "$"); if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> lastModifyingApplication_7)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOwnerHistory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); lastModifyingApplication_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = (7 < data.Count ? data[7] : "$"); if (!ImportIO.TryFromIfcString(s, out Entry<int> creationDate_8)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOwnerHistory " + id.ToIfcString() + " : Cannot parse Entry<int> from " + s); creationDate_8 = new Entry<int>(DataEntry.Null, 0); }
            return (
                success,
                new IfcOwnerHistory(database, id, owningUser_1, owningApplication_2, state_3, changeAction_4, lastModifiedDate_5, lastModifyingUser_6, lastModifyingApplication_7, creationDate_8)
                );
        }

        /// <summary>
        /// IFC file output. In ascii .ifc format
        /// </summary>
        public override string ToString() => IfcId.ToIfcString() + "= IFCOWNERHISTORY("
            + OwningUser.ToIfcString() + ","
            + OwningApplication.ToIfcString() + ","
            + State.ToIfcString() + ","
            + ChangeAction.ToIfcString() + ","
            + LastModifiedDate.ToIfcString() + ","
            + LastModifyingUser.ToIfcString() + ","
            + LastModifyingApplication.ToIfcString() + ","
            + CreationDate.ToIfcString() + ");";
        #endregion

        #region Enumerate references
        /// <summary> Enumerate IfcId referenced by this instance.</summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // An id is yielded only when its entry is Value and the id itself is not null. The
            // order is fixed: OwningUser, OwningApplication, LastModifyingUser,
            // LastModifyingApplication. State, ChangeAction and the dates hold no ids. As an
            // iterator, this runs again on each enumeration.
            if (OwningUser.Data == DataEntry.Value) { var val = OwningUser.Value; if (!val.IsNull) yield return OwningUser.Value; }
            if (OwningApplication.Data == DataEntry.Value) { var val = OwningApplication.Value; if (!val.IsNull) yield return OwningApplication.Value; }
            if (LastModifyingUser.Data == DataEntry.Value) { var val = LastModifyingUser.Value; if (!val.IsNull) yield return LastModifyingUser.Value; }
            if (LastModifyingApplication.Data == DataEntry.Value) { var val = LastModifyingApplication.Value; if (!val.IsNull) yield return LastModifyingApplication.Value; }
        }
        #endregion

        #region Copy to other database
        /// <summary> 
        /// Add a copy of this instance to the <paramref name="other"/> database, with its IfcId and references translated through <paramref name="map"/>.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Only the own IfcId and the four reference attributes go through map.
            var IfcId_COPY = IfcId.IfcIdCopy(map);
            var OwningUser_COPY = OwningUser.IfcIdCopy(map);
            var OwningApplication_COPY = OwningApplication.IfcIdCopy(map);
            var LastModifyingUser_COPY = LastModifyingUser.IfcIdCopy(map);
            var LastModifyingApplication_COPY = LastModifyingApplication.IfcIdCopy(map);

            // State, ChangeAction and both dates are copied unchanged. The public constructor
            // recomputes the content hash from the translated ids and registers the copy in other.
            var copy = new IfcOwnerHistory(
                other
                , IfcId_COPY
                , OwningUser_COPY
                , OwningApplication_COPY
                , State
                , ChangeAction
                , LastModifiedDate
                , LastModifyingUser_COPY
                , LastModifyingApplication_COPY
                , CreationDate);
        }
        #endregion

        #region Compare
        /// <summary>
        /// Check whether the <paramref name="item"/> has the same data. Same as <see cref="SameContent"/>.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <summary>
        /// Check whether the <paramref name="item"/> has the same data as this. Does not compare <see cref="IfcId"/>, just compares the rest of the data.
        /// Assumes that its references are already correctly mapped, so ignore those. Only compare the data in this instance. Let other instances decide if they are the same.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // Having no GlobalId, SameData reduces to this check. All eight attributes are
            // compared, including the four ids, which are compared by value and assumed to be
            // mapped already. A null item fails the type pattern and gives false.
            if (!(item is IfcOwnerHistory cast)) return false;
            if (OwningUser != cast.OwningUser) return false;
            if (OwningApplication != cast.OwningApplication) return false;
            if (State != cast.State) return false;
            if (ChangeAction != cast.ChangeAction) return false;
            if (LastModifiedDate != cast.LastModifiedDate) return false;
            if (LastModifyingUser != cast.LastModifyingUser) return false;
            if (LastModifyingApplication != cast.LastModifyingApplication) return false;
            if (CreationDate != cast.CreationDate) return false;
            return true;
        }
        /// <summary>
        /// Covers all eight attributes, the same set SameContent compares, so records that
        /// SameContent finds equal also share this hash, which is what Spawn's probe is built from.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> owningUser_1,
            Entry<IfcId> owningApplication_2,
            Entry<IfcStateEnum> state_3,
            Entry<IfcChangeActionEnum> changeAction_4,
            Entry<int> lastModifiedDate_5,
            Entry<IfcId> lastModifyingUser_6,
            Entry<IfcId> lastModifyingApplication_7,
            Entry<int> creationDate_8)
        {
            var hash = new Obtevia.Crc32();
            hash.Add(owningUser_1); hash.Add(owningApplication_2);
            // Each enum contributes its Data byte, and its value byte only when Data is Value, so
            // a Null state hashes the same whatever value it holds. ChangeAction below follows the
            // same rule.
            hash.Add((byte)state_3.Data); if (state_3.Data == DataEntry.Value) hash.Add((byte)state_3.Value);
            hash.Add((byte)changeAction_4.Data); if (changeAction_4.Data == DataEntry.Value) hash.Add((byte)changeAction_4.Value);
            hash.Add(lastModifiedDate_5);
            hash.Add(lastModifyingUser_6); hash.Add(lastModifyingApplication_7);
            hash.Add(creationDate_8);
            // The inverted CRC is returned as the stored content hash.
            return hash.Inverse;
        }
        #endregion

        #region Deep comparison
        /// <summary>IfcObject AddOn patterns referencing this constructor.</summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // No add-on patterns point from owner history to other records, so this is always
            // empty.
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// The four id attributes are hashed through AddDeepHash with Database and addOns. The
        /// enums and dates are hashed by value exactly as in ComputeContentHash, in the same order.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Obtevia.Crc32();
            hash.AddDeepHash(Database, OwningUser, addOns);
            hash.AddDeepHash(Database, OwningApplication, addOns);
            hash.Add((byte)State.Data); if (State.Data == DataEntry.Value) hash.Add((byte)State.Value);
            hash.Add((byte)ChangeAction.Data); if (ChangeAction.Data == DataEntry.Value) hash.Add((byte)ChangeAction.Value);
            hash.Add(LastModifiedDate);
            hash.AddDeepHash(Database, LastModifyingUser, addOns);
            hash.AddDeepHash(Database, LastModifyingApplication, addOns);
            hash.Add(CreationDate);
            // add addons
            List<IfcId> addOn;
            // addOns may be null or may lack an entry for this IfcId; either way a null list is
            // passed on.
            var addOnList = addOns != null && addOns.TryGetValue(IfcId, out addOn) ? addOn : null; // can be null
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));
            return hash.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Mirrors DeepHash. The four references are compared through ImportDeepComparison with
            // each side's own database and add-on map, and the enums and dates are compared
            // directly.
            if (item is null) return false; var cast = item as IfcOwnerHistory; if (cast is null) return false;
            if (!ImportDeepComparison.DeepEquals(Database, OwningUser, thisAddOns, cast.Database, cast.OwningUser, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, OwningApplication, thisAddOns, cast.Database, cast.OwningApplication, itemAddOns)) return false;
            if (State != cast.State) return false;
            if (ChangeAction != cast.ChangeAction) return false;
            if (LastModifiedDate != cast.LastModifiedDate) return false;
            if (!ImportDeepComparison.DeepEquals(Database, LastModifyingUser, thisAddOns, cast.Database, cast.LastModifyingUser, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, LastModifyingApplication, thisAddOns, cast.Database, cast.LastModifyingApplication, itemAddOns)) return false;
            if (CreationDate != cast.CreationDate) return false;
            // addons
            List<IfcId> a, b;
            // Each side looks up its add-on list in its own map under its own IfcId, because the
            // two records may live in different databases with different ids.
            a = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out b) ? b : null; // can be null
            List<IfcId> c, d;
            c = itemAddOns != null && itemAddOns.TryGetValue(cast.IfcId, out d) ? d : null; // can be null
            // Reached only after every attribute check passed; the possibly null add-on lists are
            // then compared across both databases through DeepEqualsExpressSet.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, a, thisAddOns, cast.Database, c, itemAddOns, true);
        }
        #endregion
    }
    #endregion
}
