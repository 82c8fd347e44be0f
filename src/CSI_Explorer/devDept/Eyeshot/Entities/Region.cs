/*
 * Polygon entity over a point list. Both constructors keep the given list itself, and
 * ConvertToMesh passes that same list on, so path, region and mesh share one list; Vertices copies
 * it.
 */
using System.Collections.Generic;
using System.Linq;
using devDept.Geometry;

namespace devDept.Eyeshot.Entities
    {
    public class Region:Entity
        {
        public List<Point3D> points;
        public Region(List<Point3D> points)
            {
            this.points = points;
            }
        public Region(LinearPath linearPath)
            {
            this.points = linearPath.points;
            }
        public Mesh ConvertToMesh()
            {
            return new Mesh(this.points);
            }

        public override Point3D[] Vertices => points.ToArray();
        }
    }
