// Stand-in for Mono.Android's Android.Graphics: a Bitmap knows its size (read from the PNG or JPEG header by
// BitmapFactory) and keeps the encoded bytes it was decoded from, but holds no pixels; scaling through a Matrix
// gives the scaled size, and Compress writes the encoded bytes.
using System;

namespace Android.Graphics
{
    public class Bitmap
    {
        internal Bitmap(int width, int height, byte[] encoded = null) { Width = width; Height = height; Encoded = encoded; }
        public int Width { get; }
        public int Height { get; }
        internal byte[] Encoded { get; }

        public enum CompressFormat { Png, Jpeg }

        public bool Compress(CompressFormat format, int quality, System.IO.Stream stream)
        {
            if (Encoded == null) return false;
            stream.Write(Encoded, 0, Encoded.Length);
            return true;
        }

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter) =>
            new Bitmap((int)Math.Round(width * (m?.ScaleX ?? 1)), (int)Math.Round(height * (m?.ScaleY ?? 1)), source?.Encoded);
    }

    public static class BitmapFactory
    {
        // Null when the bytes are not a PNG or JPEG image, as Android answers for undecodable data.
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            var d = data.AsSpan(offset, length).ToArray();
            int Be(int at, int n) { int v = 0; for (int i = 0; i < n; i++) v = (v << 8) | d[at + i]; return v; }
            if (d.Length >= 24 && d.AsSpan(0, 8).SequenceEqual(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }))
                return new Bitmap(Be(16, 4), Be(20, 4), d);
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return null;
            for (int p = 2; p + 9 < d.Length;)
            {
                if (d[p] != 0xFF) return null;
                int marker = d[p + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    return new Bitmap(Be(p + 7, 2), Be(p + 5, 2), d);
                p += 2 + Be(p + 2, 2);
            }
            return null;
        }
    }

    public class Matrix
    {
        internal float ScaleX = 1, ScaleY = 1;
        public bool PreScale(float sx, float sy) { ScaleX *= sx; ScaleY *= sy; return true; }
    }

    public struct Color
    {
        readonly int _argb;
        public Color(int argb) { _argb = argb; }
        public byte A => (byte)(_argb >> 24);
        public byte R => (byte)(_argb >> 16);
        public byte G => (byte)(_argb >> 8);
        public byte B => (byte)_argb;

        // Resource color syntax: #RGB, #ARGB, #RRGGBB or #AARRGGBB.
        internal static int ParseArgb(string hex)
        {
            hex = hex.TrimStart('#');
            if (hex.Length <= 4) hex = string.Concat(System.Linq.Enumerable.Select(hex, c => $"{c}{c}"));
            if (hex.Length == 6) hex = "FF" + hex;
            return (int)Convert.ToUInt32(hex, 16);
        }
    }

    public enum TypefaceStyle { Normal, Bold, Italic, BoldItalic }

    public class Typeface
    {
        public static Typeface Default { get; } = new Typeface();
    }
}
