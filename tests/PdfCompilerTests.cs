/*
 * Checks CompileImagesToPdf by writing crafted byte arrays to files, compiling them and reading
 * the PDF back as Latin-1 text, where each byte is one char. Because of that, string offsets equal
 * byte offsets, so xref offsets can be checked with Substring. Regexes then pull out page, image
 * and cross-reference parts. xUnit builds a new instance for each test, so each test gets its own
 * temp folder, which Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace SolbeTro.Tests
{
    public class PdfCompilerTests : IDisposable
    {
        private readonly string folder = Directory.CreateTempSubdirectory("solbetro").FullName;

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void EachJpegBecomesAPageWithItsSizeAndBytes()
        {
            // Three components should give /DeviceRGB and one should give /DeviceGray, each
            // keeping the width and height from the SOF0 header.
            byte[] first = Jpeg(640, 480, 3);
            byte[] second = Jpeg(300, 200, 1);

            string pdf = Compile(first, second);

            Assert.Equal(2, Regex.Matches(pdf, @"/Type /Page\r\n").Count);
            Assert.Contains("/Count 2", pdf);
            List<Match> images = ImageObjects(pdf);
            Assert.Equal(2, images.Count);
            Assert.Equal(("640", "480", "/DeviceRGB"), (images[0].Groups["w"].Value, images[0].Groups["h"].Value, images[0].Groups["cs"].Value));
            Assert.Equal(("300", "200", "/DeviceGray"), (images[1].Groups["w"].Value, images[1].Groups["h"].Value, images[1].Groups["cs"].Value));
            // The stream must hold the file's bytes unchanged, so the JPEG is embedded and not
            // re-encoded.
            Assert.Equal(Encoding.Latin1.GetString(first), images[0].Groups["data"].Value);
            Assert.Equal(Encoding.Latin1.GetString(second), images[1].Groups["data"].Value);

            // startxref points at "xref", and each entry at its "N 0 obj".
            int startXref = int.Parse(Regex.Match(pdf, @"startxref\r\n(\d+)").Groups[1].Value);
            Assert.StartsWith("xref\r\n", pdf.Substring(startXref));
            MatchCollection entries = Regex.Matches(pdf, @"(\d{10}) 00000 n\r\n");
            // The test expects three fixed objects plus three per image. With two images that is 9
            // in-use entries, numbered 1 to 9 in order. Entry 0 is a free entry, not an "n" entry,
            // so the regex skips it.
            Assert.Equal(3 + 3 * 2, entries.Count);
            for (int i = 0; i < entries.Count; i++)
            {
                Assert.StartsWith($"{i + 1} 0 obj\r\n", pdf.Substring(int.Parse(entries[i].Groups[1].Value)));
            }
        }

        [Fact]
        public void AFileThatIsNotAJpegGetsTheA4Size()
        {
            string pdf = Compile(Encoding.ASCII.GetBytes("not a jpeg"));

            Match image = Assert.Single(ImageObjects(pdf));
            // Without a readable SOF0 header, the image gets 595 by 842, which is A4 in points.
            Assert.Equal(("595", "842"), (image.Groups["w"].Value, image.Groups["h"].Value));
        }

        /// <summary>
        /// Writes each image to a file, compiles them and returns the PDF, one char a byte.
        /// </summary>
        private string Compile(params byte[][] images)
        {
            List<string> paths = new List<string>();
            for (int i = 0; i < images.Length; i++)
            {
                paths.Add(Path.Combine(folder, $"image{i}.jpg"));
                File.WriteAllBytes(paths[i], images[i]);
            }
            string pdfPath = Path.Combine(folder, "out.pdf");
            MelrerexPdfCompiler.CompileImagesToPdf(paths, pdfPath);
            return Encoding.Latin1.GetString(File.ReadAllBytes(pdfPath));
        }

        private static List<Match> ImageObjects(string pdf)
        {
            // Singleline lets .*? run across lines. Being lazy, each match ends at its own
            // endstream, so two images never merge into one match.
            return Regex.Matches(pdf, @"/Width (?<w>\d+)\r\n/Height (?<h>\d+)\r\n/ColorSpace (?<cs>/\w+)\r\n.*?stream\r\n(?<data>.*?)\r\nendstream", RegexOptions.Singleline).ToList();
        }

        /// <summary>
        /// The least JPEG the compiler reads: SOI, an APP0 segment to skip, a SOF0 header with
        /// the given number of components, EOI.
        /// </summary>
        private static byte[] Jpeg(int width, int height, int components)
        {
            // The SOF0 length counts its own two bytes, precision, height, width and component
            // count (8), plus 3 per component. For example, 3 components give 17. Height and width
            // are big-endian, so 480 becomes 0x01, 0xE0. The APP0 length of 6 covers only its
            // length bytes and four payload bytes, which the compiler must skip by length.
            List<byte> jpeg = new List<byte>
            {
                0xFF, 0xD8,
                0xFF, 0xE0, 0x00, 0x06, 0x4A, 0x46, 0x49, 0x46,
                0xFF, 0xC0, 0x00, (byte)(8 + 3 * components), 0x08, (byte)(height >> 8), (byte)height, (byte)(width >> 8), (byte)width,
                (byte)components
            };
            for (int c = 1; c <= components; c++)
            {
                // Each component gets id c, sampling 1x1 and quantization table 0.
                jpeg.AddRange(new byte[] { (byte)c, 0x11, 0x00 });
            }
            jpeg.AddRange(new byte[] { 0xFF, 0xD9 });
            return jpeg.ToArray();
        }
    }
}
