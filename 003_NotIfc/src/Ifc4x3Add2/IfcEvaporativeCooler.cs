/*
 * Holds one IFCEVAPORATIVECOOLER occurrence in an IfcDatabase, made of the inherited object
 * attributes plus a cooler type enum. The class follows the same lifecycle as the other entity
 * classes: construct with a content hash, register, parse from split record strings, write back as
 * a STEP line, copy with id remapping, and compare shallowly or deeply. Every attribute besides
 * the GUID and the enum is a single id entry, with no aggregates. That is why each import fallback
 * is a null id and every comparison uses plain equality.
 */
namespace NotIfc.Ifc4x3Add2
{
	using System.Linq;
	using System.Collections.Generic;
	using ImportType = System.ValueTuple<bool, IfcBase>;

	public sealed class IfcEvaporativeCooler : IfcEnergyConversionDevice
	{
		/// <summary>
		/// An Entry that may be null. The hashes include its value only when Data is
		/// DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcEvaporativeCoolerTypeEnum> PredefinedType;

		public override IfcClassId ClassId() => IfcClassId.IfcEvaporativeCooler;

		/// <summary>
		/// Computes the content hash from Name through PredefinedType before chaining; GlobalId and
		/// OwnerHistory are left out.
		/// </summary>
		public IfcEvaporativeCooler(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcEvaporativeCoolerTypeEnum> predefinedType_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			// Called only after the private constructor has set PredefinedType, so the registered
			// object is complete.
			AddToDatabase();
		}

		/// <summary>
		/// Assigns the enum without registering, and is reachable only through the public
		/// constructor.
		/// </summary>
		private IfcEvaporativeCooler(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcEvaporativeCoolerTypeEnum> predefinedType_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}

		public static IfcEvaporativeCooler Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcEvaporativeCoolerTypeEnum> predefinedType_9)
		{
			// Throws if the GUID already maps to an id in db, which keeps one entity per GUID
			// through this path.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new System.Exception("IfcEvaporativeCooler.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}

			// Uses MaxIfcId() + 1 as the id, e.g. 100 becomes 101.
			return new IfcEvaporativeCooler(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// Parses positions 1 to 8 of the split record, with the GUID passed in separately. A short
		/// list, e.g. 3 strings, reads "$" for positions 3 to 8. Each failure is logged, sets the
		/// flag to false and falls back to a null entry, and parsing continues.
		/// </summary>
		public static ImportType TryEvaporativeCoolerFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			string param;
			bool paramParseSucceeded = true;
			param = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(param, out Entry<IfcId> ownerHistory_2))
			{
				paramParseSucceeded = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcEvaporativeCooler {id.ToIfcString()} : Cannot parse Entry<IfcId> from {param}");
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			param = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(param, out Entry<IfcId> name_3))
			{
				paramParseSucceeded = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcEvaporativeCooler {id.ToIfcString()} : Cannot parse Entry<IfcId> from {param}");
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			param = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(param, out Entry<IfcId> description_4))
			{
				paramParseSucceeded = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcEvaporativeCooler {id.ToIfcString()} : Cannot parse Entry<IfcId> from {param}");
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			param = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(param, out Entry<IfcId> objectType_5))
			{
				paramParseSucceeded = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcEvaporativeCooler {id.ToIfcString()} : Cannot parse Entry<IfcId> from {param}");
				objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			param = data.Count > 5 ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(param, out Entry<IfcId> objectPlacement_6))
			{
				paramParseSucceeded = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcEvaporativeCooler {id.ToIfcString()} : Cannot parse Entry<IfcId> from {param}");
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			param = data.Count > 6 ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(param, out Entry<IfcId> representation_7))
			{
				paramParseSucceeded = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcEvaporativeCooler {id.ToIfcString()} : Cannot parse Entry<IfcId> from {param}");
				representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			param = data.Count > 7 ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(param, out Entry<IfcId> tag_8))
			{
				paramParseSucceeded = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcEvaporativeCooler {id.ToIfcString()} : Cannot parse Entry<IfcId> from {param}");
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			param = data.Count > 8 ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(param, out Entry<IfcEvaporativeCoolerTypeEnum> predefinedType_Predefined))
			{
				paramParseSucceeded = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcEvaporativeCooler {id.ToIfcString()} : Cannot parse Entry<Ifc4x3Add2.IfcEvaporativeCoolerTypeEnum> from {param}");
				// IfcEvaporativeCoolerTypeEnum.NULL is only a placeholder, because Data marks the
				// entry Null.
				predefinedType_Predefined = new Entry<IfcEvaporativeCoolerTypeEnum>(DataEntry.Null, IfcEvaporativeCoolerTypeEnum.NULL);
			}

			// The object is built and registered whatever the flag, and the caller decides what a
			// false flag means.
			return (paramParseSucceeded, new IfcEvaporativeCooler(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_Predefined));
		}

		/// <summary>
		/// Attribute order matches the import positions. ObjectPlacement and Representation are
		/// written with plain ToIfcString, while Name, Description, ObjectType and Tag go through
		/// SelectToIfcString with the Database.
		/// </summary>
		public override string ToString()
		{
			return
			(
				ImportIO.ToIfcString(this.IfcId) + "= IFCEVAPORATIVECOOLER(" +
				GlobalId.ToIfcString() + "," +
				OwnerHistory.ToIfcString() + "," +
				Name.SelectToIfcString(Database) + "," +
				Description.SelectToIfcString(Database) + "," +
				ObjectType.SelectToIfcString(Database) + "," +
				ObjectPlacement.ToIfcString() + "," +
				Representation.ToIfcString() + "," +
				Tag.SelectToIfcString(Database) + "," +
				PredefinedType.ToIfcString() + ");"
			);
		}

		/// <summary>
		/// The enum adds no id, so the base class's references are the whole set.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Remaps this entity's id and every referenced id through map, and keeps GlobalId and
		/// PredefinedType unchanged. The public constructor registers the copy in other, so nothing
		/// is returned.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId ifcIdPrime = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistoryPrime = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> namePrime = Name.IfcIdCopy(map);
			Entry<IfcId> descriptionPrime = Description.IfcIdCopy(map);
			Entry<IfcId> objectTypePrime = ObjectType.IfcIdCopy(map);
			Entry<IfcId> objectPlacementPrime = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> representationPrime = Representation.IfcIdCopy(map);
			Entry<IfcId> tagPrime = Tag.IfcIdCopy(map);
			new IfcEvaporativeCooler(other, ifcIdPrime, GlobalId, ownerHistoryPrime, namePrime, descriptionPrime, objectTypePrime, objectPlacementPrime, representationPrime, tagPrime, PredefinedType);
		}

		/// <summary>
		/// True only for another IfcEvaporativeCooler with the same GlobalId, the same OwnerHistory
		/// id and the same content.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null && item is IfcEvaporativeCooler ifcEvaporativeCoolerItem && GlobalId == ifcEvaporativeCoolerItem.GlobalId && OwnerHistory == ifcEvaporativeCoolerItem.OwnerHistory)
			{
				return SameContent(ifcEvaporativeCoolerItem);
			}
			return false;
		}

		/// <summary>
		/// Compares the stored ids of Name through Tag, then the enum entry, with no lookups in the
		/// database.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null && item is IfcEvaporativeCooler ifcEvaporativeCoolerItem && Name == ifcEvaporativeCoolerItem.Name && Description == ifcEvaporativeCoolerItem.Description && ObjectType == ifcEvaporativeCoolerItem.ObjectType && ObjectPlacement == ifcEvaporativeCoolerItem.ObjectPlacement && Representation == ifcEvaporativeCoolerItem.Representation && Tag == ifcEvaporativeCoolerItem.Tag)
			{
				return PredefinedType == ifcEvaporativeCoolerItem.PredefinedType;
			}
			return false;
		}

		/// <summary>
		/// Uses the same attributes as SameContent, in declaration order.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcEvaporativeCoolerTypeEnum> predefinedType_9)
		{
			Obtevia.Crc32 crc32 = new Obtevia.Crc32();
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.Add(objectType_5);
			crc32.Add(objectPlacement_6);
			crc32.Add(representation_7);
			crc32.Add(tag_8);
			// The state byte goes in always and the value byte only for DataEntry.Value, so null
			// entries hash the same whatever their placeholder.
			crc32.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value)
			crc32.Add((byte)predefinedType_9.Value);
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Resolves each reference through Database, so two coolers in different databases that
		/// point at equivalent entities can hash alike despite different ids.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Obtevia.Crc32 crc32 = new Obtevia.Crc32();
			crc32.AddDeepHash(Database, Name, addOns);
			crc32.AddDeepHash(Database, Description, addOns);
			crc32.AddDeepHash(Database, ObjectType, addOns);
			crc32.AddDeepHash(Database, ObjectPlacement, addOns);
			crc32.AddDeepHash(Database, Representation, addOns);
			crc32.AddDeepHash(Database, Tag, addOns);
			crc32.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
			crc32.Add((byte)PredefinedType.Value);
			List<IfcId> myAddOns;
			// A missing map or missing entry leaves myAddOns null, and that null is passed on to
			// be hashed.
			myAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> __item) ? __item : null;
			// Hashes the add-on ids as a set, matching the final comparison in DeepEquals.
			crc32.Add(Database.DeepHashExpressSet(myAddOns, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Stops at the first difference: null item, wrong type, any reference that differs when
		/// resolved in both databases, a different enum entry, and finally the add-on lists.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcEvaporativeCooler ifcEvaporativeCoolerItem))
			{
				return false;
			}
			if (!Database.DeepEquals(Name, thisAddOns, ifcEvaporativeCoolerItem.Database, ifcEvaporativeCoolerItem.Name, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(Description, thisAddOns, ifcEvaporativeCoolerItem.Database, ifcEvaporativeCoolerItem.Description, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(ObjectType, thisAddOns, ifcEvaporativeCoolerItem.Database, ifcEvaporativeCoolerItem.ObjectType, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(ObjectPlacement, thisAddOns, ifcEvaporativeCoolerItem.Database, ifcEvaporativeCoolerItem.ObjectPlacement, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(Representation, thisAddOns, ifcEvaporativeCoolerItem.Database, ifcEvaporativeCoolerItem.Representation, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(Tag, thisAddOns, ifcEvaporativeCoolerItem.Database, ifcEvaporativeCoolerItem.Tag, itemAddOns))
			{
				return false;
			}
			if (PredefinedType != ifcEvaporativeCoolerItem.PredefinedType) return false;
			{
				List<IfcId> myAddOns;
				// Each item's add-ons are taken from its own map under its own id, because ids
				// need not match across databases.
				myAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> __item) ? __item : null;
				List<IfcId> itemAddOns_;
				itemAddOns_ = itemAddOns != null && itemAddOns.TryGetValue(ifcEvaporativeCoolerItem.IfcId, out List<IfcId> __item_) ? __item_ : null;
				return Database.DeepEqualsExpressSet(myAddOns, thisAddOns, ifcEvaporativeCoolerItem.Database, itemAddOns_, itemAddOns, true);
			}
		}
	}
}
