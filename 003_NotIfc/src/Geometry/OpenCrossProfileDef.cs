/*
 * Represents an open cross profile, an entity that exists only in the 4x3 schema. The class can
 * read one from a stored record or spawn a new one, and it keeps the widths, slopes, tags,
 * horizontal-width flag and offset point reference. On reading, absent values become null or
 * IfcId.Null, and each tag id is turned into text, with a null id giving a null string. Spawning
 * does the reverse and stores each non-null tag as its own string record. The earlier schema
 * versions throw.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;
using Ifc = Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    public sealed class OpenCrossProfileDef : ProfileDef
    {
        /// <summary>
        /// The flag is nullable because a read record may lack it, while Spawn always writes a
        /// value.
        /// </summary>
        public readonly bool? HorizontalWidths;
        /// <summary>
        /// This is null when the record has no widths or when the caller passed null to Spawn.
        /// </summary>
        public readonly ReadOnlyCollection<double> Widths;
        public readonly ReadOnlyCollection<double> Slopes;
        /// <summary>
        /// A single entry can be null where the stored tag id was null, or where the caller passed
        /// a null tag.
        /// </summary>
        public readonly ReadOnlyCollection<string> Tags;
        /// <summary>
        /// This is IfcId.Null when there is no offset point reference.
        /// </summary>
        public readonly IfcId OffsetPoint;

        public override ProfileDefId ProfileDefId => ProfileDefId.OpenCrossProfileDef;

        /// <summary>
        /// Tags are rebuilt into a new array of text, one entry per stored id in the same order,
        /// and the name is resolved through the record's database.
        /// </summary>
        public OpenCrossProfileDef(Ifc4x3Add2.IfcOpenCrossProfileDef item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.HorizontalWidths.HasValue ? item.HorizontalWidths.Value : null, item.Widths.HasValue ? item.Widths.Value : null, item.Slopes.HasValue ? item.Slopes.Value : null, item.Tags.HasValue ? new ReadOnlyCollection<string>(item.Tags.Value.Select(x => x.IsNull ? null : item.Database.GetString(x)).ToArray()) : null, item.OffsetPoint.HasValue ? item.OffsetPoint.Value : IfcId.Null) { }
        /// <summary>
        /// Only the name and profile type go to ProfileDef; the fields below keep the rest.
        /// </summary>
        private OpenCrossProfileDef(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcCommon.IfcProfileTypeEnum profileType, string? profileName, bool? horizontalWidths, ReadOnlyCollection<double> widths, ReadOnlyCollection<double> slopes, ReadOnlyCollection<string> tags, IfcId offsetPoint)
        : base(version, ifcId, profileType, profileName)
        {
            HorizontalWidths = horizontalWidths;
            Widths = widths;
            Slopes = slopes;
            Tags = tags;
            OffsetPoint = offsetPoint;
        }

        /// <summary>
        /// horizontalWidths is not nullable here, so a created record always has the flag as a
        /// Value entry.
        /// </summary>
        public static OpenCrossProfileDef Spawn(Database db, IfcCommon.IfcProfileTypeEnum profileType, string? profileName, bool horizontalWidths, ReadOnlyCollection<double> widths, ReadOnlyCollection<double> slopes, ReadOnlyCollection<string> tags, IfcId offsetPoint)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    // Both older schemas lack this entity, so each throws a plain Exception.
                    throw new Exception("Ifc2x3Tc1.IfcOpenCrossProfileDef does not exist.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    throw new Exception("Ifc4Add2Tc1.IfcOpenCrossProfileDef does not exist.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var db4x3add2 = db.Database4x3Add2;
                        // Tags are mapped one by one: for example, ["A", null] becomes [id of a
                        // new string record "A", IfcId.Null] inside a Value entry. A null list
                        // gives a Null entry whose null! payload is only a placeholder next to the
                        // Null flag.
                        var item = Ifc4x3Add2.IfcOpenCrossProfileDef.Spawn(
                            db4x3add2,
                            profileType.ConvertTo4x3Add2(),
                            profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db4x3add2, profileName).IfcId),
                            new Entry<bool>(DataEntry.Value, horizontalWidths),
                            widths == null ? new Entry<ReadOnlyCollection<double>>(DataEntry.Null, null!) : new Entry<ReadOnlyCollection<double>>(DataEntry.Value, widths),
                            slopes == null ? new Entry<ReadOnlyCollection<double>>(DataEntry.Null, null!) : new Entry<ReadOnlyCollection<double>>(DataEntry.Value, slopes),
                            tags == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null!) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(tags.Select(x => x == null ? IfcId.Null : Ifc4x3Add2.ObteviaString.Spawn(db4x3add2, x).IfcId).ToArray())),
                            offsetPoint.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, offsetPoint)
                        );
                        // The wrapper keeps the caller's collections, not the ids written to the
                        // record.
                        return new OpenCrossProfileDef(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, profileType, profileName, horizontalWidths, widths, slopes, tags, offsetPoint);
                    }
                default:
                    // Any version without a case above ends up here, and the exception message
                    // carries the version's name.
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
