// Stand-in for the XNA framework's math types (XNA is not served here): plain value types with
// public fields, as the library uses them.
namespace Microsoft.Xna.Framework
{
    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y) { X = x; Y = y; }
    }

    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }
    }

    public struct Vector4
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
    }

    /// <summary>
    /// A colour of four bytes, stored red, green, blue, alpha as XNA's SurfaceFormat.Color is.
    /// </summary>
    public struct Color
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;

        public Color(byte r, byte g, byte b, byte a) { R = r; G = g; B = b; A = a; }

        public static Color White { get { return new Color(255, 255, 255, 255); } }
        public static Color CornflowerBlue { get { return new Color(100, 149, 237, 255); } }
    }
}
