using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using System;


namespace NotIfc.Ifc4x3Add2
{
	#pragma warning disable CS0108
	/// <summary>
	/// An opening that subtracts from an element. Its GlobalId gives it identity, so Spawn refuses
	/// a duplicate guid instead of reusing a content-equal instance the way IfcOpenShell.Spawn
	/// does.
	/// </summary>
	public sealed class IfcOpeningElement : IfcFeatureElementSubtraction
	{
		public readonly Entry<IfcOpeningElementTypeEnum> PredefinedType;

		override public IfcClassId ClassId() => IfcClassId.IfcOpeningElement;

		/// <summary>
		/// Constructing through this overload registers the entity in the database. The content
		/// hash covers Name through PredefinedType and leaves out GlobalId and OwnerHistory, the
		/// same fields SameContent compares.
		/// </summary>
		public IfcOpeningElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcOpeningElementTypeEnum> predefinedType_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3 , description_4 , objectType_5 , objectPlacement_6 , representation_7 , tag_8 , predefinedType_9))
		{
			// Runs only after the private constructor has set PredefinedType, so the entity is
			// complete when it is registered.
			AddToDatabase();
		}

		/// <summary>
		/// Does not register, so this overload can build an instance from a precomputed hash
		/// without touching the database.
		/// </summary>
		private IfcOpeningElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcOpeningElementTypeEnum> predefinedType_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}

		/// <summary>
		/// Throws when the guid is already in the database. A new id follows the current maximum:
		/// with MaxIfcId() at 41 the opening gets 42.
		/// </summary>
		public static IfcOpeningElement Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcOpeningElementTypeEnum> predefinedType_9)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new System.Exception("IfcOpeningElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcOpeningElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// data[0] is not read here because the guid arrives already parsed as globalId_1, so
		/// attributes start at index 1. Indexes past the end of data read as "$", the STEP unset
		/// marker, so a short list yields unset trailing attributes rather than an exception.
		/// </summary>
		public static (bool parsed,IfcBase value) TryOpeningElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string s;
			var ok = true;
			s = 1 < data.Count ? data[1] : "$";
			if(!s.TryFromIfcString(out Entry<IfcId> _3)) {
				ok = false;
				Messages.Handle(Messages.Type.Info, $"IfcOpeningElement {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
				// A bad attribute becomes a Null entry and parsing goes on, so each bad attribute
				// of the line gets its own message.
				_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			s = 2 < data.Count ? data[2] : "$";
			if(!s.TryFromIfcString(out Entry<IfcId> _4)) {
				ok = false;
				Messages.Handle(Messages.Type.Info, $"IfcOpeningElement {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
				_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			s = 3 < data.Count ? data[3] : "$";
			if(!s.TryFromIfcString(out Entry<IfcId> _5)) {
				ok = false;
				Messages.Handle(Messages.Type.Info, $"IfcOpeningElement {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
				_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			s = 4 < data.Count ? data[4] : "$";
			if(!s.TryFromIfcString(out Entry<IfcId> _6)) {
				ok = false;
				Messages.Handle(Messages.Type.Info, $"IfcOpeningElement {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
				_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			s = 5 < data.Count ? data[5] : "$";
			if(!s.TryFromIfcString(out Entry<IfcId> _7)) {
				ok = false;
				Messages.Handle(Messages.Type.Info, $"IfcOpeningElement {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
				_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			s = 6 < data.Count ? data[6] : "$";
			if(!s.TryFromIfcString(out Entry<IfcId> _8)) {
				ok = false;
				Messages.Handle(Messages.Type.Info, $"IfcOpeningElement {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
				_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			s = 7 < data.Count ? data[7] : "$";
			if(!s.TryFromIfcString(out Entry<IfcId> _9)) {
				ok = false;
				Messages.Handle(Messages.Type.Info, $"IfcOpeningElement {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
				_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			s = 8 < data.Count ? data[8] : "$";
			if(!s.TryFromIfcString(out Entry<IfcOpeningElementTypeEnum> _10)) {
				ok = false;
				Messages.Handle(Messages.Type.Info, $"IfcOpeningElement {id.ToIfcString()} : Cannot parse Entry<Ifc4x3Add2.IfcOpeningElementTypeEnum> from {s}");
				_10 = new Entry<IfcOpeningElementTypeEnum>(DataEntry.Null, IfcOpeningElementTypeEnum.NULL); }
			// The entity is built and registered even when ok is false; callers learn of the
			// failure only through the flag.
			return (ok, new IfcOpeningElement(database, id, globalId_1, _3, _4, _5, _6, _7, _8, _9, _10));
		}

		/// <summary>
		/// OwnerHistory, ObjectPlacement and Representation are written with ToIfcString, while the
		/// other four id attributes go through SelectToIfcString with the database.
		/// </summary>
		public override string ToString() => $"{IfcId.ToIfcString()}= IFCOPENINGELEMENT({GlobalId.ToIfcString()},{OwnerHistory.ToIfcString()},{Name.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)},{ObjectType.SelectToIfcString(Database)},{ObjectPlacement.ToIfcString()},{Representation.ToIfcString()},{Tag.SelectToIfcString(Database)},{PredefinedType.ToIfcString()});";

		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

		/// <summary>
		/// Every IfcId, including the entity's own, is remapped through map, while GlobalId and
		/// PredefinedType are copied unchanged, so the copy in other carries the same guid. The
		/// public constructor registers the copy there.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var _id = IfcId.IfcIdCopy(map);
			var _1 = GlobalId;
			var _2 = OwnerHistory.IfcIdCopy(map);
			var _3 = Name.IfcIdCopy(map);
			var _4 = Description.IfcIdCopy(map);
			var _5 = ObjectType.IfcIdCopy(map);
			var _6 = ObjectPlacement.IfcIdCopy(map);
			var _7 = Representation.IfcIdCopy(map);
			var _8 = Tag.IfcIdCopy(map);
			var _9 = PredefinedType;
			new IfcOpeningElement(other, _id, _1, _2, _3, _4, _5, _6, _7, _8, _9);
		}

		/// <summary>
		/// Adds GlobalId and OwnerHistory to the fields SameContent checks.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (!(item is IfcOpeningElement a)) return false;
			if (GlobalId != a.GlobalId) return false;
			if (OwnerHistory != a.OwnerHistory) return false;
			return SameContent(a);
		}

		/// <summary>
		/// Must cover the same fields as ComputeContentHash; otherwise entities with equal content
		/// could hash differently.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (!(item is IfcOpeningElement a)) return false;
			if (Name != a.Name) return false;
			if (Description != a.Description) return false;
			if (ObjectType != a.ObjectType) return false;
			if (ObjectPlacement != a.ObjectPlacement) return false;
			if (Representation != a.Representation) return false;
			if (Tag != a.Tag) return false;
			if (PredefinedType != a.PredefinedType) return false;
			return true;
		}

		/// <summary>
		/// The order of the Add calls is part of the hash, so reordering them changes every hash.
		/// For the enum only the Data byte goes in when there is no value, and Data plus the value
		/// byte when there is one. An unset type therefore hashes the same whatever its Value field
		/// holds.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcOpeningElementTypeEnum> predefinedType_9)
		{
			var crc32 = new Crc32();
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.Add(objectType_5);
			crc32.Add(objectPlacement_6);
			crc32.Add(representation_7);
			crc32.Add(tag_8);
			crc32.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value) crc32.Add((byte)predefinedType_9.Value);
			return crc32.Inverse;
		}

		/// <summary>
		/// An opening is never an add-on to another entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Follows referenced entities through Database instead of comparing raw ids, so equal
		/// content in two databases can hash alike. Add-ons stored under this id in addOns are
		/// folded in last. With no dictionary or no entry, a null list is passed.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			crc32.AddDeepHash(Database, Name, addOns);
			crc32.AddDeepHash(Database, Description, addOns);
			crc32.AddDeepHash(Database, ObjectType, addOns);
			crc32.AddDeepHash(Database, ObjectPlacement, addOns);
			crc32.AddDeepHash(Database, Representation, addOns);
			crc32.AddDeepHash(Database, Tag, addOns);
			crc32.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) crc32.Add((byte)PredefinedType.Value);
			List<IfcId> deepHash;
			List<IfcId> addOnsOfThis = addOns != null && addOns.TryGetValue(this.IfcId, out deepHash) ? deepHash : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsOfThis, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Checks the same attributes in the same order as DeepHash. Keep the two in step.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcOpeningElement a)) return false;
			if (!Database.DeepEquals(Name, thisAddOns, a.Database, a.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, a.Database, a.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectType, thisAddOns, a.Database, a.ObjectType, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectPlacement, thisAddOns, a.Database, a.ObjectPlacement, itemAddOns)) return false;
			if (!Database.DeepEquals(Representation, thisAddOns, a.Database, a.Representation, itemAddOns)) return false;
			if (!Database.DeepEquals(Tag, thisAddOns, a.Database, a.Tag, itemAddOns)) return false;
			// PredefinedType is a plain enum entry, compared without a database lookup.
			if (PredefinedType != a.PredefinedType) return false;
			List<IfcId> addOnsOfThis;
			addOnsOfThis = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var deepHash1) ? deepHash1 : null;
			List<IfcId> addOnsOfA;
			addOnsOfA = itemAddOns != null && itemAddOns.TryGetValue(a.IfcId, out var deepHash2) ? deepHash2 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsOfThis, thisAddOns, a.Database, addOnsOfA, itemAddOns, true);
		}

		/// <summary>
		/// Scans every IfcRelFillsElement in the database each time it is enumerated. Relations
		/// whose RelatingOpeningElement is unset or points to another id are skipped.
		/// </summary>
		public IEnumerable<IfcRelFillsElement> HasFillings => Database.GetAllEntitiesOfType(IfcClassId.IfcRelFillsElement).Select(x => (IfcRelFillsElement)x).Where(x => x.RelatingOpeningElement.Data == DataEntry.Value && x.RelatingOpeningElement.Value == this.IfcId);

	}
	#pragma warning restore CS0108
}
namespace NotIfc.Ifc4x3Add2
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using Obtevia;
	#pragma warning disable CS0108
	#pragma warning disable CS0067
	/// <summary>
	/// A face set with no guid, so its content is its identity and Spawn reuses an existing equal
	/// shell.
	/// </summary>
	public sealed class IfcOpenShell : IfcConnectedFaceSet, IIfcShell
	{
		override public IfcClassId ClassId() => IfcClassId.IfcOpenShell;

		/// <summary>
		/// Registers on construction, like the opening element.
		/// </summary>
		public IfcOpenShell(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> cfsFaces_1)
			: this(database, id, cfsFaces_1, ComputeContentHash(cfsFaces_1))
		{
			AddToDatabase();
		}

		private IfcOpenShell(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> cfsFaces_1, uint contentHash)
			: base(database, id, cfsFaces_1, contentHash)
		{
		}

		/// <summary>
		/// Builds an unregistered probe with a null database and IfcId.Null only to look up
		/// content-equal shells. If shells #12 and #30 match, #12 is returned and nothing is added;
		/// otherwise the new shell gets MaxIfcId() + 1.
		/// </summary>
		public static IfcOpenShell Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> cfsFaces_1)
		{
			var contentHash = ComputeContentHash(cfsFaces_1);
			// The probe goes through the private constructor, which never calls AddToDatabase, so
			// its null database is never used.
			var ifcIds = db.ExistingIfcId(new IfcOpenShell(null, IfcId.Null, cfsFaces_1, contentHash));
			if (ifcIds != null)
			{
				return (IfcOpenShell)db.GetObject(new IfcId(ifcIds.Select(x => x.Id).Min()));
			}
			var result = new IfcOpenShell(db, new IfcId(db.MaxIfcId() + 1), cfsFaces_1, contentHash);
			// Needed because the private constructor used on the line above does not register.
			result.AddToDatabase();
			return result;
		}

		public static (bool parsed,IfcBase value) TryOpenShellFromIfcString(IfcDatabase database, IfcId id, QGuid _1, List<string> data)
		{
			string s;
			var ok = true;
			// Unlike the opening element, this entity's first attribute sits at index 0.
			s = 0 < data.Count ? data[0] : "$";
			if(!s.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> _2)) {
				ok = false;
				Messages.Handle(Messages.Type.Info, $"IfcOpenShell {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
				// An unparsable face list becomes a Null entry over an empty collection, so
				// CfsFaces never holds a null reference.
				_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			return (ok, new IfcOpenShell(database, id, _2));
		}

		public override string ToString() => $"{IfcId.ToIfcString()}= IFCOPENSHELL({CfsFaces.ToIfcString()});";

		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var _id = IfcId.IfcIdCopy(map);
			var _1 = CfsFaces.IfcIdCopy(map);
			new IfcOpenShell(other, _id, _1);
		}

		/// <summary>
		/// With no GlobalId or OwnerHistory, data equality is the same as content equality.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (!(item is IfcOpenShell a)) return false;
			// Uses the set comparison that pairs with AddExpressSet in ComputeContentHash. Change
			// both together.
			if (!CfsFaces.ContentEqualsExpressSet(a.CfsFaces)) return false;
			return true;
		}

		static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> cfsFaces_1)
		{
			var crc32 = new Crc32();
			crc32.AddExpressSet(cfsFaces_1);
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			crc32.AddDeepHashExpressSet(Database, CfsFaces, addOns);
			List<IfcId> deepHash1;
			List<IfcId> addOnsOfThis = addOns != null && addOns.TryGetValue(this.IfcId, out deepHash1) ? deepHash1 : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsOfThis, addOns, true));
			return crc32.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcOpenShell a)) return false;
			if (!Database.DeepEqualsExpressSet(CfsFaces, thisAddOns, a.Database, a.CfsFaces, itemAddOns)) return false;
			List<IfcId> addOnsOfThis;
			addOnsOfThis = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var deepHash) ? deepHash : null;
			List<IfcId> addOnsOfA;
			addOnsOfA = itemAddOns != null && itemAddOns.TryGetValue(a.IfcId, out var deepHash1) ? deepHash1 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsOfThis, thisAddOns, a.Database, addOnsOfA, itemAddOns, true);
		}

	}
	#pragma warning restore CS0108
	#pragma warning restore CS0067
}
