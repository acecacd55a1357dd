/*
 * Checks that PerformSimulatedOcr chooses its text only from the file's name. "fatura" gives
 * invoice text, "kimlik" gives ID-card text, and any other name gives contract text. Matching
 * ignores case, and "fatura" is checked before "kimlik".
 */
using Xunit;

namespace SolbeTro.Tests
{
    public class SimulatedOcrTests
    {
        private const string InvoiceKind = "Belge Tipi: E-FATURA";
        private const string IdCardKind = "Belge Tipi: T.C. KİMLİK KARTI";
        private const string ContractKind = "Belge Tipi: MELLETIX HİZMET VE YAZILIM SÖZLEŞMESİ";

        [Fact]
        public void EachKindOfPathGetsItsOwnText()
        {
            Assert.Contains(InvoiceKind, JpegMockGenerator.PerformSimulatedOcr("/scans/fatura_01.jpg"));
            Assert.Contains(IdCardKind, JpegMockGenerator.PerformSimulatedOcr("/scans/kimlik_01.jpg"));
            Assert.Contains(ContractKind, JpegMockGenerator.PerformSimulatedOcr("/scans/scan_01.jpg"));
        }

        [Fact]
        public void FileNameMatchesWhateverItsCaseAndInvoiceWinsOverIdCard()
        {
            Assert.Contains(IdCardKind, JpegMockGenerator.PerformSimulatedOcr("/scans/Scan_KIMLIK.JPG"));
            // A name holding both words gets the invoice text.
            Assert.Contains(InvoiceKind, JpegMockGenerator.PerformSimulatedOcr("/scans/kimlik_fatura.jpg"));
        }
    }
}
