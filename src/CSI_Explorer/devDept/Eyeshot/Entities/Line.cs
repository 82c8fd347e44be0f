/*
 * Segment entity with two endpoints; each read of Vertices returns a new array holding P1 and then
 * P2.
 */
using devDept.Geometry;
namespace devDept.Eyeshot.Entities
    {
    public class Line:Entity
        {
        public Point3D P1;
        public Point3D P2;
        public Line(Point3D point3D1, Point3D point3D2)
            {
            this.P1 = point3D1;
            this.P2 = point3D2;
            }

        public override Point3D[] Vertices => new Point3D[] {P1,P2};
        }
    }
