// Stand-in for UnityEngine.Quaternion (no engine here): a rotation, built from Euler angles as Unity does (Z, then X, then Y).
using System;

namespace UnityEngine
{
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            double hx = x * Math.PI / 360.0;
            double hy = y * Math.PI / 360.0;
            double hz = z * Math.PI / 360.0;
            double cx = Math.Cos(hx), sx = Math.Sin(hx);
            double cy = Math.Cos(hy), sy = Math.Sin(hy);
            double cz = Math.Cos(hz), sz = Math.Sin(hz);
            // q = qy * qx * qz
            return new Quaternion(
                (float)(cy * sx * cz + sy * cx * sz),
                (float)(sy * cx * cz - cy * sx * sz),
                (float)(cy * cx * sz - sy * sx * cz),
                (float)(cy * cx * cz + sy * sx * sz));
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        public Vector3 eulerAngles
        {
            get
            {
                double sinX = 2.0 * (w * x - y * z);
                sinX = Math.Max(-1.0, Math.Min(1.0, sinX));
                double ex = Math.Asin(sinX);
                double ey, ez;
                if (Math.Abs(sinX) > 0.9999)
                {
                    ey = Math.Atan2(2.0 * (x * z - w * y), 1.0 - 2.0 * (y * y + z * z)) * -1.0;
                    ez = 0.0;
                }
                else
                {
                    ey = Math.Atan2(2.0 * (x * z + w * y), 1.0 - 2.0 * (x * x + y * y));
                    ez = Math.Atan2(2.0 * (x * y + w * z), 1.0 - 2.0 * (x * x + z * z));
                }
                return new Vector3(Normalize(ex), Normalize(ey), Normalize(ez));
            }
            set
            {
                this = Euler(value.x, value.y, value.z);
            }
        }

        private static float Normalize(double radians)
        {
            double deg = radians * 180.0 / Math.PI;
            deg %= 360.0;
            if (deg < 0.0)
            {
                deg += 360.0;
            }
            return (float)deg;
        }

        public static bool operator ==(Quaternion a, Quaternion b)
        {
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            return dot > 0.999999f;
        }

        public static bool operator !=(Quaternion a, Quaternion b)
        {
            return !(a == b);
        }

        public bool Equals(Quaternion other)
        {
            return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w);
        }

        public override bool Equals(object other)
        {
            return other is Quaternion && Equals((Quaternion)other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y, z, w);
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);
        }
    }
}
