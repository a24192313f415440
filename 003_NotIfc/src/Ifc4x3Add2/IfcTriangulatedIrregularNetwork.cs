/*
 * Models a triangulated face set extended by an integer Flags list, held in an IfcDatabase under
 * an IfcId. Objects enter the database in one of two ways. The public constructor hashes the six
 * field entries and registers itself, while Spawn first asks the database for an equal object and
 * reuses it. The string parser reads six positional fields, and ToString writes them back in the
 * same order. SameContent and ComputeContentHash walk the same six fields, whereas DeepHash and
 * DeepEquals resolve the Coordinates reference through the database and also fold in any add-on
 * objects listed for this IfcId.
 */
using System.Linq;
using System;
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2 {


    public sealed class IfcTriangulatedIrregularNetwork : IfcTriangulatedFaceSet {

			
			/// <summary>
			/// This is the only field this class adds; the other five are held by the base class.
			/// It holds integers, not ids, so ReferencedIfcIds and AddCopyTo pass it through
			/// untouched, but it is part of the content hash and of SameContent and DeepEquals.
			/// </summary>
			public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>> Flags;// : OPTIONAL LIST [0:?] OF INTEGER;
			
			#region Constructor
			public override IfcClassId ClassId() { return IfcClassId.IfcTriangulatedIrregularNetwork; }

			/// <summary>
			/// Computes the content hash from all six entries before chaining, then calls
			/// AddToDatabase, so each use of this constructor registers the object. It does no
			/// lookup for an equal object; Spawn adds that step.
			/// </summary>
			public IfcTriangulatedIrregularNetwork(IfcDatabase database, IfcId id, Entry<IfcId> coordinates_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<double>>> normals_2, Entry<bool> closed_3, Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<int>>> coordIndex_4, Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>> pnIndex_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>> flags_6) : this(database, id, coordinates_1, normals_2, closed_3, coordIndex_4, pnIndex_5, flags_6, ComputeContentHash(coordinates_1, normals_2, closed_3, coordIndex_4, pnIndex_5, flags_6)) { AddToDatabase(); }

			/// <summary>
			/// Takes a precomputed hash and does not register the object. Spawn uses it twice: once
			/// for a detached probe with a null database and IfcId.Null, and once for the new
			/// instance, which Spawn then registers itself.
			/// </summary>
			private IfcTriangulatedIrregularNetwork(IfcDatabase database, IfcId id, Entry<IfcId> coordinates_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<double>>> normals_2, Entry<bool> closed_3, Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<int>>> coordIndex_4, Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>> pnIndex_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>> flags_6, uint contentHash) :
				base(database, id, coordinates_1, normals_2, closed_3, coordIndex_4, pnIndex_5, contentHash)
					{
					// The base constructor receives the five inherited entries and the hash; only
					// Flags is stored here.
					Flags = flags_6; 
				}



			#region Spawn construction
			
			static public IfcTriangulatedIrregularNetwork Spawn(IfcDatabase db,
				Entry<IfcId> coordinates_1, 
				Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<double>>> normals_2, 
				Entry<bool> closed_3, 
				Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<int>>> coordIndex_4, 
				Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>> pnIndex_5, 
				Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>> flags_6)
				{
				// Hashed once and shared by the probe and, if no match exists, by the new object,
				// so both carry the same hash.
				uint h = ComputeContentHash(coordinates_1, normals_2, closed_3, coordIndex_4, pnIndex_5, flags_6);

				// The probe is never added to the database; it only gives ExistingIfcId the
				// content to match. A null result means no equal object was found.
				var existing_opt = db.ExistingIfcId(new IfcTriangulatedIrregularNetwork(null, IfcId.Null, coordinates_1, normals_2, closed_3, coordIndex_4, pnIndex_5, flags_6, h));
				if (existing_opt != null)
					{
					// With several matches the smallest Id wins: matches with ids 12 and 7 return
					// object 7. The cast relies on the stored object being of this class.
					return (IfcTriangulatedIrregularNetwork)db.GetObject(new IfcId(existing_opt.Select(x=>x.Id).Min()));
					}

				// The new id is one above the current maximum, so a maximum of 41 gives 42.
				// AddToDatabase is called explicitly because the private constructor does not
				// register.
				IfcTriangulatedIrregularNetwork s = new IfcTriangulatedIrregularNetwork(db, new IfcId(db.MaxIfcId() + 1), coordinates_1, normals_2, closed_3, coordIndex_4, pnIndex_5, flags_6, h);
				s.AddToDatabase();
				return s;
				}
			#endregion
			#endregion

			#region Ifc String Constructor
			/// <summary>
			/// Reads the six fields from data by position. A field that fails to parse is logged as
			/// an error, replaced by a Null entry with an empty or false default, and clears
			/// success. Parsing continues with the next field, so every bad field in the record is
			/// reported, not just the first.
			/// </summary>
			public static (bool, IfcBase) TryTriangulatedIrregularNetworkFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<String> data) {

				bool success = true;

				String s;
				
				// An index past the end of data reads as "$"; with four items in data, fields five
				// and six both read "$".
				s = 0 < data.Count ? data[0] : "$";
					Entry<IfcId> p_1;
					if (!ImportIO.TryFromIfcString(s, out p_1)) {
						success = false;
						Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTriangulatedIrregularNetwork " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
						p_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
					}

				s = 1 < data.Count ? data[1] : "$";
					Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<double>>> p_2;
					if (!ImportIO.TryFromIfcString(s, out p_2)) {
						success = false;
						Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTriangulatedIrregularNetwork " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> from " + s);
						p_2 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<double>>>(DataEntry.Null, ImportIO.EmptyDoubleCollectionCollection);
					}

				s = 2 < data.Count ? data[2] : "$";
					Entry<bool> p_3;
					if (!ImportIO.TryFromIfcString(s, out p_3)) {
						success = false;
						Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTriangulatedIrregularNetwork " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + s);
						p_3 = new Entry<bool>(DataEntry.Null, false);
					}

				s = 3 < data.Count ? data[3] : "$";
					Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<int>>> p_4;
					if (!ImportIO.TryFromIfcString(s, out p_4)) {
						success = false;
						Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTriangulatedIrregularNetwork " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> from " + s);
						p_4 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<int>>>(DataEntry.Null, ImportIO.EmptyInt32CollectionCollection);
					}

				s = 4 < data.Count ? data[4] : "$";
					Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>> p_5;
					if (!ImportIO.TryFromIfcString(s, out p_5)) {
						success = false;
						Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTriangulatedIrregularNetwork " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<int>> from " + s);
						p_5 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection);
					}

				s = 5 < data.Count ? data[5] : "$";
					Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>> p_6;
					if (!ImportIO.TryFromIfcString(s, out p_6)) {
						success = false;
						Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTriangulatedIrregularNetwork " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<int>> from " + s);
						p_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection);
					}

				// Built with the public constructor, so the object is added to the database even
				// when success is false; the flag is how the caller learns of a bad field.
				return (success, new IfcTriangulatedIrregularNetwork(database, id, p_1, p_2, p_3, p_4, p_5, p_6));
				} 
			#endregion

			#region Write method
	

			 public override string ToString() {
			// Writes the fields in the same order the parser reads them, so each value lands at
			// the position TryTriangulatedIrregularNetworkFromIfcString expects.
			return ImportIO.ToIfcString(IfcId) + "= IFCTRIANGULATEDIRREGULARNETWORK(" + 
				ImportIO.ToIfcString(Coordinates)
				 + "," + ImportIO.ToIfcString(Normals)
				 + "," + ImportIO.ToIfcString(Closed)
				 + "," + ImportIO.ToIfcString(CoordIndex)
				 + "," + ImportIO.ToIfcString(PnIndex)
				 + "," + ImportIO.ToIfcString(Flags)
				 + ");";
			}
			#endregion

			#region Listing of referenced ifcIds
			/// <summary>
			/// List of all ifcIds that are referenced from this object (Used for copying) and creating an addon list.
			/// </summary>
			public override IEnumerable<IfcId> ReferencedIfcIds() {
			// Only the ids from the base class are yielded; Flags adds none.
			foreach (var v in base.ReferencedIfcIds()) {
				yield return v;
				}
			}
			#endregion

			#region Copy
 
			///	<summary>
			/// copy  all properties to another IfcTriangulatedIrregularNetwork with a different IfcId
			/// could be used to combine objects from two databases, but caution should be used when all the referened also copied across
			///	</summary>
			public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
				// The copy's own id and Coordinates go through map; the other five entries hold no
				// ids and are reused unchanged. The public constructor registers the copy in
				// other, so nothing needs returning.
				IfcId id = this.IfcId.IfcIdCopy(map);

				Entry<IfcId> p_1 = Coordinates.IfcIdCopy(map);

				Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<double>>> p_2 = this.Normals;

				Entry<bool> p_3 = this.Closed;

				Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<int>>> p_4 = this.CoordIndex;

				Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>> p_5 = this.PnIndex;

				Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>> p_6 = this.Flags;

				IfcTriangulatedIrregularNetwork newItem = new IfcTriangulatedIrregularNetwork(other, id, p_1, p_2, p_3, p_4, p_5, p_6); 
			} 
			#endregion

			#region Content and Ifc Id Equality

			/// <summary>
			/// Method that tests for equality between two <see cref="IIfcBase"/> objects in terms of data content,
			/// excluding the IfcIds.Usefull when trying to determine if an object already exists in the database.
			/// </summary>
			/// <returns>Wether this object and the item have the same data content</returns>
			public override bool SameData(IIfcBase item) {
				// Delegates fully, so SameData and SameContent give the same answer for this
				// class.
				return SameContent(item);
			}

			/// <summary>
			/// Method that tests for content differences between two <see cref="IIfcBase"/> objects in terms of data content.
			/// </summary>
			/// <returns>Wether this object and the item have the same data content</returns>

			public override bool SameContent(IIfcBase item) {
				// An item of any other class fails, even one with equal field values. Coordinates
				// is compared as an entry with !=, while the list fields use ContentEquals.
				if (item != null && item is IfcTriangulatedIrregularNetwork a) {

					if (Coordinates != a.Coordinates) return false;

					if (!Normals.ContentEquals(a.Normals)) return false;

					if (Closed != a.Closed) return false;

					if (!CoordIndex.ContentEquals(a.CoordIndex)) return false;

					if (!PnIndex.ContentEquals(a.PnIndex)) return false;

					if (!Flags.ContentEquals(a.Flags)) return false;

				  	return true;
					}
				return false;
 			}

			/// <summary>
			/// Feeds the same six entries that SameContent compares into one CRC, in field order,
			/// and returns its Inverse. Adding a field here without adding it to SameContent, or
			/// the reverse, would break the link between equal content and equal hash.
			/// </summary>
			static private uint ComputeContentHash(Entry<IfcId> coordinates_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<double>>> normals_2, Entry<bool> closed_3, Entry<System.Collections.ObjectModel.ReadOnlyCollection<System.Collections.ObjectModel.ReadOnlyCollection<int>>> coordIndex_4, Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>> pnIndex_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<int>> flags_6) { 
				Obtevia.Crc32 crc = new();

				crc.Add(coordinates_1);

				crc.Add(normals_2);

				crc.Add(closed_3);

				crc.Add(coordIndex_4);

				crc.Add(pnIndex_5);

				crc.Add(flags_6);

				return crc.Inverse;
				} 

			#endregion


			#region Deep Comparison

			public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); } // IfcTriangulatedIrregularNetwork is an not AddOn

			/// <summary>
			/// returns a hash that is only based on type and values excluding the IfcIds, so the hash is identical for objects 
			/// that are the same in terms of value, so point3d 1,2,3 have the same hash , but inside a brep it becomes 
			/// different because the list of vertex Id is different
			/// </summary>
			public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
				Obtevia.Crc32 crc = new();
				// Coordinates goes through ImportDeepComparison.AddDeepHash with the database and
				// addOns, whereas the value fields below are added to the CRC directly.
				ImportDeepComparison.AddDeepHash(crc, Database, Coordinates, addOns);

				crc.Add(Normals);

				crc.Add(Closed);

				crc.Add(CoordIndex);

				crc.Add(PnIndex);

				crc.Add(Flags);

				List<IfcId> ifcIds;
				// Add-on ids registered for this object's IfcId, or null when addOns is null or
				// has no entry for it. They are hashed as one set, so add-ons change the deep hash
				// too.
				List<IfcId> ao = (addOns != null && addOns.TryGetValue(IfcId, out ifcIds)) ? ifcIds : null;
				crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ao, addOns, true));

				return crc.Inverse;
				}

			/// <summary>
			/// returns true if the other object has same value independent of the ifcIds
			/// </summary>
			public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
				// Checks the fields in the same order and with the same kind of helper as
				// DeepHash: Coordinates deeply through both databases, and the rest by
				// ContentEquals or !=.
				if (item == null) return false;
				if (!(item is IfcTriangulatedIrregularNetwork s)) return false;

				if (!ImportDeepComparison.DeepEquals(Database, Coordinates, thisAddOns, s.Database, s.Coordinates, itemAddOns)) return false;

				if (!Normals.ContentEquals(s.Normals)) return false;

				if (Closed != s.Closed) return false;

				if (!CoordIndex.ContentEquals(s.CoordIndex)) return false;

				if (!PnIndex.ContentEquals(s.PnIndex)) return false;

				if (!Flags.ContentEquals(s.Flags)) return false;

				List<IfcId> thisIfcIds;
 				// Each side's add-on list is looked up by its own IfcId in its own dictionary, so
 				// two objects with different ids can still match.
 				List<IfcId> thisAo = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisIfcIds)) ? thisIfcIds : null;
				List<IfcId> itemIfcIds;
 				List<IfcId> itemAo = (itemAddOns != null && itemAddOns.TryGetValue(s.IfcId, out itemIfcIds)) ? itemIfcIds : null;
				if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAo, thisAddOns, s.Database, itemAo, itemAddOns, true)) return false;

				return true;
				} 

		#endregion

        }
    }
