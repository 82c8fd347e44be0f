/*
 * Mutable 3D point with value equality: two points are equal when X, Y and Z match exactly. The
 * hash combines the three coordinate hashes in order, so equal points hash alike. The == operator
 * goes through the default equality comparer, so two nulls are equal and null never equals a
 * point. Because comparison is exact, a point holding NaN does not equal even itself.
 */
using System;
using System.Collections.Generic;



namespace devDept.Geometry {
    public class Point3D: IEquatable<Point3D> {
        public double X;
        public double Y;
        public double Z;

        public Point3D(double x, double y, double z) {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        public override bool Equals(object obj) {
            return Equals(obj as Point3D);
        }

        public bool Equals(Point3D other) {
            return other != null &&
                   this.X == other.X &&
                   this.Y == other.Y &&
                   this.Z == other.Z;
        }

        public override int GetHashCode() {
            var hashCode = 1478668504 + this.X.GetHashCode();
            hashCode = hashCode * -1521134295 + this.Y.GetHashCode();
            hashCode = hashCode * -1521134295 + this.Z.GetHashCode();
            return hashCode;
        }

        public static bool operator ==(Point3D left, Point3D right) {
            return EqualityComparer<Point3D>.Default.Equals(left, right);
        }

        public static bool operator !=(Point3D left, Point3D right) {
            return !(left == right);
        }
    }
}
