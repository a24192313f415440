/*
 * Defines how an IfcMapConversion is created, registered, read from and written back to its STEP
 * attribute list. The public constructor computes a content hash and registers the object at once.
 * The private constructor only stores values, so callers can build unregistered probes that carry
 * the hash. Spawn uses such a probe to find an equal object in the database before allocating a
 * new id. The parser turns eight attribute strings into entries, and ToString writes them back in
 * the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4 {
	public sealed partial class IfcMapConversion : IfcCoordinateOperation {
		
		/// <summary>
		/// Used for objects that belong in the database: it chains to the private constructor with
		/// a hash over all eight attributes, then registers itself, so each instance built this way
		/// is added to the database straight away.
		/// </summary>
		public IfcMapConversion(IfcDatabase database, IfcId id , Entry<IfcId> sourceCRS_1, Entry<IfcId> targetCRS_2, Entry<double> eastings_3, Entry<double> northings_4, Entry<double> orthogonalHeight_5, Entry<double> xAxisAbscissa_6, Entry<double> xAxisOrdinate_7, Entry<double> scale_8)
		: this(database, id, sourceCRS_1, targetCRS_2, eastings_3, northings_4, orthogonalHeight_5, xAxisAbscissa_6, xAxisOrdinate_7, scale_8, ComputeContentHash(sourceCRS_1, targetCRS_2, eastings_3, northings_4, orthogonalHeight_5, xAxisAbscissa_6, xAxisOrdinate_7, scale_8)) {
			AddToDatabase();
		}


		/// <summary>
		/// Stores attributes without registering, which lets Spawn pass a null database and
		/// IfcId.Null for a lookup probe. The CRS references go to the base constructor, and the
		/// six numeric entries are kept here.
		/// </summary>
		private IfcMapConversion(IfcDatabase database, IfcId id, Entry<IfcId> sourceCRS_1, Entry<IfcId> targetCRS_2, Entry<double> eastings_3, Entry<double> northings_4, Entry<double> orthogonalHeight_5, Entry<double> xAxisAbscissa_6, Entry<double> xAxisOrdinate_7, Entry<double> scale_8, uint contentHash)
		: base(database, id, sourceCRS_1, targetCRS_2, contentHash) {
			Eastings = eastings_3;
			Northings = northings_4;
			OrthogonalHeight = orthogonalHeight_5;
			XAxisAbscissa = xAxisAbscissa_6;
			XAxisOrdinate = xAxisOrdinate_7;
			Scale = scale_8;
		}
		

		/// <summary>
		/// Returns an existing equal object when the database has one, otherwise creates it. The
		/// hash is computed once and shared by the probe and the new object, so both are indexed
		/// the same way.
		/// </summary>
		public static IfcMapConversion Spawn(IfcDatabase db, Entry<IfcId> sourceCRS_1, Entry<IfcId> targetCRS_2, Entry<double> eastings_3, Entry<double> northings_4, Entry<double> orthogonalHeight_5, Entry<double> xAxisAbscissa_6, Entry<double> xAxisOrdinate_7, Entry<double> scale_8) {
			uint contentHash = ComputeContentHash(sourceCRS_1, targetCRS_2, eastings_3, northings_4, orthogonalHeight_5, xAxisAbscissa_6, xAxisOrdinate_7, scale_8);
			// The probe never enters the database; it only carries attributes and hash for the
			// ExistingIfcId query.
			IEnumerable<IfcId> queryResult = db.ExistingIfcId(new IfcMapConversion(null, IfcId.Null, sourceCRS_1, targetCRS_2, eastings_3, northings_4, orthogonalHeight_5, xAxisAbscissa_6, xAxisOrdinate_7, scale_8, contentHash));
			// If several matches come back, the one with the smallest id is reused. For example,
			// ids 12 and 7 give object 7.
			if (queryResult != null)
	 			return (IfcMapConversion) db.GetObject(new IfcId(queryResult.Select(x => x.Id).Min()));
			// A new object gets the id one above the current maximum, then registers itself
			// explicitly because this constructor does not.
			var newobj = new IfcMapConversion(db, new IfcId(db.MaxIfcId() + 1), sourceCRS_1, targetCRS_2, eastings_3, northings_4, orthogonalHeight_5, xAxisAbscissa_6, xAxisOrdinate_7, scale_8, contentHash);
			newobj.AddToDatabase();
			return newobj;
		}

		
		/// <summary>
		/// Parses the positional attribute strings of one record. A failed attribute is logged,
		/// marks the result unsuccessful and falls back to a Null entry. Parsing goes on, so the
		/// object is always built and registered, even when success is false.
		/// </summary>
		public static (bool success, IfcBase ifc) TryMapConversionFromIfcString(IfcDatabase database, IfcId id, QGuid _, List<string> data) {
			// A position past the end of the list is read as "$", the STEP unset marker. With five
			// strings, positions 5 to 7 are treated as unset.
			string s = (0 < data.Count) ? data[0] : "$";
			bool success = true;
			// The first attribute goes through the select parser, because it is written with the
			// select writer in ToString. The other seven use the plain parsers.
			if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> sourceCRS_1)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcMapConversion " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from "+s);
				sourceCRS_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> targetCRS_2)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcMapConversion " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+s);
				targetCRS_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<double> eastings_3)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcMapConversion " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from "+s);
				eastings_3 = new Entry<double>(DataEntry.Null, 0d);
			}
			s = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<double> northings_4)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcMapConversion " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from "+s);
				northings_4 = new Entry<double>(DataEntry.Null, 0d);
			}
			s = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<double> orthogonalHeight_5)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcMapConversion " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from "+s);
				orthogonalHeight_5 = new Entry<double>(DataEntry.Null, 0d);
			}
			s = (5 < data.Count) ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<double> xAxisAbscissa_6)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcMapConversion " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from "+s);
				xAxisAbscissa_6 = new Entry<double>(DataEntry.Null, 0d);
			}
			s = (6 < data.Count) ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<double> xAxisOrdinate_7)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcMapConversion " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from "+s);
				xAxisOrdinate_7 = new Entry<double>(DataEntry.Null, 0d);
			}
			s = (7 < data.Count) ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<double> scale_8)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcMapConversion " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from "+s);
				scale_8 = new Entry<double>(DataEntry.Null, 0d);
			}
			// This is the public constructor, so the parsed object is added to the database under
			// the given id, whatever success is.
			return (success, new IfcMapConversion(database, id, sourceCRS_1, targetCRS_2, eastings_3, northings_4, orthogonalHeight_5, xAxisAbscissa_6, xAxisOrdinate_7, scale_8));
		}		
		
		
		public override string ToString() {
			 // Attributes are written in the same order the parser reads them. SourceCRS needs the
			 // database to write its select value.
			 return ImportIO.ToIfcString(IfcId) + "= IFCMAPCONVERSION("+
								ImportIO.SelectToIfcString(SourceCRS, Database) + ","+
								ImportIO.ToIfcString(TargetCRS) + ","+
								ImportIO.ToIfcString(Eastings) + ","+
								ImportIO.ToIfcString(Northings) + ","+
								ImportIO.ToIfcString(OrthogonalHeight) + ","+
								ImportIO.ToIfcString(XAxisAbscissa) + ","+
								ImportIO.ToIfcString(XAxisOrdinate) + ","+
								ImportIO.ToIfcString(Scale) + ");";
		}


		/// <summary>
		/// Adds no ids of its own. The six numeric entries hold no references, and both CRS entries
		/// were handed to the base constructor.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
	}
}
