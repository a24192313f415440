/*
 * Defines two IFC entity classes, a parameterized U-shaped profile and a valve element, which live
 * in an IfcDatabase and share one life cycle. Each is built either through its public constructor,
 * which computes a CRC32 content hash and registers the object, or through Spawn, which assigns a
 * fresh id one above MaxIfcId. The profile's Spawn first reuses a stored equal profile, while the
 * valve's Spawn throws on a global id the database already holds. Import runs through the
 * Try...FromIfcString methods, which read positional attribute strings and fall back to null
 * entries on failure, and ToString writes the same attributes back in the same order. Equality
 * comes in three strengths: SameData, SameContent over exactly the attributes the content hash
 * covers, and DeepHash/DeepEquals, which follow referenced ids and add-on lists into the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NotIfc;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary><para>   
    /// Parameterized profile defining a U profile with constant flange and web thicknesses.
    ///  The fillet is the curve that transitions area into the flange and the web. The default 
    ///  value for the slope of the flange's inner surface relative to the flange's outer surface 
    ///  is 0.0, meaning a rectangular cross section.
    /// </para>
    /// <para>   HISTORY
    /// </para>
    /// <para>   New entity in IFC4.
    /// </para>
    /// </summary>
    public sealed class IfcUShapeProfileDef : IfcParameterizedProfileDef
    {
        /// <summary>
        /// <para>
        /// Overall depth of the u profile, in the Y direction.
        /// </para>
        /// </summary>
        public readonly Entry<double> Depth;
        /// <summary>
        /// <para>
        /// Width of the flange of the U profile, in the X direction.
        /// </para>
        /// </summary>
        public readonly Entry<double> FlangeWidth;
        /// <summary>
        /// <para>
        /// Thickness of the web of the U profile, measured along the X direction.
        /// </para>
        /// </summary>
        public readonly Entry<double> WebThickness;
        /// <summary>
        /// <para>
        /// Thickness of the flange of the U profile, measured along the Y direction.
        /// </para>
        /// </summary>
        public readonly Entry<double> FlangeThickness;
        /// <summary>
        /// <para>
        /// Centre line radius between the flange and the web of the U profile.
        /// </para>
        /// </summary>
        public readonly Entry<double> FilletRadius;
        /// <summary>
        /// <para>
        /// Radius of the two outer edges of the u profile.
        /// </para>
        /// </summary>
        public readonly Entry<double> EdgeRadius;
        /// <summary>
        /// <para>
        /// Slope of the flange's inner surface with respect to the flange's outer surface.
        /// </para>
        /// </summary>
        public readonly Entry<double> FlangeSlope;

        /// <summary>
        /// Reports the concrete entity kind, overriding the base class, so callers can tell a U
        /// profile apart from other parameterized profiles.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcUShapeProfileDef;
        }
        /// <summary>
        /// Computes the content hash from all ten attributes, passes it to the private constructor,
        /// then registers the finished object in database. Every caller of this constructor
        /// therefore adds the object as a side effect, including the import and copy paths below.
        /// </summary>
        public IfcUShapeProfileDef(IfcDatabase database,IfcId id,Entry<Ifc4x3Add2.IfcProfileTypeEnum> profileType_1,Entry<IfcId> profileName_2,Entry<IfcId> position_3,Entry<double> depth_4,Entry<double> flangeWidth_5,Entry<double> webThickness_6,Entry<double> flangeThickness_7,Entry<double> filletRadius_8,Entry<double> edgeRadius_9,Entry<double> flangeSlope_10):
            this(database, id, profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, edgeRadius_9,flangeSlope_10, ComputeContentHash(profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, edgeRadius_9,flangeSlope_10))
        {
            // Constructor chaining runs the private constructor first, so registration only
            // happens once every field has been set.
            AddToDatabase();
        }
		/// <summary>
		/// Stores fields without touching the database. Spawn relies on this to build a throwaway
		/// probe with a null database and IfcId.Null purely for lookup.
		/// </summary>
		private IfcUShapeProfileDef(IfcDatabase database,IfcId id,Entry<Ifc4x3Add2.IfcProfileTypeEnum> profileType_1,Entry<IfcId> profileName_2,Entry<IfcId> position_3,Entry<double> depth_4,Entry<double> flangeWidth_5,Entry<double> webThickness_6,Entry<double> flangeThickness_7,Entry<double> filletRadius_8,Entry<double> edgeRadius_9,Entry<double> flangeSlope_10, uint contentHash):
            base(database, id, profileType_1, profileName_2, position_3, contentHash)
        {
            // Profile type, name and position are handed to the base class; only the seven
            // U-profile dimensions are kept in this class.
            Depth = depth_4;
            FlangeWidth = flangeWidth_5;
            WebThickness = webThickness_6;
            FlangeThickness = flangeThickness_7;
            FilletRadius = filletRadius_8;
            EdgeRadius = edgeRadius_9;
            FlangeSlope = flangeSlope_10;
        }
        /// <summary>
        /// Returns a stored equal profile when the database already has one; otherwise it creates
        /// and registers a new one. Identical geometry is thereby shared rather than duplicated.
        /// </summary>
        public static IfcUShapeProfileDef Spawn(IfcDatabase db,Entry<Ifc4x3Add2.IfcProfileTypeEnum> profileType_1,Entry<IfcId> profileName_2,Entry<IfcId> position_3,Entry<double> depth_4,Entry<double> flangeWidth_5,Entry<double> webThickness_6,Entry<double> flangeThickness_7,Entry<double> filletRadius_8,Entry<double> edgeRadius_9,Entry<double> flangeSlope_10)
        {
            // The hash is computed once and given to both the probe and any new object, so the
            // lookup and the stored object use the same value.
            uint contentHash = ComputeContentHash(profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, edgeRadius_9,flangeSlope_10);
            // The probe is never registered; it exists only so ExistingIfcId can match it against
            // stored objects.
            IEnumerable<IfcId> ids = db.ExistingIfcId(new IfcUShapeProfileDef(null, IfcId.Null, profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, edgeRadius_9,flangeSlope_10, contentHash));
			// A non-null result is treated as matches found, and the match with the smallest
			// numeric id is returned, which keeps the choice stable among several equal objects.
			// For example, matches with ids 12 and 40 give the object with id 12.
			if (ids != null)
				return (IfcUShapeProfileDef)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
            // The new id is one above the current maximum, so a MaxIfcId() of 57 gives id 58. The
            // private constructor does not register, which is why AddToDatabase is called
            // explicitly next.
            var newIfcUShapeProfileDef = new IfcUShapeProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, edgeRadius_9,flangeSlope_10, contentHash);
            newIfcUShapeProfileDef.AddToDatabase();
            return newIfcUShapeProfileDef;
        }
        /// <summary>
        /// Builds a profile from the positional attribute strings of one imported record: data[0]
        /// to data[9] feed the ten attributes in the order ToString writes them. A position past
        /// the end of data is read as "$". Each field that fails to parse is logged as an error,
        /// replaced by a null entry, and clears success. Parsing then continues, so every bad field
        /// is reported, and the object is still constructed and registered with the given id.
        /// </summary>
        public static (bool,IfcBase) TryUShapeProfileDefFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid g, List<string> data)
        {
            string dataString = "";
            var success = true;
            // With only three strings in data, for example, indices 3 to 9 all read "$" in this
            // and the following steps.
            dataString = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<Ifc4x3Add2.IfcProfileTypeEnum> profileType_1))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcProfileTypeEnum> from " + dataString);
                // The fallback keeps the attribute present but marked null, carrying NULL as its
                // placeholder value.
                profileType_1 = new Entry<Ifc4x3Add2.IfcProfileTypeEnum> (DataEntry.Null, Ifc4x3Add2.IfcProfileTypeEnum.NULL);
            }
            dataString = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> profileName_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
                profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> position_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
                position_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<double> depth_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataString);
                // The 0 is only a placeholder carried alongside the Null marker.
                depth_4 = new Entry<double>(DataEntry.Null, 0);
            }
            dataString = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<double> flangeWidth_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataString);
                flangeWidth_5 = new Entry<double>(DataEntry.Null, 0);
            }
            dataString = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<double> webThickness_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataString);
                webThickness_6 = new Entry<double>(DataEntry.Null, 0);
            }
            dataString = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<double> flangeThickness_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataString);
                flangeThickness_7 = new Entry<double>(DataEntry.Null, 0);
            }
            dataString = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<double> filletRadius_8))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataString);
                filletRadius_8 = new Entry<double>(DataEntry.Null, 0);
            }
            dataString = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<double> edgeRadius_9))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataString);
                edgeRadius_9 = new Entry<double>(DataEntry.Null, 0);
            }
            dataString = (9 < data.Count) ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<double> flangeSlope_10))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataString);
                flangeSlope_10 = new Entry<double>(DataEntry.Null, 0);
            }
            // The public constructor is used, so the object is added to the database here whether
            // or not success is true. The caller receives the flag and the object together.
            return (success, new IfcUShapeProfileDef(database, id, profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, edgeRadius_9,flangeSlope_10));
        }
        /// <summary>
        /// Writes "&lt;id&gt;= IFCUSHAPEPROFILEDEF(...);" with the attributes in the same order the
        /// import method reads them, so a written line lines up with the parser's indices.
        /// ProfileName is passed with the database to the select formatter, while Position is
        /// written as a plain id.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCUSHAPEPROFILEDEF("+
                ImportIO.ToIfcString(ProfileType) + "," +
                ImportIO.SelectToIfcString(ProfileName, Database) + "," +
                ImportIO.ToIfcString(Position) + "," +
                ImportIO.ToIfcString(Depth) + "," +
                ImportIO.ToIfcString(FlangeWidth) + "," +
                ImportIO.ToIfcString(WebThickness) + "," +
                ImportIO.ToIfcString(FlangeThickness) + "," +
                ImportIO.ToIfcString(FilletRadius) + "," +
                ImportIO.ToIfcString(EdgeRadius) + "," +
                ImportIO.ToIfcString(FlangeSlope) + ");";
        }
        /// <summary>
        /// Yields only what the base class reports; the seven dimensions are plain numbers and
        /// contribute no references.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var defEntry in base.ReferencedIfcIds())
				yield return defEntry;
		}
        /// <summary>
        /// Recreates this profile in other. Its own id and the two id-valued attributes,
        /// ProfileName and Position, are translated through map, while the enum and the numeric
        /// dimensions are reused unchanged. The public constructor registers the copy in other, so
        /// nothing further is done with the local variable.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copyIfcId = SharedExtensions.IfcIdCopy(IfcId, map);
            var copyProfileName = ImportExtensions.IfcIdCopy(ProfileName, map);
            var copyPosition = ImportExtensions.IfcIdCopy(Position, map);
            var copy = new IfcUShapeProfileDef(other, copyIfcId, ProfileType, copyProfileName, copyPosition,Depth, FlangeWidth, WebThickness, FlangeThickness, FilletRadius, EdgeRadius, FlangeSlope);
        }
        
        /// <summary>
        /// A profile carries no global id or owner history, so matching data reduces to matching
        /// content.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        /// <summary>
        /// Compares all ten attributes by entry equality. Id-valued attributes match only when they
        /// hold the same id, not merely equal referenced objects; that wider check is DeepEquals.
        /// Returns false for null or for any other type.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
			var n = item as IfcUShapeProfileDef;
			// Casting to object forces a reference null check instead of any equality operator the
			// class might define.
			if (null == (object)n)
				return false;
            if (ProfileType != n.ProfileType)
				return false;
            if (ProfileName != n.ProfileName)
				return false;
            if (Position != n.Position)
				return false;
            if (Depth != n.Depth)
				return false;
            if (FlangeWidth != n.FlangeWidth)
				return false;
            if (WebThickness != n.WebThickness)
				return false;
            if (FlangeThickness != n.FlangeThickness)
				return false;
            if (FilletRadius != n.FilletRadius)
				return false;
            if (EdgeRadius != n.EdgeRadius)
				return false;
            return FlangeSlope == n.FlangeSlope;
        } 
        /// <summary>
        /// Feeds the attributes, in declaration order, into a CRC32 and returns its Inverse. The
        /// value is computed before construction and stored through the base class, and Spawn
        /// depends on it to find equal profiles. It must therefore cover the same attributes
        /// SameContent compares.
        /// </summary>
        private static uint ComputeContentHash(Entry<Ifc4x3Add2.IfcProfileTypeEnum> profileType_1,Entry<IfcId> profileName_2,Entry<IfcId> position_3,Entry<double> depth_4,Entry<double> flangeWidth_5,Entry<double> webThickness_6,Entry<double> flangeThickness_7,Entry<double> filletRadius_8,Entry<double> edgeRadius_9,Entry<double> flangeSlope_10)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            // The enum contributes its data-kind byte, plus the value byte only when it holds a
            // value. Two null entries therefore hash alike, whatever placeholder value they carry.
            crc.Add((byte)profileType_1.Data);
            if (profileType_1.Data == DataEntry.Value)
                crc.Add((byte)profileType_1.Value);
			ImportIO.Add(crc, profileName_2);
			ImportIO.Add(crc, position_3);
			ImportIO.Add(crc, depth_4);
			ImportIO.Add(crc, flangeWidth_5);
			ImportIO.Add(crc, webThickness_6);
			ImportIO.Add(crc, flangeThickness_7);
			ImportIO.Add(crc, filletRadius_8);
			ImportIO.Add(crc, edgeRadius_9);
			ImportIO.Add(crc, flangeSlope_10);
            return crc.Inverse;
        }

        /// <summary>
        /// A profile is not attached to any other object as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Hashes by following references. ProfileName and Position are hashed through the objects
        /// they point to in Database, not by their ids, so equal profiles with different ids or in
        /// different databases can produce the same hash. The numeric attributes are added as in
        /// ComputeContentHash. Finally the set of add-ons registered under this object's id in
        /// addOns is hashed and mixed in.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            crc.Add((byte)ProfileType.Data);
            if (ProfileType.Data == DataEntry.Value)
                crc.Add((byte)ProfileType.Value);
            crc.AddDeepHash(Database, ProfileName, addOns);
            crc.AddDeepHash(Database, Position, addOns);
			ImportIO.Add(crc, Depth);
			ImportIO.Add(crc, FlangeWidth);
			ImportIO.Add(crc, WebThickness);
			ImportIO.Add(crc, FlangeThickness);
			ImportIO.Add(crc, FilletRadius);
			ImportIO.Add(crc, EdgeRadius);
			ImportIO.Add(crc, FlangeSlope);
            // With no dictionary, or no entry for this id, addOn stays null and is still passed on
            // to the set hash.
            List<IfcId>? addOn = (null != addOns && addOns.TryGetValue(IfcId, out List<IfcId>? v)) ? v : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Checks structural equality across two databases and mirrors DeepHash step by step. It
        /// requires the same type and an equal enum. Referenced objects must be deep-equal, each
        /// resolved in its own side's database. The numeric attributes must be equal, and so must
        /// the add-on sets. An attribute added here must also enter DeepHash, or deep-equal objects
        /// could hash differently.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns , bool callAsAddOn)
        {
            // A null item returns false before the cast and the comparisons.
            if (null == item)
                return false;
			var n = item as IfcUShapeProfileDef;
			if (null == (object)n)
				return false;
            if (ProfileType != n.ProfileType)
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ProfileName, thisAddOns, n.Database, n.ProfileName, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, n.Database, n.Position, itemAddOns))
                return false;
			if (Depth != n.Depth)
				return false;
			if (FlangeWidth != n.FlangeWidth)
				return false;
			if (WebThickness != n.WebThickness)
				return false;
			if (FlangeThickness != n.FlangeThickness)
				return false;
			if (FilletRadius != n.FilletRadius)
				return false;
			if (EdgeRadius != n.EdgeRadius)
				return false;
			if (FlangeSlope != n.FlangeSlope)
				return false;
            // Each side's add-on list is looked up in its own dictionary under its own id, since
            // the two objects may sit in different databases with different ids.
            List<IfcId>? addOn = (null != thisAddOns && thisAddOns.TryGetValue(IfcId, out List<IfcId>? v)) ? v : null;
            List<IfcId>? n_addOn = (null != itemAddOns && itemAddOns.TryGetValue(n.IfcId, out List<IfcId>? n_v)) ? n_v : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, n.Database, n_addOn, itemAddOns, true);
        }
    }

    /// <summary>
    /// <para>   
    /// A valve element adjusts the setting of the valve in response to an external signal.
    /// </para>
    /// </summary>
    public sealed class IfcValve : IfcFlowController
    {
        /// <summary>
        /// <para>
        /// Identifies the generic type of the valve that is predefined by enumeration with a 
        /// possible extension by a user defined type.
        /// </para>
        /// </summary>
        public readonly Entry<Ifc4x3Add2.IfcValveTypeEnum> PredefinedType;

        /// <summary>
        /// Reports the concrete entity kind for a valve, overriding the flow-controller base class.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcValve;
        }
        /// <summary>
        /// The content hash covers name through predefined type but not the global id or owner
        /// history. Two valves differing only in those two therefore get the same content hash. The
        /// object is registered in database after all fields are set.
        /// </summary>
        public IfcValve(IfcDatabase database,IfcId id,Obtevia.QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> objectType_5,Entry<IfcId> objectPlacement_6,Entry<IfcId> representation_7,Entry<IfcId> tag_8,Entry<Ifc4x3Add2.IfcValveTypeEnum> predefinedType_9):
            this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            AddToDatabase();
        }
		/// <summary>
		/// Stores only PredefinedType here; every inherited attribute and the content hash go to
		/// the base class.
		/// </summary>
		private IfcValve(IfcDatabase database,IfcId id,Obtevia.QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> objectType_5,Entry<IfcId> objectPlacement_6,Entry<IfcId> representation_7,Entry<IfcId> tag_8,Entry<Ifc4x3Add2.IfcValveTypeEnum> predefinedType_9, uint contentHash):
            base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }
        /// <summary>
        /// Always creates a new valve with an id one above MaxIfcId. Unlike the profile's Spawn it
        /// never reuses an existing object, and it throws when globalId_1 is already mapped in the
        /// database, which keeps global ids unique per database.
        /// </summary>
        public static IfcValve Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<Ifc4x3Add2.IfcValveTypeEnum> predefinedType_9)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcValve.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcValve(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }
        /// <summary>
        /// Parses one valve record. data[0] is not read, because the global id arrives already
        /// parsed as globalId_1; data[1] to data[8] feed owner history through predefined type.
        /// Error handling matches the profile: each failure is logged, replaced by a null entry and
        /// clears success. The valve is still constructed and registered.
        /// </summary>
        public static (bool,IfcBase) TryValveFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            string dataString = "";
            var success = true;
            dataString = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcValve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcValve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcValve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> objectType_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcValve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcValve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> representation_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcValve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> tag_8))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcValve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<Ifc4x3Add2.IfcValveTypeEnum> predefinedType_9))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcValve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcValveTypeEnum> from " + dataString);
                // The enum fallback carries NULL as its placeholder, like the profile type
                // fallback above.
                predefinedType_9 = new Entry<Ifc4x3Add2.IfcValveTypeEnum> (DataEntry.Null, Ifc4x3Add2.IfcValveTypeEnum.NULL);
            }
            // The public constructor registers the valve even when success is false.
            return (success, new IfcValve(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }
        /// <summary>
        /// Writes the global id first, then the remaining eight attributes in import order. Name,
        /// Description, ObjectType and Tag go through the select formatter with the database. Owner
        /// history, placement, representation and predefined type are written directly.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCVALVE("+ global::ImportIO.ToIfcString(GlobalId) +","+ 
                ImportIO.ToIfcString(OwnerHistory) + "," +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.SelectToIfcString(ObjectType, Database) + "," +
                ImportIO.ToIfcString(ObjectPlacement) + "," +
                ImportIO.ToIfcString(Representation) + "," +
                ImportIO.SelectToIfcString(Tag, Database) + "," +
                ImportIO.ToIfcString(PredefinedType) + ");";
        }
        /// <summary>
        /// A valve adds no references beyond those the base class reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var defEntry in base.ReferencedIfcIds())
				yield return defEntry;
		}
        /// <summary>
        /// Copies into other keeping the same GlobalId, while its own id and all seven id-valued
        /// attributes are translated through map. Unlike Spawn, this path does not check whether
        /// other already holds the global id.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copyIfcId = SharedExtensions.IfcIdCopy(IfcId, map);
            var copyOwnerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            var copyName = ImportExtensions.IfcIdCopy(Name, map);
            var copyDescription = ImportExtensions.IfcIdCopy(Description, map);
            var copyObjectType = ImportExtensions.IfcIdCopy(ObjectType, map);
            var copyObjectPlacement = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
            var copyRepresentation = ImportExtensions.IfcIdCopy(Representation, map);
            var copyTag = ImportExtensions.IfcIdCopy(Tag, map);
            var copy = new IfcValve(other, copyIfcId, GlobalId, copyOwnerHistory, copyName, copyDescription, copyObjectType, copyObjectPlacement, copyRepresentation, copyTag, PredefinedType);
        }
        
        /// <summary>
        /// Data equality checks global id and owner history on top of SameContent. Two valves with
        /// identical content but different global ids are therefore SameContent yet not SameData.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
			var n = item as IfcValve;
			if (null == (object)n)
				return false;
            if (GlobalId != n.GlobalId)
				return false;
            if (OwnerHistory != n.OwnerHistory)
				return false;
            return SameContent(n);
        }
        /// <summary>
        /// Compares exactly the attributes ComputeContentHash covers, so equal content implies an
        /// equal content hash. Id-valued attributes are compared by id.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
			var n = item as IfcValve;
			if (null == (object)n)
				return false;
            if (Name != n.Name)
				return false;
            if (Description != n.Description)
				return false;
            if (ObjectType != n.ObjectType)
				return false;
            if (ObjectPlacement != n.ObjectPlacement)
				return false;
            if (Representation != n.Representation)
				return false;
            if (Tag != n.Tag)
				return false;
            return PredefinedType == n.PredefinedType;
        } 
        /// <summary>
        /// The six id-valued attributes go in first. The enum follows as its data-kind byte, plus
        /// its value byte only when a value is present.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> objectType_5,Entry<IfcId> objectPlacement_6,Entry<IfcId> representation_7,Entry<IfcId> tag_8,Entry<Ifc4x3Add2.IfcValveTypeEnum> predefinedType_9)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
		    ImportIO.Add(crc, name_3);
		    ImportIO.Add(crc, description_4);
		    ImportIO.Add(crc, objectType_5);
		    ImportIO.Add(crc, objectPlacement_6);
		    ImportIO.Add(crc, representation_7);
		    ImportIO.Add(crc, tag_8);
            crc.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_9.Value);
            return crc.Inverse;
        }
        /// <summary>
        /// A valve is not attached to any other object as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Follows all six id-valued attributes into Database, skipping global id and owner history
        /// as the content hash does. It then mixes in the hashed add-on set registered under this
        /// valve's id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, ObjectPlacement, addOns);
            crc.AddDeepHash(Database, Representation, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc.Add((byte)PredefinedType.Value);
            List<IfcId>? addOn = (null != addOns && addOns.TryGetValue(IfcId, out List<IfcId>? v)) ? v : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Mirrors DeepHash. The six references are compared deeply across both databases, the enum
        /// is compared directly, and then the add-on sets are compared. Global id and owner history
        /// play no part.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns , bool callAsAddOn)
        {
            if (null == item)
                return false;
			var n = item as IfcValve;
			if (null == (object)n)
				return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, n.Database, n.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, n.Database, n.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, n.Database, n.ObjectType, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, n.Database, n.ObjectPlacement, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, n.Database, n.Representation, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, n.Database, n.Tag, itemAddOns))
                return false;
			if (PredefinedType != n.PredefinedType)
				return false;
            // Each side's add-ons are looked up under its own id in its own dictionary; a missing
            // dictionary or entry yields null.
            List<IfcId>? addOn = (null != thisAddOns && thisAddOns.TryGetValue(IfcId, out List<IfcId>? v)) ? v : null;
            List<IfcId>? n_addOn = (null != itemAddOns && itemAddOns.TryGetValue(n.IfcId, out List<IfcId>? n_v)) ? n_v : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, n.Database, n_addOn, itemAddOns, true);
        }
    }
}
