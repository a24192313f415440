using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4 {
	// Base class is IfcSurfaceStyleShading
	// ref to 'SurfaceColour' is IfcColourRgb
	// ref to 'Transparency' is IfcNormalisedRatioMeasure
	// ref to 'DiffuseColour' is IfcColourOrFactor
	// ref to 'TransmissionColour' is IfcColourOrFactor
	// ref to 'DiffuseTransmissionColour' is IfcColourOrFactor
	// ref to 'ReflectionColour' is IfcColourOrFactor
	// ref to 'SpecularColour' is IfcColourOrFactor
	// ref to 'SpecularHighlight' is IfcSpecularHighlightSelect
	// ref to 'ReflectanceMethod' is IfcReflectanceMethodEnum
	/// <summary>
	/// Defintion from IFC2x3: A surface rendering represents a surface style that shows rendering effects. A rendering effect is for example a particular colour of reflection.
	/// `EXPRESS`:
	/// ```express
	///  (*
	///  Partial definition from the base class:
	///  	SurfaceColour	 :	IfcColourRgb;	(*	COLOUR USED TO RENDER THE UNSHADED SURFACE	*)
	///  Definition from the base class ends here.
	/// *)
	///  ENTITY IfcSurfaceStyleRendering
	///  SUBTYPE OF (IfcSurfaceStyleShading);
	///  	DiffuseColour	 :	OPTIONAL IfcColourOrFactor;	(*	COLOUR USED FOR DIFFUSE COMPONENT - THE BASIC SURFACE MATERIAL COLOUR	*)
	///  	TransmissionColour	 :	OPTIONAL IfcColourOrFactor;	(*	COLOUR USED FOR TRANSMISSION COMPONENT	*)
	///  	DiffuseTransmissionColour	 :	OPTIONAL IfcColourOrFactor;	(*	COLOUR USED FTRO DIFFUSE TRANSMISSION COMPONENT	*)
	///  	ReflectionColour	 :	OPTIONAL IfcColourOrFactor;	(*	THE COLOUR OF THE REFLECTION EFFECTS	*)
	///  	SpecularColour	 :	OPTIONAL IfcColourOrFactor;	(*	THE COLOUR OF THE SPECULAR COMPONENT	*)
	///  	SpecularHighlight	 :	OPTIONAL IfcSpecularHighlightSelect;	(*	APPEARANCE OF SPECULAR HIGHLIGHT AREAS	*)
	///  	ReflectanceMethod	 :	IfcReflectanceMethodEnum;	(*	A HINT	*)
	///  END_ENTITY;
	/// ```
	/// </summary>
	public sealed class IfcSurfaceStyleRendering : IfcSurfaceStyleShading {
		/// <summary>  (optional) </summary>
		public readonly Entry<IfcId> DiffuseColour;
		/// <summary>  (optional) </summary>
		public readonly Entry<IfcId> TransmissionColour;
		/// <summary>  (optional) </summary>
		public readonly Entry<IfcId> DiffuseTransmissionColour;
		/// <summary>  (optional) </summary>
		public readonly Entry<IfcId> ReflectionColour;
		/// <summary>  (optional) </summary>
		public readonly Entry<IfcId> SpecularColour;
		/// <summary>  (optional) </summary>
		public readonly Entry<IfcId> SpecularHighlight;
		public readonly Entry<IfcReflectanceMethodEnum> ReflectanceMethod;
		public override IfcClassId ClassId() { return IfcClassId.IfcSurfaceStyleRendering; }
		public IfcSurfaceStyleRendering(IfcDatabase database, IfcId id
			, Entry<IfcId> surfaceColour_1
			, Entry<double> transparency_2
			, Entry<IfcId> diffuseColour_3
			, Entry<IfcId> transmissionColour_4
			, Entry<IfcId> diffuseTransmissionColour_5
			, Entry<IfcId> reflectionColour_6
			, Entry<IfcId> specularColour_7
			, Entry<IfcId> specularHighlight_8
			, Entry<IfcReflectanceMethodEnum> reflectanceMethod_9) : this(database, id
			, surfaceColour_1
			, transparency_2
			, diffuseColour_3
			, transmissionColour_4
			, diffuseTransmissionColour_5
			, reflectionColour_6
			, specularColour_7
			, specularHighlight_8
			, reflectanceMethod_9
			, ComputeContentHash(surfaceColour_1
			, transparency_2
			, diffuseColour_3
			, transmissionColour_4
			, diffuseTransmissionColour_5
			, reflectionColour_6
			, specularColour_7
			, specularHighlight_8
			, reflectanceMethod_9)) { AddToDatabase(); }
		IfcSurfaceStyleRendering(IfcDatabase database, IfcId id
			, Entry<IfcId> surfaceColour_1
			, Entry<double> transparency_2
			, Entry<IfcId> diffuseColour_3
			, Entry<IfcId> transmissionColour_4
			, Entry<IfcId> diffuseTransmissionColour_5
			, Entry<IfcId> reflectionColour_6
			, Entry<IfcId> specularColour_7
			, Entry<IfcId> specularHighlight_8
			, Entry<IfcReflectanceMethodEnum> reflectanceMethod_9
			, uint contentHash) : base(database, id
			, surfaceColour_1
			, transparency_2
			, contentHash) { 
			DiffuseColour=diffuseColour_3;
			TransmissionColour=transmissionColour_4;
			DiffuseTransmissionColour=diffuseTransmissionColour_5;
			ReflectionColour=reflectionColour_6;
			SpecularColour=specularColour_7;
			SpecularHighlight=specularHighlight_8;
			ReflectanceMethod=reflectanceMethod_9; }
		public static IfcSurfaceStyleRendering Spawn(IfcDatabase db, Entry<IfcId> surfaceColour_1
			, Entry<double> transparency_2
			, Entry<IfcId> diffuseColour_3
			, Entry<IfcId> transmissionColour_4
			, Entry<IfcId> diffuseTransmissionColour_5
			, Entry<IfcId> reflectionColour_6
			, Entry<IfcId> specularColour_7
			, Entry<IfcId> specularHighlight_8
			, Entry<IfcReflectanceMethodEnum> reflectanceMethod_9) {
			uint newContentHash=ComputeContentHash(surfaceColour_1
				, transparency_2
				, diffuseColour_3
				, transmissionColour_4
				, diffuseTransmissionColour_5
				, reflectionColour_6
				, specularColour_7
				, specularHighlight_8
				, reflectanceMethod_9);
			var hits=db.ExistingIfcId(new IfcSurfaceStyleRendering(null, IfcId.Null, surfaceColour_1
				, transparency_2
				, diffuseColour_3
				, transmissionColour_4
				, diffuseTransmissionColour_5
				, reflectionColour_6
				, specularColour_7
				, specularHighlight_8
				, reflectanceMethod_9, newContentHash));
			if(hits!=null) return (IfcSurfaceStyleRendering)db.GetObject(new IfcId(hits.Select(x => x.Id).Min()));
			var n = new IfcSurfaceStyleRendering(db
				, new IfcId(db.MaxIfcId()+1), surfaceColour_1
				, transparency_2
				, diffuseColour_3
				, transmissionColour_4
				, diffuseTransmissionColour_5
				, reflectionColour_6
				, specularColour_7
				, specularHighlight_8
				, reflectanceMethod_9, newContentHash);
			n.AddToDatabase();
			return n;
		}
		public static (bool, IfcBase) TrySurfaceStyleRenderingFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) {
			string entryString;
			bool success = true;
			entryString = (0 < data.Count)? data[0] : "$";
			if(!ImportIO.TryFromIfcString(entryString, out Entry<IfcId> surfaceColour_1)) { success=false;
				Messages.Handle(Messages.Type.Error, "IfcSurfaceStyleRendering " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entryString);
				surfaceColour_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			entryString = (1 < data.Count)? data[1] : "$";
			if(!ImportIO.TryFromIfcString(entryString, out Entry<double> transparency_2)) { success=false;
				Messages.Handle(Messages.Type.Error, "IfcSurfaceStyleRendering " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entryString);
				transparency_2 = new Entry<double>(DataEntry.Null, default); }
			entryString = (2 < data.Count)? data[2] : "$";
			if(!ImportIO.TrySelectFromIfcString(entryString , database, out Entry<IfcId> diffuseColour_3)) { success=false;
				Messages.Handle(Messages.Type.Error, "IfcSurfaceStyleRendering " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + entryString);
				diffuseColour_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			entryString = (3 < data.Count)? data[3] : "$";
			if(!ImportIO.TrySelectFromIfcString(entryString , database, out Entry<IfcId> transmissionColour_4)) { success=false;
				Messages.Handle(Messages.Type.Error, "IfcSurfaceStyleRendering " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + entryString);
				transmissionColour_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			entryString = (4 < data.Count)? data[4] : "$";
			if(!ImportIO.TrySelectFromIfcString(entryString , database, out Entry<IfcId> diffuseTransmissionColour_5)) { success=false;
				Messages.Handle(Messages.Type.Error, "IfcSurfaceStyleRendering " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + entryString);
				diffuseTransmissionColour_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			entryString = (5 < data.Count)? data[5] : "$";
			if(!ImportIO.TrySelectFromIfcString(entryString , database, out Entry<IfcId> reflectionColour_6)) { success=false;
				Messages.Handle(Messages.Type.Error, "IfcSurfaceStyleRendering " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + entryString);
				reflectionColour_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			entryString = (6 < data.Count)? data[6] : "$";
			if(!ImportIO.TrySelectFromIfcString(entryString , database, out Entry<IfcId> specularColour_7)) { success=false;
				Messages.Handle(Messages.Type.Error, "IfcSurfaceStyleRendering " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + entryString);
				specularColour_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			entryString = (7 < data.Count)? data[7] : "$";
			if(!ImportIO.TrySelectFromIfcString(entryString , database, out Entry<IfcId> specularHighlight_8)) { success=false;
				Messages.Handle(Messages.Type.Error, "IfcSurfaceStyleRendering " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + entryString);
				specularHighlight_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			entryString = (8 < data.Count)? data[8] : "$";
			if(!ImportIO.TryFromIfcString(entryString, out Entry<IfcReflectanceMethodEnum> reflectanceMethod_9)) { success=false;
				Messages.Handle(Messages.Type.Error, "IfcSurfaceStyleRendering " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcReflectanceMethodEnum> from " + entryString);
				reflectanceMethod_9 = new Entry<IfcReflectanceMethodEnum>(DataEntry.Null, IfcReflectanceMethodEnum.NULL); }
			return (success, new IfcSurfaceStyleRendering(database, id
				, surfaceColour_1
				, transparency_2
				, diffuseColour_3
				, transmissionColour_4
				, diffuseTransmissionColour_5
				, reflectionColour_6
				, specularColour_7
				, specularHighlight_8
				, reflectanceMethod_9));
		}
		public override string ToString() {
			return ImportIO.ToIfcString(IfcId) + "= IFCSURFACESTYLERENDERING(" + ImportIO.ToIfcString(SurfaceColour) + "," + ImportIO.ToIfcString(Transparency) + "," + ImportIO.SelectToIfcString(DiffuseColour, Database) + "," + ImportIO.SelectToIfcString(TransmissionColour, Database) + "," + ImportIO.SelectToIfcString(DiffuseTransmissionColour, Database) + "," + ImportIO.SelectToIfcString(ReflectionColour, Database) + "," + ImportIO.SelectToIfcString(SpecularColour, Database) + "," + ImportIO.SelectToIfcString(SpecularHighlight, Database) + "," + ImportIO.ToIfcString(ReflectanceMethod)+ ");";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			foreach(var x in base.ReferencedIfcIds()) yield return x;
			IfcId i;
			if(DiffuseColour.Data==DataEntry.Value) { i=DiffuseColour.Value; if(!i.IsNull) yield return DiffuseColour.Value; }
			if(TransmissionColour.Data==DataEntry.Value) { i=TransmissionColour.Value; if(!i.IsNull) yield return TransmissionColour.Value; }
			if(DiffuseTransmissionColour.Data==DataEntry.Value) { i=DiffuseTransmissionColour.Value; if(!i.IsNull) yield return DiffuseTransmissionColour.Value; }
			if(ReflectionColour.Data==DataEntry.Value) { i=ReflectionColour.Value; if(!i.IsNull) yield return ReflectionColour.Value; }
			if(SpecularColour.Data==DataEntry.Value) { i=SpecularColour.Value; if(!i.IsNull) yield return SpecularColour.Value; }
			if(SpecularHighlight.Data==DataEntry.Value) { i=SpecularHighlight.Value; if(!i.IsNull) yield return SpecularHighlight.Value; }
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var newId = this.IfcId.IfcIdCopy(map);
			var newSurfaceColour_1 = SurfaceColour.IfcIdCopy(map);
			var newDiffuseColour_3 = DiffuseColour.IfcIdCopy(map);
			var newTransmissionColour_4 = TransmissionColour.IfcIdCopy(map);
			var newDiffuseTransmissionColour_5 = DiffuseTransmissionColour.IfcIdCopy(map);
			var newReflectionColour_6 = ReflectionColour.IfcIdCopy(map);
			var newSpecularColour_7 = SpecularColour.IfcIdCopy(map);
			var newSpecularHighlight_8 = SpecularHighlight.IfcIdCopy(map);
			new IfcSurfaceStyleRendering(other, newId, newSurfaceColour_1, Transparency, newDiffuseColour_3, newTransmissionColour_4, newDiffuseTransmissionColour_5, newReflectionColour_6, newSpecularColour_7, newSpecularHighlight_8, ReflectanceMethod);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns
			) {
			if (!map.ContainsKey(this.IfcId)) {
				var newSurfaceColour_1 = SurfaceColour.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var newDiffuseColour_3 = DiffuseColour.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var newTransmissionColour_4 = TransmissionColour.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var newDiffuseTransmissionColour_5 = DiffuseTransmissionColour.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var newReflectionColour_6 = ReflectionColour.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var newSpecularColour_7 = SpecularColour.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var newSpecularHighlight_8 = SpecularHighlight.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				uint newContentHash=ComputeContentHash(newSurfaceColour_1
					, Transparency
					, newDiffuseColour_3
					, newTransmissionColour_4
					, newDiffuseTransmissionColour_5
					, newReflectionColour_6
					, newSpecularColour_7
					, newSpecularHighlight_8
					, ReflectanceMethod);
				var sames =target.ExistingIfcId(new IfcSurfaceStyleRendering(null, IfcId.Null, newSurfaceColour_1, Transparency, newDiffuseColour_3, newTransmissionColour_4, newDiffuseTransmissionColour_5, newReflectionColour_6, newSpecularColour_7, newSpecularHighlight_8, ReflectanceMethod, newContentHash));
				if(sames!=null) foreach(var sid in sames.OrderBy(x => x.Id)) {
					var same=(IfcSurfaceStyleRendering)target.GetObject(sid);
					if(DeepEquals(thisAddOns, same, targetAddOns, false)) {
						map.Add(this.IfcId, sid);
						return;
					}
				}
				var n=new IfcSurfaceStyleRendering(target, new IfcId(target.MaxIfcId()+1)
					, newSurfaceColour_1
					, Transparency
					, newDiffuseColour_3
					, newTransmissionColour_4
					, newDiffuseTransmissionColour_5
					, newReflectionColour_6
					, newSpecularColour_7
					, newSpecularHighlight_8
					, ReflectanceMethod, newContentHash);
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
			if(item!=null) if(item is IfcSurfaceStyleRendering other) {
					return
							(SurfaceColour==other.SurfaceColour)
							&& (Transparency==other.Transparency)
							&& (DiffuseColour==other.DiffuseColour)
							&& (TransmissionColour==other.TransmissionColour)
							&& (DiffuseTransmissionColour==other.DiffuseTransmissionColour)
							&& (ReflectionColour==other.ReflectionColour)
							&& (SpecularColour==other.SpecularColour)
							&& (SpecularHighlight==other.SpecularHighlight)
							&& (ReflectanceMethod==other.ReflectanceMethod)
					;
			}
			return false;
		}
		static uint ComputeContentHash(Entry<IfcId> surfaceColour_1
			, Entry<double> transparency_2
			, Entry<IfcId> diffuseColour_3
			, Entry<IfcId> transmissionColour_4
			, Entry<IfcId> diffuseTransmissionColour_5
			, Entry<IfcId> reflectionColour_6
			, Entry<IfcId> specularColour_7
			, Entry<IfcId> specularHighlight_8
			, Entry<IfcReflectanceMethodEnum> reflectanceMethod_9) {
			var crc = new Crc32();
			ImportIO.Add(crc, surfaceColour_1);
			ImportIO.Add(crc, transparency_2);
			ImportIO.Add(crc, diffuseColour_3);
			ImportIO.Add(crc, transmissionColour_4);
			ImportIO.Add(crc, diffuseTransmissionColour_5);
			ImportIO.Add(crc, reflectionColour_6);
			ImportIO.Add(crc, specularColour_7);
			ImportIO.Add(crc, specularHighlight_8);
			crc.Add((byte)reflectanceMethod_9.Data);
			if (reflectanceMethod_9.Data==DataEntry.Value) {
				crc.Add((byte)reflectanceMethod_9.Value);
			}
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var crc = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, SurfaceColour, addOns);
			ImportIO.Add(crc, Transparency); 
			ImportDeepComparison.AddDeepHash(crc, Database, DiffuseColour, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, TransmissionColour, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, DiffuseTransmissionColour, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ReflectionColour, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, SpecularColour, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, SpecularHighlight, addOns);
			crc.Add((byte)ReflectanceMethod.Data);
			if (ReflectanceMethod.Data == DataEntry.Value) {
				crc.Add((byte)ReflectanceMethod.Value);
			}
			List<IfcId> list = (addOns!=null && addOns.TryGetValue(IfcId, out var innerList)) ? innerList : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));
			return crc.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item is null) return false;
			if (!(item is IfcSurfaceStyleRendering other)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, SurfaceColour, thisAddOns, other.Database, other.SurfaceColour, itemAddOns))  return false;
			if(Transparency!=other.Transparency) return false;
			if (!ImportDeepComparison.DeepEquals(Database, DiffuseColour, thisAddOns, other.Database, other.DiffuseColour, itemAddOns))  return false;
			if (!ImportDeepComparison.DeepEquals(Database, TransmissionColour, thisAddOns, other.Database, other.TransmissionColour, itemAddOns))  return false;
			if (!ImportDeepComparison.DeepEquals(Database, DiffuseTransmissionColour, thisAddOns, other.Database, other.DiffuseTransmissionColour, itemAddOns))  return false;
			if (!ImportDeepComparison.DeepEquals(Database, ReflectionColour, thisAddOns, other.Database, other.ReflectionColour, itemAddOns))  return false;
			if (!ImportDeepComparison.DeepEquals(Database, SpecularColour, thisAddOns, other.Database, other.SpecularColour, itemAddOns))  return false;
			if (!ImportDeepComparison.DeepEquals(Database, SpecularHighlight, thisAddOns, other.Database, other.SpecularHighlight, itemAddOns))  return false;
			if(ReflectanceMethod!=other.ReflectanceMethod) return false;
			List<IfcId> list1 = (thisAddOns!=null && thisAddOns.TryGetValue(IfcId, out var innerList1)) ? innerList1 : null;
			List<IfcId> list2 = (itemAddOns!=null && itemAddOns.TryGetValue(other.IfcId, out var innerList2)) ? innerList2 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, list1, thisAddOns, other.Database, list2, itemAddOns, true)
			;
		}
}
} //NotIfc.Ifc4
