/*
 * Holds an entity record that adds two double entries, Scale2 and Scale3, to the inherited axis,
 * origin and scale fields, and stores it in an IfcDatabase keyed by a CRC32 content hash. Spawn
 * and SpawnDeepCopyTo compute that hash and build a detached probe with no database. They ask the
 * database for records with the same content and reuse one, or else allocate the next id above
 * MaxIfcId(). The string parser fills the seven positional fields, puts a null entry and a warning
 * in place of any that fail, and registers the result. ToString, SameContent, ComputeContentHash,
 * DeepHash and DeepEquals all walk the same seven fields in the same order.
 */
namespace NotIfc.Ifc4 {
	using System.Collections.Generic;
	using System.Linq;
	using System;
	using Obtevia;

	/// <summary>
	/// ENTITY IfcCartesianTransformationOperator3DnonUniform
	/// </summary>
	public sealed class IfcCartesianTransformationOperator3DnonUniform :  IfcCartesianTransformationOperator3D {

		/// <summary>
		///  INVERSE'd CLASS IfcCartesianTransformationOperator3DnonUniform Scale2 ENTRY
		/// </summary>
		public readonly Entry<double> Scale2;


		/// <summary>
		///  INVERSE'd CLASS IfcCartesianTransformationOperator3DnonUniform Scale3 ENTRY
		/// </summary>
		public readonly Entry<double> Scale3;


		/// <summary>
		/// returns IfcClassId of IfcCartesianTransformationOperator3DnonUniform
		/// </summary>
		public override IfcClassId ClassId() { return IfcClassId.IfcCartesianTransformationOperator3DnonUniform; }

#region Constructors

		/// <summary>
		/// Post Database Constructor
		/// </summary>
		public IfcCartesianTransformationOperator3DnonUniform(IfcDatabase database, IfcId id, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<IfcId> axis3_5, Entry<double> scale2_6, Entry<double> scale3_7) : this(database, id, axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5, scale2_6, scale3_7, ComputeContentHash(axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5, scale2_6, scale3_7))
		{
			// Only this public constructor registers itself; the private one does not, so probes
			// built for lookups never enter a database.
			this.AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed hash and does not call AddToDatabase, so each caller decides whether
		/// the instance is registered.
		/// </summary>
		private IfcCartesianTransformationOperator3DnonUniform(IfcDatabase database, IfcId id, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<IfcId> axis3_5, Entry<double> scale2_6, Entry<double> scale3_7, UInt32 contentHash) : base(database, id, axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5, contentHash)
		{
			Scale2 = scale2_6;
			Scale3 = scale3_7;
		}

		/// <summary>
		/// Get or Spawn of an IfcCartesianTransformationOperator3DnonUniform by input entry values
		/// </summary>
		public static IfcCartesianTransformationOperator3DnonUniform Spawn(IfcDatabase db, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<IfcId> axis3_5, Entry<double> scale2_6, Entry<double> scale3_7) {
			// The hash covers the same seven entries in the same order as the public constructor,
			// so objects created either way can be found by this lookup.
			var hash = ComputeContentHash(axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5, scale2_6, scale3_7); 
			// The probe has a null database and IfcId.Null and exists only to be compared; a null
			// result means no stored record has matching content.
			var sameOnes = db.ExistingIfcId(new IfcCartesianTransformationOperator3DnonUniform(null, IfcId.Null, axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5, scale2_6, scale3_7, hash));
			if( sameOnes != null ) {
				// With several matches the lowest id wins; for example, matches #12 and #7 return
				// #7.
				return (IfcCartesianTransformationOperator3DnonUniform)db.GetObject(new IfcId(sameOnes.Select(x => x.Id).Min()));
			}

			// A new id is one above the current maximum, for example #41 when the highest is #40;
			// the private constructor requires the explicit AddToDatabase that follows.
			var s = new IfcCartesianTransformationOperator3DnonUniform(db, new IfcId(db.MaxIfcId() + 1), axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5, scale2_6, scale3_7, hash);
			s.AddToDatabase();
			return s;
		}

		/// <summary>
		/// Reads tokens by position. Each token that fails to parse clears the returned flag, logs
		/// a warning and is replaced by a null entry, but the object is still built and registered
		/// under the given id.
		/// </summary>
		public static (bool, IfcBase) TryCartesianTransformationOperator3DnonUniformFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data) {
			string error;
			bool correct = true;

			// Positions past the end of data fall back to the token "$", so a list of five tokens
			// leaves Scale2 and Scale3 to be parsed from "$".
			error = (0 < data.Count) ? data[0] : "$";
			if (!error.TryFromIfcString(out Entry<IfcId> axis1_1)) { 
				correct = false;
				Messages.Handle(Messages.Type.Warning, "IfcCartesianTransformationOperator3DnonUniform " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + error);
				axis1_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			error = (1 < data.Count) ? data[1] : "$";
			if (!error.TryFromIfcString(out Entry<IfcId> axis2_2)) { 
				correct = false;
				Messages.Handle(Messages.Type.Warning, "IfcCartesianTransformationOperator3DnonUniform " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + error);
				axis2_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			error = (2 < data.Count) ? data[2] : "$";
			if (!error.TryFromIfcString(out Entry<IfcId> localOrigin_3)) { 
				correct = false;
				Messages.Handle(Messages.Type.Warning, "IfcCartesianTransformationOperator3DnonUniform " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + error);
				localOrigin_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			error = (3 < data.Count) ? data[3] : "$";
			if (!error.TryFromIfcString(out Entry<double> scale_4)) { 
				correct = false;
				Messages.Handle(Messages.Type.Warning, "IfcCartesianTransformationOperator3DnonUniform " + id.ToIfcString() + " : Cannot parse Entry<double> from " + error);
				scale_4 = new Entry<double>(DataEntry.Null, default(double));
			}
			error = (4 < data.Count) ? data[4] : "$";
			if (!error.TryFromIfcString(out Entry<IfcId> axis3_5)) { 
				correct = false;
				Messages.Handle(Messages.Type.Warning, "IfcCartesianTransformationOperator3DnonUniform " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + error);
				axis3_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			error = (5 < data.Count) ? data[5] : "$";
			if (!error.TryFromIfcString(out Entry<double> scale2_6)) { 
				correct = false;
				Messages.Handle(Messages.Type.Warning, "IfcCartesianTransformationOperator3DnonUniform " + id.ToIfcString() + " : Cannot parse Entry<double> from " + error);
				scale2_6 = new Entry<double>(DataEntry.Null, default(double));
			}
			error = (6 < data.Count) ? data[6] : "$";
			if (!error.TryFromIfcString(out Entry<double> scale3_7)) { 
				correct = false;
				Messages.Handle(Messages.Type.Warning, "IfcCartesianTransformationOperator3DnonUniform " + id.ToIfcString() + " : Cannot parse Entry<double> from " + error);
				scale3_7 = new Entry<double>(DataEntry.Null, default(double));
			}
			// The public constructor registers the object even when the flag is false, so
			// partially parsed records still land in the database.
			return (correct, new IfcCartesianTransformationOperator3DnonUniform(database, id, axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5, scale2_6, scale3_7));
		}
		#endregion

		/// <summary>
		/// Exports Ifc String of this object
		/// </summary>
		public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCCARTESIANTRANSFORMATIONOPERATOR3DNONUNIFORM(" + ImportIO.ToIfcString(Axis1) + "," + ImportIO.ToIfcString(Axis2) + "," + ImportIO.ToIfcString(LocalOrigin) + "," + ImportIO.ToIfcString(Scale) + "," + ImportIO.ToIfcString(Axis3) + "," + ImportIO.ToIfcString(Scale2) + "," + ImportIO.ToIfcString(Scale3) + ");"; }

		/// <summary>
		/// returns this IfcObjects IfcIds of all referenced IfcBase according to IFC-DOC
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			// Scale2 and Scale3 are plain doubles and add no references, so only the base class's
			// ids are yielded.
			foreach( var x in base.ReferencedIfcIds() ) {yield return x;}
		}

		/// <summary>
		/// copys this Object into a different IfcDatabase
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			// Reference entries are translated through the id map, while the double entries are
			// copied unchanged.
			var id = this.IfcId.IfcIdCopy(map);
			var Axis1_ = Axis1.IfcIdCopy( map);
			var Axis2_ = Axis2.IfcIdCopy( map);
			var LocalOrigin_ = LocalOrigin.IfcIdCopy( map);
			var Axis3_ = Axis3.IfcIdCopy( map);
			// The public constructor adds the copy to the other database itself, so the returned
			// instance can be discarded.
			new IfcCartesianTransformationOperator3DnonUniform(other, id, Axis1_, Axis2_, LocalOrigin_, Scale, Axis3_, Scale2, Scale3);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
			// An id already present in the map has been copied before, and it is skipped to avoid
			// duplicating it.
			if( !map.ContainsKey(this.IfcId) ) {
				// Referenced objects are spawned first, so their target-side ids are known before
				// this object's hash is computed.
				var Axis1_ = Axis1.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var Axis2_ = Axis2.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var LocalOrigin_ = LocalOrigin.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var Axis3_ = Axis3.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

				// The hash uses the translated ids, so it is compared against content as stored in
				// the target database.
				var hash = ComputeContentHash(Axis1_, Axis2_, LocalOrigin_, Scale, Axis3_, Scale2, Scale3);
				var sameOnes = target.ExistingIfcId(new IfcCartesianTransformationOperator3DnonUniform(null, IfcId.Null, Axis1_, Axis2_, LocalOrigin_, Scale, Axis3_, Scale2, Scale3, hash));
				if( sameOnes != null ) {
					// A matching content hash alone is not enough. Candidates are checked with
					// DeepEquals in ascending id order, and the first that is deep-equal is
					// reused.
					foreach( var same in sameOnes.OrderBy(x=>x.Id)) {
						var alternative = (IfcCartesianTransformationOperator3DnonUniform)target.GetObject( same);
						if( this.DeepEquals(thisAddOns, alternative, targetAddOns, false) ) { // if found -> return
							map.Add(this.IfcId, same);
							return; 
						}
					}
				}
				// No candidate matched, so a new record is created at the next free id in the
				// target.
				var copy = new IfcCartesianTransformationOperator3DnonUniform(target, new IfcId(target.MaxIfcId()+1), Axis1_, Axis2_, LocalOrigin_, Scale, Axis3_, Scale2, Scale3, hash);
				copy.AddToDatabase();
				// The map records the copy before any add-ons are spawned against copy.IfcId.
				map.Add(this.IfcId, copy.IfcId);
				// Add-ons listed under this id in the source are re-attached to the copy, and ids
				// that resolve to no object are skipped.
				if( thisAddOns.TryGetValue(this.IfcId, out List<IfcId> myAddOns) && myAddOns != null ) {
					foreach( var x in myAddOns.Select(id=>Database.GetObject(id)).Where(x=>x != null ) ) {
						x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
					}
				}
			}
		}
		/// <summary>
		/// Does nothing, which matches AddOnTo yielding no hosts for this type.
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
			if( !(item is IfcCartesianTransformationOperator3DnonUniform _i) ) return false;
			// The != checks compare entries directly, so references match by id alone and not by
			// the content they point to.
			if( Axis1 != _i.Axis1 ) return false; 
			if( Axis2 != _i.Axis2 ) return false; 
			if( LocalOrigin != _i.LocalOrigin ) return false; 
			if( Scale != _i.Scale ) return false; 
			if( Axis3 != _i.Axis3 ) return false; 
			if( Scale2 != _i.Scale2 ) return false; 
			if( Scale3 != _i.Scale3 ) return false; 
			return true;
		}

		/// <summary>
		/// Field order feeds the CRC, so reordering or adding a field changes every stored hash and
		/// must be mirrored in each caller.
		/// </summary>
		private static UInt32 ComputeContentHash(Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<IfcId> axis3_5, Entry<double> scale2_6, Entry<double> scale3_7) {
			var c = new Crc32();
			c.Add(axis1_1);
			c.Add(axis2_2);
			c.Add(localOrigin_3);
			c.Add(scale_4);
			c.Add(axis3_5);
			c.Add(scale2_6);
			c.Add(scale3_7);
			return c.Inverse;
		}

		/// <summary>
		/// Returns nothing, so this type is never attached to another object as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { 
			return Enumerable.Empty<IfcId>();
		}


		/// <summary>
		/// Reference fields are hashed through the objects they point to, doubles are hashed
		/// directly, and the add-on set is hashed last. When no add-on list exists for this id,
		/// null is passed.
		/// </summary>
		public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn) {
			var c = new Crc32(); 
			c.AddDeepHash(Database, Axis1, addOns);
			c.AddDeepHash(Database, Axis2, addOns);
			c.AddDeepHash(Database, LocalOrigin, addOns);
			c.Add(Scale);
			c.AddDeepHash(Database, Axis3, addOns);
			c.Add(Scale2);
			c.Add(Scale3);
			var myAddOns = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> list)) ? list : null;
			c.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
			return c.Inverse;
		}
		/// <summary>
		/// Unlike SameContent, this compares referenced objects structurally across the two
		/// databases and then compares the add-on sets of both sides.
		/// </summary>
		public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn) { 
			if( item == null ) return false; 
			if( !(item is IfcCartesianTransformationOperator3DnonUniform i) ) return false; 
			if( !Database.DeepEquals(Axis1, thisAddOns, i.Database, i.Axis1, itemAddOns) ) return false; 
			if( !Database.DeepEquals(Axis2, thisAddOns, i.Database, i.Axis2, itemAddOns) ) return false; 
			if( !Database.DeepEquals(LocalOrigin, thisAddOns, i.Database, i.LocalOrigin, itemAddOns) ) return false; 
			if( Scale != i.Scale ) return false; 
			if( !Database.DeepEquals(Axis3, thisAddOns, i.Database, i.Axis3, itemAddOns) ) return false; 
			if( Scale2 != i.Scale2 ) return false; 
			if( Scale3 != i.Scale3 ) return false; 
			// A missing dictionary or missing entry yields null, which DeepEqualsExpressSet
			// receives as the add-on list.
			var myAddOns = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> list)) ? list : null;
			var itsAddOns = (itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> other)) ? other : null;
			return SharedDeepComparison.DeepEqualsExpressSet(this.Database, myAddOns, thisAddOns, i.Database, itsAddOns, itemAddOns, true); 
		}
	}
}
