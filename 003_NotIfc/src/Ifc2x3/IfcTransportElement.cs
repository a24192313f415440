/*
 * Holds one transport element record in an IfcDatabase: the base element attributes plus an
 * operation-type enum and two capacity values stored as double entries. New records come from
 * Spawn, parsed ones from TryTransportElementFromIfcString, and copies from AddCopyTo. Each path
 * ends in the public constructor, which hashes the content and adds the object to its database.
 * ToString emits the fields in the positions the parser reads them from. SameData, SameContent and
 * ComputeContentHash compare the record's own values, while DeepHash and DeepEquals also walk
 * referenced records and the add-on lists keyed by IfcId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Sealed, so `as IfcTransportElement` in the comparison methods succeeds only for this exact
	/// type.
	/// </summary>
	public sealed class IfcTransportElement : IfcElement
	{
// attributes

		public readonly Entry<IfcTransportElementTypeEnum> OperationType;
		/// <summary>
		/// A Null entry created after a parse failure still carries 0.0 as its value, so check its
		/// data state before reading the number.
		/// </summary>
		public readonly Entry<double> CapacityByWeight;
		/// <summary>
		/// Parsed, hashed, copied and compared exactly like CapacityByWeight.
		/// </summary>
		public readonly Entry<double> CapacityByNumber;


		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcTransportElement;
		}

		/// <summary>
		/// Shared end point of Spawn, the parser and AddCopyTo. The private overload receives the
		/// hash first, then AddToDatabase registers the object, even when it was parsed with
		/// errors.
		/// </summary>
		public IfcTransportElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcTransportElementTypeEnum> operationType_9, Entry<double> capacityByWeight_10, Entry<double> capacityByNumber_11) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, operationType_9, capacityByWeight_10, capacityByNumber_11, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, operationType_9, capacityByWeight_10, capacityByNumber_11))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Private, so its contentHash argument always comes from ComputeContentHash over the same
		/// field values. Registration happens only in the public constructor.
		/// </summary>
		private IfcTransportElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcTransportElementTypeEnum> operationType_9, Entry<double> capacityByWeight_10, Entry<double> capacityByNumber_11, uint contentHash ) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash )
		{
			OperationType = operationType_9;
			CapacityByWeight = capacityByWeight_10;
			CapacityByNumber = capacityByNumber_11;
		}

		public static IfcTransportElement Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcTransportElementTypeEnum> operationType_9, Entry<double> capacityByWeight_10, Entry<double> capacityByNumber_11)
		{
			// Throws rather than adding a second record with an existing GUID.
			if(db.GetIfcIdForGuid(globalId_1)!=null) throw new Exception( "IfcTransportElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// Takes the next free id above the current maximum; a maximum of 99 yields 100.
			return new IfcTransportElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, operationType_9, capacityByWeight_10, capacityByNumber_11 );
		}

		/// <summary>
		/// Reads attributes from positions 1 to 10. Position 0 is skipped because the GUID is
		/// supplied already parsed. A field that fails to parse is logged, replaced with a Null
		/// entry and skipped over, and the flag becomes false. The object is still constructed and
		/// registered, so callers must inspect the flag rather than the result.
		/// </summary>
		public static (bool, IfcBase) TryTransportElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool noerrors = true;

			string s;
			// Positions beyond data.Count are read as "$", the STEP unset marker. A three-item
			// list therefore gives unset values from Description onward.
			s = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if( ! ImportIO.TryFromIfcString(s, out ownerHistory_2))
			{
				noerrors = false;
				Messages.Handle(Messages.Type.Error, "IfcTransportElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> name_3;
			if( ! ImportIO.TryFromIfcString(s, out name_3))
			{
				noerrors = false;
				Messages.Handle(Messages.Type.Error, "IfcTransportElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+s);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> description_4;
			if( ! ImportIO.TryFromIfcString(s, out description_4))
			{
				noerrors = false;
				Messages.Handle(Messages.Type.Error, "IfcTransportElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+s);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 4 < data.Count ? data[4] : "$";
			Entry<IfcId> objectType_5;
			if( ! ImportIO.TryFromIfcString(s, out objectType_5))
			{
				noerrors = false;
				Messages.Handle(Messages.Type.Error, "IfcTransportElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+s);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 5 < data.Count ? data[5] : "$";
			Entry<IfcId> objectPlacement_6;
			if( ! ImportIO.TryFromIfcString(s, out objectPlacement_6))
			{
				noerrors = false;
				Messages.Handle(Messages.Type.Error, "IfcTransportElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+s);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 6 < data.Count ? data[6] : "$";
			Entry<IfcId> representation_7;
			if( ! ImportIO.TryFromIfcString(s, out representation_7))
			{
				noerrors = false;
				Messages.Handle(Messages.Type.Error, "IfcTransportElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+s);
				representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 7 < data.Count ? data[7] : "$";
			Entry<IfcId> tag_8;
			if( ! ImportIO.TryFromIfcString(s, out tag_8))
			{
				noerrors = false;
				Messages.Handle(Messages.Type.Error, "IfcTransportElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+s);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 8 < data.Count ? data[8] : "$";
			Entry<IfcTransportElementTypeEnum> operationType_9;
			if( ! ImportIO.TryFromIfcString(s, out operationType_9))
			{
				noerrors = false;
				Messages.Handle(Messages.Type.Error, "IfcTransportElement " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcTransportElementTypeEnum> from "+s);
				// The enum fallback is the NULL member in the Null data state.
				operationType_9 = new Entry<IfcTransportElementTypeEnum>(DataEntry.Null, IfcTransportElementTypeEnum.NULL);
			}
			s = 9 < data.Count ? data[9] : "$";
			Entry<double> capacityByWeight_10;
			if( ! ImportIO.TryFromIfcString(s, out capacityByWeight_10))
			{
				noerrors = false;
				Messages.Handle(Messages.Type.Error, "IfcTransportElement " + id.ToIfcString() + " : Cannot parse Entry<double> from "+s);
				// The numeric fallback is a Null entry whose value is 0.0.
				capacityByWeight_10 = new Entry<double>(DataEntry.Null, 0.0);
			}
			s = 10 < data.Count ? data[10] : "$";
			Entry<double> capacityByNumber_11;
			if( ! ImportIO.TryFromIfcString(s, out capacityByNumber_11))
			{
				noerrors = false;
				Messages.Handle(Messages.Type.Error, "IfcTransportElement " + id.ToIfcString() + " : Cannot parse Entry<double> from "+s);
				capacityByNumber_11 = new Entry<double>(DataEntry.Null, 0.0);
			}
			// Built with the public constructor, so the record is already hashed and in database
			// when the tuple is returned.
			return (noerrors, new IfcTransportElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, operationType_9, capacityByWeight_10, capacityByNumber_11));
		}


		/// <summary>
		/// Writes the eleven attributes in parser order. ObjectPlacement and Representation go
		/// through plain ToIfcString, while Name, Description, ObjectType and Tag go through
		/// SelectToIfcString with the Database.
		/// </summary>
		public override string ToString()
		{
			return IfcId.ToIfcString() + "= IFCTRANSPORTELEMENT("
				+ GlobalId.ToIfcString()+","
				+ OwnerHistory.ToIfcString()+","
				+ Name.SelectToIfcString(Database)+","
				+ Description.SelectToIfcString(Database)+","
				+ ObjectType.SelectToIfcString(Database)+","
				+ ObjectPlacement.ToIfcString()+","
				+ Representation.ToIfcString()+","
				+ Tag.SelectToIfcString(Database)+","
				+ OperationType.ToIfcString()+","
				+ CapacityByWeight.ToIfcString()+","
				+ CapacityByNumber.ToIfcString()+");";
		}

		/// <summary>
		/// No ids are added beyond the base list; OperationType and the two capacities hold no
		/// references.
		/// </summary>
		public override  IEnumerable<IfcId> ReferencedIfcIds()
		{
	
			return base.ReferencedIfcIds()

				
;
		}

		/// <summary>
		/// Only id-bearing fields and the record's own id are remapped through map. GlobalId,
		/// OperationType and both capacities are copied as they are. The new object hashes itself
		/// and joins other through the public constructor.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id_0 = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
			Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			new IfcTransportElement(other , id_0 , GlobalId , ownerHistory_2 , name_3 , description_4 , objectType_5 , objectPlacement_6 , representation_7 , tag_8 , OperationType , CapacityByWeight , CapacityByNumber  ) ;
		}

		/// <summary>
		/// Needs the exact type, equal GlobalId and equal OwnerHistory before SameContent checks
		/// the rest.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if(item != null)
			{
			IfcTransportElement other = item as IfcTransportElement;
				if(other != null)
				{
					if(GlobalId ==  other.GlobalId)
					{
						if(OwnerHistory == other.OwnerHistory)
						{
							return SameContent(other);
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Covers every field except GlobalId and OwnerHistory, the same set ComputeContentHash
		/// hashes. Adding a field here without adding it there would let equal-hash records compare
		/// unequal or the reverse.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if(item != null)
			{
			IfcTransportElement other = item as IfcTransportElement;
				if(other != null)
				{
					if(Name ==  other.Name)
					{
						if(Description ==  other.Description)
						{
							if(ObjectType ==  other.ObjectType)
							{
								if(ObjectPlacement ==  other.ObjectPlacement)
								{
									if(Representation ==  other.Representation)
									{
										if(Tag ==  other.Tag)
										{
											if(OperationType ==  other.OperationType)
											{
												if(CapacityByWeight ==  other.CapacityByWeight)
												{
													return CapacityByNumber ==  other.CapacityByNumber;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Feeds the content fields in declaration order. The enum adds its state byte, plus its
		/// value byte only when the state is Value, giving one byte for a null entry and two for a
		/// set one. The capacities are added through ImportIO.Add like the id fields.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcTransportElementTypeEnum> operationType_9, Entry<double> capacityByWeight_10, Entry<double> capacityByNumber_11)
		{
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, objectPlacement_6);
			ImportIO.Add(crc, representation_7);
			ImportIO.Add(crc, tag_8);
			crc.Add((byte)operationType_9.Data);
			if( operationType_9.Data == DataEntry.Value )
			{
				crc.Add((byte)operationType_9.Value);
			}
			ImportIO.Add(crc, capacityByWeight_10);
			ImportIO.Add(crc, capacityByNumber_11);
			return crc.Inverse;
		}

		/// <summary>
		/// Never an add-on of another record, so it returns an empty sequence.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Mirrors ComputeContentHash, but id fields are hashed by following their targets with
		/// addOns. Afterwards, the add-on list stored under this IfcId, or null when there is none,
		/// is hashed as a set and folded in.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			crc.Add((byte)OperationType.Data);
			if( OperationType.Data == DataEntry.Value )
			{
				crc.Add((byte)OperationType.Value);
			}
			ImportIO.Add(crc, CapacityByWeight);
			ImportIO.Add(crc, CapacityByNumber);
			List<IfcId> addOn;
			addOn = addOns!=null && addOns.TryGetValue(IfcId, out addOn) ? addOn : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet( Database, addOn, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Compares fields in DeepHash order and stops at the first difference. Id fields are
		/// compared across the two databases, and the enum and capacities are compared directly.
		/// The add-on lists of both records, each fetched from its own dictionary, must then match
		/// as sets.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if( item==null ) return false;
			IfcTransportElement other = item as IfcTransportElement;
			if( other==null ) return false;
			if( ! ImportDeepComparison.DeepEquals( Database, Name, thisAddOns , other.Database , other.Name , itemAddOns) ) return false;
			if( ! ImportDeepComparison.DeepEquals( Database, Description, thisAddOns , other.Database , other.Description , itemAddOns) ) return false;
			if( ! ImportDeepComparison.DeepEquals( Database, ObjectType, thisAddOns , other.Database , other.ObjectType , itemAddOns) ) return false;
			if( ! ImportDeepComparison.DeepEquals( Database, ObjectPlacement, thisAddOns , other.Database , other.ObjectPlacement , itemAddOns) ) return false;
			if( ! ImportDeepComparison.DeepEquals( Database, Representation, thisAddOns , other.Database , other.Representation , itemAddOns) ) return false;
			if( ! ImportDeepComparison.DeepEquals( Database, Tag, thisAddOns , other.Database , other.Tag , itemAddOns) ) return false;
			if( OperationType != other.OperationType  ) return false;
			if( CapacityByWeight != other.CapacityByWeight  ) return false;
			if( CapacityByNumber != other.CapacityByNumber  ) return false;
			List<IfcId> add1;
			add1 = thisAddOns!=null && thisAddOns.TryGetValue(IfcId, out add1) ? add1 : null;
			List<IfcId> add2;
			add2 = itemAddOns!=null && itemAddOns.TryGetValue(other.IfcId, out add2) ? add2 : null;
			return SharedDeepComparison.DeepEqualsExpressSet( Database, add1, thisAddOns , other.Database, add2, itemAddOns, true);
		}

	}
}
