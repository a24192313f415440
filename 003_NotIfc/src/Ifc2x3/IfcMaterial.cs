using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3 {
	/// This entity defines a simple material by name.
	/// Ifc definition: IfcMaterial
	/// <para>Attributes:</para><list type="number">
	///  <item><term>Name</term><description>Entry&lt;<see cref="IfcLabel"/>&gt;</description></item>
	/// </list>
	public sealed class IfcMaterial : IfcBase, IIfcMaterialSelect, IMaterialSelect, IIfcObjectReferenceSelect, IMaterial, IMaterialDefinition {
		/// <summary>
		/// Attribute <b>Name</b> of type Entry&lt;<see cref="IfcLabel"/>&gt;.
		/// </summary>
		public readonly Entry<IfcId> Name;
		/// <summary>
		/// Returns <see cref="IfcClassId.IfcMaterial"/>.
		/// </summary>
		/// <returns>ClasssId of the Type.</returns>
		public override IfcClassId ClassId() {
			return IfcClassId.IfcMaterial;
		}
		/// <summary>
		/// Interface IMaterial
		/// <para/>Attribute <b>Name</b> of type (Entry&lt;IfcLabel&gt;).
		/// </summary>
		public string GetName => Name.Data == DataEntry.Value ? Database.GetString(Name.Value) : default;
		/// <summary>
		/// Interface IMaterial.<para/>
		/// <para/>Attribute <b>Description</b> of type (Entry&lt;IfcText&gt;).</summary>
		public string GetDescription => string.Empty;
		/// <summary>
		/// Interface IMaterial.<para/>
		/// <para/>Attribute <b>Category</b> of type (Entry&lt;IfcLabel&gt;).</summary>
		public string GetCategory => string.Empty;
		/// <summary>
		/// Constructor.<para/>
		/// Creates a new Material and adds it to the database.
		///
		/// <para>Attributes:</para><list type="number">
		///  <item><term>name_1</term><description><see cref="Name"/>: Entry&lt;<see cref="IfcLabel"/>&gt;</description></item>
		/// </list>
		/// </summary>
		public IfcMaterial(IfcDatabase database, IfcId id, Entry<IfcId> name_1)
			:this(database, id, name_1, ComputeContentHash(name_1)) {
			AddToDatabase();
		}

		/// <summary>
		/// Internal constructor.<para/>
		/// </summary>
		private IfcMaterial(IfcDatabase database, IfcId id, Entry<IfcId> name_1, uint contentHash)
			:base(database, id, contentHash) {
			Name = name_1;
		}

		/// <summary>
		/// Static constructor.<para/>
		/// Creates a new or uses an existing Material.
		/// If the database already contains an equal instance it is returned otherwise a new one is created and added to the databse.
		/// 
		/// <para>Attributes:</para><list type="number">
		///  <item><term>name_1</term><description><see cref="Name"/>: Entry&lt;<see cref="IfcLabel"/>&gt;</description></item>
		/// </list>
		/// </summary>
		public static IfcMaterial Spawn(IfcDatabase db, Entry<IfcId> name_1) {
			uint contenHash = ComputeContentHash(name_1);
			// The probe material has no database and a null id and only serves the duplicate
			// lookup by content hash.
			IEnumerable<IfcId> matches = db.ExistingIfcId(new IfcMaterial(null, IfcId.Null, name_1, contenHash));
			if (matches != null) {
				// With several equal materials the lowest id wins, so the same name keeps
				// resolving to the same material.
				return (IfcMaterial)db.GetObject(new IfcId(matches.Select(x => x.Id).Min()));
			}
			// The new id is one above the current maximum; it stays unique only if nothing else
			// adds to the database before registration.
			IfcMaterial o = new IfcMaterial(db, new IfcId(db.MaxIfcId() + 1), name_1, contenHash);
			o.AddToDatabase();
			return o;
		}

		/// <summary>
		/// Imports a new IfcMaterial instance of this class from the given string.
		/// </summary>
		public static (bool success, IfcBase value) TryMaterialFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data) {
			string currentString; bool success = true;
			currentString = 0 < data.Count ? data[0] : "$";
			// An unreadable name becomes a Null entry and the material is still created, with
			// success reported as false.
			if (!ImportIO.TryFromIfcString(currentString, out Entry<IfcId> name_1)) { success = false; Messages.Handle(Messages.Type.Error, "IfcMaterial " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentString); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			return (success, new IfcMaterial(database, id, name_1));
		}

		/// <summary>
		/// Returns the Step21 string for this entity.
		/// </summary>
		public override string ToString() {
			return ImportIO.ToIfcString(IfcId) + "= IFCMATERIAL("
			+ ImportIO.SelectToIfcString(Name, Database) + ");";
		}
		/// <summary>
		/// This instance must be executed at the end.<para/>
		/// Returns all Entities which are directly referenced by THIS.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			// The name label is stored as a referenced id, so it takes part in dependency walks
			// like any other reference.
			if (Name.Data == DataEntry.Value && Name.Value is IfcId refIfcId0 && !refIfcId0.IsNull) yield return Name.Value;
		}

		/// <summary>
		/// Adds a copy of THIS instance to the given database.<para/>
		/// Direct references to other data are replaced by their copied equivalent given in the map.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			IfcId newIfcId = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> newName = Name.IfcIdCopy(map);
			new IfcMaterial(other, newIfcId, newName);
		}
		/// <summary>
		/// Returns if the instances has the same data and the same references to other such.<para/>
		/// The function does not check the global ID.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}
		/// <summary>
		/// Returns if the instances has the same data and the same references to other instances.<para/>
		/// The function does not check if the instances belong to the same database or have the same ID.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item != null && item is IfcMaterial cItem) {
				// Names are compared by label id; two materials whose equal names are stored under
				// different ids compare unequal here.
				if (Name == cItem.Name) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Computes a CRC32 from all attributes (except IfcId).
		/// <para/>Attributes : <see cref="IfcLabel"/>
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1) {
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_1);
			return crc.Inverse;
		}
		/// <summary>
		/// Returns ids of all meta entities to this entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Compute the deep hash.
		/// </summary>
		/// <returns>A CRC32 from all attributes (except IfcId), also those of direct references and the assoziated meta instances and of their direct referenced instances. Reference Cycles ignored.</returns>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Crc32 crc = new Crc32();
			// The name is hashed through the database by content, so equal names under different
			// ids give the same deep hash.
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			List<IfcId> hasAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> hasAddOnsOut) ? hasAddOnsOut : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, hasAddOns, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Compares this instance, including references to other instances with reference cycle detection, with the other instance for equality.
		/// </summary>
		/// <param name="thisAddOns">The hasAddOn list of this instance.</param>
		/// <param name="item">An instance which can be cast into the type of this instance.</param>
		/// <param name="itemAddOns">The hasAddOn list of the other instance.</param>
		/// <param name="callAsAddOn">This instance is a MetaAddOn and this function is called by the referenced instance.</param>
		/// <returns>True if this instance is equal to the other.</returns>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) return false;
			if (item is not IfcMaterial cItem) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, cItem.Database, cItem.Name, itemAddOns)) return false;
			List<IfcId> thisHasAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisHasAddOnsOut) ? thisHasAddOnsOut : null;
			List<IfcId> itemHasAddOns = itemAddOns != null && itemAddOns.TryGetValue(cItem.IfcId, out List<IfcId> itemHasAddOnsOut) ? itemHasAddOnsOut : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisHasAddOns, thisAddOns, cItem.Database, itemHasAddOns, itemAddOns, true);
		}
		/// <summary>
		/// The <see cref="IfcMaterialDefinitionRepresentation"/> instances that represent this material.
		/// </summary>
		public IEnumerable<IfcMaterialDefinitionRepresentation> HasRepresentation => Database.GetAllEntitiesOfType(IfcClassId.IfcMaterialDefinitionRepresentation).Select(x => (IfcMaterialDefinitionRepresentation)x).Where(x => x.RepresentedMaterial.Data == DataEntry.Value && x.RepresentedMaterial.Value == IfcId);
		/// <summary>
		/// The <see cref="IfcMaterialClassificationRelationship"/> instances that classify this material.
		/// </summary>
		public IEnumerable<IfcMaterialClassificationRelationship> ClassifiedAs => Database.GetAllEntitiesOfType(IfcClassId.IfcMaterialClassificationRelationship).Select(x => (IfcMaterialClassificationRelationship)x).Where(x => x.ClassifiedMaterial.Data == DataEntry.Value && x.ClassifiedMaterial.Value == IfcId);
	}
}
