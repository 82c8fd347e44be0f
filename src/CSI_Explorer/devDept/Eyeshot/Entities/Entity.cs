/*
 * Drawable base: a colour plus vertices, empty unless a subclass overrides them.
 */
using devDept.Geometry;
namespace devDept.Eyeshot.Entities
    {
    public class Entity
        {
        public System.Drawing.Color Color;
        public virtual Point3D[] Vertices => new Point3D[] { };
        }
    }
