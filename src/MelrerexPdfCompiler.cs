/*
 * Writes a PDF by hand from a list of JPEG files, with each image stretched over its own page.
 * Object numbers are set out in advance from the image count. The objects are then written in that
 * order, and the byte offset of each is recorded, which later builds the cross-reference table and
 * trailer. A StreamWriter writes the text and a BinaryWriter writes the raw bytes, both on one
 * FileStream, so each write is flushed before the other writer runs or the position is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SolbeTro
{
    public static class MelrerexPdfCompiler
    {
        /// <summary>
        /// Compiles a list of JPEG images into a PDF file written by hand, one page an image.
        /// </summary>
        public static void CompileImagesToPdf(List<string> imagePaths, string pdfPath)
        {
            using (FileStream fs = new FileStream(pdfPath, FileMode.Create, FileAccess.Write))
            using (StreamWriter sw = new StreamWriter(fs, Encoding.ASCII))
            {
                // Index i holds the byte offset of object i, and slot 0 stands for the free object
                // 0, so entries must be added in object-number order.
                List<long> offsets = new List<long>();

                // Header
                sw.Write("%PDF-1.4\r\n");
                // Flushing here and after every later write keeps fs.Position equal to the bytes
                // written so far, which the recorded offsets rely on.
                sw.Flush();

                int numImages = imagePaths.Count;

                // Object references
                int firstPageObj = 3; 
                // Layout for n images: catalog 1, page tree 2, pages 3..n+2, shared resources n+3,
                // images n+4..2n+3, contents 2n+4..3n+3; with n = 2 that is pages 3-4, resources
                // 5, images 6-7, contents 8-9.
                int resourcesObj = firstPageObj + numImages;
                int firstImageObj = 4 + numImages;
                int firstContentObj = 4 + 2 * numImages;

                // 1. Catalog
                offsets.Add(0);
                offsets.Add(fs.Position);
                sw.Write("1 0 obj\r\n<<\r\n/Type /Catalog\r\n/Pages 2 0 R\r\n>>\r\nendobj\r\n");
                sw.Flush();

                // 2. Pages Node
                offsets.Add(fs.Position);
                sw.Write("2 0 obj\r\n<<\r\n/Type /Pages\r\n/Kids [");
                for (int i = 0; i < numImages; i++)
                {
                    sw.Write($"{firstPageObj + i} 0 R ");
                }
                sw.Write($"]\r\n/Count {numImages}\r\n>>\r\nendobj\r\n");
                sw.Flush();

                // 3. Pages
                for (int i = 0; i < numImages; i++)
                {
                    offsets.Add(fs.Position);
                    int pageNum = firstPageObj + i;
                    int contentNum = firstContentObj + i;
                    
                    // Every page points at the one shared resources object and uses the same fixed
                    // MediaBox, whatever the image's size.
                    sw.Write($"{pageNum} 0 obj\r\n<<\r\n/Type /Page\r\n/Parent 2 0 R\r\n/Resources {resourcesObj} 0 R\r\n/MediaBox [0 0 595 842]\r\n/Contents {contentNum} 0 R\r\n>>\r\nendobj\r\n");
                    sw.Flush();
                }

                // 4. Resources
                offsets.Add(fs.Position);
                sw.Write($"{resourcesObj} 0 obj\r\n<<\r\n/ProcSet [/PDF /ImageC]\r\n/XObject <<\r\n");
                for (int i = 0; i < numImages; i++)
                {
                    sw.Write($"/Im{i} {firstImageObj + i} 0 R\r\n");
                }
                sw.Write(">>\r\n>>\r\nendobj\r\n");
                sw.Flush();

                // 5. Images
                BinaryWriter bw = new BinaryWriter(fs);
                for (int i = 0; i < numImages; i++)
                {
                    offsets.Add(fs.Position);
                    int imgNum = firstImageObj + i;
                    string imgPath = imagePaths[i];
                    
                    var dims = GetJpegDimensions(imgPath);

                    byte[] imageData = File.ReadAllBytes(imgPath);
                    
                    // The JPEG file is embedded unchanged under /DCTDecode, so /Length is its byte
                    // count; one component maps to gray and any other count maps to RGB.
                    sw.Write($"{imgNum} 0 obj\r\n<<\r\n/Type /XObject\r\n/Subtype /Image\r\n/Width {dims.width}\r\n/Height {dims.height}\r\n/ColorSpace {(dims.components == 1 ? "/DeviceGray" : "/DeviceRGB")}\r\n/BitsPerComponent 8\r\n/Filter /DCTDecode\r\n/Length {imageData.Length}\r\n>>\r\nstream\r\n");
                    sw.Flush();

                    // sw was flushed just above, so these bytes land after the stream dictionary
                    // rather than before it.
                    bw.Write(imageData);
                    bw.Flush();

                    sw.Write("\r\nendstream\r\nendobj\r\n");
                    sw.Flush();
                }
                
                // 6. Contents
                for (int i = 0; i < numImages; i++)
                {
                    offsets.Add(fs.Position);
                    int contentObjNum = firstContentObj + i;

                    // cm scales the unit square that Do draws an image into up to 595 by 842, so
                    // the image fills the MediaBox whatever its aspect ratio; q and Q keep that
                    // transform local.
                    string contentText = $"q\r\n595 0 0 842 0 0 cm\r\n/Im{i} Do\r\nQ\r\n";
                    byte[] contentBytes = Encoding.ASCII.GetBytes(contentText);

                    sw.Write($"{contentObjNum} 0 obj\r\n<<\r\n/Length {contentBytes.Length}\r\n>>\r\nstream\r\n");
                    sw.Flush();

                    bw.Write(contentBytes);
                    bw.Flush();

                    sw.Write("\r\nendstream\r\nendobj\r\n");
                    sw.Flush();
                }

                // startxref must give the offset of the "xref" keyword, so the position is read
                // before that keyword is written.
                long startXref = fs.Position;
                sw.Write("xref\r\n");
                // One subsection from object 0 covers all 3n+4 offsets; with no images that is 4.
                sw.Write($"0 {offsets.Count}\r\n");
                sw.Write("0000000000 65535 f\r\n");
                for (int i = 1; i < offsets.Count; i++)
                {
                    // A 10-digit zero-padded offset, generation 00000, n and \r\n make up each
                    // fixed 20-byte entry.
                    sw.Write($"{offsets[i]:D10} 00000 n\r\n");
                }
                
                sw.Flush();
                sw.Write("trailer\r\n");
                sw.Write($"<<\r\n/Size {offsets.Count}\r\n/Root 1 0 R\r\n>>\r\n");
                sw.Write("startxref\r\n");
                sw.Write($"{startXref}\r\n");
                sw.Write("%%EOF\r\n");
                sw.Flush();
            }
        }

        /// <summary>
        /// Scans markers for the first SOF0 to SOF3 header and returns its size and component
        /// count, or 595, 842 and 3 on failure.
        /// </summary>
        private static (int width, int height, int components) GetJpegDimensions(string filePath)
        {
            try
            {
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                using (BinaryReader br = new BinaryReader(fs))
                {
                    // A file that does not begin with the SOI bytes FF D8 gets the default values
                    // without any further scanning.
                    if (br.ReadByte() != 0xFF || br.ReadByte() != 0xD8) return (595, 842, 3);
                    
                    while (fs.Position < fs.Length)
                    {
                        if (br.ReadByte() != 0xFF) continue;
                        byte marker = br.ReadByte();
                        // DA starts the compressed scan data and D9 ends the image, so past either
                        // one no frame header is looked for.
                        if (marker == 0xD9 || marker == 0xDA) break;
                        
                        // The big-endian length counts its own two bytes, so for a length of 16
                        // the seek below skips 14 bytes of payload.
                        int length = (br.ReadByte() << 8) + br.ReadByte();
                        
                        // SOF0 to SOF3 frame headers hold precision, then height, width and the
                        // component count.
                        if (marker >= 0xC0 && marker <= 0xC3)
                        {
                            br.ReadByte(); // precision
                            int height = (br.ReadByte() << 8) + br.ReadByte();
                            int width = (br.ReadByte() << 8) + br.ReadByte();
                            int components = br.ReadByte();
                            return (width, height, components);
                        }
                        else
                        {
                            fs.Seek(length - 2, SeekOrigin.Current);
                        }
                    }
                }
            }
            catch { }
            // Also reached when a read runs past the end of the file, since the empty catch
            // swallows that exception.
            return (595, 842, 3);
        }
    }
}
