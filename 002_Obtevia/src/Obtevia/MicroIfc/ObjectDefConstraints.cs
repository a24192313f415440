/*
 * Declares a fixed table of static lists, each pairing an optional upper-case string with an
 * IfcVersionTag built from one to three IfcVersion members (Ifc2x3, Ifc4, Ifc4x3). Every field has
 * the same shape: a List literal of (string, IfcVersionTag) tuples wrapped in a ReadOnlyCollection
 * and stored in a static readonly field, so the contents are fixed once the nested class's type
 * initializer has run. A list holds one to seven entries. Some entries carry a null string, and a
 * few lists pair a null entry for some versions with a named entry for the others. The class
 * declares no methods, so no call order applies; the fields are only read.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
namespace Obtevia.MicroIfc
{
	public static partial class ObjectInfo
	{
		internal static partial class ObjectDefConstraints
		{
			/// <summary>
			/// The tag here is built from Ifc2x3 and Ifc4x3 with Ifc4 left out, which sets it apart
			/// from X4eebe940 (all three) and X9e5658a1 (Ifc2x3 and Ifc4). The declared type names
			/// the first tuple element metadata, while the List literal uses the unnamed (string,
			/// IfcVersionTag); tuple element names do not change type identity, so the two match.
			/// The second element has no name and is reached as Item2. The List is reachable only
			/// through the wrapper, so its single entry cannot be added to, removed or replaced.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X596486ad = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				(null, new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// Holds a single entry with no string, tagged with Ifc2x3 alone. X6e8050bf and
			/// Xef5ebae3 have the same shape with Ifc4x3 alone and Ifc4 alone, so only the field
			/// name tells the three apart; using the wrong one changes which version the tag
			/// carries and still compiles.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X3d587489 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				(null, new IfcVersionTag(IfcVersion.Ifc2x3))
			});
			/// <summary>
			/// Null string, tag built only from Ifc4x3. The tuple holds a null reference rather
			/// than an empty string, so code that reads metadata from this entry has to allow for
			/// null before calling any string member on it.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X6e8050bf = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				(null, new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// Null string with a tag from Ifc4 and Ifc4x3. This is the same version pair that many
			/// named entries below use, such as Xee25a193, but here no string comes with it.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xb49a920b = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				(null, new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// A single named entry, RAILWAYLINE, whose tag is built from Ifc4x3 only. No other
			/// field in this class contains this string, so no entry pairs it with Ifc2x3 or Ifc4.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X4edaff26 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("RAILWAYLINE", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// RAILWAYTRACK, tagged with Ifc4x3 only and appearing nowhere else in the class. The
			/// string is stored exactly as written: upper case, with no separators.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xb3958ccf = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("RAILWAYTRACK", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// ELECTRICAL with a tag from Ifc4 and Ifc4x3. The same string appears in X8af81c0a
			/// (Ifc4x3 only) and X9b51a485 (Ifc2x3 only), so the three fields differ only in their
			/// tags. Editing one leaves the others as they are, and no single field pairs
			/// ELECTRICAL with all three versions.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xee25a193 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("ELECTRICAL", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// OVERHEAD_CONTACTLINE_SYSTEM, tagged with Ifc4x3 only. Unlike most strings in this
			/// class it keeps underscores between its words, and it is held with them in place.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X8dcb015f = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("OVERHEAD_CONTACTLINE_SYSTEM", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// VENTILATION with Ifc4 and Ifc4x3. This is the only field that carries the string, so
			/// no entry here gives it an Ifc2x3 tag.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xc6f19e95 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("VENTILATION", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// The Ifc4x3-only ELECTRICAL entry. It overlaps Xee25a193 on Ifc4x3 and shares no
			/// version with X9b51a485. A change to the versions of one of these three fields is not
			/// reflected in the other two.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X8af81c0a = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("ELECTRICAL", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// ELECTRICAL tagged with Ifc2x3 alone. It is the only ELECTRICAL entry whose tag names
			/// that version.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X9b51a485 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("ELECTRICAL", new IfcVersionTag(IfcVersion.Ifc2x3))
			});
			/// <summary>
			/// Null string with a tag built from all three versions. Among the lists that hold only
			/// a null entry, this is the one whose tag names every IfcVersion member used in the
			/// class.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X4eebe940 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				(null, new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// Null string with a tag from Ifc2x3 and Ifc4, with Ifc4x3 absent. Together with
			/// X596486ad, Xb49a920b and X4eebe940 it is one of four null-only lists whose tags name
			/// more than one version, and no two of the four name the same combination.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X9e5658a1 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				(null, new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4))
			});
			/// <summary>
			/// PROVISIONFORVOID tagged with Ifc4 alone. X61f7f188 holds the same string with Ifc4x3
			/// alone, so the two tags are disjoint: together they cover Ifc4 and Ifc4x3, but
			/// neither field does so on its own.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xa4753c54 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("PROVISIONFORVOID", new IfcVersionTag(IfcVersion.Ifc4))
			});
			/// <summary>
			/// USERDEFINED, tagged only with Ifc2x3. It is the only entry in this class that
			/// carries that string.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X8dd0e4c4 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("USERDEFINED", new IfcVersionTag(IfcVersion.Ifc2x3))
			});
			/// <summary>
			/// The Ifc4x3 counterpart of Xa4753c54. It has the same string and no version in common
			/// with that field's tag.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X61f7f188 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("PROVISIONFORVOID", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CEILING with Ifc2x3 and Ifc4 in its tag but not Ifc4x3. It is one of the named
			/// entries whose tag stops before Ifc4x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X012d344e = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CEILING", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4))
			});
			/// <summary>
			/// FLOORING with all three versions in its tag. It is the first named entry in the
			/// class whose tag lists Ifc2x3, Ifc4 and Ifc4x3 together.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xc0962645 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FLOORING", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// MEMBRANE, tagged with Ifc4x3 only. It is the sole occurrence of this string in the
			/// class.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xddbc1af4 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("MEMBRANE", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// TURNSTILE alone with an Ifc4x3 tag. Xc7e32042 holds the same string next to
			/// BOOM_BARRIER, so the content of this single-entry list also appears inside that
			/// two-entry one.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X36c71831 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("TURNSTILE", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// Two entries, both tagged Ifc4x3 only, in alphabetical order of their strings. A List
			/// literal keeps insertion order, so index 0 is BOOM_BARRIER and index 1 is TURNSTILE.
			/// Code that reads by index sees them in exactly that order.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xc7e32042 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("BOOM_BARRIER", new IfcVersionTag(IfcVersion.Ifc4x3)), ("TURNSTILE", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// TRANSITIONSECTION with Ifc4x3 only. Note that TRANSITION, in Xaac5bff5, is a prefix
			/// of this string, so a prefix or substring comparison would not keep the two apart.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X9cfd1c90 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("TRANSITIONSECTION", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// PAD_FOOTING, tagged with Ifc4x3 only. It is one of the strings stored with an
			/// underscore.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xc5ec0e67 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("PAD_FOOTING", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// BRACE with an Ifc4x3-only tag. The string is contained in RAILBRACE (X9200e9c9), so
			/// the two are only distinct under exact comparison.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X26d5a2e6 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("BRACE", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// STAY_CABLE with Ifc4x3 only. Exact comparison also keeps it separate from CABLE in
			/// Xa994e966 and Xd58b70de.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xdd4340ed = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("STAY_CABLE", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// MEMBER, tagged with Ifc4x3 only. It is a single-entry list with no other occurrence
			/// of the string in this class.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xc3a58305 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("MEMBER", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// POST with an Ifc4x3-only tag. Like the neighbouring fields, it holds exactly one
			/// tuple.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xb941f2b0 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("POST", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// TIEBAR, tagged with Ifc4x3 only.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X70ab219a = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("TIEBAR", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// BLADE with Ifc4x3 only. No other field in the class carries it.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X547ead75 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("BLADE", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CHECKRAIL with Ifc4x3 only. It contains RAIL from X9025f45c, so it must be told
			/// apart by whole-string comparison.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X72ac52e9 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CHECKRAIL", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// GUARDRAIL with an Ifc4x3 tag. It contains RAIL in the same way that CHECKRAIL and
			/// STOCKRAIL do.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X1a47692c = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("GUARDRAIL", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// RAIL with Ifc4x3 only. The string also occurs inside CHECKRAIL, GUARDRAIL,
			/// STOCKRAIL, RAILPAD, RAILBRACE, RAILJOINT and RAILFASTENING, so a containment or
			/// prefix test on RAIL would match those entries too; only equality singles out this
			/// one.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X9025f45c = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("RAIL", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// STOCKRAIL with Ifc4x3 only. It is another string that contains RAIL.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xf410e84d = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("STOCKRAIL", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// TRACKSLAB with an Ifc4x3-only tag. It contains TRACK, which appears as its own entry
			/// in X70463fc5.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X324fb681 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("TRACKSLAB", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// BASESLAB with Ifc4x3 only. It shares the SLAB ending with TRACKSLAB, and the two are
			/// distinct only by full match.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xfa4f6dbc = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("BASESLAB", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// SLEEPER, tagged with Ifc4x3 only.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X061bd39d = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SLEEPER", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// DERAILER with an Ifc4x3-only tag. It is a single entry.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X22b5bd7b = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("DERAILER", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// PARAPET with Ifc4x3 only. The string does not recur in the class.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X8b653c4d = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("PARAPET", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// ELECTRICACTUATOR with Ifc4 and Ifc4x3. The same string is also held by X8777b2d1
			/// (Ifc4x3, alongside three other actuators) and by Xb6761cf9 (all three versions).
			/// These are three separate tags for one string, and changing one does not change the
			/// others.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X995aa4a6 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("ELECTRICACTUATOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// HYDRAULICACTUATOR with Ifc4 and Ifc4x3. Xb6761cf9's sibling X0427c1e3 holds it with
			/// all three versions, and X8777b2d1 holds it with Ifc4x3 only.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X006321de = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("HYDRAULICACTUATOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// PNEUMATICACTUATOR with Ifc4 and Ifc4x3. It follows the same three-way split as the
			/// electric and hydraulic entries, with Xbe9e34f7 as the all-version field.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X874a2534 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("PNEUMATICACTUATOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// Four entries, each tagged with Ifc4x3 only, in alphabetical order.
			/// HANDOPERATEDACTUATOR appears only in this list. The other three strings also appear
			/// in single-entry fields whose tags are wider, so the version that goes with a given
			/// actuator string depends on which field is read.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X8777b2d1 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("ELECTRICACTUATOR", new IfcVersionTag(IfcVersion.Ifc4x3)),
				("HANDOPERATEDACTUATOR", new IfcVersionTag(IfcVersion.Ifc4x3)),
				("HYDRAULICACTUATOR", new IfcVersionTag(IfcVersion.Ifc4x3)),
				("PNEUMATICACTUATOR", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// FLOATING with Ifc4 and Ifc4x3. Of the five single-entry fields from here to
			/// Xa8c867db, only PROPORTIONAL and TWOPOSITION have all-version counterparts further
			/// down.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X1d52b4dc = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FLOATING", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// MULTIPOSITION with Ifc4 and Ifc4x3. It has no entry tagged with Ifc2x3 anywhere in
			/// the class.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X9520312c = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("MULTIPOSITION", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// PROGRAMMABLE with Ifc4 and Ifc4x3. It is the only field that holds this string.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xff87f272 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("PROGRAMMABLE", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// PROPORTIONAL with Ifc4 and Ifc4x3. X2106eb17 holds the same string with Ifc2x3
			/// added.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xf842b8c6 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("PROPORTIONAL", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// TWOPOSITION with Ifc4 and Ifc4x3. Its all-version counterpart is Xfd1422e8.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xa8c867db = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("TWOPOSITION", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// Two entries tagged with Ifc4x3 only: AMMETER at index 0 and COMBINED at index 1.
			/// COMBINED also opens Xf1349238, so that string sits in two multi-entry lists with
			/// identical tags.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xa01b1df9 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("AMMETER", new IfcVersionTag(IfcVersion.Ifc4x3)), ("COMBINED", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// PRESSUREGAUGE with Ifc4 and Ifc4x3. Xe743d4ef holds it with all three versions.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X1b765549 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("PRESSUREGAUGE", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// THERMOMETER with Ifc4 and Ifc4x3. X61c1d0bc is its all-version counterpart.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xe6271f0f = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("THERMOMETER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// COMBINED and VOLTMETER, both tagged with Ifc4x3 only, in that order. It mirrors
			/// Xa01b1df9, with VOLTMETER in place of AMMETER.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xf1349238 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("COMBINED", new IfcVersionTag(IfcVersion.Ifc4x3)), ("VOLTMETER", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// ELECTROMAGNETIC with Ifc4 and Ifc4x3. It is a single entry with no Ifc2x3 variant in
			/// this class.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X32958436 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("ELECTROMAGNETIC", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// ELECTRONIC with Ifc4 and Ifc4x3. It is a prefix of ELECTRONICFILTER in Xf41a863a, so
			/// only a whole-string comparison keeps the two apart.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X210e4f2f = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("ELECTRONIC", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// RESIDUALCURRENT with Ifc4 and Ifc4x3. It is a prefix of
			/// RESIDUALCURRENTCIRCUITBREAKER and RESIDUALCURRENTSWITCH, which have their own fields
			/// further down.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X283846be = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("RESIDUALCURRENT", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// THERMAL with Ifc4 and Ifc4x3. It is distinct from THERMOMETER and THERMOSTAT, though
			/// all three start with THERM.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X74e4a647 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("THERMAL", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// WHEELSENSOR, tagged with Ifc4x3 only. It is one of six sensor strings whose tags
			/// name only Ifc4x3; the rest of the run carries Ifc4 and Ifc4x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X15a9f1ee = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("WHEELSENSOR", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CO2SENSOR with Ifc4 and Ifc4x3. X37a3a025 holds the same string with all three
			/// versions.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X14ba57cf = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CO2SENSOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CONDUCTANCESENSOR with Ifc4 and Ifc4x3. Unlike CO2SENSOR, it has no all-version
			/// counterpart below.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X8b65dc41 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CONDUCTANCESENSOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CONTACTSENSOR with Ifc4 and Ifc4x3. It also has no all-version counterpart.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xebb4d6c9 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CONTACTSENSOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// EARTHQUAKESENSOR with an Ifc4x3-only tag. Its tag is narrower than those of the
			/// neighbouring sensors.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X79448755 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("EARTHQUAKESENSOR", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// FIRESENSOR with Ifc4 and Ifc4x3. X176bdb1e is its all-version counterpart.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X9456f4b7 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FIRESENSOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// FLOWSENSOR with Ifc4 and Ifc4x3. There is no Ifc2x3 entry for this string.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xf8c1c27b = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FLOWSENSOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// FOREIGNOBJECTDETECTIONSENSOR, tagged with Ifc4x3 only. It is the longest string in
			/// this run.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xe2080dd8 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FOREIGNOBJECTDETECTIONSENSOR", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// FROSTSENSOR with Ifc4 and Ifc4x3. It has no all-version counterpart.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X909b9641 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FROSTSENSOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// GASSENSOR with Ifc4 and Ifc4x3. Xd307614f is the all-version field for it.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X9009715d = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("GASSENSOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// HEATSENSOR with Ifc4 and Ifc4x3. Its all-version twin is Xa855762c.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X85a8d453 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("HEATSENSOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// HUMIDITYSENSOR with Ifc4 and Ifc4x3. X8125cb31 adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X1d82ede1 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("HUMIDITYSENSOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// IDENTIFIERSENSOR with Ifc4 and Ifc4x3. It is a single field with no Ifc2x3 variant.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X24d9b428 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("IDENTIFIERSENSOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// IONCONCENTRATIONSENSOR with Ifc4 and Ifc4x3. There is no all-version counterpart.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xca4d9213 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("IONCONCENTRATIONSENSOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// LEVELSENSOR with Ifc4 and Ifc4x3. It is distinct from LEVELCROSSING, which shares
			/// only the prefix.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xf2917bb3 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("LEVELSENSOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// LIGHTSENSOR with Ifc4 and Ifc4x3. X17d781c6 holds it with all three versions.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X62ed9afe = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("LIGHTSENSOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// MOISTURESENSOR with Ifc4 and Ifc4x3. It has no Ifc2x3 entry.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X7ba0ba18 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("MOISTURESENSOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// MOVEMENTSENSOR with Ifc4 and Ifc4x3. X1a9370a7 is its all-version twin.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X921ba764 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("MOVEMENTSENSOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// PHSENSOR with Ifc4 and Ifc4x3. It is a single entry.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X782500c0 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("PHSENSOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// PRESSURESENSOR with Ifc4 and Ifc4x3. X990302b2 adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X43b1d468 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("PRESSURESENSOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// RADIATIONSENSOR with Ifc4 and Ifc4x3. It is distinct from RADIOACTIVITYSENSOR in the
			/// next field.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X95c9045f = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("RADIATIONSENSOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// RADIOACTIVITYSENSOR with Ifc4 and Ifc4x3. It has no Ifc2x3 variant.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X036112c2 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("RADIOACTIVITYSENSOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// RAINSENSOR, tagged with Ifc4x3 only. It is another of the Ifc4x3-only sensors.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X4dd279d9 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("RAINSENSOR", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// SMOKESENSOR with Ifc4 and Ifc4x3. X12353ee7 is the all-version field.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X95c7e451 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SMOKESENSOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// SNOWDEPTHSENSOR with Ifc4x3 only. No wider tag exists for it here.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X7efdeedc = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SNOWDEPTHSENSOR", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// SOUNDSENSOR with Ifc4 and Ifc4x3. Its all-version counterpart is X37e3ea3e.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xdafbe049 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SOUNDSENSOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// TEMPERATURESENSOR with Ifc4 and Ifc4x3. Xa7323bc5 adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xedfe3f67 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("TEMPERATURESENSOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// TURNOUTCLOSURESENSOR, tagged with Ifc4x3 only.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X7b705980 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("TURNOUTCLOSURESENSOR", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// WINDSENSOR with Ifc4 and Ifc4x3. It is the last sensor in this run and has no
			/// all-version twin.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X3bdf1ff6 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("WINDSENSOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// BASESTATIONCONTROLLER, tagged with Ifc4x3 only.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xed231e7f = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("BASESTATIONCONTROLLER", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CONTROLPANEL with Ifc4x3 only. It is unrelated by content to PANEL in X9bac1192,
			/// whose tag also names Ifc4.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xdfeb9a87 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CONTROLPANEL", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// INDICATORPANEL with Ifc4 and Ifc4x3. Its tag is wider than CONTROLPANEL's.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X28c855b9 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("INDICATORPANEL", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// THERMOSTAT with Ifc4 and Ifc4x3. It is a single entry.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xfe461469 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("THERMOSTAT", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// FORMEDDUCT with Ifc4 and Ifc4x3. It opens a run of eight strings, through
			/// VALVECHAMBER, whose all-version counterparts sit in X46607f30 to Xd2bbc357.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X59b7e06b = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FORMEDDUCT", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// INSPECTIONCHAMBER with Ifc4 and Ifc4x3. Its all-version twin is Xa32d6bb5.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X14dc6402 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("INSPECTIONCHAMBER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// INSPECTIONPIT with Ifc4 and Ifc4x3. X6de38add adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xccb7c166 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("INSPECTIONPIT", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// MANHOLE with Ifc4 and Ifc4x3. The all-version field for it is Xee45afa7.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X902ffd9a = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("MANHOLE", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// METERCHAMBER with Ifc4 and Ifc4x3. Xef9a834f is its counterpart.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X8ce3cd7d = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("METERCHAMBER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// SUMP with Ifc4 and Ifc4x3. It is a substring of GULLYSUMP and SUMPBUSTER, which have
			/// their own fields.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xbd91582c = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SUMP", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// TRENCH with Ifc4 and Ifc4x3. X0f69ffb8 adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X94af6ea7 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("TRENCH", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// VALVECHAMBER with Ifc4 and Ifc4x3. This closes the chamber run; Xd2bbc357 is its
			/// twin.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X5ba80c5a = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("VALVECHAMBER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// STEAM with Ifc4 and Ifc4x3. Xb95dbb0f holds it with all three versions.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X7a8bece5 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("STEAM", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// ACTIVE with Ifc4 and Ifc4x3. X8751eb03 adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X0142e156 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("ACTIVE", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// PLATE with Ifc4 and Ifc4x3. Xd34f4658 is its all-version twin.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X98985e69 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("PLATE", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// FINNED with Ifc4 and Ifc4x3. X500cbca1 adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xeba58910 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FINNED", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// AIRCONDITIONINGUNIT with Ifc4 and Ifc4x3. Xfb6bb620 is its counterpart.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xb9431d28 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("AIRCONDITIONINGUNIT", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// AIRHANDLER with Ifc4 and Ifc4x3. X5e5ce3b5 adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xb6f42977 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("AIRHANDLER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CONTROLDAMPER with Ifc4 and Ifc4x3. It is the first of four dampers, each of which
			/// has an all-version twin below.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xfa771b7c = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CONTROLDAMPER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// FIREDAMPER with Ifc4 and Ifc4x3. It is a substring of FIRESMOKEDAMPER only in part,
			/// so an exact comparison treats the two as unrelated.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X03b62d3e = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FIREDAMPER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// FIRESMOKEDAMPER with Ifc4 and Ifc4x3. Xa3b6e55c adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X7452dacb = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FIRESMOKEDAMPER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// SMOKEDAMPER with Ifc4 and Ifc4x3. It is a suffix of FIRESMOKEDAMPER, so an ends-with
			/// test would match both entries.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X02273dd8 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SMOKEDAMPER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// DISPATCHINGBOARD, tagged with Ifc4x3 only.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xef9837b6 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("DISPATCHINGBOARD", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// DISTRIBUTIONFRAME with Ifc4x3 only. It is a single entry.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xc438be60 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("DISTRIBUTIONFRAME", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// Null string with a tag from Ifc4 alone. It completes the three single-version null
			/// lists alongside X3d587489 and X6e8050bf.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xef5ebae3 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				(null, new IfcVersionTag(IfcVersion.Ifc4))
			});
			/// <summary>
			/// ENERGYMETER with Ifc4 and Ifc4x3. It is the first of four meters, each with an
			/// all-version twin from X4a13b5fc to X9ab90108.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X948db0e3 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("ENERGYMETER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// GASMETER with Ifc4 and Ifc4x3. X480a6723 adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X6ae7e8dc = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("GASMETER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// OILMETER with Ifc4 and Ifc4x3. X108add61 is its counterpart.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X6d57c960 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("OILMETER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// WATERMETER with Ifc4 and Ifc4x3. X9ab90108 adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X8b4737bb = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("WATERMETER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CIRCUITBREAKER with Ifc4 and Ifc4x3. Xc446023f is its all-version twin. It also
			/// occurs inside EARTHLEAKAGECIRCUITBREAKER and RESIDUALCURRENTCIRCUITBREAKER.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xd31c0764 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CIRCUITBREAKER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// ANTI_ARCING_DEVICE, tagged with Ifc4x3 only. It is stored with underscores.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X22d02927 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("ANTI_ARCING_DEVICE", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// EARTHLEAKAGECIRCUITBREAKER with Ifc4 and Ifc4x3. It has no Ifc2x3 entry; the nearest
			/// Ifc2x3-only string is EARTHFAILUREDEVICE in X416884ee, a different value.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X8c6d9c8c = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("EARTHLEAKAGECIRCUITBREAKER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// FUSEDISCONNECTOR with Ifc4 and Ifc4x3. X724b8f7a adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X991fec11 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FUSEDISCONNECTOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// RESIDUALCURRENTCIRCUITBREAKER with Ifc4 and Ifc4x3. X59aa0dca is its all-version
			/// twin.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X0fff3ddb = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("RESIDUALCURRENTCIRCUITBREAKER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// RESIDUALCURRENTSWITCH with Ifc4 and Ifc4x3. Xcd2ae6ab adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X63b1461f = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("RESIDUALCURRENTSWITCH", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// Two entries, SPARKGAP and VOLTAGELIMITER, both tagged with Ifc4x3 only and listed in
			/// alphabetical order. Neither string appears in any other field.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xed7fb09c = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SPARKGAP", new IfcVersionTag(IfcVersion.Ifc4x3)), ("VOLTAGELIMITER", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// VARISTOR with Ifc4 and Ifc4x3. X73c648e0 adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X4583b8d7 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("VARISTOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CONTACTOR with Ifc4 and Ifc4x3. X4463c495 is its all-version counterpart.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X3ac1d01a = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CONTACTOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// DIMMERSWITCH with Ifc4 and Ifc4x3. Unlike TOGGLESWITCH, it has no all-version twin
			/// below.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xdbe74d5b = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("DIMMERSWITCH", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// EMERGENCYSTOP with Ifc4 and Ifc4x3. Xd35c5563 adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X61ab8329 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("EMERGENCYSTOP", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// KEYPAD with Ifc4 and Ifc4x3. There is no Ifc2x3 entry for it.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X7052cc46 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("KEYPAD", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// MOMENTARYSWITCH with Ifc4 and Ifc4x3. It has no all-version counterpart.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X40150c8e = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("MOMENTARYSWITCH", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// RELAY, tagged with Ifc4x3 only. Its tag is narrower than those of the switch entries
			/// around it.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xb03720eb = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("RELAY", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// SELECTORSWITCH with Ifc4 and Ifc4x3. There is no Ifc2x3 entry.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xa05e64b2 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SELECTORSWITCH", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// STARTER with Ifc4 and Ifc4x3. X68032c38 adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X2b5f3c49 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("STARTER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// SWITCHDISCONNECTOR with Ifc4 and Ifc4x3. Xedb8e347 is its twin.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X0bbcf4a2 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SWITCHDISCONNECTOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// TOGGLESWITCH with Ifc4 and Ifc4x3. X714ea94e adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X9a6d1eeb = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("TOGGLESWITCH", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// AIRRELEASE with Ifc4 and Ifc4x3. It opens a run of nine valve strings, through
			/// PRESSURERELIEF, each mirrored by an all-version field from Xf19b532f to X765762c1.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xecc26920 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("AIRRELEASE", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// DRAWOFFCOCK with Ifc4 and Ifc4x3. X202136ce adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xa46792b7 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("DRAWOFFCOCK", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// FAUCET with Ifc4 and Ifc4x3. X867b71c6 is its counterpart.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xdf03abb5 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FAUCET", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// FLUSHING with Ifc4 and Ifc4x3. Xcba129ea adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xfd0cdb81 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FLUSHING", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// GASTAP with Ifc4 and Ifc4x3. X5fd370ee is its all-version twin.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X934277da = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("GASTAP", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// ISOLATING with Ifc4 and Ifc4x3. X6b196c50 adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X495e69a9 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("ISOLATING", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// MIXING with Ifc4 and Ifc4x3. X9776f9b1 is its counterpart.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X7e3555ec = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("MIXING", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// PRESSUREREDUCING with Ifc4 and Ifc4x3. It shares the PRESSURE prefix with several
			/// other strings, so only a full comparison singles it out.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X9b050343 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("PRESSUREREDUCING", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// PRESSURERELIEF with Ifc4 and Ifc4x3. X765762c1 adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X2eb3aab1 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("PRESSURERELIEF", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// BEND tagged with Ifc4x3 only. X69b026b9 holds BEND with Ifc4 only, so the two tags
			/// are disjoint and each field covers one version.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X3ba78bd4 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("BEND", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// JUNCTION with Ifc4x3 only. It appears again with Ifc4 in X93359194 and inside the
			/// three-entry X5f358b6e.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xfa4f63ef = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("JUNCTION", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// TRANSITION with Ifc4x3 only. It is a prefix of TRANSITIONSECTION in X9cfd1c90.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xaac5bff5 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("TRANSITION", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// EXIT, tagged with Ifc4x3 only.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xdd90b439 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("EXIT", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// FANOUT with Ifc4x3 only. It is a single entry.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X7c05dcb6 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FANOUT", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// DATA with Ifc4x3 only. It is one of the shortest strings in the class and is
			/// contained in no other entry here.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xaeab0e7e = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("DATA", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// BEND tagged with Ifc4 alone. It is the counterpart of X3ba78bd4.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X69b026b9 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("BEND", new IfcVersionTag(IfcVersion.Ifc4))
			});
			/// <summary>
			/// JUNCTION tagged with Ifc4 alone. It pairs with Xfa4f63ef in the same way that
			/// X69b026b9 pairs with X3ba78bd4.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X93359194 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("JUNCTION", new IfcVersionTag(IfcVersion.Ifc4))
			});
			/// <summary>
			/// Four CENTRIFUGAL strings, each tagged with Ifc4 and Ifc4x3, in alphabetical order.
			/// They share a common prefix, so any prefix test on CENTRIFUGAL matches all four. None
			/// of them appears outside this list.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xf4c6d293 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CENTRIFUGALAIRFOIL", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3)),
				("CENTRIFUGALBACKWARDINCLINEDCURVED", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3)),
				("CENTRIFUGALFORWARDCURVED", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3)),
				("CENTRIFUGALRADIAL", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CABLELADDERSEGMENT with Ifc4 and Ifc4x3. X0df30eae adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X0fd11ce0 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CABLELADDERSEGMENT", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CABLETRAYSEGMENT with Ifc4 and Ifc4x3. Xa967feb5 is its twin.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X841f7887 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CABLETRAYSEGMENT", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CABLETRUNKINGSEGMENT with Ifc4 and Ifc4x3. X15e951ff adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X1fe82da2 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CABLETRUNKINGSEGMENT", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CATENARYWIRE, tagged with Ifc4x3 only.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X51d011dc = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CATENARYWIRE", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CONDUITSEGMENT with Ifc4 and Ifc4x3. X6236daa4 is its all-version counterpart.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X123f3d18 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CONDUITSEGMENT", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// DROPPER with Ifc4x3 only. It is a single entry.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xb0ae993c = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("DROPPER", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// FIBERSEGMENT with Ifc4x3 only. It is distinct from FIBERTUBE in Xe3542242.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X76aca352 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FIBERSEGMENT", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// BUSBARSEGMENT with Ifc4 and Ifc4x3. There is no Ifc2x3 entry for it.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xb39ee43f = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("BUSBARSEGMENT", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CABLESEGMENT with Ifc4 and Ifc4x3. The same string also sits in X04937224 (Ifc4x3),
			/// X409f992a (Ifc4x3, with OPTICALCABLESEGMENT) and Xeb9da3c5 (all three), so four
			/// fields hold it with three different tags.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X31ae5711 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CABLESEGMENT", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CONDUCTORSEGMENT with Ifc4 and Ifc4x3. Xf65bad4b holds it with Ifc4x3 only and
			/// X5640278b with all three versions.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X91171381 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CONDUCTORSEGMENT", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CONTACTWIRESEGMENT, tagged with Ifc4x3 only.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X18a21f8e = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CONTACTWIRESEGMENT", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CORESEGMENT with Ifc4 and Ifc4x3. It has no all-version twin.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X12144ebe = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CORESEGMENT", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CONDUCTORSEGMENT with Ifc4x3 only. This is the narrowest of its three tags in the
			/// class.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xf65bad4b = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CONDUCTORSEGMENT", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// FIBERTUBE with Ifc4x3 only. It is a single entry.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xe3542242 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FIBERTUBE", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// OPTICALCABLESEGMENT with Ifc4x3 only. It also appears as the second entry of
			/// X409f992a. It contains CABLESEGMENT, so it differs from that string only by its
			/// prefix.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X1824937b = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("OPTICALCABLESEGMENT", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// STITCHWIRE, tagged with Ifc4x3 only.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X70c6cf33 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("STITCHWIRE", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// WIREPAIRSEGMENT with Ifc4x3 only.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xd3a07adb = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("WIREPAIRSEGMENT", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CABLESEGMENT with Ifc4x3 only. It has the same content as the first entry of
			/// X409f992a.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X04937224 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CABLESEGMENT", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// Two entries tagged with Ifc4x3 only: CABLESEGMENT at index 0 and OPTICALCABLESEGMENT
			/// at index 1. Each string also exists in its own single-entry field, X04937224 and
			/// X1824937b.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X409f992a = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CABLESEGMENT", new IfcVersionTag(IfcVersion.Ifc4x3)),
				("OPTICALCABLESEGMENT", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CULVERT with Ifc4 and Ifc4x3. It has no Ifc2x3 entry.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xd5373ad6 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CULVERT", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// GUTTER with Ifc4 and Ifc4x3. X31c21e6c adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xb5ed50f3 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("GUTTER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// BATTERY, tagged with Ifc4x3 only. It opens a run of five Ifc4x3-only strings that
			/// ends at UPS.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xbd0793e6 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("BATTERY", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CAPACITOR with Ifc4x3 only.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X7aa367df = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CAPACITOR", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// INDUCTOR with Ifc4x3 only.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xc345ea51 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("INDUCTOR", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// RECHARGER with Ifc4x3 only.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xe3ad7369 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("RECHARGER", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// UPS with Ifc4x3 only. It is the shortest string in that run.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xc96d7feb = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("UPS", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// EXPANSION with Ifc4 and Ifc4x3. X9a9281a6 adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xff3191ee = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("EXPANSION", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// PRESSUREVESSEL with Ifc4 and Ifc4x3. X8a2fe935 is its all-version counterpart.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xc0c1851a = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("PRESSUREVESSEL", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// AMPLIFIER with Ifc4 and Ifc4x3. It has no Ifc2x3 entry.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X62e80d35 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("AMPLIFIER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CAMERA with Ifc4 and Ifc4x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xfb38dc79 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CAMERA", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// DISPLAY with Ifc4 and Ifc4x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X20293b0e = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("DISPLAY", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// PLAYER with Ifc4 and Ifc4x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X6358c2dc = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("PLAYER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// PROJECTOR with Ifc4 and Ifc4x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xa2e2e19a = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("PROJECTOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// COMMUNICATIONTERMINAL, tagged with Ifc4x3 only. Its tag is narrower than those of
			/// the neighbouring Ifc4-and-Ifc4x3 entries.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X1cd9be74 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("COMMUNICATIONTERMINAL", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// RECEIVER with Ifc4 and Ifc4x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xc8d2152b = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("RECEIVER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// RECORDINGEQUIPMENT with Ifc4x3 only.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X0ebea60a = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("RECORDINGEQUIPMENT", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// SPEAKER with Ifc4 and Ifc4x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X62940f7a = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SPEAKER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// TUNER with Ifc4 and Ifc4x3. It closes the run of mixed-tag entries before the
			/// Ifc4x3-only run that starts at ANTENNA.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X77f53151 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("TUNER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// ANTENNA, tagged with Ifc4x3 only. It opens a run of thirteen Ifc4x3-only single
			/// entries that ends at TRANSPONDER.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X268c9718 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("ANTENNA", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// AUTOMATON with Ifc4x3 only.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xdf13d494 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("AUTOMATON", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// COMPUTER with Ifc4x3 only.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xd4361be7 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("COMPUTER", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X4f9bcb00 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("INTELLIGENTPERIPHERAL", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// IPNETWORKEQUIPMENT with Ifc4x3 only. It is stored without separators even though it
			/// is a compound word.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X2910639f = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("IPNETWORKEQUIPMENT", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xdde2de70 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("MODEM", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// OPTICALLINETERMINAL with Ifc4x3 only. It shares its OPTICAL prefix with
			/// OPTICALNETWORKUNIT and OPTICALCABLESEGMENT.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xc488e501 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("OPTICALLINETERMINAL", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xc3593db0 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("OPTICALNETWORKUNIT", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X3f812c2a = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("TELECOMMAND", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X71a8a16b = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("TELEPHONYEXCHANGE", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// TRANSPORTEQUIPMENT with Ifc4x3 only. It is distinct from TRANSPONDER in the next
			/// field despite the shared TRANSPO start.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X122ddc06 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("TRANSPORTEQUIPMENT", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X8ccdbdbe = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("TRANSPONDER", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// DISHWASHER with Ifc4 and Ifc4x3. It has no Ifc2x3 entry.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xafa208c4 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("DISHWASHER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xbb42e31d = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("ELECTRICCOOKER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// VENDINGMACHINE with Ifc4x3 only. Its tag is narrower than those of the two appliance
			/// entries before it.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X9988a274 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("VENDINGMACHINE", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// BREECHINGINLET with Ifc4 and Ifc4x3. It opens four firefighting strings, each of
			/// which has an all-version twin from Xe5cc8e3f to X64e639b8.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xd4359986 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("BREECHINGINLET", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xfa61b558 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FIREHYDRANT", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X5e1288e1 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("HOSEREEL", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// SPRINKLER with Ifc4 and Ifc4x3. X64e639b8 adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X227bef78 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SPRINKLER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// SECURITYLIGHTING with Ifc4 and Ifc4x3. It has no Ifc2x3 variant.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xb6d26f58 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SECURITYLIGHTING", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xdbf3050d = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("ACCESSPOINT", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xfe52d166 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("BASEBANDUNIT", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X988cc6ea = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("BASETRANSCEIVERSTATION", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// E_UTRAN_NODE_B, tagged with Ifc4x3 only. It keeps three underscores, and only an
			/// exact match with those in place finds it.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X7c7fa775 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("E_UTRAN_NODE_B", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X92dd44d9 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("MASTERUNIT", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X522e7e61 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("MOBILESWITCHINGCENTER", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// MSCSERVER with Ifc4x3 only. It is held as one run of letters.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X9e117675 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("MSCSERVER", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xcbeec33d = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("REMOTERADIOUNIT", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X83a912a6 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("REMOTEUNIT", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// BATH with Ifc4 and Ifc4x3. It opens nine sanitary strings through WASHHANDBASIN,
			/// each of which has an all-version twin from X3296f91a to Xdc49b526.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xa920d336 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("BATH", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X88ae827a = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("BIDET", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xd6f44e57 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CISTERN", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xd8e36e36 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SANITARYFOUNTAIN", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X0c82d5e1 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SHOWER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xa66fd896 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SINK", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// TOILETPAN with Ifc4 and Ifc4x3. X691494f4 adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X1a3ae385 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("TOILETPAN", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X8668c9ac = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("URINAL", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// WASHHANDBASIN with Ifc4 and Ifc4x3. Xdc49b526 is its counterpart.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xfc15cd4d = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("WASHHANDBASIN", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CONVECTOR with Ifc4 and Ifc4x3. It has no Ifc2x3 entry.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X46fc6857 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CONVECTOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// RADIATOR with Ifc4 and Ifc4x3. Like CONVECTOR, it has no all-version twin.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xe723a3ea = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("RADIATOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// FLOORTRAP with Ifc4 and Ifc4x3. X9d1fcc52 adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X3cde2e4c = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FLOORTRAP", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X312baa04 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FLOORWASTE", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// GULLYSUMP with Ifc4 and Ifc4x3. It contains SUMP but matches that entry only under a
			/// substring test.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xe141989d = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("GULLYSUMP", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X6ee612de = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("GULLYTRAP", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xc2b31931 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("ROOFDRAIN", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X50814f69 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("WASTEDISPOSALUNIT", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// WASTETRAP with Ifc4 and Ifc4x3. Xb5fa7fea is its all-version twin.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xf72f5a45 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("WASTETRAP", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// ELECTRONICFILTER, tagged with Ifc4x3 only. It is narrower than the three filter
			/// entries that follow.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xf41a863a = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("ELECTRONICFILTER", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// AIRPARTICLEFILTER with Ifc4 and Ifc4x3. X3d181ea4 adds Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xba6ba402 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("AIRPARTICLEFILTER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// COMPRESSEDAIRFILTER with Ifc4 and Ifc4x3. It has no Ifc2x3 entry.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X6eeee2a5 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("COMPRESSEDAIRFILTER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// WATERFILTER with Ifc4 and Ifc4x3. It also has no all-version twin.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X6f66edba = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("WATERFILTER", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// SUSPENSIONASSEMBLY, tagged with Ifc4x3 only. It shares the ASSEMBLY suffix with
			/// SUPPORTINGASSEMBLY, SIGNALASSEMBLY and TRACTION_SWITCHING_ASSEMBLY.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X8d926c5d = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SUSPENSIONASSEMBLY", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xad9686aa = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("DILATATIONPANEL", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X3e228619 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SUPPORTINGASSEMBLY", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X7878664a = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("MAST", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// RIGID_FRAME with Ifc4x3 only. It is stored with an underscore.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xa918f2f7 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("RIGID_FRAME", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X33d6e227 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("TRACKPANEL", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// TRACTION_SWITCHING_ASSEMBLY with Ifc4x3 only. It has two underscores.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X12b3e593 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("TRACTION_SWITCHING_ASSEMBLY", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xcd92a8b0 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("TURNOUTPANEL", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X5ac5aa85 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SIGNALASSEMBLY", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// SUMPBUSTER with Ifc4x3 only. It starts with SUMP, so a prefix test on SUMP would
			/// catch it too.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X633f051c = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SUMPBUSTER", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// TRAFFIC_CALMING_DEVICE, tagged with Ifc4x3 only.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xa5f3cbea = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("TRAFFIC_CALMING_DEVICE", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// Two entries with disjoint tags: a null string for Ifc2x3, then SHOE for Ifc4 and
			/// Ifc4x3. Each of the three versions is named by exactly one entry. Checked against
			/// Ifc2x3, only index 0 matches, and that entry has no string.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X86cb1de7 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				(null, new IfcVersionTag(IfcVersion.Ifc2x3)), ("SHOE", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X6652d37f = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("BRACKET", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X9672f000 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CABLEARRANGER", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// INSULATOR, tagged with Ifc4x3 only.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xa29d96b5 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("INSULATOR", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X7cf36798 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("LOCK", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X9200e9c9 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("RAILBRACE", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// RAIL_LUBRICATION with Ifc4x3 only. Because of the underscore it does not contain
			/// RAILPAD or any other RAIL-prefixed string here.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xd551c47b = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("RAIL_LUBRICATION", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X57bbef73 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("RAILPAD", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xe7f8f647 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SLIDINGCHAIR", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xeff42cca = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SOUNDABSORPTION", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X1cee64ba = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("TENSIONINGEQUIPMENT", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// WELD tagged with Ifc4x3 only. X2074f0e6 holds WELD with Ifc4 and Ifc4x3, so the two
			/// tags overlap on Ifc4x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X62be221c = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("WELD", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// WELD with Ifc4 and Ifc4x3. It is the wider of the two WELD tags.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X2074f0e6 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("WELD", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X849c7d22 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FENDER", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X78167bfc = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("BUMPER", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// ANCHORBOLT with Ifc4 and Ifc4x3. It contains BOLT from X8e9e53f1, so the two are
			/// distinct only under equality.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xbdd46c7b = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("ANCHORBOLT", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// BOLT with Ifc4 and Ifc4x3. It has no Ifc2x3 entry.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X8e9e53f1 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("BOLT", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xd86269cd = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("COUPLER", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X25a4b204 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("RAILFASTENING", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xd7d385b4 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("RAILJOINT", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xd8220cbf = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("ROPE", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CHAIR with Ifc4 and Ifc4x3. Xd556e8c1 holds the same named entry, preceded by a null
			/// entry tagged with Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X5e920997 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CHAIR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xd4c16c7b = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("DESK", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X0fd0d69c = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FILECABINET", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X7f5e8326 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("TABLE", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// PANEL with Ifc4 and Ifc4x3. X6d670a88 adds a null entry for Ifc2x3. It is also a
			/// suffix of CONTROLPANEL, INDICATORPANEL, DILATATIONPANEL, TRACKPANEL and
			/// TURNOUTPANEL.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X9bac1192 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("PANEL", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X840f036c = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SUBRACK", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// WORKSURFACE with Ifc4 and Ifc4x3. X4ac40bff is the variant with an added null Ifc2x3
			/// entry.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xdb4ba96b = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("WORKSURFACE", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xcc825506 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("VEGETATION", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X5f2b17ad = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SOLID", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X422eb387 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("WATER", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// A null entry for Ifc2x3 followed by ELEVATOR for Ifc4 and Ifc4x3. The tags are
			/// disjoint, so for each version exactly one entry applies, and only the Ifc2x3 one has
			/// no string.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xd9300379 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				(null, new IfcVersionTag(IfcVersion.Ifc2x3)), ("ELEVATOR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xbce1a21a = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CARGO", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// VEHICLEMARINE, tagged with Ifc4x3 only. It also appears as the fourth entry of
			/// Xce7e269e.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X52923815 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("VEHICLEMARINE", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// Five entries, each tagged with Ifc4x3 only, in alphabetical order. VEHICLE is a
			/// prefix of VEHICLEAIR, VEHICLEMARINE and VEHICLETRACKED, so only an exact comparison
			/// singles it out; index 1 holds the bare VEHICLE.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xce7e269e = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("ROLLINGSTOCK", new IfcVersionTag(IfcVersion.Ifc4x3)),
				("VEHICLE", new IfcVersionTag(IfcVersion.Ifc4x3)),
				("VEHICLEAIR", new IfcVersionTag(IfcVersion.Ifc4x3)),
				("VEHICLEMARINE", new IfcVersionTag(IfcVersion.Ifc4x3)),
				("VEHICLETRACKED", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CABLE with Ifc4 and Ifc4x3. Xd58b70de holds CABLE with Ifc4x3 only. CABLE also
			/// occurs inside many longer strings here, such as CABLESEGMENT and STAY_CABLE.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xa994e966 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CABLE", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xe928535e = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("DUCT", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X3ea21ed2 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("PIPE", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CABLE tagged with Ifc4x3 only. It is the narrower of the two CABLE tags.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xd58b70de = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CABLE", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X5134bdac = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("BREAKWATER", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X9fa33c9d = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("JETTY", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xb878b313 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("QUAY", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X6825186e = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("REVETMENT", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xc47f52ee = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SHIPLOCK", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X1dca19d3 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SHIPYARD", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// LEVELCROSSING, tagged with Ifc4x3 only. It is also the middle entry of X5f358b6e.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X4aaa960f = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("LEVELCROSSING", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// Three entries, each tagged with Ifc4x3 only, in alphabetical order. JUNCTION and
			/// LEVELCROSSING also exist as single-entry fields, and SEGMENT occurs inside many
			/// longer strings in the class.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X5f358b6e = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("JUNCTION", new IfcVersionTag(IfcVersion.Ifc4x3)),
				("LEVELCROSSING", new IfcVersionTag(IfcVersion.Ifc4x3)),
				("SEGMENT", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X33a113f3 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("GATEHEAD", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xfb62d690 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CHAMBER", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// Five track strings, each tagged with Ifc4x3 only, in alphabetical order. TRACK, at
			/// index 2, is contained in each of the others, so only equality separates it from
			/// them.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X70463fc5 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("DILATIONTRACK", new IfcVersionTag(IfcVersion.Ifc4x3)),
				("PLAINTRACK", new IfcVersionTag(IfcVersion.Ifc4x3)),
				("TRACK", new IfcVersionTag(IfcVersion.Ifc4x3)),
				("TRACKPART", new IfcVersionTag(IfcVersion.Ifc4x3)),
				("TURNOUTTRACK", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// Seven entries, the largest list in the class, each tagged with Ifc4x3 only and in
			/// alphabetical order. Index 0 is BICYCLECROSSING and index 6 is TOLLPLAZA;
			/// PEDESTRIAN_CROSSING is the only one with an underscore.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X075a7eae = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("BICYCLECROSSING", new IfcVersionTag(IfcVersion.Ifc4x3)),
				("INTERSECTION", new IfcVersionTag(IfcVersion.Ifc4x3)),
				("PEDESTRIAN_CROSSING", new IfcVersionTag(IfcVersion.Ifc4x3)),
				("RAILWAYCROSSING", new IfcVersionTag(IfcVersion.Ifc4x3)),
				("ROADSEGMENT", new IfcVersionTag(IfcVersion.Ifc4x3)),
				("ROUNDABOUT", new IfcVersionTag(IfcVersion.Ifc4x3)),
				("TOLLPLAZA", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X0879e79e = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("BERTH", new IfcVersionTag(IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// A null entry for Ifc2x3, then PARKING for Ifc4 and Ifc4x3. It has the same disjoint
			/// split as X86cb1de7 and Xd9300379.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xcea74b30 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				(null, new IfcVersionTag(IfcVersion.Ifc2x3)), ("PARKING", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// ELECTRICACTUATOR with all three versions. It opens a block in which many strings
			/// from earlier single-entry fields reappear with Ifc2x3 added to their tags; here the
			/// earlier field is X995aa4a6. The two are separate lists, and both remain in the
			/// class.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xb6761cf9 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("ELECTRICACTUATOR", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// HYDRAULICACTUATOR with all three versions. It is the wider twin of X006321de.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X0427c1e3 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("HYDRAULICACTUATOR", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// PNEUMATICACTUATOR with all three versions. It widens X874a2534.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xbe9e34f7 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("PNEUMATICACTUATOR", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// PROPORTIONAL with all three versions. It is the counterpart of Xf842b8c6.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X2106eb17 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("PROPORTIONAL", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// TWOPOSITION with all three versions. It widens Xa8c867db.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xfd1422e8 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("TWOPOSITION", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// PRESSUREGAUGE with all three versions. The narrower field is X1b765549.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xe743d4ef = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("PRESSUREGAUGE", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X61c1d0bc = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("THERMOMETER", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CO2SENSOR with all three versions. It starts the eleven sensor fields through
			/// Xa7323bc5 that add Ifc2x3 to their earlier Ifc4-and-Ifc4x3 twins.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X37a3a025 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CO2SENSOR", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X176bdb1e = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FIRESENSOR", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xd307614f = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("GASSENSOR", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xa855762c = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("HEATSENSOR", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X8125cb31 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("HUMIDITYSENSOR", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X17d781c6 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("LIGHTSENSOR", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X1a9370a7 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("MOVEMENTSENSOR", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X990302b2 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("PRESSURESENSOR", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X12353ee7 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SMOKESENSOR", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X37e3ea3e = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SOUNDSENSOR", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// TEMPERATURESENSOR with all three versions. It is the last of the eleven widened
			/// sensor fields; its narrower twin is Xedfe3f67.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xa7323bc5 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("TEMPERATURESENSOR", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// FORMEDDUCT with all three versions. It starts the eight widened chamber fields,
			/// which mirror X59b7e06b through X5ba80c5a one for one.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X46607f30 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FORMEDDUCT", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xa32d6bb5 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("INSPECTIONCHAMBER", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X6de38add = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("INSPECTIONPIT", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xee45afa7 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("MANHOLE", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xef9a834f = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("METERCHAMBER", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X6eabfc41 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SUMP", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X0f69ffb8 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("TRENCH", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xd2bbc357 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("VALVECHAMBER", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// STEAM with all three versions. It widens X7a8bece5.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xb95dbb0f = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("STEAM", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X8751eb03 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("ACTIVE", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xd34f4658 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("PLATE", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X500cbca1 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FINNED", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xfb6bb620 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("AIRCONDITIONINGUNIT", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X5e5ce3b5 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("AIRHANDLER", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CONTROLDAMPER with all three versions. The four damper fields here mirror Xfa771b7c
			/// through X02273dd8.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xe994439e = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CONTROLDAMPER", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X46eb4867 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FIREDAMPER", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xa3b6e55c = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FIRESMOKEDAMPER", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X43b5ad9e = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SMOKEDAMPER", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// ENERGYMETER with all three versions. The four meter fields through X9ab90108 mirror
			/// X948db0e3 through X8b4737bb.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X4a13b5fc = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("ENERGYMETER", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X480a6723 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("GASMETER", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X108add61 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("OILMETER", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X9ab90108 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("WATERMETER", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CIRCUITBREAKER with all three versions. It is the wider twin of Xd31c0764.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xc446023f = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CIRCUITBREAKER", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// EARTHFAILUREDEVICE, tagged with Ifc2x3 only. It is the one string in this stretch
			/// with no Ifc4 or Ifc4x3 tag in any field.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X416884ee = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("EARTHFAILUREDEVICE", new IfcVersionTag(IfcVersion.Ifc2x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X724b8f7a = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FUSEDISCONNECTOR", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X59aa0dca = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("RESIDUALCURRENTCIRCUITBREAKER", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xcd2ae6ab = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("RESIDUALCURRENTSWITCH", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X73c648e0 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("VARISTOR", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X4463c495 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CONTACTOR", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xd35c5563 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("EMERGENCYSTOP", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X68032c38 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("STARTER", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xedb8e347 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SWITCHDISCONNECTOR", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X714ea94e = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("TOGGLESWITCH", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// AIRRELEASE with all three versions. It begins the nine widened valve fields that
			/// mirror Xecc26920 through X2eb3aab1.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xf19b532f = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("AIRRELEASE", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X202136ce = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("DRAWOFFCOCK", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X867b71c6 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FAUCET", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xcba129ea = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FLUSHING", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X5fd370ee = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("GASTAP", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X6b196c50 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("ISOLATING", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X9776f9b1 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("MIXING", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xe14a5832 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("PRESSUREREDUCING", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X765762c1 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("PRESSURERELIEF", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CABLELADDERSEGMENT with all three versions. The cable-carrier fields through
			/// X6236daa4 mirror X0fd11ce0 to X123f3d18.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X0df30eae = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CABLELADDERSEGMENT", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xa967feb5 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CABLETRAYSEGMENT", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X15e951ff = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CABLETRUNKINGSEGMENT", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X6236daa4 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CONDUITSEGMENT", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CABLESEGMENT with all three versions. It is the widest of the four tags that this
			/// string has in the class.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xeb9da3c5 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CABLESEGMENT", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// CONDUCTORSEGMENT with all three versions. It is the widest of the three tags held by
			/// Xf65bad4b, X91171381 and this field.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X5640278b = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CONDUCTORSEGMENT", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X31c21e6c = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("GUTTER", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X9a9281a6 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("EXPANSION", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// A null entry for Ifc4 and Ifc4x3 comes first, then PREFORMED for Ifc2x3. This is the
			/// reverse of the null-for-Ifc2x3 pattern in X86cb1de7: here Ifc2x3 is the version that
			/// carries a string, and the later two versions carry none.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X657f1746 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				(null, new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3)), ("PREFORMED", new IfcVersionTag(IfcVersion.Ifc2x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X8a2fe935 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("PRESSUREVESSEL", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// A null entry for Ifc4 and Ifc4x3, then SECTIONAL for Ifc2x3. It follows the same
			/// split as X657f1746, so for each version exactly one entry matches.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X28062e13 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				(null, new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3)), ("SECTIONAL", new IfcVersionTag(IfcVersion.Ifc2x3))
			});
			/// <summary>
			/// BREECHINGINLET with all three versions. It begins the four widened firefighting
			/// fields.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xe5cc8e3f = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("BREECHINGINLET", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X41bc21a4 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FIREHYDRANT", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xab968dbf = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("HOSEREEL", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X64e639b8 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SPRINKLER", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// BATH with all three versions. It begins the nine widened sanitary fields, which
			/// mirror Xa920d336 through Xfc15cd4d.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X3296f91a = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("BATH", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X942633db = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("BIDET", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X50c40347 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("CISTERN", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xa495f5a8 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SANITARYFOUNTAIN", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X2bfa0f84 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SHOWER", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xa1f0e77a = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("SINK", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X691494f4 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("TOILETPAN", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X9b753189 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("URINAL", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xdc49b526 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("WASHHANDBASIN", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// WCSEAT, tagged with Ifc2x3 only. It has no Ifc4 or Ifc4x3 counterpart in the class.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xc2f77de4 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("WCSEAT", new IfcVersionTag(IfcVersion.Ifc2x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X9d1fcc52 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FLOORTRAP", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xd7d0c2d5 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("FLOORWASTE", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// GREASEINTERCEPTOR with Ifc2x3 only. It is one of three INTERCEPTOR strings, along
			/// with OILINTERCEPTOR and PETROLINTERCEPTOR, whose tags name only Ifc2x3.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X14709c55 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("GREASEINTERCEPTOR", new IfcVersionTag(IfcVersion.Ifc2x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xba192bef = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("GULLYSUMP", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xf36dc8ea = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("GULLYTRAP", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// OILINTERCEPTOR with Ifc2x3 only. It shares the suffix with the grease and petrol
			/// entries.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X317260a8 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("OILINTERCEPTOR", new IfcVersionTag(IfcVersion.Ifc2x3))
			});
			/// <summary>
			/// PETROLINTERCEPTOR with Ifc2x3 only. It is the last of the three.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xc51bc24f = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("PETROLINTERCEPTOR", new IfcVersionTag(IfcVersion.Ifc2x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xdecfcefb = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("ROOFDRAIN", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X6fec13e8 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("WASTEDISPOSALUNIT", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// WASTETRAP with all three versions. It widens Xf72f5a45.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xb5fa7fea = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("WASTETRAP", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// AIRPARTICLEFILTER with all three versions. It is the only filter string with an
			/// Ifc2x3 tag.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X3d181ea4 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				("AIRPARTICLEFILTER", new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// A null entry for Ifc2x3, then CHAIR for Ifc4 and Ifc4x3. The CHAIR tuple matches
			/// X5e920997 exactly; this field differs from it only by the leading null entry, which
			/// moves CHAIR to index 1.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xd556e8c1 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				(null, new IfcVersionTag(IfcVersion.Ifc2x3)), ("CHAIR", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// A null entry for Ifc2x3 followed by DESK for Ifc4 and Ifc4x3. This is X4ac40bff's
			/// pattern applied to Xd4c16c7b's string.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xd8d394c4 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				(null, new IfcVersionTag(IfcVersion.Ifc2x3)), ("DESK", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// A null entry for Ifc2x3, then FILECABINET for Ifc4 and Ifc4x3. It extends X0fd0d69c
			/// in the same way.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> Xce3b12a4 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				(null, new IfcVersionTag(IfcVersion.Ifc2x3)), ("FILECABINET", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// A null entry for Ifc2x3 followed by TABLE for Ifc4 and Ifc4x3. It widens X7f5e8326
			/// with a versionless Ifc2x3 entry.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X0b955513 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				(null, new IfcVersionTag(IfcVersion.Ifc2x3)), ("TABLE", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// A null entry for Ifc2x3, then PANEL for Ifc4 and Ifc4x3. PANEL sits at index 1 here
			/// but at index 0 in X9bac1192.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X6d670a88 = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				(null, new IfcVersionTag(IfcVersion.Ifc2x3)), ("PANEL", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
			/// <summary>
			/// A null entry for Ifc2x3 followed by WORKSURFACE for Ifc4 and Ifc4x3. This last field
			/// completes the six null-plus-name pairs that start at Xd556e8c1, each of which
			/// extends a single-entry field holding the same named tuple.
			/// </summary>
			public static readonly ReadOnlyCollection<(string metadata, IfcVersionTag)> X4ac40bff = new ReadOnlyCollection<(string, IfcVersionTag)>(new List<(string, IfcVersionTag)>()
			{
				(null, new IfcVersionTag(IfcVersion.Ifc2x3)), ("WORKSURFACE", new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3))
			});
		}
	}
}
