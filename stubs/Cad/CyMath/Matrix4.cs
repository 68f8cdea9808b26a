// Stands in for the host's math library: 4x4 affine matrix (column vectors, translation in column 3).
using System;

namespace Cad.CyMath
{
    [Serializable]
    public class Matrix4
    {
        public readonly double[,] m = new double[4, 4];

        public Matrix4() { for (int i = 0; i < 4; i++) m[i, i] = 1; }
        public Matrix4(Matrix4 o) { Array.Copy(o.m, m, 16); }

        public static Matrix4 identityMatrix => new Matrix4();

        public double this[int row, int col] { get => m[row, col]; set => m[row, col] = value; }

        public Vector3 Origin
        {
            get => new Vector3(m[0, 3], m[1, 3], m[2, 3]);
            set { m[0, 3] = value.x; m[1, 3] = value.y; m[2, 3] = value.z; }
        }

        public static Matrix4 CreateTranslation(Vector3 t) => new Matrix4 { Origin = t };

        public static Matrix4 CreateScale(double sx, double sy, double sz)
        {
            var r = new Matrix4();
            r.m[0, 0] = sx; r.m[1, 1] = sy; r.m[2, 2] = sz;
            return r;
        }

        // Rotation by angle about the axis through center (right hand rule).
        // As in the host, a positive angle turns clockwise looking down the axis.
        public static Matrix4 CreateRotation(Vector3 center, Vector3 axis, double angle)
        {
            Vector3 k = axis.Normalized();
            double c = Math.Cos(angle), s = -Math.Sin(angle), t = 1 - c;
            var r = new Matrix4();
            r.m[0, 0] = t * k.x * k.x + c; r.m[0, 1] = t * k.x * k.y - s * k.z; r.m[0, 2] = t * k.x * k.z + s * k.y;
            r.m[1, 0] = t * k.x * k.y + s * k.z; r.m[1, 1] = t * k.y * k.y + c; r.m[1, 2] = t * k.y * k.z - s * k.x;
            r.m[2, 0] = t * k.x * k.z - s * k.y; r.m[2, 1] = t * k.y * k.z + s * k.x; r.m[2, 2] = t * k.z * k.z + c;
            r.Origin = center - r.TransformVector(center);
            return r;
        }

        public void InitXRotated(double angle) { Array.Copy(CreateRotation(Vector3.zeroVector, Vector3.unitX, angle).m, m, 16); }

        public Vector3 Transform(Vector3 p) => new Vector3(
            m[0, 0] * p.x + m[0, 1] * p.y + m[0, 2] * p.z + m[0, 3],
            m[1, 0] * p.x + m[1, 1] * p.y + m[1, 2] * p.z + m[1, 3],
            m[2, 0] * p.x + m[2, 1] * p.y + m[2, 2] * p.z + m[2, 3]);

        public Vector3 TransformVector(Vector3 v) => new Vector3(
            m[0, 0] * v.x + m[0, 1] * v.y + m[0, 2] * v.z,
            m[1, 0] * v.x + m[1, 1] * v.y + m[1, 2] * v.z,
            m[2, 0] * v.x + m[2, 1] * v.y + m[2, 2] * v.z);

        public static Matrix4 operator *(Matrix4 a, Matrix4 b)
        {
            var r = new Matrix4();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    double s = 0;
                    for (int k = 0; k < 4; k++) s += a.m[i, k] * b.m[k, j];
                    r.m[i, j] = s;
                }
            return r;
        }

        // Inverse of the affine matrix (linear part by cofactors, then the translation).
        public Matrix4 Inverse()
        {
            double a = m[0, 0], b = m[0, 1], c = m[0, 2], d = m[1, 0], e = m[1, 1], f = m[1, 2], g = m[2, 0], h = m[2, 1], i = m[2, 2];
            double det = a * (e * i - f * h) - b * (d * i - f * g) + c * (d * h - e * g);
            if (Math.Abs(det) < 1e-18) throw new InvalidOperationException("Matrix is singular.");
            var r = new Matrix4();
            r.m[0, 0] = (e * i - f * h) / det; r.m[0, 1] = (c * h - b * i) / det; r.m[0, 2] = (b * f - c * e) / det;
            r.m[1, 0] = (f * g - d * i) / det; r.m[1, 1] = (a * i - c * g) / det; r.m[1, 2] = (c * d - a * f) / det;
            r.m[2, 0] = (d * h - e * g) / det; r.m[2, 1] = (b * g - a * h) / det; r.m[2, 2] = (a * e - b * d) / det;
            r.Origin = -r.TransformVector(Origin);
            return r;
        }

        // Splits the matrix into scale, translation, rotation (Euler angles about x, y, z, applied in that order) and
        // skew (dot products of the unit column axes xy, xz, yz).
        public static void Decompose(Matrix4 matrix, Vector3 scale, Vector3 translation, Vector3 rotation, Vector3 skew)
        {
            Vector3 cx = new Vector3(matrix.m[0, 0], matrix.m[1, 0], matrix.m[2, 0]);
            Vector3 cy = new Vector3(matrix.m[0, 1], matrix.m[1, 1], matrix.m[2, 1]);
            Vector3 cz = new Vector3(matrix.m[0, 2], matrix.m[1, 2], matrix.m[2, 2]);
            scale.CopyValuesFrom(new Vector3(cx.Length, cy.Length, cz.Length));
            translation.CopyValuesFrom(matrix.Origin);
            Vector3 ux = cx.Normalized(), uy = cy.Normalized(), uz = cz.Normalized();
            skew.CopyValuesFrom(new Vector3(ux.Dot(uy), ux.Dot(uz), uy.Dot(uz)));
            double ry = Math.Asin(Math.Max(-1, Math.Min(1, -ux.z)));
            double rx, rz;
            if (Math.Abs(Math.Cos(ry)) > 1e-9) { rx = Math.Atan2(uy.z, uz.z); rz = Math.Atan2(ux.y, ux.x); }
            else { rx = Math.Atan2(-uz.y, uy.y); rz = 0; }
            rotation.CopyValuesFrom(new Vector3(rx, ry, rz));
        }
    }
}
