/*
 * A Mesh is a Region over the same point list and adds nothing.
 */
using System.Collections.Generic;
using devDept.Geometry;
namespace devDept.Eyeshot.Entities
    {
    public  class Mesh:Region
        {
        public Mesh(List<Point3D> points) : base( points)        {        }
        }
    }
