/*
 * Holds one vertical alignment segment in an IfcDatabase: two tags passed to the base class plus
 * six numbers and a predefined-type enum, all fixed at construction together with a content hash
 * computed from them. An object comes from three places. The public constructor hashes and
 * registers. Spawn returns an existing object with the same content or registers a new one under
 * the next free id. The string parser fills every attribute, logging bad ones, and always builds
 * an object. ToString writes the nine attributes in the order the parser reads them. The hash,
 * equality and deep-comparison methods walk the attributes in that same order.
 */
#pragma warning disable CS0105 // Using directive - not everything in this file is used, but many of its name spaces are 
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
#pragma warning restore CS0105

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// The base class receives the start and end tags and the content hash; this class adds the
    /// attributes that follow and the per-attribute comparison, hashing and copying logic.
    /// </summary>
    public sealed class IfcAlignmentVerticalSegment : IfcAlignmentParameterSegment
    {
        /// <summary>
        /// These fields are readonly and assigned only in the private constructor, so they hold the
        /// same entries the content hash was computed from.
        /// </summary>
        public readonly Entry<double> StartDistAlong;
        public readonly Entry<double> HorizontalLength;
        public readonly Entry<double> StartHeight;
        public readonly Entry<double> StartGradient;
        public readonly Entry<double> EndGradient;
        public readonly Entry<double> RadiusOfCurvature;
        /// <summary>
        /// Hashed as the byte of its Data state, followed by the byte of its Value only when Data
        /// is DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcAlignmentVerticalSegmentTypeEnum> PredefinedType;
        public override IfcClassId ClassId() { return IfcClassId.IfcAlignmentVerticalSegment; }

        /// <summary>
        /// Hashes the nine attributes, chains to the private constructor, then registers the
        /// object. The database and id are not part of the hash, so equal content in different
        /// databases hashes alike. The parser and AddCopyTo both create objects through this
        /// constructor, so their objects always end up in a database.
        /// </summary>
        public IfcAlignmentVerticalSegment(IfcDatabase database, IfcId id, Entry<IfcId> startTag_1, Entry<IfcId> endTag_2, Entry<double> startDistAlong_3, Entry<double> horizontalLength_4, Entry<double> startHeight_5, Entry<double> startGradient_6, Entry<double> endGradient_7, Entry<double> radiusOfCurvature_8, Entry<IfcAlignmentVerticalSegmentTypeEnum> predefinedType_9)
        : this(database, id, startTag_1, endTag_2, startDistAlong_3, horizontalLength_4, startHeight_5, startGradient_6, endGradient_7, radiusOfCurvature_8, predefinedType_9
        , ComputeContentHash(startTag_1, endTag_2, startDistAlong_3, horizontalLength_4, startHeight_5, startGradient_6, endGradient_7, radiusOfCurvature_8, predefinedType_9)
        ){
            // Registration runs after the private constructor has assigned every field, so the
            // database sees a fully built object.
            AddToDatabase();
        }

        /// <summary>
        /// Does not register the object, which lets Spawn build a probe with a null database and
        /// IfcId.Null purely for lookup.
        /// </summary>
        private IfcAlignmentVerticalSegment(IfcDatabase database, IfcId id, Entry<IfcId> startTag_1, Entry<IfcId> endTag_2, Entry<double> startDistAlong_3, Entry<double> horizontalLength_4, Entry<double> startHeight_5, Entry<double> startGradient_6, Entry<double> endGradient_7, Entry<double> radiusOfCurvature_8, Entry<IfcAlignmentVerticalSegmentTypeEnum> predefinedType_9, uint contentHash) 
        : base(database, id, startTag_1, endTag_2, contentHash)
        {
            StartDistAlong = startDistAlong_3;
            HorizontalLength = horizontalLength_4;
            StartHeight = startHeight_5;
            StartGradient = startGradient_6;
            EndGradient = endGradient_7;
            RadiusOfCurvature = radiusOfCurvature_8;
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Content-deduplicating factory: an object equal to the requested one is reused instead of
        /// creating a second copy.
        /// </summary>
        public static IfcAlignmentVerticalSegment Spawn(IfcDatabase db, Entry<IfcId> startTag_1, Entry<IfcId> endTag_2, Entry<double> startDistAlong_3, Entry<double> horizontalLength_4, Entry<double> startHeight_5, Entry<double> startGradient_6, Entry<double> endGradient_7, Entry<double> radiusOfCurvature_8, Entry<IfcAlignmentVerticalSegmentTypeEnum> predefinedType_9)
        {
            // The hash is computed once and shared by the probe and by the object that may be
            // created below.
            uint hash = ComputeContentHash(startTag_1, endTag_2, startDistAlong_3, horizontalLength_4, startHeight_5, startGradient_6, endGradient_7, radiusOfCurvature_8, predefinedType_9);
            // The probe is never added to the database; a null result from ExistingIfcId means no
            // object with this content exists.
            var candidates = db.ExistingIfcId(new IfcAlignmentVerticalSegment(null, IfcId.Null, startTag_1, endTag_2, startDistAlong_3, horizontalLength_4, startHeight_5, startGradient_6, endGradient_7, radiusOfCurvature_8, predefinedType_9, hash));
            // When several objects match, the one with the smallest id wins; for example
            // candidates 12 and 7 return object 7. The cast assumes the database holds an object
            // of this class under that id.
            if (candidates != null) { return (IfcAlignmentVerticalSegment)db.GetObject(new IfcId(candidates.Select(x => x.Id).Min())); }
            // New ids follow the current maximum, so a database whose highest id is 41 gives this
            // object id 42.
            IfcAlignmentVerticalSegment s = new IfcAlignmentVerticalSegment(db, new IfcId(db.MaxIfcId() + 1), startTag_1, endTag_2, startDistAlong_3, horizontalLength_4, startHeight_5, startGradient_6, endGradient_7, radiusOfCurvature_8, predefinedType_9, hash);
            // An explicit registration is needed because the private constructor used above does
            // not register.
            s.AddToDatabase();
            return s;
        }

        /// <summary>
        /// Maps data positions 0 to 8 onto the nine attributes in declaration order. A parse
        /// failure logs an error, clears the success flag and substitutes a Null entry, then
        /// parsing carries on so every bad attribute is reported. The object is built and
        /// registered even when the flag ends up false.
        /// </summary>
        public static (bool, IfcBase) TryAlignmentVerticalSegmentFromIfcString(IfcDatabase database, IfcId id, QGuid g, List<string> data)
        {
            bool t = true;
            string str;
            // A list shorter than nine entries is padded with "$": with Count 7, positions 7 and 8
            // are read as "$".
            str = (0 < data.Count ? data[0] : "$");
            Entry<IfcId> startTag_1;
            if (!ImportIO.TryFromIfcString(str, out startTag_1))
            {
                t = false; Messages.Handle(Messages.Type.Error, "IfcAlignmentVerticalSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                // Reference fallbacks carry DataEntry.Null with IfcId.Null as the value.
                startTag_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (1 < data.Count ? data[1] : "$");
            Entry<IfcId> endTag_2;
            if (!ImportIO.TryFromIfcString(str, out endTag_2))
            {
                t = false; Messages.Handle(Messages.Type.Error, "IfcAlignmentVerticalSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                endTag_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (2 < data.Count ? data[2] : "$");
            Entry<double> startDistAlong_3;
            if (!ImportIO.TryFromIfcString(str, out startDistAlong_3))
            {
                t = false; Messages.Handle(Messages.Type.Error, "IfcAlignmentVerticalSegment " + id.ToIfcString() + " : Cannot parse Entry<double> from " + str);
                // Numeric fallbacks carry DataEntry.Null with 0.0 as the value.
                startDistAlong_3 = new Entry<double>(DataEntry.Null, 0.0);
            }
            str = (3 < data.Count ? data[3] : "$");
            Entry<double> horizontalLength_4;
            if (!ImportIO.TryFromIfcString(str, out horizontalLength_4))
            {
                t = false; Messages.Handle(Messages.Type.Error, "IfcAlignmentVerticalSegment " + id.ToIfcString() + " : Cannot parse Entry<double> from " + str);
                horizontalLength_4 = new Entry<double>(DataEntry.Null, 0.0);
            }
            str = (4 < data.Count ? data[4] : "$");
            Entry<double> startHeight_5;
            if (!ImportIO.TryFromIfcString(str, out startHeight_5))
            {
                t = false; Messages.Handle(Messages.Type.Error, "IfcAlignmentVerticalSegment " + id.ToIfcString() + " : Cannot parse Entry<double> from " + str);
                startHeight_5 = new Entry<double>(DataEntry.Null, 0.0);
            }
            str = (5 < data.Count ? data[5] : "$");
            Entry<double> startGradient_6;
            if (!ImportIO.TryFromIfcString(str, out startGradient_6))
            {
                t = false; Messages.Handle(Messages.Type.Error, "IfcAlignmentVerticalSegment " + id.ToIfcString() + " : Cannot parse Entry<double> from " + str);
                startGradient_6 = new Entry<double>(DataEntry.Null, 0.0);
            }
            str = (6 < data.Count ? data[6] : "$");
            Entry<double> endGradient_7;
            if (!ImportIO.TryFromIfcString(str, out endGradient_7))
            {
                t = false; Messages.Handle(Messages.Type.Error, "IfcAlignmentVerticalSegment " + id.ToIfcString() + " : Cannot parse Entry<double> from " + str);
                endGradient_7 = new Entry<double>(DataEntry.Null, 0.0);
            }
            str = (7 < data.Count ? data[7] : "$");
            Entry<double> radiusOfCurvature_8;
            if (!ImportIO.TryFromIfcString(str, out radiusOfCurvature_8))
            {
                t = false; Messages.Handle(Messages.Type.Error, "IfcAlignmentVerticalSegment " + id.ToIfcString() + " : Cannot parse Entry<double> from " + str);
                radiusOfCurvature_8 = new Entry<double>(DataEntry.Null, 0.0);
            }
            str = (8 < data.Count ? data[8] : "$");
            Entry<IfcAlignmentVerticalSegmentTypeEnum> predefinedType_9;
            if (!ImportIO.TryFromIfcString(str, out predefinedType_9))
            {
                t = false; Messages.Handle(Messages.Type.Error, "IfcAlignmentVerticalSegment " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcAlignmentVerticalSegmentTypeEnum> from " + str);
                // Enum fallback is DataEntry.Null with the enum's NULL member.
                predefinedType_9 = new Entry<IfcAlignmentVerticalSegmentTypeEnum>(DataEntry.Null, IfcAlignmentVerticalSegmentTypeEnum.NULL);
            }
            // The flag is true only if all nine attributes parsed.
            return (t, new IfcAlignmentVerticalSegment(database, id, startTag_1, endTag_2, startDistAlong_3, horizontalLength_4, startHeight_5, startGradient_6, endGradient_7, radiusOfCurvature_8, predefinedType_9));
        }

        /// <summary>
        /// Produces the id text, then "= IFCALIGNMENTVERTICALSEGMENT(", the nine attributes
        /// comma-separated in the parser's order, then ");". The tags are written through the
        /// database with SelectToIfcString; the numbers and the enum use their own ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCALIGNMENTVERTICALSEGMENT(" +
                StartTag.SelectToIfcString(Database) + "," +
                EndTag.SelectToIfcString(Database) + "," +
                StartDistAlong.ToIfcString() + "," +
                HorizontalLength.ToIfcString() + "," +
                StartHeight.ToIfcString() + "," +
                StartGradient.ToIfcString() + "," +
                EndGradient.ToIfcString() + "," +
                RadiusOfCurvature.ToIfcString() + "," +
                PredefinedType.ToIfcString() + ");";
        }

        // Visit all IfcIds referenced by this function
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The attributes declared here are numbers and an enum, so this class adds no ids to
            // those the base reports.
            return base.ReferencedIfcIds();
        }

        // Copy this object to its matching object in another database (just make a new one on the other database).
        // (Create the structure of the other database to match this one, but unpopulated).
        // Called prior to Populate() when an object that is not the root is to be copied.
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // This object's id and both tags are translated through the map; the numeric and enum
            // entries are passed across unchanged.
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> TI_startTag_1_1_0 = StartTag.IfcIdCopy(map);
            Entry<IfcId> TI_endTag_2_1_0 = EndTag.IfcIdCopy(map);
            // The public constructor registers the copy in the other database, so the returned
            // reference is not needed.
            new IfcAlignmentVerticalSegment(other, id, TI_startTag_1_1_0, TI_endTag_2_1_0, StartDistAlong, HorizontalLength, StartHeight, StartGradient, EndGradient, RadiusOfCurvature, PredefinedType);
        }

        public override bool SameData(IIfcBase item)
        {
            // No global id or owner history reaches this class's base constructor, so data
            // equality is the same as content equality.
            return SameContent(item);
        }

        // Check whether all the data in this is in the item, except IfcIds, globalid, and ownerhistory.
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) { return false; }
            IfcAlignmentVerticalSegment x = item as IfcAlignmentVerticalSegment;
            if (x == null) { return false; }
            // Tags are compared as id entries, not by the content they refer to; DeepEquals
            // compares the referenced content instead.
            if (StartTag != x.StartTag) { return false; }
            if (EndTag != x.EndTag) { return false; }
            if (StartDistAlong != x.StartDistAlong) { return false; }
            if (HorizontalLength != x.HorizontalLength) { return false; }
            if (StartHeight != x.StartHeight) { return false; }
            if (StartGradient != x.StartGradient) { return false; }
            if (EndGradient != x.EndGradient) { return false; }
            if (RadiusOfCurvature != x.RadiusOfCurvature) { return false; }
            if (PredefinedType != x.PredefinedType) { return false; }
            return true;
        }

        // Note that the hash is supposed to be inverted at the end.
        private static uint ComputeContentHash(Entry<IfcId> startTag_1, Entry<IfcId> endTag_2, Entry<double> startDistAlong_3, Entry<double> horizontalLength_4, Entry<double> startHeight_5, Entry<double> startGradient_6, Entry<double> endGradient_7, Entry<double> radiusOfCurvature_8, Entry<IfcAlignmentVerticalSegmentTypeEnum> predefinedType_9)
        {
            // CRC over the attributes in declaration order; the final Inverse is what the
            // constructor and Spawn use as the content hash.
            Crc32 hash = new Crc32();
            hash.Add(startTag_1);
            hash.Add(endTag_2);
            hash.Add(startDistAlong_3);
            hash.Add(horizontalLength_4);
            hash.Add(startHeight_5);
            hash.Add(startGradient_6);
            hash.Add(endGradient_7);
            hash.Add(radiusOfCurvature_8);
            // Hashing the Data state separately keeps a Null enum and a present enum distinct even
            // when their stored values coincide.
            hash.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) { hash.Add((byte)predefinedType_9.Value); }
            return hash.Inverse;
        }

        // The IfcIds of the objects that are "Add onned" to this object. See DeepHash.
        public override IEnumerable<IfcId> AddOnTo()
        {
            // No object is an add-on of this one, so it contributes nothing to others' add-on
            // sets.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Like ComputeContentHash, except the tags are hashed through the database with
        /// AddDeepHash, so the referenced objects' content counts rather than their ids. The add-on
        /// set recorded for this id in addOns is then folded in.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            hash.AddDeepHash(Database, StartTag, addOns);
            hash.AddDeepHash(Database, EndTag, addOns);
            hash.Add(StartDistAlong);
            hash.Add(HorizontalLength);
            hash.Add(StartHeight);
            hash.Add(StartGradient);
            hash.Add(EndGradient);
            hash.Add(RadiusOfCurvature);
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) { hash.Add((byte)PredefinedType.Value); }
            List<IfcId> list;
            // A null addOns dictionary or a missing key both pass null as this object's add-on
            // list.
            var thisAddons = addOns != null && addOns.TryGetValue(IfcId, out list) ? list : null;
            hash.Add(Database.DeepHashExpressSet(thisAddons, addOns, true));
            return hash.Inverse;
        }
        /// <summary>
        /// Mirrors DeepHash: tags are compared through each object's own database, the other
        /// attributes directly, and the add-on sets last. Any mismatch returns false at once.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }
            IfcAlignmentVerticalSegment x = item as IfcAlignmentVerticalSegment;
            if (x == null) { return false; }
            if (!Database.DeepEquals(StartTag, thisAddOns, x.Database, x.StartTag, itemAddOns)) { return false; }
            if (!Database.DeepEquals(EndTag, thisAddOns, x.Database, x.EndTag, itemAddOns)) { return false; }
            if (StartDistAlong != x.StartDistAlong) { return false; }
            if (HorizontalLength != x.HorizontalLength) { return false; }
            if (StartHeight != x.StartHeight) { return false; }
            if (StartGradient != x.StartGradient) { return false; }
            if (EndGradient != x.EndGradient) { return false; }
            if (RadiusOfCurvature != x.RadiusOfCurvature) { return false; }
            if (PredefinedType != x.PredefinedType) { return false; }
            List<IfcId> xlist, ylist;
            // Each side looks up its own add-ons by its own id, since the two objects may sit in
            // different databases with different ids.
            var thisAddons = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out xlist) ? xlist : null;
            var itemAddons = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out ylist) ? ylist : null;
            return Database.DeepEqualsExpressSet(thisAddons, thisAddOns, x.Database, itemAddons, itemAddOns, true);
        }
    }
}
