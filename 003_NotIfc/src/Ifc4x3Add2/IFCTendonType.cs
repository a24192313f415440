/*
 * Represents one tendon reinforcement type entity in an IfcDatabase, with four tendon attributes
 * on top of the inherited type attributes. New objects come from Spawn, STEP import goes through
 * TryTendonTypeFromIfcString, and copying into another database goes through AddCopyTo. All three
 * end in the public constructor, which computes a CRC32 content hash and registers the object with
 * AddToDatabase. ToString writes the attributes back in the same order the parser reads them.
 * SameData and SameContent compare shallowly, while DeepHash and DeepEquals follow referenced
 * entities and add-on lists, possibly across databases.
 */
using System.Linq;
using System.Collections.Generic;
using Messages = Obtevia.Messages;
using System;
using System.Runtime.CompilerServices;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4x3Add2
{
    ///<summary>
    /// <para>&lt;!-- : doc.element.ifctendontype --&gt;
    /// </para>
    /// <para>
    /// An IfcTendonType defines a type of reinforcement of the type tendon. Examples are:
    /// </para>
    /// <para>
    /// * pre-stress tendon, uninterrupted per defined span, similar to an ID bar
    /// </para>
    /// <para>
    /// * post-stress tendon, surface bonded, single anchor, similar to a wire
    /// </para>
    /// <para>
    /// * post-stress tendon with anchors at both ends, straight or curved alignment, grouted
    /// </para>
    /// <para>
    /// * post-stress tendon, unbound
    /// </para>
    /// </summary>
    public sealed class IfcTendonType
        : Ifc4x3Add2.IfcReinforcingElementType
    {
        ///<summary>
        /// <para>
        /// Predefined generic types for a tendon that are specified in an enumeration. There may be a property set given specifying the tendon type.
        /// </para>
        /// </summary>
        public readonly Entry<IfcTendonTypeEnum> PredefinedType;
        /// <summary>
        /// <para>
        /// The diameter of the tendon, allowing for the standard graphical representation of tendons with the symbol (Ø).
        /// If NominalDiameter is not provided, CrossSectionArea shall be provided instead.
        /// </para>
        /// </summary>
        public readonly Entry<double> NominalDiameter;
        /// <summary>
        /// <para>
        /// The cross sectional area of the tendon, including the ducting area.
        /// If CrossSectionArea is not provided, NominalDiameter shall be provided instead.
        /// </para>
        /// </summary>
        public readonly Entry<double> CrossSectionArea;
        /// <summary>
        /// <para>
        /// The outside diameter of any ducting around the tendon. Only required when ducting is provided.
        /// </para>
        /// </summary>
        public readonly Entry<double> SheathDiameter;
        /// <summary>
        /// Returns the same fixed class tag for every instance of this sealed type.
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcTendonType; }

        /// <summary>
        /// Computes the content hash from every attribute except GlobalId and OwnerHistory, then
        /// chains to the private constructor. Two tendon types that differ only in identity or
        /// owner history therefore get the same hash.
        /// </summary>
        public IfcTendonType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTendonTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> crossSectionArea_12, Entry<double> sheathDiameter_13)
            : this(database,id,globalId_1,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10,nominalDiameter_11,crossSectionArea_12,sheathDiameter_13,IfcTendonType.ComputeContentHash(name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10,nominalDiameter_11,crossSectionArea_12,sheathDiameter_13))
        {
            // Runs only after the chained constructor has assigned every field, so the database
            // receives a fully initialized object. The private constructor never registers on its
            // own.
            AddToDatabase();
        }

        /// <summary>
        /// Takes an already computed hash and assigns the fields without registering. In this class
        /// it is reached only through the public constructor.
        /// </summary>
        private IfcTendonType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTendonTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> crossSectionArea_12, Entry<double> sheathDiameter_13, uint contentHash)
            : base(database,id,globalId_1,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,contentHash)
        {
            // The four tendon attributes are stored exactly as given, whatever their Entry state.
            PredefinedType = predefinedType_10;
            NominalDiameter = nominalDiameter_11;
            CrossSectionArea = crossSectionArea_12;
            SheathDiameter = sheathDiameter_13;
        }

        /// <summary>
        /// Creates a new tendon type whose id is one above db.MaxIfcId(). For example, if the
        /// highest id is 41, the new object gets 42. The GlobalId must not already be in the
        /// database.
        /// </summary>
        public static IfcTendonType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTendonTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> crossSectionArea_12, Entry<double> sheathDiameter_13) {
            var preexisting_0 = db.GetIfcIdForGuid(globalId_1);
            // An existing guid is an error here, not a reuse, unlike the content-deduplicating
            // Spawn of IfcTextLiteral. Callers that want reuse must look up the guid first.
            if (preexisting_0.HasValue)
                throw new System.Exception("IfcTendonType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            else
                return new IfcTendonType(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, nominalDiameter_11, crossSectionArea_12, sheathDiameter_13);
        }

        /// <summary>
        /// Parses one STEP record whose attribute strings are in data in order. Index 0 is skipped
        /// because the GlobalId arrives already parsed as globalId_1. Each attribute is parsed
        /// independently: a failure logs an error, substitutes a Null entry and clears the success
        /// flag, so one call reports every bad attribute. The object is still built and registered
        /// even when the flag is false.
        /// </summary>
        public static (bool, IfcBase) TryTendonTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) {
            bool success_0 = true;
            // Any position past the end of data is read as '$', the STEP unset marker. For
            // example, with data.Count 10, indices 10 to 12 all become '$'.
            string item_0 = (1 < data.Count) ? data[1]: "$";
            if (!ImportIO.TryFromIfcString(item_0, out Entry<IfcId> ownerHistory_2)) {
                success_0 = false;
                Messages.Handle(Messages.Type.Error, "IfcTendonType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item_0);
                // The fallback keeps the object constructible by pairing the Null state with
                // IfcId.Null.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item_0 = (2 < data.Count) ? data[2]: "$";
            if (!ImportIO.TryFromIfcString(item_0, out Entry<IfcId> name_3)) {
                success_0 = false;
                Messages.Handle(Messages.Type.Error, "IfcTendonType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item_0);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item_0 = (3 < data.Count) ? data[3]: "$";
            if (!ImportIO.TryFromIfcString(item_0, out Entry<IfcId> description_4)) {
                success_0 = false;
                Messages.Handle(Messages.Type.Error, "IfcTendonType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item_0);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item_0 = (4 < data.Count) ? data[4]: "$";
            if (!ImportIO.TryFromIfcString(item_0, out Entry<IfcId> applicableOccurrence_5)) {
                success_0 = false;
                Messages.Handle(Messages.Type.Error, "IfcTendonType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item_0);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item_0 = (5 < data.Count) ? data[5]: "$";
            if (!ImportIO.TryFromIfcString(item_0, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) {
                success_0 = false;
                Messages.Handle(Messages.Type.Error, "IfcTendonType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item_0);
                // List attributes fall back to a shared empty collection, so the Value is never a
                // null collection.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            item_0 = (6 < data.Count) ? data[6]: "$";
            if (!ImportIO.TryFromIfcString(item_0, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) {
                success_0 = false;
                Messages.Handle(Messages.Type.Error, "IfcTendonType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item_0);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            item_0 = (7 < data.Count) ? data[7]: "$";
            if (!ImportIO.TryFromIfcString(item_0, out Entry<IfcId> tag_8)) {
                success_0 = false;
                Messages.Handle(Messages.Type.Error, "IfcTendonType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item_0);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item_0 = (8 < data.Count) ? data[8]: "$";
            if (!ImportIO.TryFromIfcString(item_0, out Entry<IfcId> elementType_9)) {
                success_0 = false;
                Messages.Handle(Messages.Type.Error, "IfcTendonType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item_0);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item_0 = (9 < data.Count) ? data[9]: "$";
            if (!ImportIO.TryFromIfcString(item_0, out Entry<IfcTendonTypeEnum> predefinedType_10)) {
                success_0 = false;
                Messages.Handle(Messages.Type.Error, "IfcTendonType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcTendonTypeEnum> from " + item_0);
                // The NULL enum member is used as the value when the predefined type cannot be
                // parsed.
                predefinedType_10 = new Entry<IfcTendonTypeEnum>(DataEntry.Null, IfcTendonTypeEnum.NULL);
            }
            item_0 = (10 < data.Count) ? data[10]: "$";
            if (!ImportIO.TryFromIfcString(item_0, out Entry<double> nominalDiameter_11)) {
                success_0 = false;
                Messages.Handle(Messages.Type.Error, "IfcTendonType " + id.ToIfcString() + " : Cannot parse Entry<double> from " + item_0);
                // Numeric fallbacks pair the Null state with 0.0 as the value.
                nominalDiameter_11 = new Entry<double>(DataEntry.Null, 0.0);
            }
            item_0 = (11 < data.Count) ? data[11]: "$";
            if (!ImportIO.TryFromIfcString(item_0, out Entry<double> crossSectionArea_12)) {
                success_0 = false;
                Messages.Handle(Messages.Type.Error, "IfcTendonType " + id.ToIfcString() + " : Cannot parse Entry<double> from " + item_0);
                crossSectionArea_12 = new Entry<double>(DataEntry.Null, 0.0);
            }
            item_0 = (12 < data.Count) ? data[12]: "$";
            if (!ImportIO.TryFromIfcString(item_0, out Entry<double> sheathDiameter_13)) {
                success_0 = false;
                Messages.Handle(Messages.Type.Error, "IfcTendonType " + id.ToIfcString() + " : Cannot parse Entry<double> from " + item_0);
                sheathDiameter_13 = new Entry<double>(DataEntry.Null, 0.0);
            }
            // Uses the caller's id rather than MaxIfcId()+1, so imported objects keep the ids from
            // the file.
            return (success_0, new IfcTendonType(database,id,globalId_1,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10,nominalDiameter_11,crossSectionArea_12,sheathDiameter_13));
        }

        /// <summary>
        /// Writes one STEP line whose attribute order matches the parser's indices 0 to 12, which
        /// lets the output be read back by TryTendonTypeFromIfcString. Select-typed attributes are
        /// written through SelectToIfcString with the database.
        /// </summary>
        public override string ToString() {
            return this.IfcId.ToIfcString() + "= IFCTENDONTYPE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ApplicableOccurrence.SelectToIfcString(Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + ElementType.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + "," + NominalDiameter.ToIfcString() + "," + CrossSectionArea.ToIfcString() + "," + SheathDiameter.ToIfcString() + ");";
        }

        /// <summary>
        /// None of the four tendon attributes holds an entity reference, so the referenced ids are
        /// exactly those of the base type.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Recreates this object in another database, translating its own id and every reference
        /// through map. The enum and the three numbers carry no ids and are passed unchanged. The
        /// public constructor recomputes the hash and registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other) {
            var id_0 = this.IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            var elementType_9 = ElementType.IfcIdCopy(map);
            // The new object is not stored in a variable because registration in other happens
            // inside the constructor.
            new Ifc4x3Add2.IfcTendonType(other,id_0,GlobalId,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,PredefinedType,NominalDiameter,CrossSectionArea,SheathDiameter);
        }

        /// <summary>
        /// Identity-level equality: checks GlobalId and OwnerHistory first, since the content hash
        /// leaves them out, then falls through to the content comparison.
        /// </summary>
        public override bool SameData(IIfcBase item) {
            if (item == null) return false;
            if (!(item is IfcTendonType tt)) return false;
            if (GlobalId != tt.GlobalId) return false;
            if (OwnerHistory != tt.OwnerHistory) return false;
            return SameContent(tt);
        }

        /// <summary>
        /// Shallow comparison in which references are compared as ids, not by following them. Equal
        /// structures whose objects have different ids can therefore differ here; DeepEquals covers
        /// that case.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            if (item == null) return false;
            if (!(item is IfcTendonType tt)) return false;
            if (Name != tt.Name) return false;
            if (Description != tt.Description) return false;
            if (ApplicableOccurrence != tt.ApplicableOccurrence) return false;
            // HasPropertySets uses the set comparison, matching AddExpressSet in the hash.
            // RepresentationMaps is compared with ContentEquals and hashed with plain Add.
            if (!HasPropertySets.ContentEqualsExpressSet(tt.HasPropertySets)) return false;
            if (!RepresentationMaps.ContentEquals(tt.RepresentationMaps)) return false;
            if (Tag != tt.Tag) return false;
            if (ElementType != tt.ElementType) return false;
            if (PredefinedType != tt.PredefinedType) return false;
            if (NominalDiameter != tt.NominalDiameter) return false;
            if (CrossSectionArea != tt.CrossSectionArea) return false;
            if (SheathDiameter != tt.SheathDiameter) return false;
            return true;
        }

        /// <summary>
        /// Feeds into a CRC32 the same attributes that SameContent compares, in the same order.
        /// Each enum is added as a state byte, plus the value byte only when the state is Value. An
        /// unset PredefinedType therefore adds one byte and a set one adds two.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTendonTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> crossSectionArea_12, Entry<double> sheathDiameter_13) {
            var crc = new Obtevia.Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(applicableOccurrence_5);
            crc.AddExpressSet(hasPropertySets_6);
            crc.Add(representationMaps_7);
            crc.Add(tag_8);
            crc.Add(elementType_9);
            crc.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
            crc.Add(nominalDiameter_11);
            crc.Add(crossSectionArea_12);
            crc.Add(sheathDiameter_13);
            // The finished checksum becomes the contentHash passed to the base constructor.
            return crc.Inverse;
        }

        /// <summary>
        /// Returns no ids, because this type names no entity that it is added on to.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Mirrors ComputeContentHash, but references are hashed through the objects they point to,
        /// so structures with equal content can hash alike whatever their ids.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            var crc = new Obtevia.Crc32();
            crc.AddDeepHash(Database,Name,addOns);
            crc.AddDeepHash(Database,Description,addOns);
            crc.AddDeepHash(Database,ApplicableOccurrence,addOns);
            crc.AddDeepHashExpressSet(Database,HasPropertySets,addOns);
            crc.AddDeepHash(Database,RepresentationMaps,addOns);
            crc.AddDeepHash(Database,Tag,addOns);
            crc.AddDeepHash(Database,ElementType,addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
            crc.Add(NominalDiameter);
            crc.Add(CrossSectionArea);
            crc.Add(SheathDiameter);
            // Looks up the add-ons registered under this object's id. A null addOns map and a
            // missing key both give null.
            var addOnList_0 = (addOns != null) && (addOns.TryGetValue(IfcId, out List<IfcId> lk_0)) ? lk_0 : null;
            // Folds the add-ons' deep hash in as a set, so otherwise equal objects with different
            // add-ons can hash differently.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList_0, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Deep counterpart of SameContent. Each reference is compared through
        /// ImportDeepComparison, using this object's database and add-on map on one side and the
        /// other object's on the other. Scalar attributes are compared directly, and the add-on
        /// lists are compared last.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item == null) return false;
            if (!(item is IfcTendonType tt)) return false;
            if (!ImportDeepComparison.DeepEquals(Database,Name,thisAddOns,tt.Database,tt.Name,itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database,Description,thisAddOns,tt.Database,tt.Description,itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database,ApplicableOccurrence,thisAddOns,tt.Database,tt.ApplicableOccurrence,itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database,HasPropertySets,thisAddOns,tt.Database,tt.HasPropertySets,itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database,RepresentationMaps,thisAddOns,tt.Database,tt.RepresentationMaps,itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database,Tag,thisAddOns,tt.Database,tt.Tag,itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database,ElementType,thisAddOns,tt.Database,tt.ElementType,itemAddOns)) return false;
            // The tendon attributes hold no references, so a direct comparison is enough.
            if (PredefinedType != tt.PredefinedType) return false;
            if (NominalDiameter != tt.NominalDiameter) return false;
            if (CrossSectionArea != tt.CrossSectionArea) return false;
            if (SheathDiameter != tt.SheathDiameter) return false;
            // Each side looks up add-ons by its own id, because the two objects can have different
            // ids in different databases.
            var thisAdd_3 = (thisAddOns != null) && (thisAddOns.TryGetValue(IfcId, out List<IfcId> tAdd_3)) ? tAdd_3 : null;
            var itemAdd_3 = (itemAddOns != null) && (itemAddOns.TryGetValue(tt.IfcId, out List<IfcId> iAdd_3)) ? iAdd_3 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database,thisAdd_3, thisAddOns, tt.Database,itemAdd_3, itemAddOns, true);
        }
        }
}
