/*
 * Models a T-shaped profile entity: the inherited profile type, name and position, plus nine
 * numeric dimension entries held on this class. Instances come from the public constructor, which
 * always registers them in the database; from Spawn, which first reuses any equal instance; from
 * parsing a list of attribute strings; or from the two copy methods. A content hash over all
 * twelve attributes is computed before construction and passed to the base class, and the same
 * hash feeds ExistingIfcId lookups when looking for duplicates. SameContent compares stored
 * entries directly, while DeepHash and DeepEquals follow the referenced objects and add-ons, so
 * they can match instances in different databases.
 */
using Obtevia;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
	/// <summary>
	/// Sealed leaf type; the three shared attributes live in the base class, and only the numeric
	/// dimensions are stored here.
	/// </summary>
	public sealed class IfcTShapeProfileDef : IfcParameterizedProfileDef
	{
		public override IfcClassId ClassId() { return IfcClassId.IfcTShapeProfileDef; }

        /// <summary>
        /// Each dimension is an Entry pairing a DataEntry state with a double; parsing failures
        /// leave the state as DataEntry.Null with a value of 0.0. These fields are readonly and set
        /// only in the private constructor.
        /// </summary>
        public readonly Entry<double> Depth;
        public readonly Entry<double> FlangeWidth;
        public readonly Entry<double> WebThickness;
        public readonly Entry<double> FlangeThickness;
        public readonly Entry<double> FilletRadius;
        public readonly Entry<double> FlangeEdgeRadius;
        public readonly Entry<double> WebEdgeRadius;
        public readonly Entry<double> WebSlope;
        public readonly Entry<double> FlangeSlope;
        /// <summary>
        /// Computes the content hash from the same arguments before chaining, so the hash the base
        /// receives always matches the stored attributes.
        /// </summary>
        public IfcTShapeProfileDef(IfcDatabase database, IfcId id,
            Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> flangeWidth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, Entry<double> flangeEdgeRadius_9, Entry<double> webEdgeRadius_10, Entry<double> webSlope_11, Entry<double> flangeSlope_12)
            : this(database, id, profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, flangeEdgeRadius_9, webEdgeRadius_10, webSlope_11, flangeSlope_12,
            ComputeContentHash(profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, flangeEdgeRadius_9, webEdgeRadius_10, webSlope_11, flangeSlope_12))
        {
            // Registration happens after the chained constructor has filled every field, so the
            // database sees a complete object; this constructor does no duplicate check.
            AddToDatabase();
        }
        /// <summary>
        /// Does not register the instance, which lets Spawn and SpawnDeepCopyTo build throwaway
        /// probe objects with a null database and IfcId.Null, or register explicitly once an id is
        /// chosen.
        /// </summary>
        private IfcTShapeProfileDef(IfcDatabase database, IfcId id,
            Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> flangeWidth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, Entry<double> flangeEdgeRadius_9, Entry<double> webEdgeRadius_10, Entry<double> webSlope_11, Entry<double> flangeSlope_12, uint contentHash)
            : base
            (database, id,
            profileType_1, profileName_2, position_3, contentHash)
        {
            Depth = depth_4;
            FlangeWidth = flangeWidth_5;
            WebThickness = webThickness_6;
            FlangeThickness = flangeThickness_7;
            FilletRadius = filletRadius_8;
            FlangeEdgeRadius = flangeEdgeRadius_9;
            WebEdgeRadius = webEdgeRadius_10;
            WebSlope = webSlope_11;
            FlangeSlope = flangeSlope_12;
        }

        /// <summary>
        /// Returns an existing instance whose content matches, or creates and registers a new one
        /// under the next free id.
        /// </summary>
        public static IfcTShapeProfileDef
            Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> flangeWidth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, Entry<double> flangeEdgeRadius_9, Entry<double> webEdgeRadius_10, Entry<double> webSlope_11, Entry<double> flangeSlope_12)
        {
            // The hash is computed once and reused for both the probe and any new instance.
            uint hash = ComputeContentHash(profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, flangeEdgeRadius_9, webEdgeRadius_10, webSlope_11, flangeSlope_12);
            // The probe is never added to a database; it only carries the attributes and hash for
            // the lookup, and a null result means no match was found.
            var ids = db.ExistingIfcId(new IfcTShapeProfileDef(null, IfcId.Null,
            /* IfcProfileTypeEnum */   /* LABEL */ profileType_1, /* IfcLabel */   /* LABEL */ profileName_2, /* IfcAxis2Placement2D|NULL */   /* ANY */ position_3, /* double */   /* DOUBLE */ depth_4, /* double */   /* DOUBLE */ flangeWidth_5, /* double */   /* DOUBLE */ webThickness_6, /* double */   /* DOUBLE */ flangeThickness_7, /* double */   /* DOUBLE */ filletRadius_8, /* double */   /* DOUBLE */ flangeEdgeRadius_9, /* double */   /* DOUBLE */ webEdgeRadius_10, /* double */   /* DOUBLE */ webSlope_11, /* double */   /* DOUBLE */ flangeSlope_12, hash));
            // When several ids match, the lowest wins; for example matches 7 and 12 return object
            // 7.
            if (ids != null) return (IfcTShapeProfileDef)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
            // New ids continue after the current maximum, so a database whose highest id is 40
            // gets 41.
            IfcTShapeProfileDef ifcInstace = new IfcTShapeProfileDef(db, new IfcId(db.MaxIfcId() + 1),
            /* IfcProfileTypeEnum */ profileType_1, /* IfcLabel */ profileName_2, /* IfcAxis2Placement2D|NULL */ position_3, /* double */ depth_4, /* double */ flangeWidth_5, /* double */ webThickness_6, /* double */ flangeThickness_7, /* double */ filletRadius_8, /* double */ flangeEdgeRadius_9, /* double */ webEdgeRadius_10, /* double */ webSlope_11, /* double */ flangeSlope_12,
            hash);
            // Needed because the private constructor does not register the instance.
            ifcInstace.AddToDatabase();
            return ifcInstace;
        }

		/// <summary>
		/// Reads attribute i from data[i] in declaration order; when the list is shorter, each
		/// missing slot is parsed as "$". A failed slot logs a warning, clears succeeded and falls
		/// back to a Null entry, but parsing continues, so a list of three strings still yields an
		/// object with slots 3 to 11 read from "$".
		/// </summary>
		public static (bool, IfcBase) TryTShapeProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			bool succeeded = true;
			// Whether "$" parses successfully is decided by ImportIO.TryFromIfcString, not here.
			string tempData = (0 < data.Count) ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(tempData, out Entry<Ifc4.IfcProfileTypeEnum> profileType_1))
			{ succeeded = false; Messages.Handle(Messages.Type.Warning, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcProfileTypeEnum> from " + tempData); profileType_1 = new Entry<Ifc4.IfcProfileTypeEnum>(DataEntry.Null, Ifc4.IfcProfileTypeEnum.NULL); };
			tempData = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(tempData, out Entry<IfcId> profileName_2))
			{ succeeded = false; Messages.Handle(Messages.Type.Warning, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tempData); profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
			tempData = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(tempData, out Entry<IfcId> position_3))
			{ succeeded = false; Messages.Handle(Messages.Type.Warning, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tempData); position_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
			tempData = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(tempData, out Entry<double> depth_4))
			{ succeeded = false; Messages.Handle(Messages.Type.Warning, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + tempData); depth_4 = new Entry<double>(DataEntry.Null, default(double)); };
			tempData = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(tempData, out Entry<double> flangeWidth_5))
			{ succeeded = false; Messages.Handle(Messages.Type.Warning, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + tempData); flangeWidth_5 = new Entry<double>(DataEntry.Null, default(double)); };
			tempData = (5 < data.Count) ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(tempData, out Entry<double> webThickness_6))
			{ succeeded = false; Messages.Handle(Messages.Type.Warning, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + tempData); webThickness_6 = new Entry<double>(DataEntry.Null, default(double)); };
			tempData = (6 < data.Count) ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(tempData, out Entry<double> flangeThickness_7))
			{ succeeded = false; Messages.Handle(Messages.Type.Warning, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + tempData); flangeThickness_7 = new Entry<double>(DataEntry.Null, default(double)); };
			tempData = (7 < data.Count) ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(tempData, out Entry<double> filletRadius_8))
			{ succeeded = false; Messages.Handle(Messages.Type.Warning, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + tempData); filletRadius_8 = new Entry<double>(DataEntry.Null, default(double)); };
			tempData = (8 < data.Count) ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(tempData, out Entry<double> flangeEdgeRadius_9))
			{ succeeded = false; Messages.Handle(Messages.Type.Warning, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + tempData); flangeEdgeRadius_9 = new Entry<double>(DataEntry.Null, default(double)); };
			tempData = (9 < data.Count) ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(tempData, out Entry<double> webEdgeRadius_10))
			{ succeeded = false; Messages.Handle(Messages.Type.Warning, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + tempData); webEdgeRadius_10 = new Entry<double>(DataEntry.Null, default(double)); };
			tempData = (10 < data.Count) ? data[10] : "$";
			if (!ImportIO.TryFromIfcString(tempData, out Entry<double> webSlope_11))
			{ succeeded = false; Messages.Handle(Messages.Type.Warning, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + tempData); webSlope_11 = new Entry<double>(DataEntry.Null, default(double)); };
			tempData = (11 < data.Count) ? data[11] : "$";
			if (!ImportIO.TryFromIfcString(tempData, out Entry<double> flangeSlope_12))
			{ succeeded = false; Messages.Handle(Messages.Type.Warning, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + tempData); flangeSlope_12 = new Entry<double>(DataEntry.Null, default(double)); };

			// The object is built with the public constructor even when succeeded is false, so it
			// is added to the database in every case and the flag only reports that fallbacks were
			// used.
			return (succeeded, new IfcTShapeProfileDef(database, id, profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, flangeEdgeRadius_9, webEdgeRadius_10, webSlope_11, flangeSlope_12));
		}
		/// <summary>
		/// Writes the attributes in the same order the parser reads them, so the text can be parsed
		/// back slot for slot. Only ProfileName is written through SelectToIfcString with the
		/// database.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCTSHAPEPROFILEDEF(" +
			/* IfcProfileTypeEnum */ ImportIO.ToIfcString(ProfileType) + "," +
			/* IfcLabel */ ImportIO.SelectToIfcString(ProfileName, Database) + "," +
			/* IfcAxis2Placement2D|NULL */ ImportIO.ToIfcString(Position) + "," +
			/* double */ ImportIO.ToIfcString(Depth) + "," +
			/* double */ ImportIO.ToIfcString(FlangeWidth) + "," +
			/* double */ ImportIO.ToIfcString(WebThickness) + "," +
			/* double */ ImportIO.ToIfcString(FlangeThickness) + "," +
			/* double */ ImportIO.ToIfcString(FilletRadius) + "," +
			/* double */ ImportIO.ToIfcString(FlangeEdgeRadius) + "," +
			/* double */ ImportIO.ToIfcString(WebEdgeRadius) + "," +
			/* double */ ImportIO.ToIfcString(WebSlope) + "," +
			/* double */ ImportIO.ToIfcString(FlangeSlope) + ");";
		}
		/// <summary>
		/// The numeric dimensions hold no ids, so the references are exactly those the base class
		/// reports.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Reference attributes are translated through the map before construction. Scalars are
		/// passed unchanged. The public constructor registers the copy in the other database.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The IfcId that will point to the copy
			var newId = IfcId.IfcIdCopy(map);
			
			// Attributes IfcProfileDef
            var newProfileName = ProfileName.IfcIdCopy(map);
            // A Null position entry is passed through the same translation.
            var newPosition = Position.IfcIdCopy(map);
            
			// Create the copy
			IfcTShapeProfileDef newIfcInstance = new IfcTShapeProfileDef(
			other, /* IfcDatabase */ newId, /* IfcId */
			ProfileType, /* IfcProfileTypeEnum */ newProfileName, /* IfcLabel */ newPosition, /* IfcAxis2Placement2D|NULL */ Depth, /* double */ FlangeWidth, /* double */ WebThickness, /* double */ FlangeThickness, /* double */ FilletRadius, /* double */ FlangeEdgeRadius, /* double */ WebEdgeRadius, /* double */ WebSlope, /* double */ FlangeSlope);
		}

        /// <summary>
        /// Copies this object into the target unless the map already has it, which stops objects
        /// that are reached more than once from being copied again.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                // References are spawned first so their target ids exist before hashing and
                // comparison.
                var newProfileName = ProfileName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newPosition = Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // The hash is built from the target-side ids, so it can match entries already
                // stored in the target.
                uint hash = ComputeContentHash(ProfileType, newProfileName, newPosition, Depth, FlangeWidth, WebThickness, FlangeThickness, FilletRadius, FlangeEdgeRadius, WebEdgeRadius, WebSlope, FlangeSlope);
                // Candidates are narrowed by hash, then confirmed with a full deep comparison
                // below.
                var ids = target.ExistingIfcId(new IfcTShapeProfileDef(
            	/* IfcDatabase */ null, IfcId.Null, /* IfcId */
            	/* IfcProfileTypeEnum */ ProfileType, /* IfcLabel */ newProfileName, /* IfcAxis2Placement2D|NULL */ newPosition, /* double */ Depth, /* double */ FlangeWidth, /* double */ WebThickness, /* double */ FlangeThickness, /* double */ FilletRadius, /* double */ FlangeEdgeRadius, /* double */ WebEdgeRadius, /* double */ WebSlope, /* double */ FlangeSlope, hash));
                // Candidates are tried in ascending id order, and the first deep match is reused.
                if (ids != null)
                    foreach (var id in ids.OrderBy(x => x.Id))
                    {
                        IfcTShapeProfileDef x = (IfcTShapeProfileDef)target.GetObject(id);
                        // Compares this source object with a target object across databases,
                        // including add-ons on both sides.
                        if (DeepEquals(thisAddOns, x, targetAddOns, false))
                        {
                            // When an existing match is reused, its add-ons are not spawned again.
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                // With no match, a new instance takes the next free target id.
                var ifcInstace = new IfcTShapeProfileDef(target, new IfcId(target.MaxIfcId() + 1), ProfileType, newProfileName, newPosition, Depth, FlangeWidth, WebThickness, FlangeThickness, FilletRadius, FlangeEdgeRadius, WebEdgeRadius, WebSlope, FlangeSlope, hash);
                ifcInstace.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so add-ons that look this
                // object up in the map find its new id.
                map.Add(IfcId, ifcInstace.IfcId);
                // Null add-on lists and ids that resolve to no object are skipped; each add-on is
                // hooked to the new instance.
                if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null)
                    foreach (var item in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                        item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifcInstace.IfcId);
            }
        }
        /// <summary>
        /// Intentionally empty, since AddOnTo returns no hooks for this type.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        
		/// <summary>
		/// For this type, data equality and content equality are the same test.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		/// <summary>
		/// A null item or an item of another type gives false. Entries are compared with ==, so
		/// referenced objects are not inspected, unlike DeepEquals.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			var other = item as IfcTShapeProfileDef;
			if (other != null &&
			       ProfileType == other.ProfileType &&
                   ProfileName == other.ProfileName &&
                   Position == other.Position &&
                   Depth == other.Depth &&
                   FlangeWidth == other.FlangeWidth &&
                   WebThickness == other.WebThickness &&
                   FlangeThickness == other.FlangeThickness &&
                   FilletRadius == other.FilletRadius &&
                   FlangeEdgeRadius == other.FlangeEdgeRadius &&
                   WebEdgeRadius == other.WebEdgeRadius &&
                   WebSlope == other.WebSlope &&
                   FlangeSlope == other.FlangeSlope)
			return true;
			
			return false;
		}

		/// <summary>
		/// Feeds each attribute into a Crc32 in a fixed order, so equal attribute lists always give
		/// equal hashes. References are hashed by id, so equal content under different ids hashes
		/// differently.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> flangeWidth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, Entry<double> flangeEdgeRadius_9, Entry<double> webEdgeRadius_10, Entry<double> webSlope_11, Entry<double> flangeSlope_12)
        {
#pragma warning disable CA2000 // Dispose objects before losing scope
            var h = new Crc32();
#pragma warning restore CA2000 // Dispose objects before losing scope
            // The enum contributes its state byte, and its value only when the state is Value, so
            // all Null entries hash the same.
            h.Add((byte)profileType_1.Data);
            if (profileType_1.Data == DataEntry.Value) h.Add((byte)profileType_1.Value);
            ImportIO.Add(h, profileName_2);
            ImportIO.Add(h, position_3);
            ImportIO.Add(h, depth_4);
            ImportIO.Add(h, flangeWidth_5);
            ImportIO.Add(h, webThickness_6);
            ImportIO.Add(h, flangeThickness_7);
            ImportIO.Add(h, filletRadius_8);
            ImportIO.Add(h, flangeEdgeRadius_9);
            ImportIO.Add(h, webEdgeRadius_10);
            ImportIO.Add(h, webSlope_11);
            ImportIO.Add(h, flangeSlope_12);
            return h.Inverse;
        }
        
        // If the return is empty, then this is not an add-on
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Follows the same order as ComputeContentHash, but the two references are hashed by their
        /// deep content through the database. This makes the result independent of id numbering, so
        /// it can compare across databases. The add-ons attached to this object are folded in last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
#pragma warning disable CA2000 // Dispose objects before losing scope
            var h = new Crc32();
#pragma warning restore CA2000 // Dispose objects before losing scope
            h.Add((byte)ProfileType.Data);
            if (ProfileType.Data == DataEntry.Value) h.Add((byte)ProfileType.Value);
            ImportDeepComparison.AddDeepHash(h, Database, ProfileName, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, Position, addOns);
            ImportIO.Add(h, Depth);
            ImportIO.Add(h, FlangeWidth);
            ImportIO.Add(h, WebThickness);
            ImportIO.Add(h, FlangeThickness);
            ImportIO.Add(h, FilletRadius);
            ImportIO.Add(h, FlangeEdgeRadius);
            ImportIO.Add(h, WebEdgeRadius);
            ImportIO.Add(h, WebSlope);
            ImportIO.Add(h, FlangeSlope);
            // A missing addOns dictionary or a missing entry for this id gives a null list for the
            // set hash.
            var thisAddOn = (addOns != null && addOns.TryGetValue(IfcId, out var l)) ? l : null;
            h.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOn, addOns, true));
            return h.Inverse;
        }

        /// <summary>
        /// Checks are ordered cheap to expensive: the type, the enum, the two references compared
        /// deeply across both databases, the nine dimensions, and finally the add-on sets. Any
        /// mismatch returns false immediately.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (!(item is IfcTShapeProfileDef x)) return false;
        	if (ProfileType != x.ProfileType) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ProfileName, thisAddOns, x.Database, x.ProfileName, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, x.Database, x.Position, itemAddOns)) return false;
        	if (Depth != x.Depth) return false;
			if (FlangeWidth != x.FlangeWidth) return false;
			if (WebThickness != x.WebThickness) return false;
			if (FlangeThickness != x.FlangeThickness) return false;
			if (FilletRadius != x.FilletRadius) return false;
			if (FlangeEdgeRadius != x.FlangeEdgeRadius) return false;
			if (WebEdgeRadius != x.WebEdgeRadius) return false;
			if (WebSlope != x.WebSlope) return false;
			if (FlangeSlope != x.FlangeSlope) return false;
        	
            // Each side's add-ons are looked up by its own id in its own dictionary, since the two
            // objects may come from different databases.
            var thisAddOn = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var l)) ? l : null;
            var otherAddOn = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var k)) ? k : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, x.Database, otherAddOn, itemAddOns, true);
        }
	}
}
