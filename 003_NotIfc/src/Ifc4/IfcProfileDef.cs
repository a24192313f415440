/*
 * Models the IFC4 profile definition entity: a profile type enum plus a referenced profile name,
 * stored in an IfcDatabase. The class can be subclassed through its protected constructor, so the
 * ClassId checks keep a subclass instance from matching a plain profile. Objects arrive by parsing
 * an attribute list, by Spawn, which reuses any equal object, or by the copy methods, which
 * translate ids through a map. A Crc32 content hash narrows the duplicate candidates before
 * SameContent or DeepEquals decides. Two inverse properties scan the database for relationships
 * and property sets that point at this profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc4
{
	using Obtevia;

	public class IfcProfileDef : IfcBase, IIfcResourceObjectSelect 
	{
		/// <summary>
		/// An enum attribute, so it is hashed and compared by value and never remapped when
		/// copying.
		/// </summary>
		public readonly Entry<IfcProfileTypeEnum> ProfileType;

		/// <summary>
		/// An id reference, so it is remapped on copy and listed by ReferencedIfcIds when set.
		/// </summary>
		public readonly Entry<IfcId> ProfileName;

		public override IfcClassId ClassId()
		{ 
			return IfcClassId.IfcProfileDef;
		}

		/// <summary>
		/// Registers the object at once under the given id. The protected overload skips
		/// registration, which the probes rely on and which subclasses can reuse.
		/// </summary>
		public IfcProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2) : this(database, id, profileType_1, profileName_2, ComputeContentHash(profileType_1, profileName_2)) 
		{
			AddToDatabase();
		}
		
		protected IfcProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, uint contentHash ) : base(database, id, contentHash)
		{ 
			ProfileType = profileType_1; 
			ProfileName = profileName_2; 
		}

		/// <summary>
		/// Reuses the lowest-id object that the database reports as matching the probe; otherwise
		/// it adds a new object at MaxIfcId() + 1.
		/// </summary>
		public static IfcProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2) 
		{ 
			var contentHash = ComputeContentHash(profileType_1, profileName_2);
			var existing = db.ExistingIfcId(new IfcProfileDef(null,IfcId.Null,profileType_1, profileName_2,contentHash));
			if (existing != null) { return (IfcProfileDef)db.GetObject(new IfcId(existing.Select(x => x.Id).Min())); }
			var t = new IfcProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, contentHash);
			t.AddToDatabase(); return t;
		}

		/// <summary>
		/// A missing position is read as "$". A field that cannot be parsed reports an error,
		/// clears ok and falls back to a null entry, with IfcProfileTypeEnum.NULL for the type. The
		/// object is still built and registered.
		/// </summary>
		public static (bool,IfcBase) TryProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) 
		{ 
			bool ok = true;
			string s;
			s = 0 < data.Count ? data[0] : "$";	if(!ImportIO.TryFromIfcString(s, out Entry<IfcProfileTypeEnum> profileType_1)) { ok = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcProfileTypeEnum> from " + s); profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL); }
			s = 1 < data.Count ? data[1] : "$";	if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> profileName_2)) { ok = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			return (ok,new IfcProfileDef(database, id, profileType_1, profileName_2)); 
		}


		public override string ToString() 
		{
			return ImportIO.ToIfcString(this.IfcId) + "= IFCPROFILEDEF(" + ImportIO.ToIfcString(this.ProfileType) + "," + ImportIO.SelectToIfcString(ProfileName, Database) + ");";
		}
			
		public override IEnumerable<IfcId> ReferencedIfcIds() 
		{
			{ if(this.ProfileName.Data == DataEntry.Value) {var x = this.ProfileName.Value; if (!x.IsNull) { yield return this.ProfileName.Value; }} }
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{ 
			var i = this.IfcId.IfcIdCopy(map);
			var n = ProfileName.IfcIdCopy(map);
			// ProfileType holds no id, so it is copied unchanged while the id fields go through
			// map.
			new IfcProfileDef(other, i, this.ProfileType, n);
		}

		/// <summary>
		/// Follows the same flow as the other spawning copies. It skips the object if it is already
		/// mapped and spawns the name reference first. It reuses the first deep-equal hash
		/// candidate by ascending id, or else creates the copy at the next free id, records the
		/// mapping and spawns the add-ons onto it.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(this.IfcId))
			{
				var n = ProfileName.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var contentHash = ComputeContentHash(this.ProfileType, n);
				var existing = target.ExistingIfcId(new IfcProfileDef(null,IfcId.Null,this.ProfileType, n, contentHash));
				if (existing != null)
				{ 
					foreach (var x in existing.OrderBy(x => x.Id)) 
					{ 
						var ex = (IfcProfileDef)target.GetObject(x);
						if (DeepEquals(thisAddOns, ex, targetAddOns, false))
						{ 
							map.Add(this.IfcId, x);
							return;
						}
					}
				}
				var r = new IfcProfileDef(target, new IfcId(target.MaxIfcId() + 1), this.ProfileType , n , contentHash );
				r.AddToDatabase();
				map.Add(this.IfcId, r.IfcId);
				if (thisAddOns.TryGetValue(this.IfcId, out var addOns))
				{
					if (addOns != null)
					{
						foreach (var a in addOns.Select(id => this.Database.GetObject(id)).Where(x => x != null))
						{
							a.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, r.IfcId);
						}
					}
				}
			}
		}
		
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{ 
		}
		
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item) 
		{ 
			if (item is IfcProfileDef i)
			{
				// The is test also accepts subclasses, so the class id must be exactly
				// IfcProfileDef for a match.
				if (IfcClassId.IfcProfileDef == i.ClassId())
				{
					if (this.ProfileType == i.ProfileType)
					{
						if (this.ProfileName == i.ProfileName)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The data-state byte is always added, and the enum value only when one is present. An
		/// unset type therefore hashes differently from a set one, and two set types hash their own
		/// value bytes.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2) 
		{ 
			var t = new Crc32();
			t.Add((byte)profileType_1.Data);
			if (profileType_1.Data == DataEntry.Value) { t.Add((byte)profileType_1.Value); }
			t.Add(profileName_2);
			return t.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes the type the same way as the content hash, but hashes ProfileName through its
		/// target object and then folds in this profile's add-on set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{ 
			var c = new Crc32();
			c.Add((byte)this.ProfileType.Data);
			if (this.ProfileType.Data == DataEntry.Value) { c.Add((byte)this.ProfileType.Value); }
			c.AddDeepHash(this.Database, this.ProfileName, addOns);
			var aId = addOns != null && addOns.TryGetValue(this.IfcId, out var l) ? l : null; c.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, aId, addOns, true));
			return c.Inverse; 
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{ 
			if (item == null) { return false; }

			var i = item as IfcProfileDef;
			if (i == null) { return false; } 

			// Rejects subclasses just as SameContent does, before the cheaper enum test and the
			// deeper reference comparison.
			if (IfcClassId.IfcProfileDef != i.ClassId()) { return false; }
			if (this.ProfileType != i.ProfileType) { return false; }

			if (!ImportDeepComparison.DeepEquals(this.Database, this.ProfileName, thisAddOns, i.Database, i.ProfileName, itemAddOns)) { return false; }

			// Each side's add-on list comes from its own dictionary. An absent dictionary or entry
			// is passed as null.
			var aId = ((thisAddOns != null) && thisAddOns.TryGetValue(this.IfcId, out var l)) ? l : null;
			var aI = ((itemAddOns != null) && itemAddOns.TryGetValue(i.IfcId, out var m)) ? m : null;
			return (SharedDeepComparison.DeepEqualsExpressSet(this.Database, aId, thisAddOns, i.Database, aI, itemAddOns, true));
		}		

		/// <summary>
		/// Scans every external reference relationship on each enumeration and keeps those whose
		/// related-objects list is set and contains this id.
		/// </summary>
		public IEnumerable<IfcExternalReferenceRelationship> HasExternalReference => Database.GetAllEntitiesOfType(IfcClassId.IfcExternalReferenceRelationship).Select(x => (IfcExternalReferenceRelationship)x).Where(x => (x.RelatedResourceObjects.Data == DataEntry.Value && x.RelatedResourceObjects.Value != null && x.RelatedResourceObjects.Value.Contains(this.IfcId)));
		/// <summary>
		/// Keeps the profile property sets whose ProfileDefinition is set and equals this id.
		/// </summary>
		public IEnumerable<IfcProfileProperties> HasProperties => Database.GetAllEntitiesOfType(IfcClassId.IfcProfileProperties).Select(x => (IfcProfileProperties)x).Where(x => (x.ProfileDefinition.Data == DataEntry.Value && x.ProfileDefinition.Value == this.IfcId));
	}
}
