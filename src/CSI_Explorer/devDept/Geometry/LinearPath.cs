/*
 * Wraps a list of points, kept by reference, which Region reads directly.
 */
using System.Collections.Generic;

namespace devDept.Geometry
    {
    public class LinearPath
        {
        public List<Point3D> points;
        public LinearPath(List<Point3D> points) {

            this.points = points;
            }

        }
    }
