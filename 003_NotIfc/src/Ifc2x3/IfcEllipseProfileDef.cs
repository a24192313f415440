/*
 * Holds an elliptical profile definition in an IfcDatabase: a profile type, a profile name, a
 * position reference and two semi-axis lengths. Construction, deduplicating Spawn, parsing and
 * copying work as for the other generated entities. The public constructor computes a content hash
 * and registers the entity, while Spawn reuses the lowest-numbered entity with equal content
 * before creating a new one. The profile-type enum is hashed by hand from its Data and Value
 * bytes, both in the content hash and in DeepHash. References to the name and position are
 * remapped on copy and resolved through the database during deep comparison.
 */
namespace NotIfc.Ifc2x3
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Obtevia;
	using NotIfc;

	// IFC2X3 EXPRESS Schema - IfcEllipseProfileDef

	/// <summary>
	/// IFC2X3 EXPRESS Schema - IfcEllipseProfileDef
	/// </summary>
	public sealed class IfcEllipseProfileDef : IfcParameterizedProfileDef
	{
		/// <summary>
		/// ClassId is the type tag for this entity.
		/// </summary>
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcEllipseProfileDef;
		}

		/// <summary>
		/// Set only in the private constructor; after a failed parse this entry holds
		/// DataEntry.Null with value 0.
		/// </summary>
		public readonly Entry<double> SemiAxis1;
		public readonly Entry<double> SemiAxis2;

		// Constructor
		public IfcEllipseProfileDef(IfcDatabase database, IfcId id,
			Entry<IfcProfileTypeEnum> profileType_1,
			Entry<IfcId> profileName_2, // (IfcLabel)
			Entry<IfcId> position_3, // (IfcAxis2Placement2D*)
			Entry<double> semiAxis1_4, // (IfcPositiveLengthMeasure)
			Entry<double> semiAxis2_5) // (IfcPositiveLengthMeasure)
		: this(database, id, profileType_1, profileName_2, position_3, semiAxis1_4, semiAxis2_5, ComputeContentHash(profileType_1, profileName_2, position_3, semiAxis1_4, semiAxis2_5))
		{
			// Runs after the chained constructor has stored both semi-axes and passed the other
			// fields to the base, so registration sees a complete entity.
			AddToDatabase();
		}

		// Private constructor cascade (for performance) directly called by Spawn(), to avoid parameter validation
		// The contentHash parameter must be the one computed by ComputeContentHash() on the same parameters.
		private IfcEllipseProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> semiAxis1_4, Entry<double> semiAxis2_5, uint contentHash) : base(database, id, profileType_1, profileName_2, position_3, contentHash)
		{
			// This constructor does not register the entity, which lets Spawn build an
			// unregistered probe with a null database.
			SemiAxis1 = semiAxis1_4;
			SemiAxis2 = semiAxis2_5;
		}

		// Spawn function that either returns an existing matching entity or creates a new one
		// It always returns an entity with the lowest possible IfcId among existing matching entities
		// or the new one if there is none.
		public static IfcEllipseProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> semiAxis1_4, Entry<double> semiAxis2_5)
		{
			// One hash serves both the lookup probe and any newly created entity.
			uint contentHash = ComputeContentHash(profileType_1, profileName_2, position_3, semiAxis1_4, semiAxis2_5);

			{
				// The probe is never added to a database; ExistingIfcId returns null when no
				// stored entity matches its content.
				var existingIds = db.ExistingIfcId(new IfcEllipseProfileDef(null, IfcId.Null, profileType_1, profileName_2, position_3, semiAxis1_4, semiAxis2_5, contentHash));
				if (existingIds != null)
				{
					// With matching ids 9 and 3, Min selects 3, so repeated spawns of equal
					// content settle on the oldest entity.
					return (IfcEllipseProfileDef)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
				}
			}

			// The new id is MaxIfcId()+1, for example 18 when the maximum is 17, and the entity is
			// registered explicitly.
			var newEntity = new IfcEllipseProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, position_3, semiAxis1_4, semiAxis2_5, contentHash);
			newEntity.AddToDatabase();
			return newEntity;
		}

		// Parsing function
		public static System.ValueTuple<bool, IfcBase> TryEllipseProfileDefFromIfcString(
			IfcDatabase database, IfcId id, Obtevia.QGuid g, List<string> data)
		{
			string s;
			bool IFC_valid = true;

			// Fields past the end of the list are read as "$", the STEP unset marker.
			s = data.Count > 0 ? data[0] : "$"; // (IfcProfileTypeEnum)
			Entry<IfcProfileTypeEnum> profileType_1; //Enum*
			if (!ImportIO.TryFromIfcString(s, out profileType_1))
			{
				IFC_valid = false;
				Messages.Handle(Messages.Type.Error, "IfcEllipseProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcProfileTypeEnum> from " + s);
				// A failed enum parse yields a Null entry holding IfcProfileTypeEnum.NULL and
				// marks the record invalid.
				profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
			}
			s = data.Count > 1 ? data[1] : "$"; // (IfcLabel)
			Entry<IfcId> profileName_2; //STRING
			if (!ImportIO.TryFromIfcString(s, out profileName_2))
			{
				IFC_valid = false;
				Messages.Handle(Messages.Type.Error, "IfcEllipseProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 2 ? data[2] : "$"; // (IfcAxis2Placement2D*)
			Entry<IfcId> position_3; //Select*
			// Position is parsed with TryFromIfcString here, not with the select parser that
			// IfcEllipse uses for its position.
			if (!ImportIO.TryFromIfcString(s, out position_3))
			{
				IFC_valid = false;
				Messages.Handle(Messages.Type.Error, "IfcEllipseProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				position_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 3 ? data[3] : "$"; // (IfcPositiveLengthMeasure)
			Entry<double> semiAxis1_4; //Simple*
			if (!ImportIO.TryFromIfcString(s, out semiAxis1_4))
			{
				IFC_valid = false;
				Messages.Handle(Messages.Type.Error, "IfcEllipseProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
				semiAxis1_4 = new Entry<double>(DataEntry.Null, 0);
			}
			s = data.Count > 4 ? data[4] : "$"; // (IfcPositiveLengthMeasure)
			Entry<double> semiAxis2_5; //Simple*
			if (!ImportIO.TryFromIfcString(s, out semiAxis2_5))
			{
				IFC_valid = false;
				Messages.Handle(Messages.Type.Error, "IfcEllipseProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
				semiAxis2_5 = new Entry<double>(DataEntry.Null, 0);
			}

			// The entity is registered even if any field failed; the flag tells the caller whether
			// all five parsed.
			return (IFC_valid, new IfcEllipseProfileDef(database, id, profileType_1, profileName_2, position_3, semiAxis1_4, semiAxis2_5));
		}

		public override string ToString()
		{
			// Fields are written in the same order the parser reads them, with ProfileName written
			// through SelectToIfcString and the database.
			return
				ImportIO.ToIfcString(IfcId) + "= IFCELLIPSEPROFILEDEF(" +
				ImportIO.ToIfcString(ProfileType) + "," +
				ImportIO.SelectToIfcString(ProfileName, Database) + "," +
				ImportIO.ToIfcString(Position) + "," +
				ImportIO.ToIfcString(SemiAxis1) + "," +
				ImportIO.ToIfcString(SemiAxis2) + ");";
		}

		// Collect the IfcIds of all IfcBase objects
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Yields only the base ids.
			foreach (var id in base.ReferencedIfcIds()) yield return id;
		}

		// Called by IfcDatabase.Copy()
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The own id, ProfileName and Position pass through the map; ProfileType and the
			// semi-axes are reused as they are.
			var ifcId = IfcId.IfcIdCopy(map);
			var profileName_2 = ProfileName.IfcIdCopy(map);
			var position_3 = Position.IfcIdCopy(map);
			new IfcEllipseProfileDef(other, ifcId, ProfileType, profileName_2, position_3, SemiAxis1, SemiAxis2);
		}

		/// <summary><c>true</c> if arguments have the same constructor parameters (excluding potential entity references with different Ids)</summary>
		public override bool SameData(IIfcBase item)
		{
			// No identity fields here, so SameData is the same as SameContent.
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			if(item is IfcEllipseProfileDef t)
			{
				// References are compared as stored entries, not by the content they point to.
				if(
					ProfileType == t.ProfileType &&
					ProfileName == t.ProfileName &&
					Position == t.Position &&
					SemiAxis1 == t.SemiAxis1 &&
					SemiAxis2 == t.SemiAxis2)
				{
					return true;
				}
			}
			return false;
		}

		private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> semiAxis1_4, Entry<double> semiAxis2_5)
		{
			Obtevia.Crc32 r = new Obtevia.Crc32();
			// The Data byte is always hashed, and the enum value only when Data is Value, so two
			// Null entries hash the same whatever value they hold.
			r.Add((byte)profileType_1.Data);
			if(profileType_1.Data == DataEntry.Value) r.Add((byte)profileType_1.Value);
			ImportIO.Add(r, profileName_2);
			ImportIO.Add(r, position_3);
			ImportIO.Add(r, semiAxis1_4);
			ImportIO.Add(r, semiAxis2_5);
			return r.Inverse;
		}
		#region Code gen for Deep compare and hash

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Crc32();
			// Same enum rule as ComputeContentHash, so deep hashing agrees with content hashing
			// for the profile type.
			hash.Add((byte)ProfileType.Data);
			if (ProfileType.Data == DataEntry.Value) hash.Add((byte)ProfileType.Value);
			// Name and position are hashed through AddDeepHash with the database and add-on map,
			// not by raw id.
			hash.AddDeepHash(Database, ProfileName, addOns);
			hash.AddDeepHash(Database, Position, addOns);
			ImportIO.Add(hash, SemiAxis1);
			ImportIO.Add(hash, SemiAxis2);

			// Add implicit addOns
			List<IfcId> thisAddOns;
			// Null when there is no map or no entry for this id.
			thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out thisAddOns)) ? thisAddOns : null;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));

			return hash.Inverse;
		}

		public override bool DeepEquals(
			Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			var objectItem = item as IfcEllipseProfileDef;
			if (objectItem == null) return false;

			// The enum entry is compared directly; only the two references are resolved through
			// each side's database.
			if (ProfileType != objectItem.ProfileType) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ProfileName, thisAddOns, objectItem.Database, objectItem.ProfileName, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, objectItem.Database, objectItem.Position, itemAddOns)) return false;
			if (SemiAxis1 != objectItem.SemiAxis1) return false;
			if (SemiAxis2 != objectItem.SemiAxis2) return false;

			// Compare implicit addOns
			List<IfcId> thisImplicitAddOns, itemImplicitAddOns;
			thisImplicitAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisImplicitAddOns)) ? thisImplicitAddOns : null;
			itemImplicitAddOns = (itemAddOns != null && itemAddOns.TryGetValue(objectItem.IfcId, out itemImplicitAddOns)) ? itemImplicitAddOns : null;
			// Reached only after all five fields match; the implicit add-on lists of both sides
			// decide the final result.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisImplicitAddOns, thisAddOns, objectItem.Database, itemImplicitAddOns, itemAddOns, true);
		}
		#endregion Code gen for Deep compare and hash
	}

}
