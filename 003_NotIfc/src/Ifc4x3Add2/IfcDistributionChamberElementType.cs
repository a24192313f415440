/*
 * Represents one distribution chamber element type inside an Ifc4x3Add2 database, with the same
 * life cycle as the occurrence class: Spawn for new identities, a parser that rebuilds the type
 * from attribute strings, a text writer, a copy into another database, and shallow and deep
 * comparison and hashing. The public constructor computes a content hash from every attribute
 * except the id, GlobalId and OwnerHistory, passes it to the base class and then registers the
 * object. Two collection attributes set it apart: HasPropertySets is hashed and compared through
 * the ExpressSet helpers, while RepresentationMaps uses the plain ones, and each method keeps that
 * same split so hashes and equality stay consistent.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using static Obtevia.Messages;
using static NotIfc.SharedDeepComparison;
using static NotIfc.ImportDeepComparison;
using static NotIfc.SharedExtensions;
using static NotIfc.ImportIO;
using static NotIfc.ImportExtensions;
namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// IfcDistributionChamberElementType (defined in Ifc4x3Add2)
    /// </summary>
    public sealed class IfcDistributionChamberElementType : IfcDistributionFlowElementType
    {
        /// <summary>
        /// The only attribute declared here; it is written, hashed and compared like the others but
        /// contributes no ids to ReferencedIfcIds because it is an enum value.
        /// </summary>
        public readonly Entry<NotIfc.Ifc4x3Add2.IfcDistributionChamberElementTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcDistributionChamberElementType;
        }

        /// <summary>
        /// The content hash is worked out from the eight non-identity attributes before the base
        /// constructor runs, so types that differ only in GlobalId or OwnerHistory share it.
        /// </summary>
        public IfcDistributionChamberElementType(NotIfc.Ifc4x3Add2.IfcDatabase database, NotIfc.IfcId id,Obtevia.QGuid globalId_1, Entry<NotIfc.IfcId> ownerHistory_2, Entry<NotIfc.IfcId> name_3, Entry<NotIfc.IfcId> description_4, Entry<NotIfc.IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<NotIfc.IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<NotIfc.IfcId>> representationMaps_7, Entry<NotIfc.IfcId> tag_8, Entry<NotIfc.IfcId> elementType_9, Entry<NotIfc.Ifc4x3Add2.IfcDistributionChamberElementTypeEnum> predefinedType_10) :
            this(database,id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, 
                ComputeContentHash( name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            // Registration happens after PredefinedType is set in the private constructor, so the
            // database never holds a half-built object.
            AddToDatabase();
        }
        /// <summary>
        /// Only assigns fields; registration is left to the public constructor that calls it.
        /// </summary>
        private IfcDistributionChamberElementType(NotIfc.Ifc4x3Add2.IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid globalId_1, Entry<NotIfc.IfcId> ownerHistory_2, Entry<NotIfc.IfcId> name_3, Entry<NotIfc.IfcId> description_4, Entry<NotIfc.IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<NotIfc.IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<NotIfc.IfcId>> representationMaps_7, Entry<NotIfc.IfcId> tag_8, Entry<NotIfc.IfcId> elementType_9, Entry<NotIfc.Ifc4x3Add2.IfcDistributionChamberElementTypeEnum> predefinedType_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            (PredefinedType) = (predefinedType_10);
        }

        /// <summary>
        /// IfcDistributionChamberElementType.Spawn a new identity in Ifc4x3Add2
        /// </summary>
        public static IfcDistributionChamberElementType Spawn(IfcDatabase db,Obtevia.QGuid globalId_1, Entry<NotIfc.IfcId> ownerHistory_2, Entry<NotIfc.IfcId> name_3, Entry<NotIfc.IfcId> description_4, Entry<NotIfc.IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<NotIfc.IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<NotIfc.IfcId>> representationMaps_7, Entry<NotIfc.IfcId> tag_8, Entry<NotIfc.IfcId> elementType_9, Entry<NotIfc.Ifc4x3Add2.IfcDistributionChamberElementTypeEnum> predefinedType_10)
        {
            // Throws before any id is allocated when the GlobalId is already known, so a duplicate
            // leaves the database unchanged.
            if (db.GetIfcIdForGuid( globalId_1).HasValue)
                throw new System.Exception("IfcDistributionChamberElementType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // Allocates the next id after the current maximum, e.g. 41 becomes 42, and the public
            // constructor adds the type to db.
            return new IfcDistributionChamberElementType(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }
        /// <summary>
        /// IfcDistributionChamberElementType from IfcString conversion.
        /// Supports undefined attribute as "$".
        /// </summary>
        public static (bool, IfcBase) TryDistributionChamberElementTypeFromIfcString(IfcDatabase database, IfcId id,Obtevia.QGuid globalId_1, List<string> data)
        {
            string attributeString;
            // Becomes false on the first parse failure and never returns to true.
            bool ok = true;
            // Slot 0 holds the GlobalId, which arrives parsed as globalId_1; slots 1 to 9 follow
            // the ToString order. Any slot beyond data.Count reads as "$", so a list of 4 items
            // leaves slots 4 to 9 undefined instead of failing.
            attributeString =(1 < data.Count) ? data[1] : "$";
            if( !ImportIO.TryFromIfcString( attributeString, out Entry<NotIfc.IfcId> ownerHistory_2))
            {
                // Each failure is reported and replaced by a Null entry, and parsing continues so
                // every bad attribute is reported in one pass.
                ok = false;
                Handle(Type.Error, "IfcDistributionChamberElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attributeString );
                ownerHistory_2 = new Entry<NotIfc.IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
            }
            attributeString =(2 < data.Count) ? data[2] : "$";
            if( !ImportIO.TryFromIfcString( attributeString, out Entry<NotIfc.IfcId> name_3))
            {
                ok = false;
                Handle(Type.Error, "IfcDistributionChamberElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attributeString );
                name_3 = new Entry<NotIfc.IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
            }
            attributeString =(3 < data.Count) ? data[3] : "$";
            if( !ImportIO.TryFromIfcString( attributeString, out Entry<NotIfc.IfcId> description_4))
            {
                ok = false;
                Handle(Type.Error, "IfcDistributionChamberElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attributeString );
                description_4 = new Entry<NotIfc.IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
            }
            attributeString =(4 < data.Count) ? data[4] : "$";
            if( !ImportIO.TryFromIfcString( attributeString, out Entry<NotIfc.IfcId> applicableOccurrence_5))
            {
                ok = false;
                Handle(Type.Error, "IfcDistributionChamberElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attributeString );
                applicableOccurrence_5 = new Entry<NotIfc.IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
            }
            attributeString =(5 < data.Count) ? data[5] : "$";
            if( !ImportIO.TryFromIfcString( attributeString, out Entry<ReadOnlyCollection<NotIfc.IfcId>> hasPropertySets_6))
            {
                ok = false;
                Handle(Type.Error, "IfcDistributionChamberElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + attributeString );
                // Collection attributes fall back to ImportIO.EmptyIfcIdCollection with
                // DataEntry.Null, so later code sees an empty collection rather than a null one.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<NotIfc.IfcId>>(DataEntry.Null,ImportIO.EmptyIfcIdCollection);
            }
            attributeString =(6 < data.Count) ? data[6] : "$";
            if( !ImportIO.TryFromIfcString( attributeString, out Entry<ReadOnlyCollection<NotIfc.IfcId>> representationMaps_7))
            {
                ok = false;
                Handle(Type.Error, "IfcDistributionChamberElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + attributeString );
                representationMaps_7 = new Entry<ReadOnlyCollection<NotIfc.IfcId>>(DataEntry.Null,ImportIO.EmptyIfcIdCollection);
            }
            attributeString =(7 < data.Count) ? data[7] : "$";
            if( !ImportIO.TryFromIfcString( attributeString, out Entry<NotIfc.IfcId> tag_8))
            {
                ok = false;
                Handle(Type.Error, "IfcDistributionChamberElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attributeString );
                tag_8 = new Entry<NotIfc.IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
            }
            attributeString =(8 < data.Count) ? data[8] : "$";
            if( !ImportIO.TryFromIfcString( attributeString, out Entry<NotIfc.IfcId> elementType_9))
            {
                ok = false;
                Handle(Type.Error, "IfcDistributionChamberElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attributeString );
                elementType_9 = new Entry<NotIfc.IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
            }
            attributeString =(9 < data.Count) ? data[9] : "$";
            if( !ImportIO.TryFromIfcString( attributeString, out Entry<NotIfc.Ifc4x3Add2.IfcDistributionChamberElementTypeEnum> predefinedType_10))
            {
                ok = false;
                Handle(Type.Error, "IfcDistributionChamberElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcDistributionChamberElementTypeEnum> from " + attributeString );
                // The enum fallback combines DataEntry.Null with the enum's NULL member.
                predefinedType_10 = new Entry<NotIfc.Ifc4x3Add2.IfcDistributionChamberElementTypeEnum>(DataEntry.Null,NotIfc.Ifc4x3Add2.IfcDistributionChamberElementTypeEnum.NULL);
            }
            // The type is constructed and registered even when ok is false; the flag alone tells
            // the caller whether the input was clean.
            return (ok, new IfcDistributionChamberElementType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }
        /// <summary>
        /// ToString conversion.
        /// Converts to IfcString syntax.
        /// </summary>
        public override string ToString()
        {
            // Attribute order matches the parser's slot numbers; Name, Description,
            // ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with the
            // database, the rest through the plain writer.
            return ImportIO.ToIfcString(IfcId) 
                + "= IFCDISTRIBUTIONCHAMBERELEMENTTYPE(" 
                +global::ImportIO.ToIfcString(GlobalId) + ","
+ ImportIO.ToIfcString(OwnerHistory) + ","
+ ImportIO.SelectToIfcString(Name, Database) + ","
+ ImportIO.SelectToIfcString(Description, Database) + ","
+ ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
+ ImportIO.ToIfcString(HasPropertySets) + ","
+ ImportIO.ToIfcString(RepresentationMaps) + ","
+ ImportIO.SelectToIfcString(Tag, Database) + ","
+ ImportIO.SelectToIfcString(ElementType, Database) + ","
+ ImportIO.ToIfcString(PredefinedType) + ");";
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType holds no ids, so the list is exactly what the base class collects.
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// Add a copy of self to other database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every reference, the entity's own id included, is translated through map into the id
            // space of other before the copy is built.
            var id = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            // Collection attributes are translated the same way; GlobalId and PredefinedType are
            // passed unchanged since they are not database references.
            var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            var elementType_9 = ElementType.IfcIdCopy(map);
            // Uses the public constructor so the copy registers itself in other; nothing is
            // returned.
            new IfcDistributionChamberElementType(other,id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }

        /// <summary>
        /// Comparing references only.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            // Requires matching GlobalId and OwnerHistory before delegating to SameContent; any
            // mismatch or a different class yields false.
            if (item is IfcDistributionChamberElementType x)
                if( GlobalId == x.GlobalId)
                    if( OwnerHistory == x.OwnerHistory)
                    return SameContent(x);
            return false;
        }
        public override bool SameContent(IIfcBase item)
        {
            // Compares stored entries, so references match only by id; GlobalId and OwnerHistory
            // are excluded, matching the content hash.
            if (item is IfcDistributionChamberElementType x)
                if (Name == x.Name)
                    if (Description == x.Description)
                        if (ApplicableOccurrence == x.ApplicableOccurrence)
                            if (HasPropertySets.ContentEqualsExpressSet(x.HasPropertySets))
                                if (RepresentationMaps.ContentEquals(x.RepresentationMaps))
                                    if (Tag == x.Tag)
                                        if (ElementType == x.ElementType)
                                            if (PredefinedType == x.PredefinedType)
                    return true;
            return false;
        }
        /// <summary>
        /// Covers the same eight attributes that SameContent compares.
        /// </summary>
        private static uint ComputeContentHash( Entry<NotIfc.IfcId> name_3,Entry<NotIfc.IfcId> description_4,Entry<NotIfc.IfcId> applicableOccurrence_5,Entry<ReadOnlyCollection<NotIfc.IfcId>> hasPropertySets_6,Entry<ReadOnlyCollection<NotIfc.IfcId>> representationMaps_7,Entry<NotIfc.IfcId> tag_8,Entry<NotIfc.IfcId> elementType_9,Entry<NotIfc.Ifc4x3Add2.IfcDistributionChamberElementTypeEnum> predefinedType_10)
        {
            Crc32 h = new Crc32();
            h.Add(name_3);
            h.Add(description_4);
            h.Add(applicableOccurrence_5);
            h.AddExpressSet(hasPropertySets_6);
            h.Add(representationMaps_7);
            h.Add(tag_8);
            h.Add(elementType_9);
            // The flag byte is always hashed, the enum value only when set: an unset entry adds
            // one byte, a set entry two.
            h.Add( (byte) predefinedType_10.Data);
            if( predefinedType_10.Data == DataEntry.Value)
                h.Add((byte) predefinedType_10.Value);
            return h.Inverse;
        }
        /// <summary>
        /// Returning an empty sequence means this type is not attached as an add-on to any other
        /// entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Each reference is hashed by its target's deep content in Database rather than by id, so
        /// equivalent types stored under different ids can hash alike.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 h = new Crc32();
            h.AddDeepHash(Database, Name, addOns);
            h.AddDeepHash(Database, Description, addOns);
            h.AddDeepHash(Database, ApplicableOccurrence, addOns);
            // Matches the ExpressSet comparison used for HasPropertySets in DeepEquals, keeping
            // the deep hash consistent with deep equality.
            h.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            h.AddDeepHash(Database, RepresentationMaps, addOns);
            h.AddDeepHash(Database, Tag, addOns);
            h.AddDeepHash(Database, ElementType, addOns);
            h.Add((byte) PredefinedType.Data);
            if( PredefinedType.Data == DataEntry.Value)
                h.Add((byte) PredefinedType.Value);
            List<IfcId> ao;
            // A null dictionary or no entry for this id both give a null list.
            ao = (null != addOns) && addOns.TryGetValue( IfcId, out List<IfcId> y) ? y : null;
            h.Add(Database.DeepHashExpressSet( ao, addOns, true));
            return h.Inverse; // So that comparing 0 to none gives diffrent results
        }
        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Null and type checks come first, then attributes in DeepHash order, returning false
            // at the first difference.
            if (item is null)
                return false;
            if (!(item is IfcDistributionChamberElementType x))
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, x.Database, x.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, x.Database, x.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, x.Database, x.ApplicableOccurrence, itemAddOns))
                return false;
            // HasPropertySets is compared with the ExpressSet variant, as in DeepHash and
            // SameContent.
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns,
                x.Database, x.HasPropertySets, itemAddOns))
                return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, x.Database, x.RepresentationMaps, itemAddOns))
                return false;
            if (!Database.DeepEquals(Tag, thisAddOns, x.Database, x.Tag, itemAddOns))
                return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, x.Database, x.ElementType, itemAddOns))
                return false;
            // The enum is compared by value because it refers to no entity.
            if (PredefinedType != x.PredefinedType)
                return false;
            List<IfcId> thisAddOn;
            // Add-on lists are looked up per side, each in its own dictionary under its own id,
            // because the two types may belong to different databases.
            thisAddOn = ((null != thisAddOns) && thisAddOns.TryGetValue(IfcId, out List<IfcId> q)) ?
                q : null;
            List<IfcId> addOn;
            addOn = ((null != itemAddOns) && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> w)) ?
                w : null;
            return Database.DeepEqualsExpressSet(thisAddOn, thisAddOns,
                x.Database, addOn, itemAddOns, true);
        }
    } // gen IfcDistributionChamberElementType

} // namespace
