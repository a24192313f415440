using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4 {
	// Base class is IfcPresentationItem(version:)
	// ref to 'RefractionIndex' is IfcREAL
	// ref to 'DispersionFactor' is IfcREAL
	/// <summary>
	/// Defintion from IFC2x3: A derived surface colour as a result of refraction. NOTE  The refraction model is not yet defined.
	/// `EXPRESS`:
	/// ```express
	///  (*
	///  *)
	///  ENTITY IfcSurfaceStyleRefraction
	///  SUBTYPE OF (IfcPresentationItem);
	///  	RefractionIndex	 :	OPTIONAL IfcReal;	(*	ABSOLUTE REFRACTION INDEX	*)
	///  	DispersionFactor	 :	OPTIONAL IfcReal;	(*	OPTIONAL DISPERSION FACTOR, FOR CALCULATING RAINBOW EFFECTS IN REFRACTED LIGHT	*)
	///  WHERE
	///  	WR21 : EXISTS (SELF\IfcSurfaceStyleRefraction.RefractionIndex) OR EXISTS(SELF\IfcSurfaceStyleRefraction.DispersionFactor);
	///  END_ENTITY;
	///  (* 
	/// attribute definition (for use in SELECT data types):
	///  	IfcSurfaceStyleRefraction : 	(	RefractionIndex	 : OPTIONAL REAL,
	///  	DispersionFactor	 : OPTIONAL REAL
	///  );
	///  *)
	/// ```
	/// </summary>
	public sealed class IfcSurfaceStyleRefraction : IfcPresentationItem, IIfcSurfaceStyleElementSelect {
		/// <summary>  (optional) </summary>
		public readonly Entry<double> RefractionIndex;
		/// <summary>  (optional) </summary>
		public readonly Entry<double> DispersionFactor;
		public override IfcClassId ClassId() { return IfcClassId.IfcSurfaceStyleRefraction; }
		public IfcSurfaceStyleRefraction(IfcDatabase database, IfcId id
			, Entry<double> refractionIndex_1
			, Entry<double> dispersionFactor_2) : this(database, id
			, refractionIndex_1
			, dispersionFactor_2
			, ComputeContentHash(refractionIndex_1
			, dispersionFactor_2)) { AddToDatabase(); }
		IfcSurfaceStyleRefraction(IfcDatabase database, IfcId id
			, Entry<double> refractionIndex_1
			, Entry<double> dispersionFactor_2
			, uint contentHash) : base(database, id
			, contentHash) { 
			RefractionIndex=refractionIndex_1;
			DispersionFactor=dispersionFactor_2; }
		public static IfcSurfaceStyleRefraction Spawn(IfcDatabase db, Entry<double> refractionIndex_1
			, Entry<double> dispersionFactor_2) {
			uint newContentHash=ComputeContentHash(refractionIndex_1
				, dispersionFactor_2);
			var hits=db.ExistingIfcId(new IfcSurfaceStyleRefraction(null, IfcId.Null, refractionIndex_1
				, dispersionFactor_2, newContentHash));
			if(hits!=null) return (IfcSurfaceStyleRefraction)db.GetObject(new IfcId(hits.Select(x => x.Id).Min()));
			var n = new IfcSurfaceStyleRefraction(db
				, new IfcId(db.MaxIfcId()+1), refractionIndex_1
				, dispersionFactor_2, newContentHash);
			n.AddToDatabase();
			return n;
		}
		public static (bool, IfcBase) TrySurfaceStyleRefractionFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) {
			string entryString;
			bool success = true;
			entryString = (0 < data.Count)? data[0] : "$";
			if(!ImportIO.TryFromIfcString(entryString, out Entry<double> refractionIndex_1)) { success=false;
				Messages.Handle(Messages.Type.Error, "IfcSurfaceStyleRefraction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entryString);
				refractionIndex_1 = new Entry<double>(DataEntry.Null, default); }
			entryString = (1 < data.Count)? data[1] : "$";
			if(!ImportIO.TryFromIfcString(entryString, out Entry<double> dispersionFactor_2)) { success=false;
				Messages.Handle(Messages.Type.Error, "IfcSurfaceStyleRefraction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entryString);
				dispersionFactor_2 = new Entry<double>(DataEntry.Null, default); }
			return (success, new IfcSurfaceStyleRefraction(database, id
				, refractionIndex_1
				, dispersionFactor_2));
		}
		public override string ToString() {
			return ImportIO.ToIfcString(IfcId) + "= IFCSURFACESTYLEREFRACTION(" + ImportIO.ToIfcString(RefractionIndex) + "," + ImportIO.ToIfcString(DispersionFactor)+ ");";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return Enumerable.Empty<IfcId>();
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var newId = this.IfcId.IfcIdCopy(map);
			new IfcSurfaceStyleRefraction(other, newId, RefractionIndex, DispersionFactor);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns
			) {
			if (!map.ContainsKey(this.IfcId)) {
				uint newContentHash=ComputeContentHash(RefractionIndex, DispersionFactor);
				var sames =target.ExistingIfcId(new IfcSurfaceStyleRefraction(null, IfcId.Null, RefractionIndex, DispersionFactor, newContentHash));
				if(sames!=null) foreach(var sid in sames.OrderBy(x => x.Id)) {
					var same=(IfcSurfaceStyleRefraction)target.GetObject(sid);
					if(DeepEquals(thisAddOns, same, targetAddOns, false)) {
						map.Add(this.IfcId, sid);
						return;
					}
				}
				var n=new IfcSurfaceStyleRefraction(target, new IfcId(target.MaxIfcId()+1)
					, RefractionIndex, DispersionFactor, newContentHash);
				n.AddToDatabase();
				map.Add(this.IfcId, n.IfcId);
				if(thisAddOns.TryGetValue(this.IfcId, out var addons) && addons!=null) foreach(var i in addons.Select(id => Database.GetObject(id)).Where(x => x!=null)) {
					i.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, n.IfcId);
				}
			}
		}
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
		}
		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item) {
			if(item!=null) if(item is IfcSurfaceStyleRefraction other) {
					return
							(RefractionIndex==other.RefractionIndex)
							&& (DispersionFactor==other.DispersionFactor)
					;
			}
			return false;
		}
		static uint ComputeContentHash(Entry<double> refractionIndex_1
			, Entry<double> dispersionFactor_2) {
			var crc = new Crc32();
			ImportIO.Add(crc, refractionIndex_1);
			ImportIO.Add(crc, dispersionFactor_2);
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var crc = new Obtevia.Crc32();
			ImportIO.Add(crc, RefractionIndex); ImportIO.Add(crc, DispersionFactor); 
			List<IfcId> list = (addOns!=null && addOns.TryGetValue(IfcId, out var innerList)) ? innerList : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));
			return crc.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item is null) return false;
			if (!(item is IfcSurfaceStyleRefraction other)) return false;
			if(RefractionIndex!=other.RefractionIndex) return false;
			if(DispersionFactor!=other.DispersionFactor) return false;
			List<IfcId> list1 = (thisAddOns!=null && thisAddOns.TryGetValue(IfcId, out var innerList1)) ? innerList1 : null;
			List<IfcId> list2 = (itemAddOns!=null && itemAddOns.TryGetValue(other.IfcId, out var innerList2)) ? innerList2 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, list1, thisAddOns, other.Database, list2, itemAddOns, true)
			;
		}
}
} //NotIfc.Ifc4
