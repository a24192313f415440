/*
 * Represents one reinforcing mesh record in an IfcDatabase, built on the reinforcing element base
 * and adding eight numeric attributes. Instances are created in three ways: Spawn makes a new
 * object with a fresh id, TryReinforcingMeshFromIfcString builds one from parsed attribute
 * strings, and AddCopyTo copies one into another database. Each of these goes through the public
 * constructor, which computes the content hash and registers the instance. ToString writes the
 * record back in STEP text form. SameData, SameContent, DeepHash and DeepEquals compare instances
 * at growing depth.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;


namespace NotIfc
{
	namespace Ifc2x3
	{
		// IfcReinforcingMesh

		/// <summary>
		/// IfcReinforcingMesh
		/// </summary>
		public sealed class IfcReinforcingMesh : IfcReinforcingElement
		{
			/// <summary>
			/// Every instance of this sealed class reports the same class id, which is how callers
			/// tell it apart from other IfcBase types.
			/// </summary>
			public override IfcClassId ClassId() { return IfcClassId.IfcReinforcingMesh; }

			/// <summary>
			/// IfcPositiveLengthMeasure
			/// </summary>
			public readonly Entry<double> MeshLength;
			
			/// <summary>
			/// IfcPositiveLengthMeasure
			/// </summary>
			public readonly Entry<double> MeshWidth;
			
			/// <summary>
			/// IfcPositiveLengthMeasure
			/// </summary>
			public readonly Entry<double> LongitudinalBarNominalDiameter;
			
			/// <summary>
			/// IfcPositiveLengthMeasure
			/// </summary>
			public readonly Entry<double> TransverseBarNominalDiameter;
			
			/// <summary>
			/// IfcAreaMeasure
			/// </summary>
			public readonly Entry<double> LongitudinalBarCrossSectionArea;
			
			/// <summary>
			/// IfcAreaMeasure
			/// </summary>
			public readonly Entry<double> TransverseBarCrossSectionArea;
			
			/// <summary>
			/// IfcPositiveLengthMeasure
			/// </summary>
			public readonly Entry<double> LongitudinalBarSpacing;
			
			/// <summary>
			/// IfcPositiveLengthMeasure
			/// </summary>
			public readonly Entry<double> TransverseBarSpacing;

			/// <summary>
			/// Chains to the private constructor with a content hash built from every attribute
			/// except the global id and owner history, so two meshes that differ only in those two
			/// values get equal hashes.
			/// </summary>
			public IfcReinforcingMesh(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<double> meshLength_10, Entry<double> meshWidth_11, Entry<double> longitudinalBarNominalDiameter_12, Entry<double> transverseBarNominalDiameter_13, Entry<double> longitudinalBarCrossSectionArea_14, Entry<double> transverseBarCrossSectionArea_15, Entry<double> longitudinalBarSpacing_16, Entry<double> transverseBarSpacing_17) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, meshLength_10, meshWidth_11, longitudinalBarNominalDiameter_12, transverseBarNominalDiameter_13, longitudinalBarCrossSectionArea_14, transverseBarCrossSectionArea_15, longitudinalBarSpacing_16, transverseBarSpacing_17, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, meshLength_10, meshWidth_11, longitudinalBarNominalDiameter_12, transverseBarNominalDiameter_13, longitudinalBarCrossSectionArea_14, transverseBarCrossSectionArea_15, longitudinalBarSpacing_16, transverseBarSpacing_17))
			{
				// Registration happens only here, after the private constructor has assigned all
				// eight measures, so AddToDatabase runs on a fully populated instance.
				AddToDatabase();
			}

			/// <summary>
			/// Stores the eight measures after the base chain has stored the shared attributes and
			/// the hash. It does no registration itself, so code outside this class must use the
			/// public constructor.
			/// </summary>
			private IfcReinforcingMesh(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<double> meshLength_10, Entry<double> meshWidth_11, Entry<double> longitudinalBarNominalDiameter_12, Entry<double> transverseBarNominalDiameter_13, Entry<double> longitudinalBarCrossSectionArea_14, Entry<double> transverseBarCrossSectionArea_15, Entry<double> longitudinalBarSpacing_16, Entry<double> transverseBarSpacing_17, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, contentHash)
			{
				// Values are stored as given, with no check that lengths, spacings or areas are
				// positive; a Null entry keeps whatever placeholder value it carries, such as the
				// 0 the parser substitutes.
				MeshLength = meshLength_10;
				MeshWidth = meshWidth_11;
				LongitudinalBarNominalDiameter = longitudinalBarNominalDiameter_12;
				TransverseBarNominalDiameter = transverseBarNominalDiameter_13;
				LongitudinalBarCrossSectionArea = longitudinalBarCrossSectionArea_14;
				TransverseBarCrossSectionArea = transverseBarCrossSectionArea_15;
				LongitudinalBarSpacing = longitudinalBarSpacing_16;
				TransverseBarSpacing = transverseBarSpacing_17;
			}

			/// <summary>
			/// Creates a brand-new mesh in db under the next free id; the global id must not
			/// already exist in db.
			/// </summary>
			public static IfcReinforcingMesh Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<double> meshLength_10, Entry<double> meshWidth_11, Entry<double> longitudinalBarNominalDiameter_12, Entry<double> transverseBarNominalDiameter_13, Entry<double> longitudinalBarCrossSectionArea_14, Entry<double> transverseBarCrossSectionArea_15, Entry<double> longitudinalBarSpacing_16, Entry<double> transverseBarSpacing_17)
			{
				// A duplicate guid is rejected before any id is taken or any instance is built;
				// the exception text includes the guid in its IfcGuid form.
				if(db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcReinforcingMesh.Spawn : database already contains guid " + globalId_1.IfcGuid);
				// The new id is one above the current maximum: if MaxIfcId() returns 41, the mesh
				// gets id 42, and the public constructor then registers it.
				return new IfcReinforcingMesh(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, meshLength_10, meshWidth_11, longitudinalBarNominalDiameter_12, transverseBarNominalDiameter_13, longitudinalBarCrossSectionArea_14, transverseBarCrossSectionArea_15, longitudinalBarSpacing_16, transverseBarSpacing_17);
			}

			/// <summary>
			/// Builds a mesh from the split attribute strings of one record. data[0] is not read
			/// here because the global id arrives already parsed in globalId_1, and indexes 1 to 16
			/// map to attributes 2 to 17. Parsing never aborts: each failure is logged, replaced by
			/// a Null entry and clears the returned flag, and an instance is built and returned in
			/// every case.
			/// </summary>
			public static (bool, IfcBase) TryReinforcingMeshFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
			{
				// Starts true and can only become false, so one bad attribute marks the whole
				// record as failed while the remaining attributes still parse.
				bool resultb = true;
				// Holds the raw text of the current attribute so the error message can quote
				// exactly what failed to parse.
				string temp;

				Entry<IfcId> ownerHistory_2;
				// A list too short for this index yields "$", the STEP marker for an unset value;
				// for example, with data.Count == 9, indexes 9 to 16 all become "$".
				temp = data.Count > 1 ? data[1] : "$";
				// The out variable's type picks the Entry<IfcId> overload of
				// ImportIO.TryFromIfcString.
				if(!ImportIO.TryFromIfcString(temp, out ownerHistory_2))
				{
					// The same failure path repeats for every attribute below: flag the record,
					// report through Messages with the entity id and the raw text, and fall back
					// to a Null entry so construction can still go ahead.
					resultb = false;
					Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp);
					// IfcId.Null as the fallback means ReferencedIfcIds and the copy and compare
					// methods see an absent reference rather than a dangling id.
					ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}

				Entry<IfcId> name_3;
				temp = data.Count > 2 ? data[2] : "$";
				if(!ImportIO.TryFromIfcString(temp, out name_3))
				{
					resultb = false;
					Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp);
					name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}

				Entry<IfcId> description_4;
				temp = data.Count > 3 ? data[3] : "$";
				if(!ImportIO.TryFromIfcString(temp, out description_4))
				{
					resultb = false;
					Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp);
					description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}

				Entry<IfcId> objectType_5;
				temp = data.Count > 4 ? data[4] : "$";
				if(!ImportIO.TryFromIfcString(temp, out objectType_5))
				{
					resultb = false;
					Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp);
					objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}

				Entry<IfcId> objectPlacement_6;
				temp = data.Count > 5 ? data[5] : "$";
				if(!ImportIO.TryFromIfcString(temp, out objectPlacement_6))
				{
					resultb = false;
					Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp);
					objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}

				Entry<IfcId> representation_7;
				temp = data.Count > 6 ? data[6] : "$";
				if(!ImportIO.TryFromIfcString(temp, out representation_7))
				{
					resultb = false;
					Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp);
					representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}

				Entry<IfcId> tag_8;
				temp = data.Count > 7 ? data[7] : "$";
				if(!ImportIO.TryFromIfcString(temp, out tag_8))
				{
					resultb = false;
					Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp);
					tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}

				Entry<IfcId> steelGrade_9;
				// SteelGrade is read as a reference id, like the label attributes before it, and
				// it is the last reference-valued attribute.
				temp = data.Count > 8 ? data[8] : "$";
				if(!ImportIO.TryFromIfcString(temp, out steelGrade_9))
				{
					resultb = false;
					Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp);
					steelGrade_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}

				Entry<double> meshLength_10;
				temp = data.Count > 9 ? data[9] : "$";
				// From here on the attributes are numeric, so the Entry<double> overload is used.
				if(!ImportIO.TryFromIfcString(temp, out meshLength_10))
				{
					resultb = false;
					Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + id.ToIfcString() + " : Cannot parse Entry<double> from " + temp);
					// On failure the entry becomes Null with value 0; the 0 is only a placeholder,
					// and the Null state is what marks the value as absent.
					meshLength_10 = new Entry<double>(DataEntry.Null, 0d);
				}

				Entry<double> meshWidth_11;
				temp = data.Count > 10 ? data[10] : "$";
				if(!ImportIO.TryFromIfcString(temp, out meshWidth_11))
				{
					resultb = false;
					Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + id.ToIfcString() + " : Cannot parse Entry<double> from " + temp);
					meshWidth_11 = new Entry<double>(DataEntry.Null, 0d);
				}

				Entry<double> longitudinalBarNominalDiameter_12;
				temp = data.Count > 11 ? data[11] : "$";
				if(!ImportIO.TryFromIfcString(temp, out longitudinalBarNominalDiameter_12))
				{
					resultb = false;
					Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + id.ToIfcString() + " : Cannot parse Entry<double> from " + temp);
					longitudinalBarNominalDiameter_12 = new Entry<double>(DataEntry.Null, 0d);
				}

				Entry<double> transverseBarNominalDiameter_13;
				temp = data.Count > 12 ? data[12] : "$";
				if(!ImportIO.TryFromIfcString(temp, out transverseBarNominalDiameter_13))
				{
					resultb = false;
					Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + id.ToIfcString() + " : Cannot parse Entry<double> from " + temp);
					transverseBarNominalDiameter_13 = new Entry<double>(DataEntry.Null, 0d);
				}

				Entry<double> longitudinalBarCrossSectionArea_14;
				temp = data.Count > 13 ? data[13] : "$";
				if(!ImportIO.TryFromIfcString(temp, out longitudinalBarCrossSectionArea_14))
				{
					resultb = false;
					Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + id.ToIfcString() + " : Cannot parse Entry<double> from " + temp);
					longitudinalBarCrossSectionArea_14 = new Entry<double>(DataEntry.Null, 0d);
				}

				Entry<double> transverseBarCrossSectionArea_15;
				temp = data.Count > 14 ? data[14] : "$";
				if(!ImportIO.TryFromIfcString(temp, out transverseBarCrossSectionArea_15))
				{
					resultb = false;
					Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + id.ToIfcString() + " : Cannot parse Entry<double> from " + temp);
					transverseBarCrossSectionArea_15 = new Entry<double>(DataEntry.Null, 0d);
				}

				Entry<double> longitudinalBarSpacing_16;
				temp = data.Count > 15 ? data[15] : "$";
				if(!ImportIO.TryFromIfcString(temp, out longitudinalBarSpacing_16))
				{
					resultb = false;
					Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + id.ToIfcString() + " : Cannot parse Entry<double> from " + temp);
					longitudinalBarSpacing_16 = new Entry<double>(DataEntry.Null, 0d);
				}

				Entry<double> transverseBarSpacing_17;
				// Index 16 is the last attribute read, so any items beyond it in data are ignored.
				temp = data.Count > 16 ? data[16] : "$";
				if(!ImportIO.TryFromIfcString(temp, out transverseBarSpacing_17))
				{
					resultb = false;
					Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + id.ToIfcString() + " : Cannot parse Entry<double> from " + temp);
					transverseBarSpacing_17 = new Entry<double>(DataEntry.Null, 0d);
				}

				// The instance is built through the public constructor, so it is added to database
				// even when resultb is false; callers receive both the flag and the object and
				// must decide what to do with a partly parsed mesh.
				return (resultb, new IfcReinforcingMesh(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, meshLength_10, meshWidth_11, longitudinalBarNominalDiameter_12, transverseBarNominalDiameter_13, longitudinalBarCrossSectionArea_14, transverseBarCrossSectionArea_15, longitudinalBarSpacing_16, transverseBarSpacing_17));
			}

			/// <summary>
			/// Generates the ifc string for this instance.
			/// </summary>
			/// <returns></returns>
			public override string ToString()
			{
				// Writes the record as the id followed by "= IFCREINFORCINGMESH(" and the
				// attributes, in the same order the parser reads them, so the output can be read
				// back index for index. Name, Description, ObjectType, Tag and SteelGrade go
				// through SelectToIfcString with the database, while the other references and the
				// measures use their own ToIfcString.
				return IfcId.ToIfcString() + "= IFCREINFORCINGMESH(" +
					GlobalId.ToIfcString() + "," +
					OwnerHistory.ToIfcString() + "," +
					ImportIO.SelectToIfcString(Name, Database) + "," +
					ImportIO.SelectToIfcString(Description, Database) + "," +
					ImportIO.SelectToIfcString(ObjectType, Database) + "," +
					ObjectPlacement.ToIfcString() + "," +
					Representation.ToIfcString() + "," +
					ImportIO.SelectToIfcString(Tag, Database) + "," +
					ImportIO.SelectToIfcString(SteelGrade, Database) + "," +
					MeshLength.ToIfcString() + "," +
					MeshWidth.ToIfcString() + "," +
					LongitudinalBarNominalDiameter.ToIfcString() + "," +
					TransverseBarNominalDiameter.ToIfcString() + "," +
					LongitudinalBarCrossSectionArea.ToIfcString() + "," +
					TransverseBarCrossSectionArea.ToIfcString() + "," +
					LongitudinalBarSpacing.ToIfcString() + "," +
					TransverseBarSpacing.ToIfcString() + ");";
			}

			/// <summary>
			/// Returns all instances this instance references.
			/// </summary>
			/// <returns></returns>
			public override IEnumerable<IfcId> ReferencedIfcIds()
			{
				// The eight measures are plain numbers and hold no references, so the set is
				// exactly the inherited one, ending with SteelGrade when it is set.
				foreach(IfcId item in base.ReferencedIfcIds()) yield return item;
			}

			/// <summary>
			/// Copies this instance into the other database using the map to replace all references.
			/// </summary>
			/// <param name="map"></param>
			/// <param name="other"></param>
			public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
			{
				// The copy's own id also comes from map, so the caller must have entered every id
				// to be copied in map before this call.
				IfcId thisIfcId = IfcId.IfcIdCopy(map);
				// Only the reference-valued attributes are translated through map; GlobalId and
				// the eight measures are passed on unchanged.
				Entry<IfcId> temp_2 = OwnerHistory.IfcIdCopy(map);
				Entry<IfcId> temp_3 = Name.IfcIdCopy(map);
				Entry<IfcId> temp_4 = Description.IfcIdCopy(map);
				Entry<IfcId> temp_5 = ObjectType.IfcIdCopy(map);
				Entry<IfcId> temp_6 = ObjectPlacement.IfcIdCopy(map);
				Entry<IfcId> temp_7 = Representation.IfcIdCopy(map);
				Entry<IfcId> temp_8 = Tag.IfcIdCopy(map);
				// SteelGrade is translated like the inherited references, since it also points at
				// another record in the source database.
				Entry<IfcId> temp_9 = SteelGrade.IfcIdCopy(map);
				// Constructing through the public constructor recomputes the content hash and
				// registers the copy in other, so the new object does not need to be kept here.
				new IfcReinforcingMesh(other, thisIfcId, GlobalId, temp_2, temp_3, temp_4, temp_5, temp_6, temp_7, temp_8, temp_9, MeshLength, MeshWidth, LongitudinalBarNominalDiameter, TransverseBarNominalDiameter, LongitudinalBarCrossSectionArea, TransverseBarCrossSectionArea, LongitudinalBarSpacing, TransverseBarSpacing);
			}

			/// <summary>
			/// Compares the instance in this database to the instance in the other database. Returns false if the two instances are different. Ignores ids.
			/// </summary>
			/// <param name="item"></param>
			/// <returns></returns>
			public override bool SameData(IIfcBase item)
			{
				// A null argument never matches.
				if(item == null) return false;

				IfcReinforcingMesh Item = item as IfcReinforcingMesh;
				// An argument of any other entity type never matches, even if it shares the
				// inherited attributes.
				if(Item == null) return false;

				// Unlike SameContent, this also requires the same global id and owner history,
				// which the content hash leaves out.
				if(GlobalId != Item.GlobalId) return false;
				if(OwnerHistory != Item.OwnerHistory) return false;

				// The remaining attributes are handed to SameContent so that both comparisons
				// check the same fields.
				return SameContent(Item);
			}

			/// <summary>
			/// Compares the instance from this database to the instance in the other database. Returns true if all values that have the same types are equal.
			/// </summary>
			/// <param name="item"></param>
			/// <returns></returns>
			public override bool SameContent(IIfcBase item)
			{
				// SameContent can be called on its own to match meshes regardless of their guid
				// and owner history.
				if(item == null) return false;

				IfcReinforcingMesh Item = item as IfcReinforcingMesh;
				if(Item == null) return false;

				// Reference attributes are compared as stored entries, not by the records they
				// point to; DeepEquals is the method that follows the references.
				if(Name != Item.Name) return false;
				if(Description != Item.Description) return false;
				if(ObjectType != Item.ObjectType) return false;
				if(ObjectPlacement != Item.ObjectPlacement) return false;
				if(Representation != Item.Representation) return false;
				if(Tag != Item.Tag) return false;
				if(SteelGrade != Item.SteelGrade) return false;
				// The measures are compared entry by entry in declaration order, and the first
				// difference returns false.
				if(MeshLength != Item.MeshLength) return false;
				if(MeshWidth != Item.MeshWidth) return false;
				if(LongitudinalBarNominalDiameter != Item.LongitudinalBarNominalDiameter) return false;
				if(TransverseBarNominalDiameter != Item.TransverseBarNominalDiameter) return false;
				if(LongitudinalBarCrossSectionArea != Item.LongitudinalBarCrossSectionArea) return false;
				if(TransverseBarCrossSectionArea != Item.TransverseBarCrossSectionArea) return false;
				if(LongitudinalBarSpacing != Item.LongitudinalBarSpacing) return false;
				if(TransverseBarSpacing != Item.TransverseBarSpacing) return false;

				return true;
			}

			/// <summary>
			/// Feeds the fifteen hashed attributes into a CRC-32 in a fixed order. These are
			/// exactly the fields SameContent compares, so meshes that SameContent finds equal get
			/// equal hashes. Reordering these calls changes every hash computed from then on, and
			/// hashing a field that SameContent ignores would break that match.
			/// </summary>
			private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<double> meshLength_10, Entry<double> meshWidth_11, Entry<double> longitudinalBarNominalDiameter_12, Entry<double> transverseBarNominalDiameter_13, Entry<double> longitudinalBarCrossSectionArea_14, Entry<double> transverseBarCrossSectionArea_15, Entry<double> longitudinalBarSpacing_16, Entry<double> transverseBarSpacing_17)
			{
				Crc32 crc = new Crc32();
				ImportIO.Add(crc, name_3);
				ImportIO.Add(crc, description_4);
				ImportIO.Add(crc, objectType_5);
				ImportIO.Add(crc, objectPlacement_6);
				ImportIO.Add(crc, representation_7);
				ImportIO.Add(crc, tag_8);
				ImportIO.Add(crc, steelGrade_9);
				// The measures follow the references in declaration order, matching the order in
				// DeepHash.
				ImportIO.Add(crc, meshLength_10);
				ImportIO.Add(crc, meshWidth_11);
				ImportIO.Add(crc, longitudinalBarNominalDiameter_12);
				ImportIO.Add(crc, transverseBarNominalDiameter_13);
				ImportIO.Add(crc, longitudinalBarCrossSectionArea_14);
				ImportIO.Add(crc, transverseBarCrossSectionArea_15);
				ImportIO.Add(crc, longitudinalBarSpacing_16);
				ImportIO.Add(crc, transverseBarSpacing_17);

				// Both hash methods finish by returning crc.Inverse.
				return crc.Inverse;
			}

			/// <summary>
			/// If the instance needs add ons, then this will return all ids in the database this instance depends upon.
			/// </summary>
			/// <returns></returns>
			public override IEnumerable<IfcId> AddOnTo()
			{
				// A mesh needs no add-ons, so it reports no dependency ids.
				return Enumerable.Empty<IfcId>();
			}

			/// <summary>
			/// Computes a hash code from this instance and all instances it references.
			/// </summary>
			public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
			{
				// Unlike the content hash, references here are hashed through the records they
				// lead to in Database, with addOns passed along, so the result reflects referenced
				// content and not only the stored ids.
				Crc32 crc = new Crc32();
				ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
				ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
				ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
				ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
				ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
				ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
				ImportDeepComparison.AddDeepHash(crc, Database, SteelGrade, addOns);
				// Measures hold no references, so they are added directly, in the same order as in
				// ComputeContentHash.
				ImportIO.Add(crc, MeshLength);
				ImportIO.Add(crc, MeshWidth);
				ImportIO.Add(crc, LongitudinalBarNominalDiameter);
				ImportIO.Add(crc, TransverseBarNominalDiameter);
				ImportIO.Add(crc, LongitudinalBarCrossSectionArea);
				ImportIO.Add(crc, TransverseBarCrossSectionArea);
				ImportIO.Add(crc, LongitudinalBarSpacing);
				ImportIO.Add(crc, TransverseBarSpacing);

				List<IfcId> addOn;
				// Add-ons recorded under this instance's id, if any, are hashed as a set; a null
				// map or a missing key passes null instead.
				List<IfcId> temp = (addOns != null && addOns.TryGetValue(IfcId, out addOn)) ? addOn : null;
				// Folded in last, so the result also depends on any add-on instances.
				crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, temp, addOns, true));

				return crc.Inverse;
			}

			/// <summary>
			/// Compares the instance (including data in instances it references) from this database, with the instance (including data in instances it references) from the other database. Any instance ids referenced by either will be added to the returned lists (thisAddOns and itemAddOns). Returns true if all values that have the same type are equal.
			/// </summary>
			/// <param name="thisAddOns"></param>
			/// <param name="item"></param>
			/// <param name="itemAddOns"></param>
			/// <param name="callAsAddOn"></param>
			/// <returns></returns>
			public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
			{
				// A null argument or another entity type never matches, as in SameContent.
				if(item == null) return false;

				IfcReinforcingMesh Item = item as IfcReinforcingMesh;
				if(Item == null) return false;

				// Each reference is compared by following it in its own database, and the first
				// mismatch stops the walk before later attributes are visited.
				if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, Item.Database, Item.Name, itemAddOns)) return false;
				if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, Item.Database, Item.Description, itemAddOns)) return false;
				if(!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, Item.Database, Item.ObjectType, itemAddOns)) return false;
				if(!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, Item.Database, Item.ObjectPlacement, itemAddOns)) return false;
				if(!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, Item.Database, Item.Representation, itemAddOns)) return false;
				if(!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, Item.Database, Item.Tag, itemAddOns)) return false;
				if(!ImportDeepComparison.DeepEquals(Database, SteelGrade, thisAddOns, Item.Database, Item.SteelGrade, itemAddOns)) return false;
				// The measures hold no references and are compared directly, as in SameContent.
				if(MeshLength != Item.MeshLength) return false;
				if(MeshWidth != Item.MeshWidth) return false;
				if(LongitudinalBarNominalDiameter != Item.LongitudinalBarNominalDiameter) return false;
				if(TransverseBarNominalDiameter != Item.TransverseBarNominalDiameter) return false;
				if(LongitudinalBarCrossSectionArea != Item.LongitudinalBarCrossSectionArea) return false;
				if(TransverseBarCrossSectionArea != Item.TransverseBarCrossSectionArea) return false;
				if(LongitudinalBarSpacing != Item.LongitudinalBarSpacing) return false;
				if(TransverseBarSpacing != Item.TransverseBarSpacing) return false;

				List<IfcId> thisAddOn;
				// Each side looks up its add-ons under its own id, because the two instances may
				// carry different ids in their databases.
				List<IfcId> temp = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisAddOn)) ? thisAddOn : null;

				List<IfcId> itemAddOn;
				List<IfcId> tempItem = (itemAddOns != null && itemAddOns.TryGetValue(Item.IfcId, out itemAddOn)) ? itemAddOn : null;

				// The add-on sets are compared only after every attribute has matched, and their
				// result decides the overall answer.
				return SharedDeepComparison.DeepEqualsExpressSet(Database, temp, thisAddOns, Item.Database, tempItem, itemAddOns, true);
			}
		}
	}
}
