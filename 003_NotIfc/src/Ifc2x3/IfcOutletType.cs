/*
 * Represents one IFC 2x3 outlet type record inside an IfcDatabase and handles its life there:
 * building it from split file text, spawning a new one with a fresh id, writing it back as an IFC
 * text line, copying it into another database, and comparing it shallowly or deeply. Every
 * creating path here (Spawn, the string parser and AddCopyTo) goes through the public constructor,
 * which computes a CRC content hash and then registers the object with its database.
 * ComputeContentHash and SameContent cover the same eight attributes, Name through PredefinedType,
 * while GlobalId and OwnerHistory are checked only by SameData. DeepHash and DeepEquals walk that
 * same list, following references through each side's database and add-on map.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    #region IFC 2x3
    /// <summary>
    /// https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/schema/ifcelementcomponent/lexical/ifcoutlettype.htm
    /// </summary>
    public sealed class IfcOutletType : IfcFlowTerminalType
    {
        #region Properties
        /// <summary>
        /// https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/schema/ifcelementcomponent/lexical/ifcoutlettype.htm#3895177640
        /// </summary>
        public readonly Entry<IfcOutletTypeEnum> PredefinedType;
        #endregion

        #region Database mandatory overrides
        /// <summary>
        /// https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/schema/ifcelementcomponent/lexical/ifcoutlettype.htm
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcOutletType; }
        #endregion

        #region Constructor/Spawn new
        /// <summary>
        /// Constructor is for creating new objects when parsing an file or IO stream. It adds the object to the database. Don't use it for copying.
        /// </summary>
        public IfcOutletType(IfcDatabase database, IfcId id
            , QGuid globalId_1
            , Entry<IfcId> ownerHistory_2
            , Entry<IfcId> name_3
            , Entry<IfcId> description_4
            , Entry<IfcId> applicableOccurrence_5
            , Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
            , Entry<ReadOnlyCollection<IfcId>> representationMaps_7
            , Entry<IfcId> tag_8
            , Entry<IfcId> elementType_9
            , Entry<IfcOutletTypeEnum> predefinedType_10)
            : this(database, id
            , globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10
            , ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)
            )
        { AddToDatabase(); }

        /// <summary>
        /// Takes an already computed content hash and passes every inherited attribute to the base
        /// type; it does not register the object, so registration happens only in the public
        /// constructor's trailing AddToDatabase call. The public constructor hashes Name through
        /// PredefinedType only, so two outlet types that differ only in GlobalId or OwnerHistory
        /// get the same content hash.
        /// </summary>
        private IfcOutletType(IfcDatabase database, IfcId id
            , QGuid globalId_1
            , Entry<IfcId> ownerHistory_2
            , Entry<IfcId> name_3
            , Entry<IfcId> description_4
            , Entry<IfcId> applicableOccurrence_5
            , Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
            , Entry<ReadOnlyCollection<IfcId>> representationMaps_7
            , Entry<IfcId> tag_8
            , Entry<IfcId> elementType_9
            , Entry<IfcOutletTypeEnum> predefinedType_10
            , uint contentHash)
            : base(database, id
            , globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9
            , contentHash)
        {
            // PredefinedType is the only attribute this class adds; all the others are held by the
            // base type.
            PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Create a new IfcOutletType in the provided database with the next available IfcId and provided data. Throws exceptions for null references.
        /// </summary>
        public static IfcOutletType Spawn(IfcDatabase db
            , QGuid globalId_1
            , Entry<IfcId> ownerHistory_2
            , Entry<IfcId> name_3
            , Entry<IfcId> description_4
            , Entry<IfcId> applicableOccurrence_5
            , Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
            , Entry<ReadOnlyCollection<IfcId>> representationMaps_7
            , Entry<IfcId> tag_8
            , Entry<IfcId> elementType_9
            , Entry<IfcOutletTypeEnum> predefinedType_10)
        {
            // A GlobalId may appear only once per database. Unlike IfcOwnerHistory.Spawn, which
            // hands back a matching record, this throws rather than reusing the existing object.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcOutletType.Spawn : database already contains guid " + globalId_1.IfcGuid);

            // The new id is one past the current maximum, e.g. MaxIfcId 41 gives #42. The public
            // constructor already registers the object, so no separate AddToDatabase call follows.
            var pl = new IfcOutletType(db, new IfcId(db.MaxIfcId() + 1),
                globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);

            return pl;
        }

        #endregion

        #region Read from string data, ToString()
        /// <summary>
        /// Parse item data from a split IFC string into this constructor. Every item must be handled, or return false
        /// </summary>
        public static (bool, IfcBase) TryOutletTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // Parsing carries on past a failed attribute so that every bad value is logged.
            // success only records whether any attribute failed; the object is built and
            // registered either way.
            var success = true;

            // Index 0 is not read here because the GlobalId arrives already parsed as globalId_1,
            // so each attribute with suffix n sits at index n-1. A list shorter than ten items is
            // padded with "$", which goes to the same parser as a present value; e.g. with Count
            // 5, indices 5 to 9 all read "$".
            string s;
            // On a parse failure the error is logged with this instance's id and the raw text, and
            // the attribute is replaced by a Null entry holding IfcId.Null.
            s = (1 < data.Count ? data[1] : "$"); if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOutletType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = (2 < data.Count ? data[2] : "$"); if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOutletType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = (3 < data.Count ? data[3] : "$"); if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOutletType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = (4 < data.Count ? data[4] : "$"); if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOutletType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            // For the two list attributes the fallback is a Null entry holding the shared empty id
            // collection, not a null reference.
            s = (5 < data.Count ? data[5] : "$"); if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOutletType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            s = (6 < data.Count ? data[6] : "$"); if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOutletType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            s = (7 < data.Count ? data[7] : "$"); if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOutletType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = (8 < data.Count ? data[8] : "$"); if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOutletType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            // The enum fallback is DataEntry.Null with IfcOutletTypeEnum.NULL; ComputeContentHash
            // then hashes only its Data byte.
            s = (9 < data.Count ? data[9] : "$"); if (!ImportIO.TryFromIfcString(s, out Entry<IfcOutletTypeEnum> predefinedType_10)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOutletType " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcOutletTypeEnum> from " + s); predefinedType_10 = new Entry<IfcOutletTypeEnum>(DataEntry.Null, IfcOutletTypeEnum.NULL); }

            // The public constructor computes the content hash and adds the object to database
            // even when success is false.
            return (
                success,
                new IfcOutletType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)
                );
        }

        /// <summary>
        /// IFC file output. In ascii .ifc format
        /// </summary>
        public override string ToString() => IfcId.ToIfcString() + "= IFCOUTLETTYPE("
             + GlobalId.ToIfcString() + ","
             + OwnerHistory.ToIfcString() + ","
             + Name.SelectToIfcString(Database) + ","
             + Description.SelectToIfcString(Database) + ","
             + ApplicableOccurrence.SelectToIfcString(Database) + ","
             + HasPropertySets.ToIfcString() + ","
             + RepresentationMaps.ToIfcString() + ","
             + Tag.SelectToIfcString(Database) + ","
             + ElementType.SelectToIfcString(Database) + ","
             + PredefinedType.ToIfcString() + ");";

        #endregion

        #region Enumerate references
        /// <summary> Enumerate IfcId referenced by this instance.</summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType is an enum and holds no reference, so every id comes from the
            // inherited attributes.
            return base.ReferencedIfcIds();
        }
        #endregion

        #region Copy to other database
        /// <summary> 
        /// Add a copy of this instance to the <paramref name="other"/> database, with its IfcId and references translated through <paramref name="map"/>.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Each id-bearing attribute, the instance's own IfcId included, is translated through
            // map by IfcIdCopy before the copy is built.
            var IfcId_COPY = IfcId.IfcIdCopy(map);
            var OwnerHistory_COPY = OwnerHistory.IfcIdCopy(map);
            var Name_COPY = Name.IfcIdCopy(map);
            var Description_COPY = Description.IfcIdCopy(map);
            var ApplicableOccurrence_COPY = ApplicableOccurrence.IfcIdCopy(map);
            var HasPropertySets_COPY = HasPropertySets.IfcIdCopy(map);
            var RepresentationMaps_COPY = RepresentationMaps.IfcIdCopy(map);
            var Tag_COPY = Tag.IfcIdCopy(map);
            var ElementType_COPY = ElementType.IfcIdCopy(map);

            // GlobalId and PredefinedType carry no ids and are passed on unchanged. The public
            // constructor recomputes the content hash from the translated values and registers the
            // copy in other; nothing is returned.
            var copy = new IfcOutletType(
                other
                , IfcId_COPY
                , this.GlobalId
                , OwnerHistory_COPY
                , Name_COPY
                , Description_COPY
                , ApplicableOccurrence_COPY
                , HasPropertySets_COPY
                , RepresentationMaps_COPY
                , Tag_COPY
                , ElementType_COPY
                , PredefinedType);
        }
        #endregion

        #region Compare
        /// <summary>
        /// Check whether the <paramref name="item"/> has the same <see cref="IfcId"/> and same data.
        /// Assumes that its references are already correctly mapped, so ignore those. Only compare the data in this instance. Let other instances decide if they are the same.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            // SameData adds the two attributes that the content check leaves out, GlobalId and
            // OwnerHistory, and then defers to SameContent for the rest.
            if (item is null) return false;
            if (!(item is IfcOutletType cast)) return false;
            if (this.GlobalId != cast.GlobalId) return false;
            if (OwnerHistory != cast.OwnerHistory) return false;
            return SameContent(cast);
        }
        /// <summary>
        /// Check whether the <paramref name="item"/> has the same data as this. Does not compare <see cref="IfcId"/>, just compares the rest of the data.
        /// Assumes that its references are already correctly mapped, so ignore those. Only compare the data in this instance. Let other instances decide if they are the same.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // A null item also fails this type pattern and gives false. HasPropertySets goes
            // through ContentEqualsExpressSet while RepresentationMaps uses ContentEquals,
            // matching the AddExpressSet versus Add split in ComputeContentHash.
            if (!(item is IfcOutletType cast)) return false;
            if (Name != cast.Name) return false;
            if (Description != cast.Description) return false;
            if (ApplicableOccurrence != cast.ApplicableOccurrence) return false;
            if (!HasPropertySets.ContentEqualsExpressSet(cast.HasPropertySets)) return false;
            if (!RepresentationMaps.ContentEquals(cast.RepresentationMaps)) return false;
            if (Tag != cast.Tag) return false;
            if (ElementType != cast.ElementType) return false;
            if (PredefinedType != cast.PredefinedType) return false;
            return true;
        }
        /// <summary>
        /// Builds the CRC over the same eight attributes that SameContent compares, in declaration
        /// order. GlobalId and OwnerHistory are excluded, so they never affect the hash.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name_3
            , Entry<IfcId> description_4
            , Entry<IfcId> applicableOccurrence_5
            , Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
            , Entry<ReadOnlyCollection<IfcId>> representationMaps_7
            , Entry<IfcId> tag_8
            , Entry<IfcId> elementType_9
            , Entry<IfcOutletTypeEnum> predefinedType_10)
        {
            var hash = new Obtevia.Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(applicableOccurrence_5);
            hash.AddExpressSet(hasPropertySets_6);
            hash.Add(representationMaps_7);
            hash.Add(tag_8);
            hash.Add(elementType_9);
            // For the enum the Data byte goes in first and the value byte only when Data is Value.
            // A Null or unset entry therefore contributes one byte whatever value it holds, and a
            // set entry contributes two.
            hash.Add((byte)predefinedType_10.Data); if (predefinedType_10.Data == DataEntry.Value) hash.Add((byte)predefinedType_10.Value);
            // The inverted CRC is the stored hash; DeepHash finishes the same way.
            return hash.Inverse;
        }
        #endregion

        #region Deep comparison
        /// <summary>IfcObject AddOn patterns referencing this constructor.</summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // No add-on patterns point from this type to others, so the result is always empty.
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Unlike ComputeContentHash, referenced attributes are hashed through AddDeepHash with
        /// Database and addOns rather than by their raw id. The enum is hashed the same way as in
        /// ComputeContentHash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Obtevia.Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ApplicableOccurrence, addOns);
            hash.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            hash.AddDeepHash(Database, RepresentationMaps, addOns);
            hash.AddDeepHash(Database, Tag, addOns);
            hash.AddDeepHash(Database, ElementType, addOns);
            hash.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
            // add addons
            List<IfcId> addOn;
            // addOns may be null or may lack an entry for this IfcId; either way a null list is
            // passed to DeepHashExpressSet.
            var addOnList = addOns != null && addOns.TryGetValue(IfcId, out addOn) ? addOn : null; // can be null
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));
            return hash.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Mirrors DeepHash attribute by attribute. References go through ImportDeepComparison
            // with each side's own database and add-on map, while PredefinedType holds no
            // reference and is compared directly.
            if (item is null) return false; var cast = item as IfcOutletType; if (cast is null) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, cast.Database, cast.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, cast.Database, cast.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, cast.Database, cast.ApplicableOccurrence, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, cast.Database, cast.HasPropertySets, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, cast.Database, cast.RepresentationMaps, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, cast.Database, cast.Tag, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, cast.Database, cast.ElementType, itemAddOns)) return false;
            if (PredefinedType != cast.PredefinedType) return false;
            // addons
            List<IfcId> a, b;
            // Each side looks up its add-on list in its own map under its own IfcId, since the two
            // instances may sit in different databases with different ids. A missing map or a
            // missing entry yields null.
            a = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out b) ? b : null; // can be null
            List<IfcId> c, d;
            c = itemAddOns != null && itemAddOns.TryGetValue(cast.IfcId, out d) ? d : null; // can be null
            // Reached only when every attribute above matched; the possibly null add-on lists are
            // then compared across both databases through DeepEqualsExpressSet.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, a, thisAddOns, cast.Database, c, itemAddOns, true);
        }
        #endregion
    }
    #endregion
}
