using System;
using System.Collections.Generic;
using System.IO;
using SolbeTro;

namespace ScanExample
{
    /// <summary>
    /// Does the scanning screen's part: reads each scan back and compiles them into one PDF.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            List<string> paths = new List<string>(args);
            if (paths.Count == 0)
            {
                // Rendering needs WPF, so this branch runs on Windows only.
                foreach (string docType in new[] { "fatura", "kimlik", "sozlesme" })
                {
                    paths.Add(JpegMockGenerator.GenerateMockScan(docType, "Ayşe Nur Demir", "aysedemir@mail.example", "05550000000", 300));
                }
            }

            foreach (string path in paths)
            {
                Console.WriteLine(JpegMockGenerator.PerformSimulatedOcr(path));
            }

            string pdfPath = Path.GetFullPath("scans.pdf");
            MelrerexPdfCompiler.CompileImagesToPdf(paths, pdfPath);
            Console.WriteLine(pdfPath);
        }
    }
}
