/*
 * Models a group-derived system entity that has a global id, an owner history and name,
 * description and object type content, and registers each instance in an IfcDatabase when the
 * public constructor runs. New instances come from Spawn, which rejects a global id the database
 * already holds, or from the import parser, which fills the attributes from positional tokens. The
 * content hash covers only name, description and object type, and SameData adds global id and
 * owner history on top of SameContent. The class is not sealed, so the equality checks also
 * compare the class id to keep derived entities apart. ServicesBuildings finds the relationships
 * that point back at an instance.
 */
namespace NotIfc.Ifc2x3
{
	// ReSharper disable once RedundantNameQualifier

	using System;
	using System.Collections.Generic;
	using System.Linq;

	public class IfcSystem : IfcGroup
	{
		#region virtual implementations of IIfcBase related functionality
		/// <inheritdoc />
		public override IfcClassId ClassId() => IfcClassId.IfcSystem;
		#endregion

		#region Constructors
		/// <summary>
		/// Computes the content hash from name, description and object type, then adds the instance
		/// to the database, so every call of this constructor has that side effect.
		/// </summary>
		public IfcSystem(
				IfcDatabase /*!*/ database,
				IfcId /**/ id,
				Obtevia.QGuid globalId_1,
				Entry<IfcId> ownerHistory_2,
				Entry<IfcId /*IfcLabel*/> name_3,
				Entry<IfcId /*IfcText*/> description_4,
				Entry<IfcId /*IfcLabel*/> objectType_5)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, ComputeContentHash(name_3, description_4, objectType_5))
		{
			AddToDatabase();
			// Creation invariant comes here:
		}

		/// <summary>
		/// Constructor that takes a precomputed content hash (to boost performance).
		/// </summary>
		protected IfcSystem(
				IfcDatabase /*!*/ database,
				IfcId /**/ id,
				Obtevia.QGuid globalId_1,
				Entry<IfcId> ownerHistory_2,
				Entry<IfcId /*IfcLabel*/> name_3,
				Entry<IfcId /*IfcText*/> description_4,
				Entry<IfcId /*IfcLabel*/> objectType_5,
				uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
		{
		}

		#endregion

		/// <summary>
		/// Unlike IfcSymbolStyle.Spawn, there is no reuse by content. A global id the database
		/// already knows is an error and throws.
		/// </summary>
		public static IfcSystem Spawn(
			IfcDatabase /*!*/ db,
			Obtevia.QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId /*IfcLabel*/> name_3,
			Entry<IfcId /*IfcText*/> description_4,
			Entry<IfcId /*IfcLabel*/> objectType_5)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception($"{nameof(IfcSystem)}.{nameof(Spawn)} : database already contains guid " + globalId_1.IfcGuid);
			
			// ID valid for *new* IfcRoots is MaxID() + 1
			var e = new IfcSystem (db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5);
			// The public constructor has already registered the instance. Its id is one past the
			// database's current maximum.
			return e;
		}

		/// <summary>
		/// Token 0 is not read here. The global id arrives already parsed as globalId_1, and tokens
		/// 1 to 4 supply owner history, name, description and object type in that order.
		/// </summary>
		public static (bool, IfcBase) TrySystemFromIfcString(
			IfcDatabase /*???*/ database,
			IfcId /**/ id,
			Obtevia.QGuid globalId_1,
			List<string> data)
		{
			var result = true;

			string token;
			
			Entry<IfcId> ownerHistory_2;
			// A missing token is read as '$', the null token, so a short list leaves the trailing
			// attributes null.
			token = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(token, out ownerHistory_2))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcSystem)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<{nameof(IfcId)}> from {token}");
				// On a parse failure the attribute falls back to a null entry, the error is
				// logged, and parsing goes on so that every bad attribute gets reported.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
			}
			Entry<IfcId /*IfcLabel*/> name_3;
			token = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(token, out name_3))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcSystem)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<{nameof(IfcId)}> from {token}");
				name_3 = new Entry<IfcId /*IfcLabel*/>(DataEntry.Null, IfcId.Null); 
			}
			Entry<IfcId /*IfcText*/> description_4;
			token = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(token, out description_4))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcSystem)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<{nameof(IfcId)}> from {token}");
				description_4 = new Entry<IfcId /*IfcText*/>(DataEntry.Null, IfcId.Null); 
			}
			Entry<IfcId /*IfcLabel*/> objectType_5;
			token = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(token, out objectType_5))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcSystem)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<{nameof(IfcId)}> from {token}");
				objectType_5 = new Entry<IfcId /*IfcLabel*/>(DataEntry.Null, IfcId.Null); 
			}

			// The instance is built and registered even when a parse failed, so callers must check
			// the flag rather than rely on the returned object.
			return (result, new IfcSystem(
				database,
				id,
				globalId_1, 
				ownerHistory_2, 
				name_3, 
				description_4, 
				objectType_5));
		}

		#region Output
		/// <inheritdoc />
		public override string ToString()
		{
			// The global id and owner history are written directly. The three label-like
			// attributes go through the select writer with the database.
			return $"{ImportIO.ToIfcString(IfcId)}= IFCSYSTEM("
				+GlobalId.ToIfcString()+","
				+ImportIO.ToIfcString(OwnerHistory)+","
				+ImportIO.SelectToIfcString(Name, Database)+","
				+ImportIO.SelectToIfcString(Description, Database)+","
				+ImportIO.SelectToIfcString(ObjectType, Database)+
				");";
		}
		#endregion

		#region Content Management and Copy Operation

		/// <summary>
		/// Returns a sequence that enumerates all IDs of <see cref="IfcRoot"/> instances referenced by a given instance.
		/// (Non-recursive; no duplicates).
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// This type adds no references of its own, so only the ids from the base are reported.
			foreach (var id in base.ReferencedIfcIds())
			{
				yield return id;
			}
			
		}

		/// <inheritdoc />
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The ids are remapped through map, but the global id is passed on unchanged, so the
			// copy keeps the same global id in the other database.
			var ifcId = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var objectType_5 = ObjectType.IfcIdCopy(map);

			new IfcSystem(
				other,
				ifcId,
				GlobalId, 
				ownerHistory_2, 
				name_3, 
				description_4, 
				objectType_5);
		}
		/// <summary>
		/// Data equality is stricter than content equality: the global id and owner history must
		/// also match.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is IfcSystem c)
			{
				return GlobalId == c.GlobalId 
					&& OwnerHistory == c.OwnerHistory 
					&& SameContent(c);
			}

			return false;
		}

		/// <inheritdoc />
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcSystem fi)
			{
				// A derived entity passes the type test but reports a different class id, so
				// comparing a subclass instance with a plain IfcSystem gives false.
				return IfcClassId.IfcSystem == fi.ClassId()
				       && Name == fi.Name
				       && Description == fi.Description
				       && ObjectType == fi.ObjectType;
			}

			return false;
		}
		#endregion

		#region Private Implementation


		/// <summary>
		/// The global id and owner history are left out, so two systems that differ only in those
		/// still share a content hash.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<IfcId /*IfcLabel*/> name_3,
			Entry<IfcId /*IfcText*/> description_4,
			Entry<IfcId /*IfcLabel*/> objectType_5)
		{
			var h = new Obtevia.Crc32();

			h.Add(name_3);
			h.Add(description_4);
			h.Add(objectType_5);

			return h.Inverse;
		}
		#endregion

		/// <inheritdoc />
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <inheritdoc />
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Obtevia.Crc32();

			hash.AddDeepHash(Database, Name, addOns);	
			hash.AddDeepHash(Database, Description, addOns);	
			hash.AddDeepHash(Database, ObjectType, addOns);	
			// The add-on ids recorded for this instance feed the hash last. They are null when
			// there is no map or no entry for this id.
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, 
				addOns != null && addOns.TryGetValue(this.IfcId, out var ifcIdsToMatch) ? ifcIdsToMatch : null, 
				addOns, true));
			return hash.Inverse;
		}

		/// <inheritdoc />
		public override bool DeepEquals(
			Dictionary<IfcId, List<IfcId>> thisAddOns,
			IIfcBase item,
			Dictionary<IfcId, List<IfcId>> itemAddOns,
			bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcSystem input)) return false;

			// The same class id rule as in SameContent keeps derived entities from deep-matching a
			// plain system.
			if (IfcClassId.IfcSystem != input.ClassId()) return false;

			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, input.Database, input.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, input.Database, input.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, input.Database, input.ObjectType, itemAddOns)) return false;
			// The add-on sets of both instances are compared last, each looked up in its own map
			// by its own id.
			return SharedDeepComparison.DeepEqualsExpressSet(
				Database,
				thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisIds) ? thisIds : null,
				thisAddOns,
				input.Database,
				itemAddOns != null && itemAddOns.TryGetValue(input.IfcId, out var itemIds) ? itemIds : null,
				itemAddOns, true);
		}

		#region AddOns/DependingRelationships

		/// <summary>
		/// This is computed again on every enumeration, with no caching. It scans every
		/// IfcRelServicesBuildings in the database and keeps those whose RelatingSystem holds a
		/// value equal to this instance's id.
		/// </summary>
		public IEnumerable<IfcRelServicesBuildings> ServicesBuildings => Database.GetAllEntitiesOfType(IfcClassId.IfcRelServicesBuildings).Select(x => (IfcRelServicesBuildings)x).Where(x => x.RelatingSystem.Data == DataEntry.Value && x.RelatingSystem.Value == this.IfcId);
		#endregion
	}
}
