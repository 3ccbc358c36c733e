// Stand-in for FFImageLoading (platform-neutral part): reads the pixel size from the header of a PNG,
// GIF, JPEG, WebP or BMP picture, in place of decoding it.
using System.Drawing;

namespace FFImageLoading.Work
{
    public static class ImageHeader
    {
        public static Size? ReadSize(byte[] d)
        {
            if (d == null || d.Length < 10) return null;

            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
                return new Size(Be32(d, 16), Be32(d, 20));

            if (d[0] == 'G' && d[1] == 'I' && d[2] == 'F')
                return new Size(d[6] | d[7] << 8, d[8] | d[9] << 8);

            if (d.Length >= 26 && d[0] == 'B' && d[1] == 'M')
                return new Size(Le32(d, 18), System.Math.Abs(Le32(d, 22)));

            if (d.Length >= 30 && d[0] == 'R' && d[1] == 'I' && d[8] == 'W' && d[9] == 'E' && d[10] == 'B' && d[11] == 'P')
            {
                if (d[15] == ' ') return new Size((d[26] | d[27] << 8) & 0x3FFF, (d[28] | d[29] << 8) & 0x3FFF);
                if (d[15] == 'L') return new Size(1 + ((d[22] & 0x3F) << 8 | d[21]), 1 + ((d[24] & 0xF) << 10 | d[23] << 2 | (d[22] & 0xC0) >> 6));
                if (d[15] == 'X') return new Size(1 + (d[24] | d[25] << 8 | d[26] << 16), 1 + (d[27] | d[28] << 8 | d[29] << 16));
                return null;
            }

            if (d[0] == 0xFF && d[1] == 0xD8)
            {
                var i = 2;
                while (i + 9 < d.Length && d[i] == 0xFF)
                {
                    var marker = d[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                        return new Size(d[i + 7] << 8 | d[i + 8], d[i + 5] << 8 | d[i + 6]);
                    i += 2 + (d[i + 2] << 8 | d[i + 3]);
                }
            }

            return null;
        }

        private static int Be32(byte[] d, int i) => d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];

        private static int Le32(byte[] d, int i) => d[i] | d[i + 1] << 8 | d[i + 2] << 16 | d[i + 3] << 24;
    }
}
