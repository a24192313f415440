/*
 * Holds a profile record that adds a Thickness double to the inherited profile type, profile name
 * and curve, and stores it in an IfcDatabase keyed by a CRC32 content hash. Spawn and
 * SpawnDeepCopyTo hash the four fields and look up existing records with a detached, unregistered
 * probe. They reuse a match or allocate the next id above MaxIfcId(). The profile type is an enum
 * entry rather than a reference, so it is never translated through id maps, and it is hashed by
 * its Data tag plus its value only when a value is present. The parser, ToString and the
 * comparison methods handle the four fields in the same order.
 */
namespace NotIfc.Ifc4 {
	using System.Collections.Generic;
	using System.Linq;
	using System;
	using Obtevia;

	/// <summary>
	/// ENTITY IfcCenterLineProfileDef
	/// </summary>
	public sealed class IfcCenterLineProfileDef :  IfcArbitraryOpenProfileDef {

		/// <summary>
		///  INVERSE'd CLASS IfcCenterLineProfileDef Thickness ENTRY
		/// </summary>
		public readonly Entry<double> Thickness;


		/// <summary>
		/// returns IfcClassId of IfcCenterLineProfileDef
		/// </summary>
		public override IfcClassId ClassId() { return IfcClassId.IfcCenterLineProfileDef; }

#region Constructors

		/// <summary>
		/// Post Database Constructor
		/// </summary>
		public IfcCenterLineProfileDef(IfcDatabase database, IfcId id,	Entry<IfcProfileTypeEnum> profileType_1,	Entry<IfcId> profileName_2,	Entry<IfcId> curve_3,	Entry<double> thickness_4) : this(database, id, profileType_1, profileName_2, curve_3, thickness_4, ComputeContentHash(profileType_1, profileName_2, curve_3, thickness_4))
		{
			// Registration happens only here; the private constructor leaves probes and pending
			// copies outside any database.
			this.AddToDatabase();
		}

		/// <summary>
		/// Receives the precomputed hash and stores only Thickness locally; the other three fields
		/// go to the base class.
		/// </summary>
		private IfcCenterLineProfileDef(IfcDatabase database, IfcId id,	Entry<IfcProfileTypeEnum> profileType_1,	Entry<IfcId> profileName_2,	Entry<IfcId> curve_3,	Entry<double> thickness_4, UInt32 contentHash) : base(database, id, profileType_1, profileName_2, curve_3, contentHash)
		{
			Thickness = thickness_4;
		}

		/// <summary>
		/// Get or Spawn of an IfcCenterLineProfileDef by input entry values
		/// </summary>
		public static IfcCenterLineProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> curve_3, Entry<double> thickness_4) {
			// Must hash exactly as the public constructor does, or lookups would miss records
			// created through it.
			var hash = ComputeContentHash(profileType_1, profileName_2, curve_3, thickness_4); 
			var sameOnes = db.ExistingIfcId(new IfcCenterLineProfileDef(null, IfcId.Null, profileType_1, profileName_2, curve_3, thickness_4, hash));
			if( sameOnes != null ) {
				// The lowest matching id is returned; for example, matches #9 and #4 give #4.
				return (IfcCenterLineProfileDef)db.GetObject(new IfcId(sameOnes.Select(x => x.Id).Min()));
			}

			// The next id is max+1, and the explicit AddToDatabase is required because the private
			// constructor does not register.
			var s = new IfcCenterLineProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, curve_3, thickness_4, hash);
			s.AddToDatabase();
			return s;
		}

		/// <summary>
		/// Parses four positional tokens, replacing any failures with null entries and a warning.
		/// The object is built and registered even when the returned flag is false.
		/// </summary>
		public static (bool, IfcBase) TryCenterLineProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data) {
			string error;
			bool correct = true;

			// Missing positions read as "$", so a two-token list parses Curve and Thickness from
			// "$".
			error = (0 < data.Count) ? data[0] : "$";
			if (!error.TryFromIfcString(out Entry<IfcProfileTypeEnum> profileType_1)) { 
				correct = false;
				Messages.Handle(Messages.Type.Warning, "IfcCenterLineProfileDef " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcProfileTypeEnum> from " + error);
				// The fallback for the enum field is IfcProfileTypeEnum.NULL tagged as null data.
				profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
			}
			error = (1 < data.Count) ? data[1] : "$";
			if (!error.TryFromIfcString(out Entry<IfcId> profileName_2)) { 
				correct = false;
				Messages.Handle(Messages.Type.Warning, "IfcCenterLineProfileDef " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + error);
				profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			error = (2 < data.Count) ? data[2] : "$";
			if (!error.TryFromIfcString(out Entry<IfcId> curve_3)) { 
				correct = false;
				Messages.Handle(Messages.Type.Warning, "IfcCenterLineProfileDef " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + error);
				curve_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			error = (3 < data.Count) ? data[3] : "$";
			if (!error.TryFromIfcString(out Entry<double> thickness_4)) { 
				correct = false;
				Messages.Handle(Messages.Type.Warning, "IfcCenterLineProfileDef " + id.ToIfcString() + " : Cannot parse Entry<double> from " + error);
				thickness_4 = new Entry<double>(DataEntry.Null, default(double));
			}
			return (correct, new IfcCenterLineProfileDef(database, id, profileType_1, profileName_2, curve_3, thickness_4));
		}
		#endregion

		/// <summary>
		/// Exports Ifc String of this object
		/// </summary>
		public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCCENTERLINEPROFILEDEF(" + ImportIO.ToIfcString(ProfileType) + "," + ProfileName.SelectToIfcString(Database) + "," + ImportIO.ToIfcString(Curve) + "," + ImportIO.ToIfcString(Thickness) + ");"; }

		/// <summary>
		/// returns this IfcObjects IfcIds of all referenced IfcBase according to IFC-DOC
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			// Thickness is a double and adds no reference, so the base class's ids are all that is
			// yielded.
			foreach( var x in base.ReferencedIfcIds() ) {yield return x;}
		}

		/// <summary>
		/// copys this Object into a different IfcDatabase
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var id = this.IfcId.IfcIdCopy(map);
			// Only reference entries go through the map; ProfileType and Thickness are copied as
			// they are.
			var ProfileName_ = ProfileName.IfcIdCopy( map);
			var Curve_ = Curve.IfcIdCopy( map);
			new IfcCenterLineProfileDef(other, id, ProfileType, ProfileName_, Curve_, Thickness);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
			// Already-mapped ids are skipped, so each source object is copied at most once per
			// map.
			if( !map.ContainsKey(this.IfcId) ) {
				// References are spawned first so the hash below uses their target-side ids.
				var ProfileName_ = ProfileName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var Curve_ = Curve.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

				var hash = ComputeContentHash(ProfileType, ProfileName_, Curve_, Thickness);
				var sameOnes = target.ExistingIfcId(new IfcCenterLineProfileDef(null, IfcId.Null, ProfileType, ProfileName_, Curve_, Thickness, hash));
				if( sameOnes != null ) {
					// Equal hashes only nominate candidates. Each is confirmed with DeepEquals in
					// ascending id order, and the first confirmed one is mapped.
					foreach( var same in sameOnes.OrderBy(x=>x.Id)) {
						var alternative = (IfcCenterLineProfileDef)target.GetObject( same);
						if( this.DeepEquals(thisAddOns, alternative, targetAddOns, false) ) { // if found -> return
							map.Add(this.IfcId, same);
							return; 
						}
					}
				}
				// No confirmed match exists, so a new record is created at the next free target
				// id.
				var copy = new IfcCenterLineProfileDef(target, new IfcId(target.MaxIfcId()+1), ProfileType, ProfileName_, Curve_, Thickness, hash);
				copy.AddToDatabase();
				map.Add(this.IfcId, copy.IfcId);
				// Add-ons of the source object are spawned against the copy's id, and ids that
				// resolve to no object are skipped.
				if( thisAddOns.TryGetValue(this.IfcId, out List<IfcId> myAddOns) && myAddOns != null ) {
					foreach( var x in myAddOns.Select(id=>Database.GetObject(id)).Where(x=>x != null ) ) {
						x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
					}
				}
			}
		}
		/// <summary>
		/// Does nothing, which matches AddOnTo returning an empty sequence.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {}

		/// <summary>
		/// compare function of this IfcObjects content to another dependant on their IfcObjectType
		/// </summary>
		public override bool SameData(NotIfc.IIfcBase item) { 
			return this.SameContent(item); 
		}


		/// <summary>
		/// compare function of this IfcObjects content to another dependant on their IfcObjectType
		/// </summary>
		public override bool SameContent(NotIfc.IIfcBase item) {
			if( item == null ) return false;
			if( !(item is IfcCenterLineProfileDef _i) ) return false;
			// Direct comparisons only, so ProfileName and Curve match by id and not by what they
			// refer to.
			if( ProfileType != _i.ProfileType ) return false; 
			if( ProfileName != _i.ProfileName ) return false; 
			if( Curve != _i.Curve ) return false; 
			if( Thickness != _i.Thickness ) return false; 
			return true;
		}

		private static UInt32 ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> curve_3, Entry<double> thickness_4) {
			var c = new Crc32();
			// The Data tag is hashed first, and the value byte is added only when the tag is
			// Value. An entry with no value therefore hashes the same whatever enum it holds.
			c.Add((byte)profileType_1.Data);
			if(profileType_1.Data == DataEntry.Value) c.Add((byte)profileType_1.Value);
			c.Add(profileName_2);
			c.Add(curve_3);
			c.Add(thickness_4);
			return c.Inverse;
		}

		/// <summary>
		/// Empty, so this profile is never hosted as an add-on of another object.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { 
			return Enumerable.Empty<IfcId>();
		}


		public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn) {
			var c = new Crc32(); 
			c.Add((byte)this.ProfileType.Data);
			// Mirrors ComputeContentHash's enum handling so both hashes treat entries without a
			// value alike.
			if (ProfileType.Data == DataEntry.Value) c.Add((byte)this.ProfileType.Value);
			c.AddDeepHash(Database, ProfileName, addOns);
			c.AddDeepHash(Database, Curve, addOns);
			c.Add(Thickness);
			var myAddOns = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> list)) ? list : null;
			c.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
			return c.Inverse;
		}
		/// <summary>
		/// ProfileType and Thickness are compared directly, references are compared structurally
		/// across databases, and the add-on sets are compared last.
		/// </summary>
		public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn) { 
			if( item == null ) return false; 
			if( !(item is IfcCenterLineProfileDef i) ) return false; 
			if( this.ProfileType != i.ProfileType ) return false; 
			if( !Database.DeepEquals(ProfileName, thisAddOns, i.Database, i.ProfileName, itemAddOns) ) return false; 
			if( !Database.DeepEquals(Curve, thisAddOns, i.Database, i.Curve, itemAddOns) ) return false; 
			if( Thickness != i.Thickness ) return false; 
			// A missing dictionary or entry becomes null before the add-on set comparison.
			var myAddOns = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> list)) ? list : null;
			var itsAddOns = (itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> other)) ? other : null;
			return SharedDeepComparison.DeepEqualsExpressSet(this.Database, myAddOns, thisAddOns, i.Database, itsAddOns, itemAddOns, true); 
		}
	}
}
