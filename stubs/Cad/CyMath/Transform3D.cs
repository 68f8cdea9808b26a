// Stands in for the host's math library: placement of an object as an affine 4x4 matrix.
using System;

namespace Cad.CyMath
{
    [Serializable]
    public class Transform3D
    {
        public Matrix4 Matrix { get; set; } = new Matrix4();

        public Transform3D() { }
        public Transform3D(Transform3D t) { Matrix = new Matrix4(t.Matrix); }
        public Transform3D(Matrix4 m) { Matrix = new Matrix4(m); }

        public Matrix4 InverseMatrix => Matrix.Inverse();

        // Every operation acts in world coordinates, after what the transform already does.
        public void Transform(Matrix4 m) => Matrix = m * Matrix;
        public void Move(double dx, double dy, double dz) => Move(new Vector3(dx, dy, dz));
        public void Move(Vector3 v) => Transform(Matrix4.CreateTranslation(v));
        public void MoveTo(Vector3 p) => Matrix.Origin = p;
        public void Rotate(Vector3 center, Vector3 axis, double angle) => Transform(Matrix4.CreateRotation(center, axis, angle));
        public void Scale(double sx, double sy, double sz = 1) => Transform(Matrix4.CreateScale(sx, sy, sz));

        public void CopyValuesTo(Transform3D t) => t.Matrix = new Matrix4(Matrix);
    }
}
