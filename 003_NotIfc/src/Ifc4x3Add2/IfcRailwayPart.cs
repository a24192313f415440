using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    /**
    <summary>The element IfcRailwayPart represents a subpart of an IfcRailway, either IfcTrackElement or IfcRailwayElement.An IfcRailwayPart may be used to nest elements of the same type or to split an element into its major sections in a manner that supports individual placement and reporting.</summary>
    <remarks>
      
      <para> The IfcRailwayPart normally represents the <em>nest</em> of an IfcRailway, which can be IfcRailwayElement</para><ul>
<li>IfcTrackElement</li>
<li>IfcRailwayElement</li>
</ul><para> An IfcRailway is the container of IfcRailwayParts</para><ul>
<li>IfcRailwayPart</li>
</ul><para> An IfcRailwayPart is a special IfcFacilityPart with</para><ul>
<li>a defined PredefinedType [<em>controlled by enumeration IfcRailwayPartTypeEnum</em>]</li>
</ul>
      <img src="../../figures/alignment_segmentation.png"/>
      
      <para><strong>Figure 1: Segmenting a railway, here on the example of horizontal alignment, with railway parts. IfcRailwayPart segments may be identically superimposed with any combination of linear elements, like segmenting a track by profile of the vertical alignment, representing respectively climbing segments around a valley.</strong></para>
      
      <para> The positioning of the IfcRailwayPart depends upon the element it is a part of. All these defining elements inherit from IfcLinearElement, which is an element that is positioned along an IfcAlignment. An IfcRailwayPart can reference another IfcRailwayPart, where both have the same parent element (IfcTrackElement), using IfcRelReferencedInSpatialContainer, inheriting the alignment from the parent element (both track element and railway parts in- and outside the track element).</para>
      
      <para> Actually the positions of IfcRailwayParts are relative to the positions of the parent element, which may have an own alignment (be derived accordingly from a neighbor element), e.g.</para><ul>
<li>an IfcTrackElement parent may have its own IfcAlignment (IfcRelNests) deriving its position from a non-topological neighbor, or deriving it by an IfcRelReferencedInSpatialContainer relationship from a topological neighbor</li>
</ul><p>Furthermore the axis of IfcRailwayParts may be stated in local parent positioning, but as well be contributing to an own IfcAlignment to be relationally linked by an IfcRelNests relationship to the parent element or neighbors. For this purpose the IfcRailWayPart provides an own optional Axis attribute.</p><p>The following figure shows road example, for details refer to the respective section for IfcTrackElement and IfcRailwayElement.</p>
      <img src="../../figures/IfcRailwayPart_Relationships.png"/>
      
      <para><strong>Figure 2: IfcRailway with IfcTrackElement and IfcRailwayParts</strong></para>
      
      <para> The PredfinedType property allows to select a general track types</para><ul>
<li>FULLBEARINGTRACK –  For generic track element providing bearing capacity</li>
<li>TUNNELBEARINGTRACK – For track submerged in a tunnel providing bearing capacity</li>
<li>EMBANKMENTBEARINGTRACK – For track supported by embankments providing bearing capacity</li>
<li>BALLASTTRACK – For track on ballasted gravel or crushed rock providing bearing capacity</li>
<li>SLABTRACK – For track on compacted bitumen layer or concrete supported track providing bearing capacity</li>
<li>EMBEDDEDTRACK – For track enclosed by the road structure</li>
<li>DAMTRACK – For track laid on topmost part of a dam</li>
<li>COMPOSITE – For mix of different bearing capacities</li>
<li>FORM - Provisional, to be deprecated.</li>
<li>ENDOFTRACKMARKER – For marker at ends of track or interruption of track preventing railway machines to pass</li>
<li>TRACKCENTERLINE – For line representing the center of the track</li>
<li>TURNOUTCENTERLINE – For line representing the center of the turnout</li>
<li>USERDEFINED – For user-defined track type</li>
<li>NOTDEFINED – Not defined track type</li>
</ul><p>Besides this, there are attributes for position, nesting, geometry and geometry change using the existing IfcFacilityPart / IfcLinearElement attributes:</p>
      <img src="../figures/alignment_segmentation-changing_axis.png"/>
      
      <para><strong>Figure 3: IfcRailway example for attributes Axis and AlignmentFromParent per IfcRailwayPart</strong></para>
      
      <para> In the figure above the attributes provisionally double-stated for Axis per IfcRailwayPart individually and for AlignmentFromParent for parent element as follows</para><ul>
<li>Track = parent IfcTrackElement which has no IfcAlignment in this example (no position)</li>
<li>RP1a = IfcRailwayPart representing a segment of form 'bearing track' with own Axis / geometry as an IfcRailwayPart</li>
<li>RP2b = IfcRailwayPart representing a segment of form 'ballast track' with own Axis / geometry as an IfcRailwayPart nesting an own IfcAlignment as an alternative for position in case the segment is double-covered with an IfcAlignment or in case geometry has varying type (e.g. turnout, super-elevation).</li>
<li>Ax1 = IfcAlignment of IfcRailway with segmenting curve RP1a having a local placement relative to the IfcRailway (and not relative to the parent element)</li>
<li>Ax2 = IfcAlignment to allow changing axis of RP2b as a special case, providing an own IfcAlignment inside the IfcRailwayPart. The omitted or stated Axis attribute (name tbc) conveys Boolean information that the RailwayPart has a changing axis (considering AlignmentFromParent, needed for facilitating information exchange).</li>
</ul><p>These two alternatives for assigning the Axis can be used to indicate a changing axis. In case the RailwayPart's axis overlaps the IfcAlignment without changing the geometry, that axis does not have to be provided, as the element's IfcShapeRepresentation can be queried for an IfcAxis2Placement2D that provides the geometry for the course.</p><p> Further constraints apply for the geometry representation. RailwayElements have a mandatory shape representation.</p><ul>
<li>TrackElement – IfcCurveSegment (6B01) with PlacementType LINEAR or ANGULAR. </li>
<li>RailwayPart – IfcCurveSegment or pattern of curve segments (6B01) with PlacementType LINEAR or ANGULAR </li>
<li>RailwayPart – IfcSegmentedReferenceCurve (6B05) for representing vertical profile with curve segments of PlacementType HEIGHT and DISTANCEALONG </li>
<li>RailwayPart – IfcSurfaceCurveSweptAreaSolid (6A0E) with SweptArea</li>
</ul>
      
      
      <para><strong>IFC4.3: new entity</strong></para>
    </remarks>
  */
    public sealed class IfcRailwayPart : IfcFacilityPart
    {
        /// <summary>
        /// Identifies the concrete entity kind so callers can switch on it without type tests.
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcRailwayPart; }
        /// <summary>PredefinedType: an optional type with predefined value -> [AttributeDefinition( "IfcRailwayPartTypeEnum" )] IfcRailwayPartTypeEnum.</summary>
        public readonly Entry<IfcRailwayPartTypeEnum> PredefinedType;
        /// <summary>
        /// Public constructor: it computes the content hash from the attributes, then registers the
        /// instance with the database through AddToDatabase. Every path that creates an
        /// IfcRailwayPart through this overload (Spawn, text parsing, copying) therefore ends up
        /// inside the given database.
        /// </summary>
        public IfcRailwayPart(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcFacilityUsageEnum> usageType_10, Entry<IfcRailwayPartTypeEnum> predefinedType_11) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, usageType_10, predefinedType_11, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, usageType_10, predefinedType_11)) { AddToDatabase(); }
        /// <summary>
        /// Hash-taking constructor: it only assigns fields and does not call AddToDatabase, so on
        /// its own it never registers the instance. The public overload calls it first and
        /// registers afterwards.
        /// </summary>
        IfcRailwayPart(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcFacilityUsageEnum> usageType_10, Entry<IfcRailwayPartTypeEnum> predefinedType_11, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, usageType_10, contentHash)
        {
            PredefinedType = predefinedType_11;
        }
        /// <summary>
        /// Creates a new railway part with a fresh id one above the database's current maximum. For
        /// example, if MaxIfcId is 41, the new part gets id 42.
        /// </summary>
        static public IfcRailwayPart Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcFacilityUsageEnum> usageType_10, Entry<IfcRailwayPartTypeEnum> predefinedType_11)
        {
            // A global id may occur only once per database, so a duplicate throws before any id is
            // taken or any instance is registered.
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new System.Exception("IfcRailwayPart.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcRailwayPart(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, usageType_10, predefinedType_11);
        }
        /// <summary>
        /// Parses the attribute list of one IFCRAILWAYPART record. Index 0 holds the global id,
        /// which the caller has already parsed into globalId_1, so reading starts at index 1. The
        /// first value of the result is false if any field failed to parse, but an instance is
        /// still built and registered.
        /// </summary>
        static public (bool, IfcBase) TryRailwayPartFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            // A list that is too short is read as "$" for the missing field. A truncated record
            // therefore yields unset attributes rather than an index error.
            string c_2 = 1 >= data.Count ? "$" : data[1];
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(c_2, out ownerHistory_2))
            {
                // A field that fails to parse is logged as a warning and stored as Null so the
                // remaining fields can still be read. Only the success flag records the failure.
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRailwayPart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c_2);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            string c_3 = 2 >= data.Count ? "$" : data[2];
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(c_3, out name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRailwayPart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c_3);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            string c_4 = 3 >= data.Count ? "$" : data[3];
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(c_4, out description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRailwayPart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c_4);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            string c_5 = 4 >= data.Count ? "$" : data[4];
            Entry<IfcId> objectType_5;
            if (!ImportIO.TryFromIfcString(c_5, out objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRailwayPart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c_5);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            string c_6 = 5 >= data.Count ? "$" : data[5];
            Entry<IfcId> objectPlacement_6;
            if (!ImportIO.TryFromIfcString(c_6, out objectPlacement_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRailwayPart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c_6);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            string c_7 = 6 >= data.Count ? "$" : data[6];
            Entry<IfcId> representation_7;
            if (!ImportIO.TryFromIfcString(c_7, out representation_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRailwayPart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c_7);
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            string c_8 = 7 >= data.Count ? "$" : data[7];
            Entry<IfcId> longName_8;
            if (!ImportIO.TryFromIfcString(c_8, out longName_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRailwayPart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c_8);
                longName_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            string c_9 = 8 >= data.Count ? "$" : data[8];
            Entry<IfcElementCompositionEnum> compositionType_9;
            if (!ImportIO.TryFromIfcString(c_9, out compositionType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRailwayPart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcElementCompositionEnum> from " + c_9);
                // Enumeration fields fall back to DataEntry.Null paired with the enum's NULL
                // member, which mirrors the id fields' fallback.
                compositionType_9 = new Entry<IfcElementCompositionEnum>(DataEntry.Null, IfcElementCompositionEnum.NULL);
            }
            string c_10 = 9 >= data.Count ? "$" : data[9];
            Entry<IfcFacilityUsageEnum> usageType_10;
            if (!ImportIO.TryFromIfcString(c_10, out usageType_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRailwayPart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcFacilityUsageEnum> from " + c_10);
                usageType_10 = new Entry<IfcFacilityUsageEnum>(DataEntry.Null, IfcFacilityUsageEnum.NULL);
            }
            string c_11 = 10 >= data.Count ? "$" : data[10];
            Entry<IfcRailwayPartTypeEnum> predefinedType_11;
            if (!ImportIO.TryFromIfcString(c_11, out predefinedType_11))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRailwayPart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcRailwayPartTypeEnum> from " + c_11);
                predefinedType_11 = new Entry<IfcRailwayPartTypeEnum>(DataEntry.Null, IfcRailwayPartTypeEnum.NULL);
            }
            // This runs whether or not every field parsed, so a partly broken record still enters
            // the database with Null in the failed slots.
            return (success, new IfcRailwayPart(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, usageType_10, predefinedType_11));
        }
        public override string ToString()
        {
            // Writes the fields in the same order that TryRailwayPartFromIfcString reads them, so
            // output can be parsed back. Any change here must be made to both methods. Name,
            // Description, ObjectType and LongName go through SelectToIfcString with the database,
            // while the other fields are written directly.
            return ImportIO.ToIfcString(IfcId) + "= IFCRAILWAYPART("
            + global::ImportIO.ToIfcString(GlobalId) + ","
            + ImportIO.ToIfcString(OwnerHistory) + ","
            + ImportIO.SelectToIfcString(Name, Database) + ","
            + ImportIO.SelectToIfcString(Description, Database) + ","
            + ImportIO.SelectToIfcString(ObjectType, Database) + ","
            + ImportIO.ToIfcString(ObjectPlacement) + ","
            + ImportIO.ToIfcString(Representation) + ","
            + ImportIO.SelectToIfcString(LongName, Database) + ","
            + ImportIO.ToIfcString(CompositionType) + ","
            + ImportIO.ToIfcString(UsageType) + ","
            + ImportIO.ToIfcString(PredefinedType) + ");";
        }
        /// <summary>
        /// Adds no references beyond the base class; PredefinedType is an enumeration, not an id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var it in base.ReferencedIfcIds()) yield return it;
        }
        /// <summary>
        /// Copies this part into another database. The part's own id and every id-valued attribute
        /// are remapped through map. CompositionType, UsageType and PredefinedType hold no ids, so
        /// they are passed over unchanged. The constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId ifcId_3 = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> objectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
            Entry<IfcId> objectPlacement_6 = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
            Entry<IfcId> representation_7 = ImportExtensions.IfcIdCopy(Representation, map);
            Entry<IfcId> longName_8 = ImportExtensions.IfcIdCopy(LongName, map);
            new IfcRailwayPart(other, ifcId_3, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, CompositionType, UsageType, PredefinedType);
        }
        /// <summary>
        /// Full equality: GlobalId and OwnerHistory must match, and so must every attribute checked
        /// by SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null && item is IfcRailwayPart ifcRailwayPart_2 && GlobalId == ifcRailwayPart_2.GlobalId && OwnerHistory == ifcRailwayPart_2.OwnerHistory)
                return SameContent(ifcRailwayPart_2);
            return false;
        }
        /// <summary>
        /// Content equality deliberately ignores GlobalId and OwnerHistory, so two parts with
        /// different identity but the same attributes compare equal. Referenced ids are compared as
        /// ids, not by what they point to.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcRailwayPart ifcRailwayPart_2 && Name == ifcRailwayPart_2.Name && Description == ifcRailwayPart_2.Description && ObjectType == ifcRailwayPart_2.ObjectType && ObjectPlacement == ifcRailwayPart_2.ObjectPlacement && Representation == ifcRailwayPart_2.Representation && LongName == ifcRailwayPart_2.LongName && CompositionType == ifcRailwayPart_2.CompositionType && UsageType == ifcRailwayPart_2.UsageType && PredefinedType == ifcRailwayPart_2.PredefinedType)
                return true;
            return false;
        }
        /// <summary>
        /// Hashes the same attributes that SameContent compares, and in the same way excludes
        /// GlobalId and OwnerHistory. Equal content therefore gives an equal hash. Adding a
        /// compared attribute requires adding it here too.
        /// </summary>
        static private uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcFacilityUsageEnum> usageType_10, Entry<IfcRailwayPartTypeEnum> predefinedType_11)
        {
            global::Obtevia.Crc32 crc32_2 = new global::Obtevia.Crc32();
            ImportIO.Add(crc32_2, name_3);
            ImportIO.Add(crc32_2, description_4);
            ImportIO.Add(crc32_2, objectType_5);
            ImportIO.Add(crc32_2, objectPlacement_6);
            ImportIO.Add(crc32_2, representation_7);
            ImportIO.Add(crc32_2, longName_8);
            // The entry state byte is hashed before the value, and the value only when the state
            // is DataEntry.Value. This keeps a set enum apart from an unset one, and a stale value
            // in a Null entry cannot change the hash.
            crc32_2.Add((byte)compositionType_9.Data);
            if (compositionType_9.Data == DataEntry.Value)
                crc32_2.Add((byte)compositionType_9.Value);
            crc32_2.Add((byte)usageType_10.Data);
            if (usageType_10.Data == DataEntry.Value)
                crc32_2.Add((byte)usageType_10.Value);
            crc32_2.Add((byte)predefinedType_11.Data);
            if (predefinedType_11.Data == DataEntry.Value)
                crc32_2.Add((byte)predefinedType_11.Value);
            return crc32_2.Inverse;
        }
        /// <summary>
        /// This entity is never an add-on to other instances.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Unlike ComputeContentHash, this hashes what the referenced ids resolve to in Database
        /// rather than the id numbers. The result therefore stays the same across databases that
        /// number entities differently. The enum fields are hashed exactly as in
        /// ComputeContentHash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            global::Obtevia.Crc32 crc32_2 = new global::Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc32_2, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc32_2, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc32_2, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc32_2, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(crc32_2, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(crc32_2, Database, LongName, addOns);
            crc32_2.Add((byte)CompositionType.Data);
            if (CompositionType.Data == DataEntry.Value)
                crc32_2.Add((byte)CompositionType.Value);
            crc32_2.Add((byte)UsageType.Data);
            if (UsageType.Data == DataEntry.Value)
                crc32_2.Add((byte)UsageType.Value);
            crc32_2.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc32_2.Add((byte)PredefinedType.Value);
            // Add-ons registered for this part's id are hashed as a set; a missing map or entry
            // counts as null.
            var addOns_2 = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> c_3) ? c_3 : null;
            crc32_2.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns_2, addOns, true));
            return crc32_2.Inverse;
        }
        /// <summary>
        /// Deep counterpart of SameContent: referenced entities are compared through each side's
        /// own database and add-on map. GlobalId and OwnerHistory are still ignored.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcRailwayPart ifcRailwayPart_2)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, ifcRailwayPart_2.Database, ifcRailwayPart_2.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, ifcRailwayPart_2.Database, ifcRailwayPart_2.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, ifcRailwayPart_2.Database, ifcRailwayPart_2.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, ifcRailwayPart_2.Database, ifcRailwayPart_2.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, ifcRailwayPart_2.Database, ifcRailwayPart_2.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, LongName, thisAddOns, ifcRailwayPart_2.Database, ifcRailwayPart_2.LongName, itemAddOns)) return false;
            // Enum fields hold no references, so plain entry equality is enough here.
            if (CompositionType != ifcRailwayPart_2.CompositionType) return false;
            if (UsageType != ifcRailwayPart_2.UsageType) return false;
            if (PredefinedType != ifcRailwayPart_2.PredefinedType) return false;
            // Each side looks up its add-ons under its own id and in its own map, since the two
            // databases may number entities differently.
            var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> c_4) ? c_4 : null;
            var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(ifcRailwayPart_2.IfcId, out List<IfcId> c_5) ? c_5 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, ifcRailwayPart_2.Database, itemAddOn, itemAddOns, true);
        }
    }
}
