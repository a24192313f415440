/*
 * Stores typed, directed links between pairs of identifiers, together with diffs that add or
 * remove those links. Each relation kind comes as a pair of opposite directions. RelationKey
 * always stores the direction for which NeedsToBeSerialized is true, so a link has a single key
 * whichever direction it was built from. RelationTableModifications holds one Addition or Removal
 * per key, and can concatenate, merge, compare and serialize those diffs. RelationTableState keeps
 * the current links, applies a diff, returns the diff that undoes it, and keeps a per-identifier
 * index in step with its per-relation sets.
 */
using Obtevia.Utils;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia.MicroIfc {
	/// <summary>
	/// Extension methods on GuidRelationEnum live here, so calls like relation.GetMatching()
	/// resolve through this static class.
	/// </summary>
	public static class RelationTable {
		/// <summary>
		/// Values come in pairs of opposite directions: the odd value of each pair is the direction
		/// that NeedsToBeSerialized accepts, and the even value is its mirror. Every switch below
		/// throws for a byte outside the listed values, and RelationKey.Deserialize casts raw bytes
		/// straight into this enum.
		/// </summary>
		public enum GuidRelationEnum : byte {
			Null = 0,

			GroupToObjectDef = 1,
			ObjectDefToGroup = 2,

			ElementToPort = 3,
			PortToElement = 4,

			SpatialStructureToProduct = 5,
			ProductToSpatialStructure = 6,

			FillsOpeningToElement = 7,
			FillsElementToOpening = 8,

			VoidsElementToSubtraction = 9,
			VoidsSubtractionToElement = 10,

			AggregatesWholeToPart = 11,
			AggregatesPartToWhole = 12,

			NestsWholeToPart = 13,
			NestsPartToWhole = 14,

			DefinesTypeToObject = 15,
			DefinesObjectToType = 16,

			ObteviaGroupToPart = 129,
			PartToObteviaGroup = 130,

		}

		/// <summary>
		/// Tells which side of a stored pair may appear at most once for a relation, as returned by
		/// Uniqueness.
		/// </summary>
		public enum RelationUniqueness : byte {
			Null = 0,
			UniqueFirstForSecond = 1,
			UniqueSecondForFirst = 2,
			Unconstrained = 3,
		}

		/// <summary>
		/// Each pair of opposite directions maps to a mirrored pair of answers. ElementToPort gives
		/// UniqueFirstForSecond and PortToElement gives UniqueSecondForFirst, so both describe the
		/// same link. Group relations give Unconstrained both ways.
		/// </summary>
		public static RelationUniqueness Uniqueness(this GuidRelationEnum type) => type switch {
			GuidRelationEnum.Null => RelationUniqueness.Null,
			GuidRelationEnum.GroupToObjectDef => RelationUniqueness.Unconstrained,
			GuidRelationEnum.ObjectDefToGroup => RelationUniqueness.Unconstrained,
			GuidRelationEnum.ElementToPort => RelationUniqueness.UniqueFirstForSecond,
			GuidRelationEnum.PortToElement => RelationUniqueness.UniqueSecondForFirst,
			GuidRelationEnum.SpatialStructureToProduct => RelationUniqueness.UniqueFirstForSecond,
			GuidRelationEnum.ProductToSpatialStructure => RelationUniqueness.UniqueSecondForFirst,
			GuidRelationEnum.FillsOpeningToElement => RelationUniqueness.UniqueFirstForSecond,
			GuidRelationEnum.FillsElementToOpening => RelationUniqueness.UniqueSecondForFirst,
			GuidRelationEnum.VoidsElementToSubtraction => RelationUniqueness.UniqueFirstForSecond,
			GuidRelationEnum.VoidsSubtractionToElement => RelationUniqueness.UniqueSecondForFirst,
			GuidRelationEnum.AggregatesWholeToPart => RelationUniqueness.UniqueFirstForSecond,
			GuidRelationEnum.AggregatesPartToWhole => RelationUniqueness.UniqueSecondForFirst,
			GuidRelationEnum.NestsWholeToPart => RelationUniqueness.UniqueFirstForSecond,
			GuidRelationEnum.NestsPartToWhole => RelationUniqueness.UniqueSecondForFirst,
			GuidRelationEnum.DefinesTypeToObject => RelationUniqueness.UniqueFirstForSecond,
			GuidRelationEnum.DefinesObjectToType => RelationUniqueness.UniqueSecondForFirst,
			GuidRelationEnum.ObteviaGroupToPart => RelationUniqueness.Unconstrained,
			GuidRelationEnum.PartToObteviaGroup => RelationUniqueness.Unconstrained,
			_ => throw new System.NotImplementedException(),
		};

		/// <summary>
		/// Returns the opposite direction of the same relation, so GetMatching(GetMatching(x)) is x
		/// for every listed value. Null throws here, so callers must reject Null before asking for
		/// a match.
		/// </summary>
		public static GuidRelationEnum GetMatching(this GuidRelationEnum value) => value switch {
			GuidRelationEnum.Null => throw new ArgumentNullException(),
			GuidRelationEnum.GroupToObjectDef => RelationTable.GuidRelationEnum.ObjectDefToGroup,
			GuidRelationEnum.ObjectDefToGroup => RelationTable.GuidRelationEnum.GroupToObjectDef,
			GuidRelationEnum.ElementToPort => RelationTable.GuidRelationEnum.PortToElement,
			GuidRelationEnum.PortToElement => RelationTable.GuidRelationEnum.ElementToPort,
			GuidRelationEnum.SpatialStructureToProduct => RelationTable.GuidRelationEnum.ProductToSpatialStructure,
			GuidRelationEnum.ProductToSpatialStructure => RelationTable.GuidRelationEnum.SpatialStructureToProduct,
			GuidRelationEnum.FillsOpeningToElement => RelationTable.GuidRelationEnum.FillsElementToOpening,
			GuidRelationEnum.FillsElementToOpening => RelationTable.GuidRelationEnum.FillsOpeningToElement,
			GuidRelationEnum.VoidsElementToSubtraction => RelationTable.GuidRelationEnum.VoidsSubtractionToElement,
			GuidRelationEnum.VoidsSubtractionToElement => RelationTable.GuidRelationEnum.VoidsElementToSubtraction,
			GuidRelationEnum.AggregatesWholeToPart => RelationTable.GuidRelationEnum.AggregatesPartToWhole,
			GuidRelationEnum.AggregatesPartToWhole => RelationTable.GuidRelationEnum.AggregatesWholeToPart,
			GuidRelationEnum.NestsWholeToPart => RelationTable.GuidRelationEnum.NestsPartToWhole,
			GuidRelationEnum.NestsPartToWhole => RelationTable.GuidRelationEnum.NestsWholeToPart,
			GuidRelationEnum.DefinesTypeToObject => RelationTable.GuidRelationEnum.DefinesObjectToType,
			GuidRelationEnum.DefinesObjectToType => RelationTable.GuidRelationEnum.DefinesTypeToObject,
			GuidRelationEnum.ObteviaGroupToPart => RelationTable.GuidRelationEnum.PartToObteviaGroup,
			GuidRelationEnum.PartToObteviaGroup => RelationTable.GuidRelationEnum.ObteviaGroupToPart,
			_ => throw new System.NotImplementedException()
		};

		/// <summary>
		/// Unlike the neighbouring switches, Null returns false here instead of throwing. The two
		/// directions of a pair do not always agree: SpatialStructureToProduct gives false while
		/// ProductToSpatialStructure gives true.
		/// </summary>
		public static bool IsOneToOne(this GuidRelationEnum value) => value switch {
			GuidRelationEnum.Null => false,
			GuidRelationEnum.GroupToObjectDef => false,
			GuidRelationEnum.ObjectDefToGroup => true,
			GuidRelationEnum.ElementToPort => true,
			GuidRelationEnum.PortToElement => true,
			GuidRelationEnum.SpatialStructureToProduct => false,
			GuidRelationEnum.ProductToSpatialStructure => true,
			GuidRelationEnum.FillsOpeningToElement => true,
			GuidRelationEnum.FillsElementToOpening => true,
			GuidRelationEnum.VoidsElementToSubtraction => true,
			GuidRelationEnum.VoidsSubtractionToElement => true,
			GuidRelationEnum.AggregatesWholeToPart => false,
			GuidRelationEnum.AggregatesPartToWhole => true,
			GuidRelationEnum.NestsWholeToPart => false,
			GuidRelationEnum.NestsPartToWhole => true,
			GuidRelationEnum.DefinesTypeToObject => false,
			GuidRelationEnum.DefinesObjectToType => true,
			GuidRelationEnum.ObteviaGroupToPart => false,
			GuidRelationEnum.PartToObteviaGroup => true,
			_ => throw new System.NotImplementedException(),
		};

		/// <summary>
		/// Picks the direction in which a link is stored and written: true for each odd-valued
		/// direction, false for its mirror. RelationKey, RelationTableState.GetEnumerator(relation)
		/// and the binary formats all rely on this choice.
		/// </summary>
		public static bool NeedsToBeSerialized(this GuidRelationEnum value) => value switch {
			GuidRelationEnum.Null => throw new ArgumentNullException(),
			GuidRelationEnum.GroupToObjectDef => true,
			GuidRelationEnum.ObjectDefToGroup => false,
			GuidRelationEnum.ElementToPort => true,
			GuidRelationEnum.PortToElement => false,
			GuidRelationEnum.SpatialStructureToProduct => true,
			GuidRelationEnum.ProductToSpatialStructure => false,
			GuidRelationEnum.FillsOpeningToElement => true,
			GuidRelationEnum.FillsElementToOpening => false,
			GuidRelationEnum.VoidsElementToSubtraction => true,
			GuidRelationEnum.VoidsSubtractionToElement => false,
			GuidRelationEnum.AggregatesWholeToPart => true,
			GuidRelationEnum.AggregatesPartToWhole => false,
			GuidRelationEnum.NestsWholeToPart => true,
			GuidRelationEnum.NestsPartToWhole => false,
			GuidRelationEnum.DefinesTypeToObject => true,
			GuidRelationEnum.DefinesObjectToType => false,
			GuidRelationEnum.ObteviaGroupToPart => true,
			GuidRelationEnum.PartToObteviaGroup => false,
			_ => throw new System.NotImplementedException()
		};

		/// <summary>
		/// Value-type identity of one link, used as a dictionary and set key. Because the
		/// constructor normalises direction, equality and hashing compare the stored orientation
		/// only.
		/// </summary>
		public readonly struct RelationKey : IEquatable<RelationKey> {
			public readonly QGuid First;
			public readonly QGuid Second;
			public readonly GuidRelationEnum Relation;

			/// <summary>
			/// Builds the key in normal form. For example, (PortToElement, p, e) is stored as
			/// (ElementToPort, e, p), so it equals a key built directly from (ElementToPort, e, p).
			/// It throws on Null, on an invalid identifier, and on a self-link where first equals
			/// second.
			/// </summary>
			public RelationKey(GuidRelationEnum relation, QGuid first, QGuid second) {
				if (relation == GuidRelationEnum.Null || !first.IsValid || !second.IsValid) {
					throw new ArgumentNullException();
				}
				if (first == second) {
					throw new ArgumentException(nameof(first) + " equals " + nameof(second));
				}
				if (relation.NeedsToBeSerialized()) {
					this.First = first;
					this.Second = second;
					this.Relation = relation;
				} else {
					this.First = second;
					this.Second = first;
					this.Relation = relation.GetMatching();
				}
			}

			/// <summary>
			/// Hashes the same three fields that Equals compares, which keeps dictionary and
			/// HashSet lookups consistent.
			/// </summary>
			public override int GetHashCode() => HashCode.Combine(First, Second, Relation);

			public override bool Equals(object obj) => obj is RelationKey tid && Equals(tid);
			public bool Equals(RelationKey that) => this.First == that.First && this.Second == that.Second && this.Relation == that.Relation;
			public static bool operator ==(RelationKey left, RelationKey right) => left.Equals(right);
			public static bool operator !=(RelationKey left, RelationKey right) => !left.Equals(right);

			/// <summary>
			/// Layout: one relation byte, then First, then Second, each written by QGuid.WriteTo.
			/// Only the normal-form direction is ever written.
			/// </summary>
			public void Serialize(BinaryWriter writer) {
				writer.Write((byte)this.Relation);
				this.First.WriteTo(writer);
				this.Second.WriteTo(writer);
			}

			/// <summary>
			/// Rebuilds through the constructor, so the same checks run again on read. A relation
			/// byte outside the enum makes NeedsToBeSerialized throw NotImplementedException.
			/// </summary>
			public static RelationKey Deserialize(BinaryReader reader) {
				byte relationByte = reader.ReadByte();
				var first = QGuid.ReadFrom(reader);
				var second = QGuid.ReadFrom(reader);

				return new RelationKey((GuidRelationEnum)relationByte, first, second);
			}

			public override string ToString() => $"RelationKey({Relation}, {First}, {Second})";
		}

		/// <summary>
		/// Single shared instance that adapts RelationKey to ISerializer. Only the binary path
		/// works: both JSON methods throw NotImplementedException.
		/// </summary>
		public class RelationKeySerializer : ISerializer<RelationKey> {
			private RelationKeySerializer() { }

			public static readonly RelationKeySerializer Instance = new RelationKeySerializer();

			public RelationTable.RelationKey FromBinary(BinaryReader reader) => RelationTable.RelationKey.Deserialize(reader);

			public RelationTable.RelationKey FromJson(JToken token) => throw new NotImplementedException();

			public void ToBinary(RelationTable.RelationKey value, BinaryWriter writer) => value.Serialize(writer);

			public JToken ToJson(RelationTable.RelationKey value) => throw new NotImplementedException();
		}

		/// <summary>
		/// Diff over the link set. The dictionary allows only one ModificationEnum per normalised
		/// key, so a diff cannot both add and remove the same link.
		/// </summary>
		public sealed class RelationTableModifications : IEquatable<RelationTableModifications>, IDataModification {
			public const string FILE_NAME = "RelationTableDiff.bin";
			public const ushort CURRENT_FILE_VERSION = 1;
			/// <summary>
			/// Maps each touched key to Addition or Removal. A key is either present or absent
			/// here, with no third state.
			/// </summary>
			private readonly Dictionary<RelationKey, ModificationEnum> _data;

			public static RelationTableModifications Empty() => new RelationTableModifications();

			public RelationTableModifications() {
				_data = new Dictionary<RelationKey, ModificationEnum>();
			}

			/// <summary>
			/// Takes ownership of the given dictionary without copying it. Callers pass freshly
			/// built dictionaries.
			/// </summary>
			private RelationTableModifications(Dictionary<RelationKey, ModificationEnum> data) {
				_data = data;
			}

			public int Count => _data.Count;

			public bool Any => Count > 0;

			/// <summary>
			/// Despite its name this is a LINQ projection over the dictionary, not an IEnumerator.
			/// Its order is the dictionary's order, and changing the diff while iterating it
			/// throws.
			/// </summary>
			public IEnumerable<(RelationKey, ModificationEnum)> GetEnumerator() => _data.Select(kvp => (kvp.Key, kvp.Value));

			public bool Contains(RelationKey key, out ModificationEnum modification) => _data.TryGetValue(key, out modification);

			/// <summary>
			/// Include* uses Dictionary.Add and throws ArgumentException if the key is already
			/// present. Set* overwrites any existing entry instead.
			/// </summary>
			public void IncludeRemoval(RelationKey key) => _data.Add(key, ModificationEnum.Removal);
			public void SetRemoval(RelationKey key) => _data[key] = ModificationEnum.Removal;

			public void IncludeAddition(RelationKey key) => _data.Add(key, ModificationEnum.Addition);
			public void SetAddition(RelationKey key) => _data[key] = ModificationEnum.Addition;

			/// <summary>
			/// Merge and MergeIntoMe report keys whose modifications differ through conflicts. That
			/// list is null, not empty, when nothing conflicts.
			/// </summary>
			public static RelationTableModifications Merge(RelationTableModifications left, RelationTableModifications right, out List<RelationKey> conflicts) => MergeImplementation(left, right, out conflicts);
			public void MergeIntoMe(RelationTableModifications other, out List<RelationKey> conflicts) => MergeIntoMeImplementation(other, out conflicts);
			public static bool HasMergeConflicts(RelationTableModifications left, RelationTableModifications right, out List<RelationKey> conflicts) => HasMergeConflictsImplementation(left, right, out conflicts);

			/// <summary>
			/// Concat treats the arguments as two diffs applied one after the other and returns a
			/// single equivalent diff.
			/// </summary>
			public static RelationTableModifications Concat(RelationTableModifications earlier, RelationTableModifications later) => ConcatImplementation(earlier, later);
			public void ConcatLaterIntoMe(RelationTableModifications later) => ConcatLaterIntoMeImplementation(later);

			/// <summary>
			/// What is left of toBeDone when alreadyDone wins every conflict: the relations
			/// alreadyDone touched are dropped from toBeDone.
			/// </summary>
			public static RelationTableModifications PrioritiseAlreadyDone(RelationTableModifications alreadyDone, RelationTableModifications toBeDone)
				=> new RelationTableModifications(toBeDone._data.Where(kvp => !alreadyDone._data.ContainsKey(kvp.Key)).ToDictionary(kvp => kvp.Key, kvp => kvp.Value));

			/// <summary>
			/// toBeDone rewritten for a table that already has alreadyDone applied: a relation
			/// both add, or both remove, needs nothing more; every other entry of toBeDone stays.
			/// </summary>
			public static RelationTableModifications PrioritiseToBeDone(RelationTableModifications alreadyDone, RelationTableModifications toBeDone)
				=> new RelationTableModifications(toBeDone._data
					.Where(kvp => !(alreadyDone._data.TryGetValue(kvp.Key, out var done) && done == kvp.Value))
					.ToDictionary(kvp => kvp.Key, kvp => kvp.Value));

			/// <summary>
			/// Returns (forward, revert): applying forward to original gives novel, and revert
			/// undoes it. When both is false, revert is null.
			/// </summary>
			public static (RelationTableModifications, RelationTableModifications) Compare(RelationTableState original, RelationTableState novel, bool both) => CompareImplementation(original, novel, both);

			public void Serialize(BinaryWriter writer) => SerializeImplementation(writer);

			public static RelationTableModifications Deserialize(BinaryReader reader) => DeserializeImplementation(reader);

			
			/// <summary>
			/// Example: original {A, B} and novel {B, C} give forward {A: Removal, C: Addition} and
			/// revert {A: Addition, C: Removal}. The two loops can never touch the same key, so
			/// IncludeRemoval and IncludeAddition never collide on Add.
			/// </summary>
			private static (RelationTableModifications, RelationTableModifications) CompareImplementation(RelationTableState original, RelationTableState novel, bool both = true) {
				var forwardChanges = new RelationTableModifications();
				var revertChanges = both ? new RelationTableModifications() : null;

				foreach (var kept in original.GetEnumerator()) {
					if (!novel.Contains(kept)) {
						forwardChanges.IncludeRemoval(kept);
						if (revertChanges != null) {
							revertChanges.IncludeAddition(kept);
						}
					}
				}
				foreach (var added in novel.GetEnumerator()) {
					if (!original.Contains(added)) {
						forwardChanges.IncludeAddition(added);
						if (revertChanges != null) {
							revertChanges.IncludeRemoval(added);
						}
					}
				}
				return (forwardChanges, revertChanges);
			}

			/// <summary>
			/// Example: earlier {A: Addition, B: Removal} and later {A: Removal, C: Addition} give
			/// {B: Removal, C: Addition}, because adding A and then removing it cancels out. The
			/// same modification twice on one key means the second could not apply, so it throws.
			/// </summary>
			private static RelationTableModifications ConcatImplementation(RelationTableModifications earlier, RelationTableModifications later) {
				var result = new RelationTableModifications();
				foreach (var (earlierKey, earlierModification) in earlier.GetEnumerator()) {
					if (!later._data.TryGetValue(earlierKey, out var laterModification)) {
						result._data.Add(earlierKey, earlierModification);
					} else if (earlierModification == laterModification) {
						throw new Exception($"Concat error : {laterModification} after {earlierModification} for {earlierKey}");
                    } else {
						// add remove or remove add, so skip
					}
                }
				// Keys found in earlier were already handled in the first loop, either kept or
				// cancelled, so only keys new in later are added here.
				foreach (var (laterKey, laterModification) in later.GetEnumerator()) {
					if (!earlier._data.ContainsKey(laterKey)) {
						result._data.Add(laterKey, laterModification);
					}
				}
				return result;
			}

			/// <summary>
			/// In-place form of Concat on this diff as the earlier one. A cancelled key is removed
			/// from this diff, and a repeated modification throws partway through, leaving any
			/// entries already processed changed.
			/// </summary>
			private void ConcatLaterIntoMeImplementation(RelationTableModifications later) {
				foreach (var (laterKey, laterModification) in later.GetEnumerator()) {
					if (!this._data.TryGetValue(laterKey, out var earlierModification)) {
						this._data.Add(laterKey, laterModification);
					} else if (earlierModification == laterModification) {
						throw new Exception($"Concat error : {laterModification} after {earlierModification} for {laterKey}");
                    } else {
						// add remove or remove add, so remove from me
						this._data.Remove(laterKey);
                    }
				}
			}

			/// <summary>
			/// Only keys present in both diffs with different modifications count as conflicts. The
			/// same modification on both sides is agreement, and a key on one side only is never a
			/// conflict.
			/// </summary>
			private static bool HasMergeConflictsImplementation(RelationTableModifications left, RelationTableModifications right, out List<RelationKey> conflicts) {
				conflicts = null;
				foreach (var (leftKey, leftModification) in left.GetEnumerator()) {
					if (right._data.TryGetValue(leftKey, out var rightModification)) {
						if (leftModification != rightModification) {
							if (conflicts == null) {
								conflicts = new List<RelationKey>() { leftKey };
							} else {
								conflicts.Add(leftKey);
							}
						}
					}
				}
				return (conflicts != null);
			}

			/// <summary>
			/// Union of both diffs. A key with the same modification on both sides appears once. A
			/// key with different modifications goes into conflicts and is left out of the result
			/// entirely.
			/// </summary>
			private static RelationTableModifications MergeImplementation(RelationTableModifications left, RelationTableModifications right, out List<RelationKey> conflicts) {
				conflicts = null;
				var result = new RelationTableModifications();
				foreach (var (leftKey, leftModification) in left.GetEnumerator()) {
					if (right._data.TryGetValue(leftKey, out var rightModification)) {
						if (leftModification == rightModification) {
							result._data.Add(leftKey, leftModification);
						} else if (conflicts == null) {
							conflicts = new List<RelationKey>() { leftKey };
						} else {
							conflicts.Add(leftKey);
						}
					} else {
						result._data.Add(leftKey, leftModification);
					}
				}
				// Keys shared with left were already decided in the first loop, so only keys
				// unique to right are copied.
				foreach (var (rightKey, rightModification) in right.GetEnumerator()) {
					if (!left._data.ContainsKey(rightKey)) {
						result._data.Add(rightKey, rightModification);
					}
				}
				return result;
			}

			/// <summary>
			/// Merges other into this diff. On a conflict this diff keeps its own modification and
			/// the key is reported; keys found only in other are copied in.
			/// </summary>
			private void MergeIntoMeImplementation(RelationTableModifications other, out List<RelationKey> conflicts) {
				conflicts = null;
				foreach (var (otherKey, otherModification) in other.GetEnumerator()) {
					if (!this._data.TryGetValue(otherKey, out var thisModification)) {
						this._data.Add(otherKey, otherModification);
					} else if (otherModification != thisModification) {
						if (conflicts == null) {
							conflicts = new List<RelationKey>() { otherKey };
						} else {
							conflicts.Add(otherKey);
						}
					}
				}
			}

			/// <summary>
			/// Layout: ushort version, int32 entry count, then for each entry a RelationKey
			/// followed by one ModificationEnum byte. Deserialize reads the fields back in exactly
			/// this order.
			/// </summary>
			private void SerializeImplementation(BinaryWriter writer) {
				writer.Write(CURRENT_FILE_VERSION);
				writer.Write(this._data.Count);

				foreach (var kvp in _data) {
					kvp.Key.Serialize(writer);
					writer.Write((byte)kvp.Value);
				}
			}

			private static RelationTableModifications DeserializeImplementation(BinaryReader reader) {

				// Only CURRENT_FILE_VERSION is readable; any other leading ushort throws before
				// anything else is read.
				if (reader.ReadUInt16() != CURRENT_FILE_VERSION) {
					throw new NotImplementedException("RelationTable file version");
				}
				var count = reader.ReadInt32();
				var data = new Dictionary<RelationKey, ModificationEnum>(count);
				for (int i = 0; i < count; i++) {
					var key = RelationKey.Deserialize(reader);
					var modification = (ModificationEnum)reader.ReadByte();
					// Keys are normalised again by RelationKey.Deserialize, so two stored entries
					// that normalise to the same key make Add throw.
					data.Add(key, modification);
				}

				return new RelationTableModifications(data);
			}

			public bool Equals(RelationTableModifications that) {
				if (that == null) {
					return false;
				}
				// The class does not overload ==, so this is a reference check and only
				// short-circuits when both sides are the same instance.
				if (this == that) {
					return true;
				}
				return ContentEquals(that);
			}

			/// <summary>
			/// A count check followed by a lookup of every entry is enough, because dictionary keys
			/// are unique. A null argument throws NullReferenceException here, unlike in Equals.
			/// </summary>
			public bool ContentEquals(RelationTableModifications that) {
				if (Count != that.Count) {
					return false;
				}
				foreach (var kvp in GetEnumerator()) {
					if (!that.Contains(kvp.Item1, out var thatModification)) {
						return false;
					}
					if (kvp.Item2 != thatModification) {
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Current link set. _groups holds each link once in normal-form direction, and _lookup
		/// indexes every link from both endpoints. Every successful add or remove updates both, so
		/// they stay in step.
		/// </summary>
		public sealed class RelationTableState : MasterDataSegment<RelationTableModifications>, IEquatable<RelationTableState>, IBinarySerializable, IAsyncBinarySerializable {

			public const string FILE_NAME = "RelationTableState.bin";
			public const ushort CURRENT_FILE_VERSION = 1;
			/// <summary>
			/// For each identifier, its neighbours paired with the relation read from that
			/// identifier's side. Example: link (ElementToPort, e, p) puts (p, ElementToPort) under
			/// e and (e, PortToElement) under p.
			/// </summary>
			private readonly Dictionary<QGuid, List<(QGuid, GuidRelationEnum)>> _lookup;
			/// <summary>
			/// For each normal-form relation, its (first, second) pairs. Count and serialization
			/// read only this field.
			/// </summary>
			private readonly Dictionary<GuidRelationEnum, HashSet<(QGuid, QGuid)>> _groups;

			public RelationTableState() {
				_lookup = new Dictionary<QGuid, List<(QGuid, GuidRelationEnum)>>();
				_groups = new Dictionary<GuidRelationEnum, HashSet<(QGuid, QGuid)>>();
			}

			private RelationTableState(Dictionary<QGuid, List<(QGuid, GuidRelationEnum)>> lookup, Dictionary<GuidRelationEnum, HashSet<(QGuid, QGuid)>> groups) {
				_lookup = lookup;
				_groups = groups;
			}

			/// <summary>
			/// Sums the set sizes, so it walks every relation group on each call.
			/// </summary>
			public int Count => _groups.Sum(kvp => kvp.Value.Count);

			/// <summary>
			/// Produces a new RelationKey per stored pair. Because pairs are already in normal
			/// form, the constructor keeps them as they are.
			/// </summary>
			public IEnumerable<RelationKey> GetEnumerator() {
				foreach (var kvp in _groups) {
					foreach (var value in kvp.Value) {
						yield return new RelationKey(kvp.Key, value.Item1, value.Item2);
					}
				}
			}

			/// <summary>
			/// A mirror direction is answered from its matching set with each pair swapped, so
			/// callers always see pairs oriented as the relation they asked for. For a normal-form
			/// relation the live HashSet is returned, so later changes show through it.
			/// </summary>
			public IEnumerable<(QGuid, QGuid)> GetEnumerator(GuidRelationEnum relation) {
				if (relation == GuidRelationEnum.Null) {
					throw new ArgumentNullException();
				}
				if (relation.NeedsToBeSerialized()) {
					if (!_groups.TryGetValue(relation, out var hashSet)) {
						return Enumerable.Empty<(QGuid, QGuid)>();
					}
					return hashSet;
				} else {
					var matching = relation.GetMatching();
					if (!_groups.TryGetValue(matching, out var hashSet)) {
						return Enumerable.Empty<(QGuid, QGuid)>();
					}
					return hashSet.Select(p => (p.Item2, p.Item1));
				}
			}

			/// <summary>
			/// Returns the live index list for the identifier, or an empty sequence when it has no
			/// links at all, since emptied lists are removed from _lookup.
			/// </summary>
			public IEnumerable<(QGuid, GuidRelationEnum)> GetEnumerator(QGuid guid) {
				if (!guid.IsValid) {
					throw new ArgumentNullException();
				}
				if (!_lookup.TryGetValue(guid, out var valueTuple)) {
					return Enumerable.Empty<(QGuid, GuidRelationEnum)>();
				}
				return valueTuple;
			}

			/// <summary>
			/// Filters by relation as seen from guid's side. With the example above, asking e for
			/// ElementToPort yields p, and asking p for PortToElement yields e.
			/// </summary>
			public IEnumerable<QGuid> GetEnumerator(QGuid guid, GuidRelationEnum relation) {
				if (!guid.IsValid) {
					throw new ArgumentNullException();
				}
				if (!_lookup.TryGetValue(guid, out var valueTuple)) {
					return Enumerable.Empty<QGuid>();
				}
				return valueTuple.Where(d => d.Item2 == relation).Select(d => d.Item1);
			}

			/// <summary>
			/// The key is already in normal form, so checking its own relation group is enough.
			/// </summary>
			public bool Contains(RelationKey key) => _groups.TryGetValue(key.Relation, out var set) && set.Contains((key.First, key.Second));

			/// <summary>
			/// Appends one neighbour entry, creating the list on the first link for that
			/// identifier.
			/// </summary>
			private static void AddToLookupImplementation(Dictionary<QGuid, List<(QGuid, GuidRelationEnum)>> lookup, QGuid first, QGuid second, GuidRelationEnum relation) {
				if (lookup.TryGetValue(first, out var list)) {
					list.Add((second, relation));
				} else {
					lookup.Add(first, new List<(QGuid, GuidRelationEnum)>() { (second, relation) });
				}
			}

			/// <summary>
			/// Returns false without touching _lookup when the pair is already stored, so the index
			/// never gets duplicate entries. On success it adds one lookup entry for each endpoint,
			/// the second using the matching direction.
			/// </summary>
			private bool AddImplementation(RelationKey key) {
				bool result;
				if (_groups.TryGetValue(key.Relation, out var set)) {
					result = set.Add((key.First, key.Second));
				} else {
					result = true;
					_groups.Add(key.Relation, new HashSet<(QGuid, QGuid)>() { (key.First, key.Second) });
				}
				if (result) {
					AddToLookupImplementation(_lookup, key.First, key.Second, key.Relation);
					AddToLookupImplementation(_lookup, key.Second, key.First, key.Relation.GetMatching());
				}
				return result;
			}

			/// <summary>
			/// Removes the pair from its group and then both endpoint entries from _lookup,
			/// dropping any list that becomes empty. A pair present in _groups but missing from
			/// _lookup throws, since the two structures have fallen out of step.
			/// </summary>
			private bool RemoveImplementation(RelationKey key) {
				bool result = _groups.TryGetValue(key.Relation, out var set) && set.Remove((key.First, key.Second));
				if (result) {
					if (!_lookup.TryGetValue(key.First, out var lookup1s) || !lookup1s.Remove((key.Second, key.Relation))) {
						throw new Exception("RelationTable : missing item");
                    } else if (lookup1s.Count == 0) {
						_lookup.Remove(key.First);
                    }
					if (!_lookup.TryGetValue(key.Second, out var lookup2s) || !lookup2s.Remove((key.First, key.Relation.GetMatching()))) {
						throw new Exception("RelationTable : missing item");
					} else if (lookup2s.Count == 0) {
						_lookup.Remove(key.Second);
					}
				}
				return result;
			}

			/// <summary>
			/// Runs synchronously and always builds the reverse diff.
			/// </summary>
			public override async Task<RelationTableModifications> ApplyModification(RelationTableModifications modificationsWithData) => ApplyModifications(modificationsWithData, true);

			/// <summary>
			/// Applies entries in the diff's dictionary order. An exception on one entry leaves the
			/// earlier entries applied. The returned diff, when requested, undoes exactly what
			/// changed, and is null when buildReverse is false.
			/// </summary>
			public RelationTableModifications ApplyModifications(RelationTableModifications diff, bool buildReverse = true) {
				var revert = buildReverse ? new RelationTableModifications() : null;

				foreach (var kvp in diff.GetEnumerator()) {
					var key = kvp.Item1;
					var modification = kvp.Item2;
					switch (modification) {
						case ModificationEnum.Removal:
							// Removing a missing key only logs a warning, and the revert records
							// an Addition only for keys that were actually removed.
							if (!RemoveImplementation(key)) {
								QLog.LogWarning()?.Message($"RelationTable : {modification} for {key} : key not present.");
							} else {
								revert?.IncludeAddition(key);
							}
							break;

						case ModificationEnum.Addition:
							// Adding an existing link throws, unlike removal of a missing link,
							// which only logs. Because only new links reach the revert, each key
							// in it appears at most once.
							if (!AddImplementation(key)) {
								throw new Exception($"RelationTable : {modification} for {key} : key already present.");
							}
							revert?.IncludeRemoval(key);
							break;

						case ModificationEnum.Null:
						case ModificationEnum.Error:
						default:
							throw new NotImplementedException();
					}
				}
				return revert;
			}

			/// <summary>
			/// Layout: ushort version, int32 group count, then for each group one relation byte, an
			/// int32 pair count and the pairs. _lookup is not written; Deserialize rebuilds it.
			/// </summary>
			public void Serialize(BinaryWriter writer) {
				writer.Write(CURRENT_FILE_VERSION);
				writer.Write(_groups.Count);
				foreach (var kvp in _groups) {
					writer.Write((byte)kvp.Key);
					writer.Write(kvp.Value.Count);
					foreach (var item in kvp.Value) {
						var item1 = item.Item1;
						var item2 = item.Item2;
						item1.WriteTo(writer);
						item2.WriteTo(writer);
					}
				}
			}

			public async Task SerializeAsync(BinaryWriter writer) => Serialize(writer);

			/// <summary>
			/// Serializes the whole state to a byte array and stages it under the relations path
			/// for the given version id.
			/// </summary>
			public void StageSave(IDataStorage storage, string versionId) {
				storage.StageDataForWrite(StoragePaths.Relations(versionId), this.ToByteArray());
			}


			/// <summary>
			/// Rebuilds _lookup from each stored pair in the same way AddImplementation does. A
			/// relation byte outside the enum makes GetMatching throw.
			/// </summary>
			public static RelationTableState Deserialize(BinaryReader reader) {
				if (reader.ReadUInt16() != CURRENT_FILE_VERSION) {
					throw new NotImplementedException();
				}

				var groupsCount = reader.ReadInt32();
				var lookup = new Dictionary<QGuid, List<(QGuid, GuidRelationEnum)>>();
				var groups = new Dictionary<GuidRelationEnum, HashSet<(QGuid, QGuid)>>(groupsCount);

				for (int i = 0; i < groupsCount; i++) {
					var relation = (GuidRelationEnum)reader.ReadByte();
					int innerCount = reader.ReadInt32();
					var set = new HashSet<(QGuid, QGuid)>();
					for (int j = 0; j < innerCount; j++) {
						var element1 = QGuid.ReadFrom(reader);
						var element2 = QGuid.ReadFrom(reader);
						// HashSet.Add quietly ignores a repeated pair, but both lookup entries are
						// still added for it.
						set.Add((element1, element2));
						AddToLookupImplementation(lookup, element1, element2, relation);
						AddToLookupImplementation(lookup, element2, element1, relation.GetMatching());
					}
					groups.Add(relation, set);
				}
				return new RelationTableState(lookup, groups);
			}

			/// <summary>
			/// Reads the whole relations stream; both the stream and the reader are disposed when
			/// the method returns.
			/// </summary>
			public static async Task<RelationTableState> Load(ModelDataProvider modelDataProvider) {
				using var stream = await modelDataProvider.Relations();
				using var reader = new BinaryReader(stream);
				return Deserialize(reader);
			}

			public bool Equals(RelationTableState that) {
				if (that == null) {
					return false;
				}
				// No == overload exists, so this compares references only.
				if (this == that) {
					return true;
				}
				return ContentEquals(that);
			}

			/// <summary>
			/// Equal counts plus containment of every key in that prove equality, because each
			/// group is a set with no repeated pairs.
			/// </summary>
			public bool ContentEquals(RelationTableState that) {
				if (Count != that.Count) {
					return false;
				}
				foreach (var key in GetEnumerator()) {
					if (!that.Contains(key)) {
						return false;
					}
				}
				return true;
			}
		}
	}
}
