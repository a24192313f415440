/*
 * Represents a horizontal alignment segment: start and end tags, a start point reference, five
 * numeric parameters and a predefined type enum. It handles creation, parsing, serialization,
 * copying and comparison of that segment. Spawn deduplicates: it hashes the content, probes the
 * database with an unregistered instance, and returns the lowest-id existing match before creating
 * anything. The public constructor computes the CRC32 content hash and calls AddToDatabase; the
 * private one takes a precomputed hash and makes no such call, which lets Spawn build a probe
 * without a database. The content and deep equality and hash methods all cover the same nine
 * attributes, and the deep variants route references through the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static Obtevia.Messages;
namespace NotIfc.Ifc4x3Add2 {
public sealed class 
IfcAlignmentHorizontalSegment : 
IfcAlignmentParameterSegment {
    /// # StartPoint
    /// Point defining the start location of the horizontal alignment segment
    public readonly Entry<IfcId> StartPoint;
    
    /// # StartDirection
    /// Angle defining the start direction of the horizontal alignment segment
    public readonly Entry<double> StartDirection;
    
    /// # StartRadiusOfCurvature
    /// The radius of curvature at the start of the horizontal alignment segment
    public readonly Entry<double> StartRadiusOfCurvature;
    
    /// # EndRadiusOfCurvature
    /// The radius of curvature at the end of the horizontal alignment segment
    public readonly Entry<double> EndRadiusOfCurvature;
    
    /// # SegmentLength
    /// The length of the segment along the horizontal alignment
    public readonly Entry<double> SegmentLength;
    
    /// # GravityCenterLineHeight
    /// The height of the gravity center line
    public readonly Entry<double> GravityCenterLineHeight;
    
    /// # PredefinedType
    /// Identifies the predefined types of horizontal curve shapes.
    public readonly Entry<IfcAlignmentHorizontalSegmentTypeEnum> PredefinedType;
    public override IfcClassId ClassId( ) {
        return IfcClassId.IfcAlignmentHorizontalSegment;
    }

    /// # Constructor
    /// Creates #IfcAlignmentHorizontalSegment and adds it to database.  
    /// Uses #ComputeContentHash to generate content hash
    public IfcAlignmentHorizontalSegment( IfcDatabase database, IfcId id, Entry<IfcId>  startTag_1, Entry<IfcId>  endTag_2, Entry<IfcId>  startPoint_3, Entry<Double>  startDirection_4, Entry<Double>  startRadiusOfCurvature_5, Entry<Double>  endRadiusOfCurvature_6, Entry<Double>  segmentLength_7, Entry<Double>  gravityCenterLineHeight_8, Entry<IfcAlignmentHorizontalSegmentTypeEnum>  predefinedType_9) 
        : this( database, id, startTag_1, endTag_2, startPoint_3, startDirection_4, startRadiusOfCurvature_5, endRadiusOfCurvature_6, segmentLength_7, gravityCenterLineHeight_8, predefinedType_9, ComputeContentHash( startTag_1, endTag_2, startPoint_3, startDirection_4, startRadiusOfCurvature_5, endRadiusOfCurvature_6, segmentLength_7, gravityCenterLineHeight_8, predefinedType_9)) {
        // Registration comes after the private constructor has assigned every field, so
        // AddToDatabase receives a fully initialised instance.
        AddToDatabase();
    }


    /// # Constructor
    /// now with contentHash, this is the constructor used by #Spawn()
    private IfcAlignmentHorizontalSegment( IfcDatabase database, IfcId id, Entry<IfcId>  startTag_1, Entry<IfcId>  endTag_2, Entry<IfcId>  startPoint_3, Entry<Double>  startDirection_4, Entry<Double>  startRadiusOfCurvature_5, Entry<Double>  endRadiusOfCurvature_6, Entry<Double>  segmentLength_7, Entry<Double>  gravityCenterLineHeight_8, Entry<IfcAlignmentHorizontalSegmentTypeEnum>  predefinedType_9, uint contentHash) 
        : base( database, id, startTag_1, endTag_2, contentHash) {
        // The segment-specific fields are stored here, while the base keeps only StartTag, EndTag
        // and the hash. This constructor does not call AddToDatabase, so Spawn can use it for a
        // throwaway probe with a null database.
        StartPoint = startPoint_3;
        StartDirection = startDirection_4;
        StartRadiusOfCurvature = startRadiusOfCurvature_5;
        EndRadiusOfCurvature = endRadiusOfCurvature_6;
        SegmentLength = segmentLength_7;
        GravityCenterLineHeight = gravityCenterLineHeight_8;
        PredefinedType = predefinedType_9;
    }


    /// # Spawn
    /// Create #IfcAlignmentHorizontalSegment, but make sure that return value is part of database.  
    /// If a object with the same content already exists, that is returned.
    public static IfcAlignmentHorizontalSegment Spawn( IfcDatabase db, Entry<IfcId>  startTag_1, Entry<IfcId>  endTag_2, Entry<IfcId>  startPoint_3, Entry<Double>  startDirection_4, Entry<Double>  startRadiusOfCurvature_5, Entry<Double>  endRadiusOfCurvature_6, Entry<Double>  segmentLength_7, Entry<Double>  gravityCenterLineHeight_8, Entry<IfcAlignmentHorizontalSegmentTypeEnum>  predefinedType_9) {
        // The hash is computed once and reused for both the probe and, when no match exists, the
        // new object.
        var contentHash = ComputeContentHash( startTag_1, endTag_2, startPoint_3, startDirection_4, startRadiusOfCurvature_5, endRadiusOfCurvature_6, segmentLength_7, gravityCenterLineHeight_8, predefinedType_9);
        // The probe has a null database and IfcId.Null and is never registered; it serves only as
        // the lookup key for ExistingIfcId. When matches exist, the one with the smallest id is
        // returned and nothing new is created; for example, matches #12 and #7 give #7.
        if( db.ExistingIfcId( new IfcAlignmentHorizontalSegment( null, IfcId.Null, startTag_1, endTag_2, startPoint_3, startDirection_4, startRadiusOfCurvature_5, endRadiusOfCurvature_6, segmentLength_7, gravityCenterLineHeight_8, predefinedType_9, contentHash)) is {} old)
            return (IfcAlignmentHorizontalSegment)db.GetObject(
                new IfcId(
                    old.Select( x => x.Id).Min()));
        // Otherwise the new id is the current maximum plus one, so #41 gives #42. The private
        // constructor makes no AddToDatabase call itself, so registration here comes from the
        // explicit call on the next line.
        var newObj = new IfcAlignmentHorizontalSegment( db, new IfcId( db.MaxIfcId()+1), startTag_1, endTag_2, startPoint_3, startDirection_4, startRadiusOfCurvature_5, endRadiusOfCurvature_6, segmentLength_7, gravityCenterLineHeight_8, predefinedType_9, contentHash);
        newObj.AddToDatabase();
        return newObj;
    }

    public static ( bool, IfcBase)
        TryAlignmentHorizontalSegmentFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data) {
        bool ok = true;
        // No GlobalId is read from data, so parsing starts at position 0. Positions 0 and 1 are
        // the start and end tags, 2 is the start point, 3 to 7 are the five numeric parameters,
        // and 8 is the predefined type. A list shorter than nine reads the remaining positions as
        // "$"; for example, seven strings leave gravity center line height and predefined type
        // read as "$".
        string v = (0 < data.Count) ? data[0] : "$";
        if (!ImportIO.TryFromIfcString( v, out Entry<IfcId> startTag_1)) {
            ok = false;
            Handle( Messages.Type.Warning, "IfcAlignmentHorizontalSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + v);
            // Failures do not abort. The flag turns false, a warning with the entity id and raw
            // text is reported, and the attribute gets a null entry, so the entity is still built.
            startTag_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        v = (1 < data.Count) ? data[1] : "$";
        if (!ImportIO.TryFromIfcString( v, out Entry<IfcId> endTag_2)) {
            ok = false;
            Handle( Messages.Type.Warning, "IfcAlignmentHorizontalSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + v);
            endTag_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        v = (2 < data.Count) ? data[2] : "$";
        if (!ImportIO.TryFromIfcString( v, out Entry<IfcId> startPoint_3)) {
            ok = false;
            Handle( Messages.Type.Warning, "IfcAlignmentHorizontalSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + v);
            startPoint_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        v = (3 < data.Count) ? data[3] : "$";
        if (!ImportIO.TryFromIfcString( v, out Entry<double>  startDirection_4)) {
            ok = false;
            Handle( Messages.Type.Warning, "IfcAlignmentHorizontalSegment " + id.ToIfcString() + " : Cannot parse Entry<double> from " + v);
            // For numeric attributes the fallback is a DataEntry.Null entry holding 0.0.
            startDirection_4 = new Entry<double>(DataEntry.Null, 0.0);
        }
        v = (4 < data.Count) ? data[4] : "$";
        if (!ImportIO.TryFromIfcString( v, out Entry<double>  startRadiusOfCurvature_5)) {
            ok = false;
            Handle( Messages.Type.Warning, "IfcAlignmentHorizontalSegment " + id.ToIfcString() + " : Cannot parse Entry<double> from " + v);
            startRadiusOfCurvature_5 = new Entry<double>(DataEntry.Null, 0.0);
        }
        v = (5 < data.Count) ? data[5] : "$";
        if (!ImportIO.TryFromIfcString( v, out Entry<double> endRadiusOfCurvature_6)) {
            ok = false;
            Handle( Messages.Type.Warning, "IfcAlignmentHorizontalSegment " + id.ToIfcString() + " : Cannot parse Entry<double> from " + v);
            endRadiusOfCurvature_6 = new Entry<double>(DataEntry.Null, 0.0);
        }
        v = (6 < data.Count) ? data[6] : "$";
        if (!ImportIO.TryFromIfcString( v, out Entry<double> segmentLength_7)) {
            ok = false;
            Handle( Messages.Type.Warning, "IfcAlignmentHorizontalSegment " + id.ToIfcString() + " : Cannot parse Entry<double> from " + v);
            segmentLength_7 = new Entry<double>(DataEntry.Null, 0.0);
        }
        v = (7 < data.Count) ? data[7] : "$";
        if (!ImportIO.TryFromIfcString( v, out Entry<double> gravityCenterLineHeight_8)) {
            ok = false;
            Handle( Messages.Type.Warning, "IfcAlignmentHorizontalSegment " + id.ToIfcString() + " : Cannot parse Entry<double> from " + v);
            gravityCenterLineHeight_8 = new Entry<double>(DataEntry.Null, 0.0);
        }
        v = (8 < data.Count) ? data[8] : "$";
        if (!ImportIO.TryFromIfcString( v, out Entry<IfcAlignmentHorizontalSegmentTypeEnum> predefinedType_9)) {
            ok = false;
            Handle( Messages.Type.Warning, "IfcAlignmentHorizontalSegment " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcAlignmentHorizontalSegmentTypeEnum> from " + v);
            // For the enum the fallback is a DataEntry.Null entry holding the NULL member.
            predefinedType_9 = new Entry<IfcAlignmentHorizontalSegmentTypeEnum>(DataEntry.Null, IfcAlignmentHorizontalSegmentTypeEnum.NULL);
        }
        // Built through the public constructor under the given id, so the parsed entity is hashed
        // and registered without the existing-content lookup that Spawn performs.
        return ( ok, new IfcAlignmentHorizontalSegment( database, id, startTag_1, endTag_2, startPoint_3, startDirection_4, startRadiusOfCurvature_5, endRadiusOfCurvature_6, segmentLength_7, gravityCenterLineHeight_8, predefinedType_9));
    }

    /// # To String
    /// Generate IFC-compliant string from this instance. 
    /// This String can be used to create an IFC file.
    public override String ToString() {
        // Attribute order matches the parser's positions 0 to 8. The two tags go through
        // SelectToIfcString with the database, and everything else uses plain ToIfcString.
        return "" // instantiate string
            + IfcId.ToIfcString() + "= IFCALIGNMENTHORIZONTALSEGMENT(" // constructor and start of attribute list
            + StartTag.SelectToIfcString( Database)
            + "," + EndTag.SelectToIfcString( Database)
            + "," + StartPoint.ToIfcString()
            + "," + StartDirection.ToIfcString()
            + "," + StartRadiusOfCurvature.ToIfcString()
            + "," + EndRadiusOfCurvature.ToIfcString()
            + "," + SegmentLength.ToIfcString()
            + "," + GravityCenterLineHeight.ToIfcString()
            + "," + PredefinedType.ToIfcString()
            + ");";
    }

    /// # Referenced IfcIds
    /// Return IfcIds being referenced by this instance.
    public override IEnumerable<IfcId> ReferencedIfcIds() {
        // The base yields StartTag and EndTag when they hold a non-null id. StartPoint is added
        // below under the same rule, and the numeric and enum attributes never contribute ids.
        foreach( IfcId id in base.ReferencedIfcIds())
            yield return id;
        if( StartPoint.Data == DataEntry.Value
            && !StartPoint.Value.IsNull)
            yield return StartPoint.Value;

    }

    /// # Add Copy To
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
        // Only the entity's own id and its three id-valued entries pass through IfcIdCopy with the
        // map; the doubles and the enum entry are passed as they stand. The public constructor
        // registers the copy in other without the lookup that Spawn performs.
        var nId = IfcId.IfcIdCopy(  map);
        Entry<IfcId> newStartTag_1 = StartTag.IfcIdCopy( map);
        Entry<IfcId> newEndTag_2 = EndTag.IfcIdCopy( map);
        Entry<IfcId> newStartPoint_3 = StartPoint.IfcIdCopy( map);
        new IfcAlignmentHorizontalSegment( other, nId, newStartTag_1, newEndTag_2, newStartPoint_3, StartDirection, StartRadiusOfCurvature, EndRadiusOfCurvature, SegmentLength, GravityCenterLineHeight, PredefinedType);
    }

    /// # Same Data
    /// Calls SameContent.
    public override bool SameData(IIfcBase item) {
        // With no GlobalId or owner history to compare, SameData is the same test as SameContent.
        return SameContent( item);
    }

    /// # Same Content
    /// Compares StartTag, EndTag, StartPoint, StartDirection, StartRadiusOfCurvature, EndRadiusOfCurvature, SegmentLength, GravityCenterLineHeight, and PredefinedType
    public override bool SameContent(IIfcBase item) {
        // Null, or an object of another type, is never equal.
        if( item == null)
            return false;
        if( !(item is IfcAlignmentHorizontalSegment _alignmentHorizontalSegment))
            return false;
        // Compares the same nine attributes that ComputeContentHash covers, in the same order, and
        // returns false at the first mismatch.
        if( StartTag != _alignmentHorizontalSegment.StartTag)
            return false;
        if( EndTag != _alignmentHorizontalSegment.EndTag)
            return false;
        if( StartPoint != _alignmentHorizontalSegment.StartPoint)
            return false;
        if( StartDirection != _alignmentHorizontalSegment.StartDirection)
            return false;
        if( StartRadiusOfCurvature != _alignmentHorizontalSegment.StartRadiusOfCurvature)
            return false;
        if( EndRadiusOfCurvature != _alignmentHorizontalSegment.EndRadiusOfCurvature)
            return false;
        if( SegmentLength != _alignmentHorizontalSegment.SegmentLength)
            return false;
        if( GravityCenterLineHeight != _alignmentHorizontalSegment.GravityCenterLineHeight)
            return false;
        return PredefinedType == _alignmentHorizontalSegment.PredefinedType;
    }

    /// # ComputeContentHash
    private static uint ComputeContentHash( Entry<IfcId>  startTag_1, Entry<IfcId>  endTag_2, Entry<IfcId>  startPoint_3, Entry<Double>  startDirection_4, Entry<Double>  startRadiusOfCurvature_5, Entry<Double>  endRadiusOfCurvature_6, Entry<Double>  segmentLength_7, Entry<Double>  gravityCenterLineHeight_8, Entry<IfcAlignmentHorizontalSegmentTypeEnum>  predefinedType_9) {
        // The order is fixed: tags, then start point, then the five numbers, then the enum.
        // Changing it changes the hash values produced.
        var crc = new Crc32();
        crc.Add( startTag_1);
        crc.Add( endTag_2);
        crc.Add( startPoint_3);
        crc.Add( startDirection_4);
        crc.Add( startRadiusOfCurvature_5);
        crc.Add( endRadiusOfCurvature_6);
        crc.Add( segmentLength_7);
        crc.Add( gravityCenterLineHeight_8);
        // The enum is hashed as its data tag byte, plus its value byte only when the tag is
        // DataEntry.Value. As a result, two entries with the same non-Value tag hash alike
        // whatever value they hold.
        crc.Add( (byte)predefinedType_9.Data);
        if( predefinedType_9.Data == DataEntry.Value)
            crc.Add( (byte)predefinedType_9.Value);
        return crc.Inverse;
    }

    /// <summary>
    /// This segment names no other entity that it is attached to as an add-on.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() {
        return Enumerable.Empty<IfcId>();
    }

    /// # Deep Hash
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
        // References go through AddDeepHash with the database and the add-on map. The numeric
        // attributes and the enum are added directly, the enum in the same tag-then-value form
        // that ComputeContentHash uses.
        Crc32 crc = new Crc32();
        crc.AddDeepHash( Database, StartTag, addOns);
        crc.AddDeepHash( Database, EndTag, addOns);
        crc.AddDeepHash( Database, StartPoint, addOns);
        crc.Add( StartDirection);
        crc.Add( StartRadiusOfCurvature);
        crc.Add( EndRadiusOfCurvature);
        crc.Add( SegmentLength);
        crc.Add( GravityCenterLineHeight);
        crc.Add( (byte)PredefinedType.Data);
        if( PredefinedType.Data == DataEntry.Value)
            crc.Add( (byte)PredefinedType.Value);
        // Add-ons are looked up under this entity's IfcId. A null map or a missing key passes null
        // to DeepHashExpressSet, whose result is mixed in last.
        List<IfcId> subAddOns = ((addOns != null && addOns.TryGetValue( IfcId, out var addon))) ? addon : null;
        crc.Add( Database.DeepHashExpressSet( subAddOns, addOns, true));
        return crc.Inverse;
    }

    /// # Deep Equals
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false) {
        // Null, or an object of another type, is never equal.
        if( item == null)
            return false;
        if( !(item is IfcAlignmentHorizontalSegment _alignmentHorizontalSegment))
            return false;
        // Each reference in a pair is resolved in its own segment's database, so the two segments
        // may belong to different databases. The first mismatch ends the check.
        if( !Database.DeepEquals( StartTag, thisAddOns, _alignmentHorizontalSegment.Database, _alignmentHorizontalSegment.StartTag, itemAddOns))
            return false;
        if( !Database.DeepEquals( EndTag, thisAddOns, _alignmentHorizontalSegment.Database, _alignmentHorizontalSegment.EndTag, itemAddOns))
            return false;
        if( !Database.DeepEquals( StartPoint, thisAddOns, _alignmentHorizontalSegment.Database, _alignmentHorizontalSegment.StartPoint, itemAddOns))
            return false;
        // Numeric and enum attributes are compared directly as entries, in the same order that
        // DeepHash adds them.
        if( StartDirection != _alignmentHorizontalSegment.StartDirection)
            return false;
        if( StartRadiusOfCurvature != _alignmentHorizontalSegment.StartRadiusOfCurvature)
            return false;
        if( EndRadiusOfCurvature != _alignmentHorizontalSegment.EndRadiusOfCurvature)
            return false;
        if( SegmentLength != _alignmentHorizontalSegment.SegmentLength)
            return false;
        if( GravityCenterLineHeight != _alignmentHorizontalSegment.GravityCenterLineHeight)
            return false;
        if( PredefinedType != _alignmentHorizontalSegment.PredefinedType)
            return false;
        // Each side's add-on list comes from its own map under its own IfcId, because matching
        // entities can have different ids in different databases.
        var subAddOns = ((thisAddOns != null && thisAddOns.TryGetValue( IfcId, out var addon))) ? addon : null;
        var thatAddOns = ((itemAddOns != null && itemAddOns.TryGetValue( _alignmentHorizontalSegment.IfcId, out var itemAddon))) ? itemAddon : null;
        return Database.DeepEqualsExpressSet( subAddOns, thisAddOns, _alignmentHorizontalSegment.Database, thatAddOns, itemAddOns, true);
    }
}
}
