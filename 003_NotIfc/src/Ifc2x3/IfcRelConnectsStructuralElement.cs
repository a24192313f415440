using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Links one relating element to one related structural member. Both ends are stored as
	/// Entry&lt;IfcId&gt; references. The content hash covers Name, Description and the two
	/// references, but not GlobalId or OwnerHistory, which matches the split between SameContent
	/// and SameData below.
	/// </summary>
	public sealed class IfcRelConnectsStructuralElement : IfcRelConnects
	{
		public readonly Entry<IfcId> RelatingElement;
		public readonly Entry<IfcId> RelatedStructuralMember;
		public override IfcClassId ClassId() => IfcClassId.IfcRelConnectsStructuralElement;
		/// <summary>
		/// The content hash is computed before the private constructor runs, so it is final by the
		/// time the base class stores it. Every object built through this constructor is
		/// registered, including parsed objects and copies made by AddCopyTo.
		/// </summary>
		public IfcRelConnectsStructuralElement( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingElement_5, Entry<IfcId> relatedStructuralMember_6 ) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedStructuralMember_6, ComputeContentHash(name_3, description_4, relatingElement_5, relatedStructuralMember_6))
		{
			// This runs only after the chained constructor has assigned RelatingElement and
			// RelatedStructuralMember, so the database never sees a half-filled object.
			AddToDatabase();
		}
		/// <summary>
		/// This constructor does not register the object. It exists only so the public constructor
		/// can pass in the precomputed hash.
		/// </summary>
		private IfcRelConnectsStructuralElement( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingElement_5, Entry<IfcId> relatedStructuralMember_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			RelatingElement = relatingElement_5;
			RelatedStructuralMember = relatedStructuralMember_6;
		}
		public static IfcRelConnectsStructuralElement Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingElement_5, Entry<IfcId> relatedStructuralMember_6) 
		{
			// A GlobalId that is already in the database is an error here and throws, rather than
			// returning the existing object.
			if(db.GetIfcIdForGuid(globalId_1).HasValue) 
			{
				throw new System.Exception("IfcRelConnectsStructuralElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			// The new id is one past the current maximum. For example, a highest id of 41 gives
			// 42.
			return new IfcRelConnectsStructuralElement(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedStructuralMember_6);
		}
		public static (bool,IfcBase) TryRelConnectsStructuralElementFromIfcString(IfcDatabase database, IfcId id , QGuid globalId_1, List<string> data)
		{
			var isValid = true;
			string s;
			// A record with too few fields is read as if the missing ones were "$". The index
			// starts at 1 because the GlobalId arrives separately as globalId_1.
			s  = data.Count > 1 ? data[1] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> ownerHistory_2 )) 
			{
				// One field that fails to parse does not stop the others. Each failure is
				// reported, and that field falls back to a null entry.
				isValid = false;
				Messages.Handle( Messages.Type.Error, $"IfcRelConnectsStructuralElement {(ImportIO.ToIfcString(id))} : Cannot parse Entry<IfcId> from {s}");
				ownerHistory_2 = new Entry<IfcId>( DataEntry.Null , IfcId.Null );
			} 
			s  = data.Count > 2 ? data[2] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> name_3 )) 
			{
				isValid = false;
				Messages.Handle( Messages.Type.Error, $"IfcRelConnectsStructuralElement {(ImportIO.ToIfcString(id))} : Cannot parse Entry<IfcId> from {s}");
				name_3 = new Entry<IfcId>( DataEntry.Null , IfcId.Null );
			} 
			s  = data.Count > 3 ? data[3] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> description_4 )) 
			{
				isValid = false;
				Messages.Handle( Messages.Type.Error, $"IfcRelConnectsStructuralElement {(ImportIO.ToIfcString(id))} : Cannot parse Entry<IfcId> from {s}");
				description_4 = new Entry<IfcId>( DataEntry.Null , IfcId.Null );
			} 
			s  = data.Count > 4 ? data[4] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> relatingElement_5 )) 
			{
				isValid = false;
				Messages.Handle( Messages.Type.Error, $"IfcRelConnectsStructuralElement {(ImportIO.ToIfcString(id))} : Cannot parse Entry<IfcId> from {s}");
				relatingElement_5 = new Entry<IfcId>( DataEntry.Null , IfcId.Null );
			} 
			s  = data.Count > 5 ? data[5] : "$";
			if( !ImportIO.TryFromIfcString( s, out Entry<IfcId> relatedStructuralMember_6 )) 
			{
				isValid = false;
				Messages.Handle( Messages.Type.Error, $"IfcRelConnectsStructuralElement {(ImportIO.ToIfcString(id))} : Cannot parse Entry<IfcId> from {s}");
				relatedStructuralMember_6 = new Entry<IfcId>( DataEntry.Null , IfcId.Null );
			} 
			// The object is built and registered even when isValid is false. The caller must check
			// the flag, because placeholder null entries may already be in the database.
			return (isValid, new IfcRelConnectsStructuralElement( database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedStructuralMember_6));
		}
		public override string ToString()
		{
			var db = Database;
			// Name and Description go through SelectToIfcString with the database. The id,
			// GlobalId, OwnerHistory and both references are written with plain ToIfcString. The
			// argument order must stay as it is for the output to parse back.
			return ImportIO.ToIfcString(IfcId) + "= IFCRELCONNECTSSTRUCTURALELEMENT(" + global::ImportIO.ToIfcString(GlobalId) + "," +
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name, db) + "," +
				ImportIO.SelectToIfcString(Description, db) + "," +
				ImportIO.ToIfcString(RelatingElement) + "," +
				ImportIO.ToIfcString(RelatedStructuralMember) + ");";
		}
		public override IfcId GetRelatingObjectId()
		{
			return RelatingElement.Value;
		}
		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			// This yields at most one id. An entry that holds no value, or holds a null id, yields
			// nothing.
			if(RelatedStructuralMember.Data == DataEntry.Value)
			{
				var id = RelatedStructuralMember.Value;
				if(!id.IsNull)
				{
					yield return RelatedStructuralMember.Value;
				}
			}
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Ids from the base class come first, then RelatingElement, then
			// RelatedStructuralMember. Unset and null references are skipped.
			foreach(var id in base.ReferencedIfcIds()) 
			{
				yield return id;
			}
			if(RelatingElement.Data == DataEntry.Value)
			{
				var id = RelatingElement.Value;
				if(!id.IsNull)
				{
					yield return RelatingElement.Value;
				}
			}
			if(RelatedStructuralMember.Data == DataEntry.Value)
			{
				var id = RelatedStructuralMember.Value;
				if(!id.IsNull)
				{
					yield return RelatedStructuralMember.Value;
				}
			}
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id, including this object's own, is translated through map before the copy is
			// created in other. The GlobalId is copied unchanged.
			var ifcId = SharedExtensions.IfcIdCopy(IfcId, map);
			var ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			var name_3 = ImportExtensions.IfcIdCopy(Name, map);
			var description_4 = ImportExtensions.IfcIdCopy(Description, map);
			var relatingElement_5 = ImportExtensions.IfcIdCopy(RelatingElement, map);
			var relatedStructuralMember_6 = ImportExtensions.IfcIdCopy(RelatedStructuralMember, map);
			// The public constructor registers the copy in other, so nothing is returned.
			new IfcRelConnectsStructuralElement( other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, relatingElement_5, relatedStructuralMember_6);
		}
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			var redirect = false;
			// If either end is unset, null, or listed in deprecations, the relationship is removed
			// and IfcId.Null is returned.
			if(RelatingElement.Data != DataEntry.Value || RelatingElement.Value.IsNull || deprecations.Contains(RelatingElement.Value))
			{
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}
			if(RelatedStructuralMember.Data != DataEntry.Value || RelatedStructuralMember.Value.IsNull || deprecations.Contains(RelatedStructuralMember.Value))
			{
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}
			if(redirect)
			{
				Database.RemoveObject(IfcId);
				return new IfcRelConnectsStructuralElement(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingElement, RelatedStructuralMember).IfcId;
			}
			// A null return means both ends are still valid and the object was left as it is.
			// IfcId.Null means the object was removed.
			return null;
		}
		public override bool SameData(IIfcBase item)
		{
			if(item == null) return false;
			if(!(item is IfcRelConnectsStructuralElement x)) return false;
			// SameData adds GlobalId and OwnerHistory to the field comparison that SameContent
			// makes.
			if(GlobalId != x.GlobalId) return false;
			if(OwnerHistory != x.OwnerHistory) return false;
			return SameContent(x);
		}
		public override bool SameContent(IIfcBase item)
		{
			if(item == null) return false;
			if(!(item is IfcRelConnectsStructuralElement x)) return false;
			// These are the four fields that feed ComputeContentHash. They must stay in step, so
			// that objects with equal content always get equal hashes.
			if(Name != x.Name) return false;
			if(Description != x.Description) return false;
			if(RelatingElement != x.RelatingElement) return false;
			if(RelatedStructuralMember != x.RelatedStructuralMember) return false;
			return true;
		}
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingElement_5, Entry<IfcId> relatedStructuralMember_6)
		{
			// Fields are added in attribute order. Reordering them changes every hash this method
			// produces.
			var accumulatedHash = new Crc32();
			ImportIO.Add(accumulatedHash, name_3);
			ImportIO.Add(accumulatedHash, description_4);
			ImportIO.Add(accumulatedHash, relatingElement_5);
			ImportIO.Add(accumulatedHash, relatedStructuralMember_6);
			return accumulatedHash.Inverse;
		}
		/// <summary>
		/// This relationship is never an add-on to another object, so it contributes no targets.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
		{
			var accumulatedHash = new Crc32();
			// Each reference is hashed together with this object's Database and the add-on map,
			// rather than as a raw id.
			ImportDeepComparison.AddDeepHash(accumulatedHash, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(accumulatedHash, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(accumulatedHash, Database, RelatingElement, addOns);
			ImportDeepComparison.AddDeepHash(accumulatedHash, Database, RelatedStructuralMember, addOns);
			List<IfcId> add1;
			List<IfcId> set = null;
			// If there is no add-on map, or no entry for this id, set stays null. It is still
			// passed to DeepHashExpressSet.
			if(addOns != null && addOns.TryGetValue(IfcId, out add1))
			{
				set = add1;
			}
			accumulatedHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, set, addOns, true));
			return accumulatedHash.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, Boolean callAsAddOn)
		{
			if(item == null) return false;
			if(!(item is IfcRelConnectsStructuralElement x)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, RelatingElement, thisAddOns, x.Database, x.RelatingElement, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, RelatedStructuralMember, thisAddOns, x.Database, x.RelatedStructuralMember, itemAddOns)) return false;
			List<IfcId> set1;
			// TryGetValue leaves set1 null when this id has no entry, which gives the same result
			// as having no map at all.
			if(thisAddOns != null)
			{
				thisAddOns.TryGetValue(this.IfcId, out set1);
			}
			else
			{
				set1 = null;
			}
			List<IfcId> set2;
			if(itemAddOns != null)
			{
				itemAddOns.TryGetValue(x.IfcId, out set2);
			}
			else
			{
				set2 = null;
			}
			// The add-on sets are compared last, each against its own database, and only after all
			// four fields have matched.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, set1, thisAddOns, x.Database, set2, itemAddOns, true);
		}
	}
}
