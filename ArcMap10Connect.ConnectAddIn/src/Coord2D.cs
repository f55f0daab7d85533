using System;
using System.Collections.Generic;

namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    /// A mutable pair of X and Y with value equality: two instances are equal when both components
    /// are equal under the default comparer for T. The operators and the hash code follow the same
    /// rule.
    /// </summary>
    public class Coord2D<T> : IEquatable<Coord2D<T>>
    {
        public T X { get; set; }
        public T Y { get; set; }

        public bool Equals(Coord2D<T> other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return EqualityComparer<T>.Default.Equals(X, other.X) && EqualityComparer<T>.Default.Equals(Y, other.Y);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying by 397 before the XOR keeps swapped pairs apart: for int, (1,2)
                // hashes to 397^2 = 399 and (2,1) to 794^1 = 795. unchecked lets the product wrap
                // instead of throwing.
                return (EqualityComparer<T>.Default.GetHashCode(X)*397) ^ EqualityComparer<T>.Default.GetHashCode(Y);
            }
        }

        public static bool operator ==(Coord2D<T> left, Coord2D<T> right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Coord2D<T> left, Coord2D<T> right)
        {
            return !Equals(left, right);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check keeps a derived type from comparing equal to a base instance.
            if (obj.GetType() != GetType()) return false;
            return Equals((Coord2D<T>) obj);
        }
    }
}
