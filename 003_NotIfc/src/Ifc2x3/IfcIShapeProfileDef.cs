/*
 * Models an I-shaped profile entity: a profile type, two references (ProfileName, Position) and
 * five numeric dimensions on top of the parameterized-profile base. An instance is built in one of
 * three ways. The public constructor registers itself in its database. Spawn first looks for an
 * entity with equal content and reuses the lowest matching id. The text parser turns eight string
 * fields into entries and logs any field it cannot read. ComputeContentHash and SameContent work
 * on the attribute values as they are stored. DeepHash and DeepEquals resolve references through
 * the database and fold in each entity's add-ons, so equal content in two databases compares
 * equal. AddCopyTo rebuilds the entity in another database, renumbering ids through a shared map.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Not sealed, so the constructor taking a precomputed hash is protected and SameContent checks
    /// ClassId as well as the runtime type.
    /// </summary>
    public class IfcIShapeProfileDef : IfcParameterizedProfileDef
    {
        /// <summary>
        /// Each dimension is an Entry that pairs a DataEntry state with a double. The parser stores
        /// DataEntry.Null with 0 when it cannot read a field.
        /// </summary>
        public readonly Entry<double> OverallWidth;
        public readonly Entry<double> OverallDepth;
        public readonly Entry<double> WebThickness;
        public readonly Entry<double> FlangeThickness;
        public readonly Entry<double> FilletRadius;
        public override IfcClassId ClassId() { return IfcClassId.IfcIShapeProfileDef; }
        /// <summary>
        /// Computes the content hash from the arguments, passes it down the constructor chain and
        /// then calls AddToDatabase. Every object built through this constructor is therefore
        /// registered, including those made by the parser and by AddCopyTo.
        /// </summary>
        public IfcIShapeProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> overallWidth_4, Entry<double> overallDepth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8) : 
				this(database, id, profileType_1, profileName_2, position_3, overallWidth_4, overallDepth_5, webThickness_6, flangeThickness_7, filletRadius_8, ComputeContentHash(profileType_1, profileName_2, position_3, overallWidth_4, overallDepth_5, webThickness_6, flangeThickness_7, filletRadius_8))
        { 
            AddToDatabase(); 
        }

        /// <summary>
        /// Takes the hash ready-made and does not register the object. Spawn relies on this to
        /// build a lookup probe with a null database and IfcId.Null.
        /// </summary>
        protected IfcIShapeProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> overallWidth_4, Entry<double> overallDepth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, uint contentHash) : base(database, id, profileType_1, profileName_2, position_3, contentHash)
        {
            OverallWidth = overallWidth_4;
            OverallDepth = overallDepth_5;
            WebThickness = webThickness_6;
            FlangeThickness = flangeThickness_7;
            FilletRadius = filletRadius_8;
        }

        /// <summary>Creates a new instance of type <see cref="IfcIShapeProfileDef"/>.
        ///  Searches the database for an <see cref="IfcIShapeProfileDef"/> with the same data as the arguments (regardless of their <see cref="NotIfc.IfcId"/>).
        ///  Creates and adds an instance if not found.</summary>
        public static IfcIShapeProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> overallWidth_4, Entry<double> overallDepth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8)
        {
            // The hash is computed once and shared by the probe and, if needed, the new item.
            uint contentHash = ComputeContentHash(profileType_1, profileName_2, position_3, overallWidth_4, overallDepth_5, webThickness_6, flangeThickness_7, filletRadius_8);
            // ExistingIfcId returns null when no stored entity matches the probe's content.
            var existing = db.ExistingIfcId(new IfcIShapeProfileDef(null, IfcId.Null, profileType_1, profileName_2, position_3, overallWidth_4, overallDepth_5, webThickness_6, flangeThickness_7, filletRadius_8, contentHash));
            // When several stored entities match, the smallest id is taken; for matches #12 and #7
            // the result is #7. The cast assumes the object stored under that id is of this type.
            if (existing != null) return (IfcIShapeProfileDef)db.GetObject(new IfcId(existing.Select((x) => (x.Id)).Min()));
            // The new id is one past the database's current maximum, e.g. a maximum of 41 gives
            // #42. Because this constructor does not register, AddToDatabase is called explicitly
            // on the next line.
            var item = new IfcIShapeProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, position_3, overallWidth_4, overallDepth_5, webThickness_6, flangeThickness_7, filletRadius_8, contentHash);
            item.AddToDatabase();
            return item;
        }

        /// <summary>Tries reading an instance of <see cref="IfcIShapeProfileDef"/> from an ifc string. Expects IfcId ( ProfileType, ProfileName, Position, OverallWidth, OverallDepth, WebThickness, FlangeThickness, FilletRadius ) as the data.</summary>
        public static (bool, IfcBase) TryIShapeProfileDefFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
        {
            // Stays true only if all eight fields parse. A failed field logs an error and gets a
            // Null entry, so an entity is still built and returned.
            bool parsed = true;
            // ProfileType
            string p = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(p, out Entry<NotIfc.Ifc2x3.IfcProfileTypeEnum> profileType_1))
            {
                parsed = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcIShapeProfileDef " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcProfileTypeEnum> from " + p);
                // The enum fallback is the NULL member marked as DataEntry.Null, matching the Null
                // handling in the hashes.
                profileType_1 = new Entry<NotIfc.Ifc2x3.IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
            }

            // ProfileName
            p = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(p, out Entry<NotIfc.IfcId> profileName_2))
            {
                parsed = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcIShapeProfileDef " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p);
                profileName_2 = new Entry<NotIfc.IfcId>(DataEntry.Null, IfcId.Null);
            }

            // Position
            p = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(p, out Entry<NotIfc.IfcId> position_3))
            {
                parsed = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcIShapeProfileDef " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p);
                position_3 = new Entry<NotIfc.IfcId>(DataEntry.Null, IfcId.Null);
            }

            // OverallWidth
            p = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(p, out Entry<double> overallWidth_4))
            {
                parsed = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcIShapeProfileDef " + id.ToIfcString() + " : Cannot parse Entry<double> from " + p);
                overallWidth_4 = new Entry<double>(DataEntry.Null, 0);
            }

            // OverallDepth
            p = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(p, out Entry<double> overallDepth_5))
            {
                parsed = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcIShapeProfileDef " + id.ToIfcString() + " : Cannot parse Entry<double> from " + p);
                overallDepth_5 = new Entry<double>(DataEntry.Null, 0);
            }

            // WebThickness
            p = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(p, out Entry<double> webThickness_6))
            {
                parsed = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcIShapeProfileDef " + id.ToIfcString() + " : Cannot parse Entry<double> from " + p);
                webThickness_6 = new Entry<double>(DataEntry.Null, 0);
            }

            // FlangeThickness
            p = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(p, out Entry<double> flangeThickness_7))
            {
                parsed = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcIShapeProfileDef " + id.ToIfcString() + " : Cannot parse Entry<double> from " + p);
                flangeThickness_7 = new Entry<double>(DataEntry.Null, 0);
            }

            // FilletRadius
            p = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(p, out Entry<double> filletRadius_8))
            {
                parsed = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcIShapeProfileDef " + id.ToIfcString() + " : Cannot parse Entry<double> from " + p);
                filletRadius_8 = new Entry<double>(DataEntry.Null, 0);
            }
            // Built through the public constructor, so the entity is added to the database even
            // when parsed is false; the caller receives both the flag and the object.
            return (parsed, new IfcIShapeProfileDef(database, id, profileType_1, profileName_2, position_3, overallWidth_4, overallDepth_5, webThickness_6, flangeThickness_7, filletRadius_8));
        }

        /// <summary>Serialization as step spf format</summary>
        public override string ToString()
        {
            // Writes fields in the same order the parser reads them. ProfileName goes through
            // SelectToIfcString with the Database, while the other fields use ToIfcString.
            return IfcId.ToIfcString() + "= IFCISHAPEPROFILEDEF("
                + ImportIO.ToIfcString(ProfileType) + ","
                + ImportIO.SelectToIfcString(ProfileName, Database) + ","
                + ImportIO.ToIfcString(Position) + ","
                + ImportIO.ToIfcString(OverallWidth) + ","
                + ImportIO.ToIfcString(OverallDepth) + ","
                + ImportIO.ToIfcString(WebThickness) + ","
                + ImportIO.ToIfcString(FlangeThickness) + ","
                + ImportIO.ToIfcString(FilletRadius)
                + ");";
        }

        /// <summary>IfcId values of all IFC entities referenced from this entity.</summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Adds nothing to the base list, because the five dimensions are plain numbers rather
            // than references.
            return base.ReferencedIfcIds();
        }

        /// <summary>Add copy of this entity to a database. References are added accordingly to map or added as default if entity does not exist in map. Added entry is saved to map.</summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Only the id and the two references are translated through map. ProfileType and the
            // dimensions are copied as they are, and the public constructor registers the copy in
            // other.
            var id = IfcId.IfcIdCopy(map);
            var profileName_2 = ProfileName.IfcIdCopy(map);
            var position_3 = Position.IfcIdCopy(map);
            var _ = new IfcIShapeProfileDef(other, id, ProfileType, profileName_2, position_3, OverallWidth, OverallDepth, WebThickness, FlangeThickness, FilletRadius);
        }

        /// <summary>Pointers to same data</summary>
        public override bool SameData(IIfcBase item)
        {
            // Equal to SameContent because this entity has no identity attributes such as a
            // GlobalId or owner history.
            return SameContent(item);
        }

        /// <summary>Equals ignoring identity, for example Guid</summary>
        public override bool SameContent(IIfcBase item)
        {
            // The ClassId test rejects a derived type that passes the type pattern but reports a
            // different class. Fields are then compared in declaration order.
            if(item is IfcIShapeProfileDef it && IfcClassId.IfcIShapeProfileDef == it.ClassId())
            {
                if(ProfileType == it.ProfileType)
                {
                    if(ProfileName == it.ProfileName)
                    {
                        if(Position == it.Position)
                        {
                            if(OverallWidth == it.OverallWidth)
                            {
                                if(OverallDepth == it.OverallDepth)
                                {
                                    if(WebThickness == it.WebThickness)
                                    {
                                        if(FlangeThickness == it.FlangeThickness)
                                        {
                                            if(FilletRadius == it.FilletRadius)
                                            {
                                             return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>Compute static hash for data. </summary>
        private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> overallWidth_4, Entry<double> overallDepth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8)
        {
            var hash = new Obtevia.Crc32();
            // The enum contributes its Data state and, only when the state is Value, its value
            // byte. Two Null entries therefore hash the same whatever placeholder they hold.
            hash.Add((byte)profileType_1.Data);
            if(profileType_1.Data == DataEntry.Value) hash.Add((byte)profileType_1.Value);
            hash.Add(profileName_2);
            hash.Add(position_3);
            hash.Add(overallWidth_4);
            hash.Add(overallDepth_5);
            hash.Add(webThickness_6);
            hash.Add(flangeThickness_7);
            hash.Add(filletRadius_8);
            return hash.Inverse;
        }

        /// <summary>Returns all aggregations and also AddOn'd items in schema defined order.</summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            // Adds nothing, because this entity carries no aggregations or add-on items.
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        /// <summary>Computes hash code for comparing and grouping entities in deep comparison of databases. Ignores attributes like Guid and ownership entries. AddOns are entities that as base are not subject to comparison but rather are added to another item before comparison.</summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Unlike ComputeContentHash, ProfileName and Position are hashed through AddDeepHash
            // against the Database and addOns instead of by raw id.
            var hash = new Obtevia.Crc32();
            hash.Add((byte)ProfileType.Data);
            if(ProfileType.Data == DataEntry.Value) hash.Add((byte)ProfileType.Value);
            ImportDeepComparison.AddDeepHash(hash, Database, ProfileName, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Position, addOns);
            hash.Add(OverallWidth);
            hash.Add(OverallDepth);
            hash.Add(WebThickness);
            hash.Add(FlangeThickness);
            hash.Add(FilletRadius);
            // The add-on list for this entity is null when addOns is null or has no entry for this
            // IfcId. The hash of that list, as a set, is folded in last.
            var itemAddOns = (null != addOns && addOns.TryGetValue(IfcId, out List<IfcId> theseAddOns)) ? theseAddOns : null;
            hash.Add(Database.DeepHashExpressSet(itemAddOns, addOns, true));
            return hash.Inverse;
        }

        /// <summary>Comparing contents of aggregated items recursively.</summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Checks fields in the same order as DeepHash, comparing references across the two
            // databases.
            if(item is null) return false;
            IfcIShapeProfileDef it = item as IfcIShapeProfileDef;
            if(it is null) return false;
            if(IfcClassId.IfcIShapeProfileDef != it.ClassId()) return false; // Redundant for leaf classes
            if(ProfileType != it.ProfileType) return false;
            if(!Database.DeepEquals(ProfileName, thisAddOns, it.Database, it.ProfileName, itemAddOns)) return false;
            if(!Database.DeepEquals(Position, thisAddOns, it.Database, it.Position, itemAddOns)) return false;
            if(OverallWidth != it.OverallWidth) return false;
            if(OverallDepth != it.OverallDepth) return false;
            if(WebThickness != it.WebThickness) return false;
            if(FlangeThickness != it.FlangeThickness) return false;
            if(FilletRadius != it.FilletRadius) return false;
            // Each side looks up its add-ons in its own dictionary under its own id. The two lists
            // are then compared as a set.
            var thisItemAddOns = (null != thisAddOns && thisAddOns.TryGetValue(IfcId, out List<IfcId> tia)) ? tia : null;
            var itemItemAddOns = (null != itemAddOns && itemAddOns.TryGetValue(it.IfcId, out List<IfcId> ia)) ? ia : null;
            return Database.DeepEqualsExpressSet(thisItemAddOns, thisAddOns, it.Database, itemItemAddOns, itemAddOns, true);
        }

    }
}
