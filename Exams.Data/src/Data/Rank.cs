/*
 * Represents a place in a descending ordering of scores, with a flag telling whether that place is
 * held alone. Equality, ordering and hashing use only Value, so a tied rank and an untied rank
 * with the same number compare equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Exams.Data



{
    public struct Rank : IComparable
    {
        public int Value { get; }
        public bool IsAlone { get; }

        public Rank(int value, bool isAlone)
        {
            Value = value;
            IsAlone = isAlone;
        }

        /// <summary>
        /// Sorts descending unless the caller says the input already is, finds the first occurrence
        /// of value, and marks a tie when the next entry is equal. For scores 12, 18, 15, 15 and
        /// value 15, the sorted list is 18, 15, 15, 12, giving Rank(2, false), shown as "2*". A
        /// value absent from the list, or an empty list, throws.
        /// </summary>
        public static Rank FindRank(IEnumerable<double> list, double value, bool isOrderedDescending = false)
        {
            var n = list.Count();
            var isAlone = true;
            var ordered = isOrderedDescending ? list.ToList() : list.OrderByDescending(x => x)
                .ToList();
            var index = ordered.IndexOf(value);
            if(index == -1)
                throw new Exception("Rank couldn't be found");
            if (index != n - 1)
                isAlone = ordered[index + 1] != value;
            return new Rank(index + 1, isAlone);
        }

        public override string ToString() => Format(this);

        public static string Format(Rank rank)
        {
            return rank.IsAlone ? rank.Value.ToString() : rank.Value + "*";
        }

        public int CompareTo(object obj)
        {
            return Value.CompareTo(((Rank) obj).Value);
        }

        public static bool operator ==(Rank left, Rank right) => left.CompareTo(right) == 0;

        public static bool operator !=(Rank left, Rank right) => !(left == right);

        public static bool operator <(Rank left, Rank right) => left.Value < right.Value;
        public static bool operator >(Rank left, Rank right) => left.Value > right.Value;
        public static bool operator <=(Rank left, Rank right) => left.Value <= right.Value;
        public static bool operator >=(Rank left, Rank right) => left.Value >= right.Value;

        public override bool Equals(object obj)
        {
            return obj is Rank && this == (Rank)obj;
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }
    }
}
