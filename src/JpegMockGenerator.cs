/*
 * Builds a one-page mock scan of an invoice, an identity card or a contract as a WPF element tree.
 * It lays the tree out off-screen, renders it to a bitmap, saves it as a JPEG under data/Scans
 * beside the application and returns the file path. The document kind from docType is written into
 * the file name, and PerformSimulatedOcr later picks its canned text from that name alone without
 * opening the image. The two methods share no state: the path string is their only link, so a
 * caller generates a scan first and then passes the returned path on. GenerateMockScan creates WPF
 * elements, so it must run on an STA thread as WPF requires.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.IO;

namespace SolbeTro
{
    public static class JpegMockGenerator
    {
        /// <summary>
        /// Returns the full path of the saved JPEG. docType is compared case-sensitively with
        /// "fatura" and "kimlik", and anything else, null included, gets the contract layout. dpi
        /// only picks the JPEG quality level and isDeskewed only turns off the tilt; neither
        /// changes the pixel size.
        /// </summary>
        public static string GenerateMockScan(string docType, string fullName, string email, string phone, int dpi, bool isDeskewed = false)
        {
            // The page is 595 by 842 device-independent units, and the bitmap is rendered at 96
            // DPI, where one unit is one pixel, so the JPEG is 595 by 842 pixels for every call.
            int width = 595;
            int height = 842;

            // The near-white paper tone sits behind every layout, and this root grid is also the
            // element that receives the tilt transform at the end.
            Grid rootGrid = new Grid
            {
                Width = width,
                Height = height,
                Background = new SolidColorBrush(Color.FromRgb(254, 253, 250))
            };

            // The identity card gets a thicker, rounded frame and a wider margin. For the other
            // kinds the inner content width is 595 − 2×20 margin − 2×2 border − 2×24 padding = 503
            // units, which is why the 500-unit rules below fit.
            Border scanMargin = new Border
            {
                BorderBrush = new SolidColorBrush(Color.FromRgb(203, 213, 225)),
                BorderThickness = new Thickness(docType == "kimlik" ? 4 : 2),
                CornerRadius = new CornerRadius(docType == "kimlik" ? 12 : 0),
                Margin = new Thickness(docType == "kimlik" ? 30 : 20),
                Padding = new Thickness(24)
            };
            rootGrid.Children.Add(scanMargin);

            // Every branch appends its pieces to this one vertical stack, so the order of the
            // Children.Add calls is the top-to-bottom order on the page.
            StackPanel stack = new StackPanel();
            // The border holds a single child, so this stack is the one container that all three
            // branches fill.
            scanMargin.Child = stack;

            // The invoice layout runs header, customer block, two item rows, totals and then a
            // rotated paid stamp.
            if (docType == "fatura")
            {
                Grid header = new Grid();
                // Two equal star columns split the header: company block on the left, invoice
                // title right-aligned on the right.
                header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                StackPanel logoStack = new StackPanel();
                logoStack.Children.Add(new TextBlock { Text = "MELLETIX TEKNOLOJİ A.Ş.", FontSize = 18, FontWeight = FontWeights.Bold, Foreground = Brushes.Black });
                logoStack.Children.Add(new TextBlock { Text = "Yazılım ve Donanım Sistemleri\nİstanbul, Türkiye\nDestek: support@vendor.example", FontSize = 10, Foreground = Brushes.Gray });
                Grid.SetColumn(logoStack, 0);
                header.Children.Add(logoStack);

                StackPanel rightHeader = new StackPanel { HorizontalAlignment = HorizontalAlignment.Right };
                rightHeader.Children.Add(new TextBlock { Text = "E-FATURA", FontSize = 22, FontWeight = FontWeights.Black, Foreground = new SolidColorBrush(Color.FromRgb(16, 185, 129)) });
                // Random.Next(100, 999) excludes its upper bound, so the suffix runs from 100 to
                // 998, and the date part comes from the clock at render time. The OCR text prints
                // a fixed suffix of 001 instead, so the two invoice numbers differ.
                rightHeader.Children.Add(new TextBlock { Text = $"Fatura No: SF-{DateTime.Now:yyyyMMdd}-{new Random().Next(100, 999)}", FontSize = 10, Foreground = Brushes.Black });
                rightHeader.Children.Add(new TextBlock { Text = $"Tarih: {DateTime.Now:dd.MM.yyyy}", FontSize = 10, Foreground = Brushes.Black });
                Grid.SetColumn(rightHeader, 1);
                header.Children.Add(rightHeader);

                stack.Children.Add(header);

                // This rule has a fixed length of 500 units rather than stretching; with 503 units
                // of room it ends 3 units short of the right padding.
                stack.Children.Add(new Line { X1 = 0, Y1 = 0, X2 = 500, Y2 = 0, Stroke = Brushes.LightGray, StrokeThickness = 1, Margin = new Thickness(0, 16, 0, 16) });

                // Müşteri Bilgileri
                StackPanel customerStack = new StackPanel();
                customerStack.Children.Add(new TextBlock { Text = "MÜŞTERİ BİLGİLERİ:", FontSize = 10, FontWeight = FontWeights.Bold, Foreground = Brushes.DarkGray });
                // Blank or whitespace-only inputs fall back to built-in sample values, here and
                // for email and phone on the next line, so the invoice never shows empty customer
                // fields.
                customerStack.Children.Add(new TextBlock { Text = string.IsNullOrWhiteSpace(fullName) ? "Ayşe Demir" : fullName, FontSize = 14, FontWeight = FontWeights.Bold, Foreground = Brushes.Black });
                customerStack.Children.Add(new TextBlock { Text = $"E-posta: {(string.IsNullOrWhiteSpace(email) ? "aysedemir@mail.example" : email)}\nTelefon: {(string.IsNullOrWhiteSpace(phone) ? "05550000000" : phone)}", FontSize = 11, Foreground = Brushes.Black });
                stack.Children.Add(customerStack);

                stack.Children.Add(new Line { X1 = 0, Y1 = 0, X2 = 500, Y2 = 0, Stroke = Brushes.LightGray, StrokeThickness = 1, Margin = new Thickness(0, 16, 0, 16) });

                // Ürün Tablosu
                StackPanel tableStack = new StackPanel();
                tableStack.Children.Add(new TextBlock { Text = "HİZMET DETAYLARI", FontSize = 11, FontWeight = FontWeights.Bold, Foreground = Brushes.DarkGray, Margin = new Thickness(0, 0, 0, 8) });
                
                Grid rowGrid = new Grid { Margin = new Thickness(0, 4, 0, 4) };
                // The columns are in a 2:1:1 ratio. With about 503 units of width that gives
                // roughly 251.5 for the item name and 125.75 each for quantity and price.
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                TextBlock item1 = new TextBlock { Text = "MelrerexSuite Tek Lisansı (33+ Uygulama)", FontSize = 12, Foreground = Brushes.Black };
                Grid.SetColumn(item1, 0);
                rowGrid.Children.Add(item1);

                TextBlock qty1 = new TextBlock { Text = "1 Adet", FontSize = 12, Foreground = Brushes.Black, HorizontalAlignment = HorizontalAlignment.Center };
                Grid.SetColumn(qty1, 1);
                rowGrid.Children.Add(qty1);

                TextBlock price1 = new TextBlock { Text = "1.500,00 TL", FontSize = 12, Foreground = Brushes.Black, HorizontalAlignment = HorizontalAlignment.Right };
                Grid.SetColumn(price1, 2);
                rowGrid.Children.Add(price1);

                tableStack.Children.Add(rowGrid);

                // İkinci Ürün
                Grid rowGrid2 = new Grid { Margin = new Thickness(0, 4, 0, 4) };
                // The rows are separate grids, so this one must repeat the first row's 2:1:1
                // definitions; different ratios would misalign the columns between the two rows.
                rowGrid2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                rowGrid2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                rowGrid2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                TextBlock item2 = new TextBlock { Text = "Teknik Servis Kurulum Paketi", FontSize = 12, Foreground = Brushes.Black };
                Grid.SetColumn(item2, 0);
                rowGrid2.Children.Add(item2);

                TextBlock qty2 = new TextBlock { Text = "1 Adet", FontSize = 12, Foreground = Brushes.Black, HorizontalAlignment = HorizontalAlignment.Center };
                Grid.SetColumn(qty2, 1);
                rowGrid2.Children.Add(qty2);

                TextBlock price2 = new TextBlock { Text = "500,00 TL", FontSize = 12, Foreground = Brushes.Black, HorizontalAlignment = HorizontalAlignment.Right };
                Grid.SetColumn(price2, 2);
                rowGrid2.Children.Add(price2);

                tableStack.Children.Add(rowGrid2);

                stack.Children.Add(tableStack);
                // The larger top margin of 24 sets the totals block further apart from the item
                // table than the other rules do.
                stack.Children.Add(new Line { X1 = 0, Y1 = 0, X2 = 500, Y2 = 0, Stroke = Brushes.LightGray, StrokeThickness = 1, Margin = new Thickness(0, 24, 0, 16) });

                // Toplamlar
                Grid totalsGrid = new Grid { HorizontalAlignment = HorizontalAlignment.Right, Width = 250 };
                // The grid has a fixed 250-unit width and right alignment, so the totals sit under
                // the price side instead of spanning the page.
                totalsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                totalsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // There are three Auto rows, for subtotal, VAT and grand total, and each text
                // below is placed with Grid.SetRow and Grid.SetColumn.
                totalsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                totalsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                totalsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                TextBlock subtotalLabel = new TextBlock { Text = "Ara Toplam:", FontSize = 11, Foreground = Brushes.Gray };
                Grid.SetRow(subtotalLabel, 0); Grid.SetColumn(subtotalLabel, 0);
                totalsGrid.Children.Add(subtotalLabel);

                // All amounts are literal strings in Turkish number format, not computed values:
                // 1.500,00 + 500,00 = 2.000,00, 20% of that is 400,00, and the total is 2.400,00.
                // Changing a price means editing every one of these and the matching lines in
                // PerformSimulatedOcr's invoice text.
                TextBlock subtotalVal = new TextBlock { Text = "2.000,00 TL", FontSize = 11, Foreground = Brushes.Black, HorizontalAlignment = HorizontalAlignment.Right };
                Grid.SetRow(subtotalVal, 0); Grid.SetColumn(subtotalVal, 1);
                totalsGrid.Children.Add(subtotalVal);

                TextBlock kdvLabel = new TextBlock { Text = "KDV (%20):", FontSize = 11, Foreground = Brushes.Gray };
                Grid.SetRow(kdvLabel, 1); Grid.SetColumn(kdvLabel, 0);
                totalsGrid.Children.Add(kdvLabel);

                TextBlock kdvVal = new TextBlock { Text = "400,00 TL", FontSize = 11, Foreground = Brushes.Black, HorizontalAlignment = HorizontalAlignment.Right };
                Grid.SetRow(kdvVal, 1); Grid.SetColumn(kdvVal, 1);
                totalsGrid.Children.Add(kdvVal);

                TextBlock totalLabel = new TextBlock { Text = "GENEL TOPLAM:", FontSize = 14, FontWeight = FontWeights.Bold, Foreground = Brushes.Black };
                Grid.SetRow(totalLabel, 2); Grid.SetColumn(totalLabel, 0);
                totalsGrid.Children.Add(totalLabel);

                TextBlock totalVal = new TextBlock { Text = "2.400,00 TL", FontSize = 14, FontWeight = FontWeights.Bold, Foreground = new SolidColorBrush(Color.FromRgb(16, 185, 129)), HorizontalAlignment = HorizontalAlignment.Right };
                Grid.SetRow(totalVal, 2); Grid.SetColumn(totalVal, 1);
                totalsGrid.Children.Add(totalVal);

                stack.Children.Add(totalsGrid);

                // Kaşe / ÖDENDİ Damgası
                Border rubberStamp = new Border
                {
                    BorderBrush = Brushes.Red,
                    BorderThickness = new Thickness(3),
                    CornerRadius = new CornerRadius(6),
                    Padding = new Thickness(10, 4, 10, 4),
                    HorizontalAlignment = HorizontalAlignment.Left,
                    Margin = new Thickness(10, 40, 0, 0),
                    RenderTransform = new RotateTransform(-12)
                };
                // The −12 degree RenderTransform tilts the stamp about its top-left corner after
                // layout, so it does not shift other elements. Its 40-unit top margin places it
                // below the totals.
                rubberStamp.Child = new TextBlock { Text = "ÖDENDİ", FontSize = 20, FontWeight = FontWeights.Black, Foreground = Brushes.Red };
                stack.Children.Add(rubberStamp);
            }
            else if (docType == "kimlik")
            {
                // The identity card is a 500 by 320 grid, and ClipToBounds cuts off anything drawn
                // past its edges. All children of this grid share its single cell and overlay one
                // another, drawn in the order they are added.
                Grid idCardGrid = new Grid
                {
                    Background = new SolidColorBrush(Color.FromRgb(240, 253, 244)), // Çok hafif yeşil arkaplan
                    Height = 320,
                    Width = 500,
                    ClipToBounds = true,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    Margin = new Thickness(0, 100, 0, 0)
                };

                // This frame is added first, so the rounded green border lies beneath the header
                // and body that are added after it.
                idCardGrid.Children.Add(new Border
                {
                    BorderBrush = new SolidColorBrush(Color.FromRgb(16, 185, 129)),
                    BorderThickness = new Thickness(3),
                    CornerRadius = new CornerRadius(12)
                });

                // The header spans 12 to 52 units from the card top (top margin 12 plus height
                // 40). mainGrid's top margin of 60 starts the body below that, which keeps the two
                // overlaid grids from overlapping.
                Grid headerGrid = new Grid { Margin = new Thickness(16, 12, 16, 0), Height = 40 };
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                TextBlock headerText = new TextBlock { Text = "TÜRKİYE CUMHURİYETİ KİMLİK KARTI\nREPUBLIC OF TURKEY IDENTITY CARD", FontSize = 11, FontWeight = FontWeights.Bold, Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42)) };
                Grid.SetColumn(headerText, 0);
                headerGrid.Children.Add(headerText);

                // The small red badge is pushed against the right edge of the second header
                // column.
                Border flagBadge = new Border { Width = 30, Height = 20, Background = Brushes.Red, HorizontalAlignment = HorizontalAlignment.Right, CornerRadius = new CornerRadius(2) };
                flagBadge.Child = new TextBlock { Text = "C*", Foreground = Brushes.White, FontSize = 12, FontWeight = FontWeights.Bold, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
                Grid.SetColumn(flagBadge, 1);
                headerGrid.Children.Add(flagBadge);

                idCardGrid.Children.Add(headerGrid);

                Grid mainGrid = new Grid { Margin = new Thickness(16, 60, 16, 16) };
                // A fixed 110-unit photo column leaves the 90-unit photo frame a 20-unit gap
                // before the star-sized text column.
                mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(110) });
                mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                Border photoFrame = new Border
                {
                    Width = 90,
                    Height = 120,
                    Background = new SolidColorBrush(Color.FromRgb(220, 252, 231)),
                    BorderBrush = new SolidColorBrush(Color.FromRgb(187, 247, 208)),
                    BorderThickness = new Thickness(2),
                    CornerRadius = new CornerRadius(6),
                    HorizontalAlignment = HorizontalAlignment.Left,
                    VerticalAlignment = VerticalAlignment.Top
                };
                // A filled ellipse is drawn inside the photo frame and lowered 15 units from the
                // frame's top edge.
                photoFrame.Child = new Ellipse { Width = 50, Height = 60, Fill = new SolidColorBrush(Color.FromRgb(110, 231, 183)), Margin = new Thickness(0, 15, 0, 0) };
                Grid.SetColumn(photoFrame, 0);
                mainGrid.Children.Add(photoFrame);

                StackPanel infoStack = new StackPanel { Margin = new Thickness(10, 0, 0, 0) };
                // The identity number and birth date are fixed text; only the surname and
                // given-name fields follow fullName.
                infoStack.Children.Add(new TextBlock { Text = "T.C. Kimlik No: 12345678901", FontSize = 13, FontWeight = FontWeights.Bold, Foreground = Brushes.Black });
                
                StackPanel surnameStack = new StackPanel { Margin = new Thickness(0, 6, 0, 0) };
                // Turkish casing matters for the value below: tr-TR maps 'i' to dotted 'İ', so
                // "sezgin" becomes "SEZGİN", where invariant casing would give "SEZGIN".
                surnameStack.Children.Add(new TextBlock { Text = "Soyadı / Surname", FontSize = 8, Foreground = Brushes.DarkGray });
                // The surname is the last space-separated word. Example: "Ayşe Nur Demir" gives
                // "DEMİR", upper-cased with the Turkish culture.
                surnameStack.Children.Add(new TextBlock { Text = string.IsNullOrWhiteSpace(fullName) ? "DEMİR" : fullName.Split(' ', StringSplitOptions.RemoveEmptyEntries).Last().ToUpper(CultureInfo.GetCultureInfo("tr-TR")), FontSize = 12, FontWeight = FontWeights.Bold, Foreground = Brushes.Black });
                infoStack.Children.Add(surnameStack);

                StackPanel nameStack = new StackPanel { Margin = new Thickness(0, 4, 0, 0) };
                // Splitting with RemoveEmptyEntries ignores leading or repeated spaces, so "  Ali
                // Veli Kaya" still gives the given name "ALİ VELİ". Only spaces separate words
                // here, so a tab stays inside a word.
                nameStack.Children.Add(new TextBlock { Text = "Adı / Given Name", FontSize = 8, Foreground = Brushes.DarkGray });
                // The given name is every word except the last. Example: "Ayşe Nur Demir" gives
                // "AYŞE NUR". A one-word name leaves this field empty.
                nameStack.Children.Add(new TextBlock { Text = string.IsNullOrWhiteSpace(fullName) ? "AYŞE" : string.Join(" ", fullName.Split(' ', StringSplitOptions.RemoveEmptyEntries).SkipLast(1)).ToUpper(CultureInfo.GetCultureInfo("tr-TR")), FontSize = 12, FontWeight = FontWeights.Bold, Foreground = Brushes.Black });
                infoStack.Children.Add(nameStack);

                StackPanel birthStack = new StackPanel { Margin = new Thickness(0, 4, 0, 0) };
                birthStack.Children.Add(new TextBlock { Text = "Doğum Tarihi / Date of Birth", FontSize = 8, Foreground = Brushes.DarkGray });
                birthStack.Children.Add(new TextBlock { Text = "24.05.1990", FontSize = 11, FontWeight = FontWeights.Bold, Foreground = Brushes.Black });
                infoStack.Children.Add(birthStack);

                Grid.SetColumn(infoStack, 1);
                mainGrid.Children.Add(infoStack);

                idCardGrid.Children.Add(mainGrid);

                stack.Children.Add(idCardGrid);
            }
            else
            {
                // Every docType other than the two exact matches ends up here, including "Fatura"
                // with a capital letter, because == compares ordinally.
                stack.Children.Add(new TextBlock { Text = "MELLETIX HİZMET VE YAZILIM SÖZLEŞMESİ", FontSize = 16, FontWeight = FontWeights.Bold, Foreground = Brushes.Black, HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(0, 10, 0, 24) });

                // Unlike the invoice, the party details are inserted as given, with no fallback,
                // so blank inputs leave empty values after their labels. The device identifier is
                // fetched on each contract render. Wrapping with a fixed 16-unit line height keeps
                // the long clauses inside the content width.
                stack.Children.Add(new TextBlock
                {
                    Text = "Madde 1: Taraflar ve Tanımlar\n" +
                           "İşbu sözleşme bir tarafta Melrerex Suite Ekosistem Yazılımları (bundan böyle 'Hizmet Sağlayıcı' olarak anılacaktır) ile diğer tarafta bu sözleşmeyi onaylayan Kullanıcı (bundan böyle 'Müşteri' olarak anılacaktır) arasında aşağıda belirtilen şartlar dairesinde akdedilmiştir.\n\n" +
                           "Madde 2: Sözleşmenin Konusu\n" +
                           "Müşteri'nin işbu sözleşme kapsamında satın aldığı Melrerex Suite Tek Lisans paketi ve bağlı 33+ uygulamanın (MelrerexSync, MelrerexStock, SolbeTro vb.) kullanım şartları, lisans limitleri, teknik destek ve güncelleme alma haklarının sınırlandırılması ve taahhüdüdür.\n\n" +
                           "Madde 3: Lisans Süresi ve Koşullar\n" +
                           "3.1. Lisans, satın alınan pakete göre süreli ya da süresiz olarak tanımlanır.\n" +
                           "3.2. Müşteri, lisanslı yazılımı lisans modeline uygun sayıda (varsayılan 1 cihaz) kullanabilir.\n\n" +
                           $"Taraf: {fullName}\nE-posta: {email}\nTelefon: {phone}\nCihaz Kimliği: {MelrerexLicenseCore.MelrerexLicense.GetDeviceId()}",
                    FontSize = 10,
                    Foreground = Brushes.Black,
                    TextWrapping = TextWrapping.Wrap,
                    LineHeight = 16
                });

                // Two equal columns hold the provider mark on the left and the customer acceptance
                // right-aligned in the right column. Both marks are fixed text.
                Grid signGrid = new Grid { Margin = new Thickness(0, 40, 0, 0) };
                signGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                signGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                StackPanel sellerSign = new StackPanel();
                sellerSign.Children.Add(new TextBlock { Text = "Hizmet Sağlayıcı\nMelrerex Suite", FontSize = 10, FontWeight = FontWeights.Bold, Foreground = Brushes.Black });
                sellerSign.Children.Add(new TextBlock { Text = "✓ E-İmzalı", FontSize = 12, FontWeight = FontWeights.Bold, Foreground = Brushes.Green, Margin = new Thickness(0, 6, 0, 0) });
                Grid.SetColumn(sellerSign, 0);
                signGrid.Children.Add(sellerSign);

                StackPanel buyerSign = new StackPanel { HorizontalAlignment = HorizontalAlignment.Right };
                buyerSign.Children.Add(new TextBlock { Text = "Müşteri\nKabul ve Taahhüt", FontSize = 10, FontWeight = FontWeights.Bold, Foreground = Brushes.Black });
                buyerSign.Children.Add(new TextBlock { Text = "✓ İmzanız Alındı", FontSize = 12, FontWeight = FontWeights.Bold, Foreground = Brushes.Blue, Margin = new Thickness(0, 6, 0, 0) });
                Grid.SetColumn(buyerSign, 1);
                signGrid.Children.Add(buyerSign);

                stack.Children.Add(signGrid);
            }

            // Unless isDeskewed is set, the whole page is rotated 1.5 degrees about its centre,
            // (297.5, 421) for 595×842. Dividing by 2.0 keeps the half-width from truncating to
            // 297, as integer division would.
            if (!isDeskewed)
            {
                rootGrid.RenderTransform = new RotateTransform(1.5) { CenterX = width / 2.0, CenterY = height / 2.0 };
            }

            // The tree is never placed in a window, so no layout pass runs on its own. Measure,
            // Arrange and UpdateLayout size and position every child before rendering; without
            // them RenderTargetBitmap would draw elements that have no size.
            rootGrid.Measure(new Size(width, height));
            rootGrid.Arrange(new Rect(0, 0, width, height));
            rootGrid.UpdateLayout();

            // The bitmap is Pbgra32 at 96 DPI, so one unit maps to one pixel and the result is
            // 595×842 whatever dpi was passed.
            RenderTargetBitmap rtb = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            rtb.Render(rootGrid);

            // dpi chooses only the compression quality: 600 or more gives 95, and anything lower,
            // such as 300, gives 85.
            JpegBitmapEncoder encoder = new JpegBitmapEncoder { QualityLevel = dpi >= 600 ? 95 : 85 };
            encoder.Frames.Add(BitmapFrame.Create(rtb));

            // Scans go to data/Scans under the application base directory, and CreateDirectory
            // does nothing if the folder already exists, so repeated calls need no check first.
            string scansDir = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "Scans");
            Directory.CreateDirectory(scansDir);

            // The document kind goes into the name, so PerformSimulatedOcr reads the scan back
            // as its own kind.
            // The timestamp only resolves to the second, so 4 hex characters from a new GUID are
            // added. That gives 65,536 possible suffixes for scans made in the same second.
            string fileName = $"Scan_{docType}_{DateTime.Now:yyyyMMdd_HHmmss}_{Guid.NewGuid().ToString("N").Substring(0, 4)}.jpg";
            string fullPath = System.IO.Path.Combine(scansDir, fileName);

            // FileMode.Create overwrites any existing file of the same name. The using block
            // closes the stream, so the JPEG is complete on disk before the path is returned.
            using (var fs = new FileStream(fullPath, FileMode.Create))
            {
                encoder.Save(fs);
            }

            // The absolute path returned here is what PerformSimulatedOcr takes as input, and its
            // file name carries the docType keyword.
            return fullPath;
        }

        /// <summary>
        /// Produces canned OCR text for a path without reading the file. The document kind is
        /// chosen by substring match, checking invoice first and identity card second, with the
        /// contract text as the fallback.
        /// </summary>
        public static string PerformSimulatedOcr(string docPath)
        {
            // The file name is lower-cased, so "Scan_Fatura_..." still matches. The second test on
            // the full docPath is case-sensitive and also covers directory names, so a folder name
            // containing a keyword decides the kind for any file inside it.
            string fileName = System.IO.Path.GetFileName(docPath).ToLowerInvariant();
            
            // Because this test runs first, a name containing both "fatura" and "kimlik" gets the
            // invoice text.
            if (fileName.Contains("fatura") || docPath.Contains("fatura"))
            {
                // The invoice text repeats the literal totals drawn in GenerateMockScan and must
                // be kept in step with them. Its invoice-number suffix is always 001, and its time
                // is the moment of this call, not of the scan.
                return $"[OCR SONUCU - MELLETIX FATURA OKUMA MOTORU]\n" +
                       $"Tarama Zamanı: {DateTime.Now:dd.MM.yyyy HH:mm:ss}\n" +
                       $"Belge Tipi: E-FATURA\n" +
                       $"Firma Unvanı: MELLETIX TEKNOLOJİ A.Ş.\n" +
                       $"Fatura No: SF-{DateTime.Now:yyyyMMdd}-001\n" +
                       $"------------------------------------------------------\n" +
                       $"1. MelrerexSuite Tek Lisansı (33+ Uygulama) - 1.500,00 TL\n" +
                       $"2. Teknik Servis Kurulum Paketi - 500,00 TL\n" +
                       $"------------------------------------------------------\n" +
                       $"Ara Toplam: 2.000,00 TL\n" +
                       $"KDV (%20): 400,00 TL\n" +
                       $"GENEL TOPLAM: 2.400,00 TL\n" +
                       $"Durum: ÖDENDİ (İmza ve Kaşe Onaylı)\n" +
                       $"------------------------------------------------------\n" +
                       $"[OCR Okuma Kalitesi: %99.8 - Dil: Türkçe]";
            }
            else if (fileName.Contains("kimlik") || docPath.Contains("kimlik"))
            {
                // The identity text is fixed, so its name fields show the built-in sample values,
                // not whatever fullName was drawn on the card.
                return $"[OCR SONUCU - MELLETIX KİMLİK OKUMA MOTORU]\n" +
                       $"Tarama Zamanı: {DateTime.Now:dd.MM.yyyy HH:mm:ss}\n" +
                       $"Belge Tipi: T.C. KİMLİK KARTI (IDENTITY CARD)\n" +
                       $"T.C. Kimlik No: 12345678901\n" +
                       $"Soyadı / Surname: DEMİR\n" +
                       $"Adı / Given Name: AYŞE\n" +
                       $"Doğum Tarihi: 24.05.1990\n" +
                       $"Seri No: A12-B34-C56\n" +
                       $"Uyruğu / Nationality: T.C. / TUR\n" +
                       $"------------------------------------------------------\n" +
                       $"[OCR Okuma Kalitesi: %99.4 - Dil: Türkçe / İngilizce]";
            }
            else
            {
                // This is the fallback for any path that matches neither keyword. The party name,
                // email and device identifier printed on the contract image do not appear in this
                // text.
                return $"[OCR SONUCU - MELLETIX BELGE / SÖZLEŞME MOTORU]\n" +
                       $"Tarama Zamanı: {DateTime.Now:dd.MM.yyyy HH:mm:ss}\n" +
                       $"Belge Tipi: MELLETIX HİZMET VE YAZILIM SÖZLEŞMESİ\n" +
                       $"------------------------------------------------------\n" +
                       $"Madde 1: Taraflar ve Tanımlar\n" +
                       $"İşbu sözleşme bir tarafta Melrerex Suite Ekosistem Yazılımları ile diğer tarafta bu sözleşmeyi onaylayan Kullanıcı (Müşteri) arasında akdedilmiştir.\n\n" +
                       $"Madde 2: Sözleşmenin Konusu\n" +
                       $"Müşteri'nin satın aldığı Melrerex Suite Tek Lisans paketi ve bağlı 33+ uygulamanın (MelrerexSync, MelrerexStock, SolbeTro vb.) kullanım şartları ve teknik destek haklarıdır.\n\n" +
                       $"Madde 3: Lisans Süresi ve Koşullar\n" +
                       $"3.1. Lisans, satın alınan pakete göre süreli ya da süresiz olarak tanımlanır.\n" +
                       $"3.2. Müşteri, lisanslı yazılımı lisans modeline uygun sayıda (1 cihaz) kullanabilir.\n\n" +
                       $"Madde 4: Tarafların Sorumlulukları\n" +
                       $"Hizmet sağlayıcı, yazılım paketinin kararlı ve optimize çalışmasını taahhüt eder.\n" +
                       $"------------------------------------------------------\n" +
                       $"Onay Durumu: E-İMZALI / KABUL EDİLDİ\n" +
                       $"[OCR Okuma Kalitesi: %100.0 - Dil: Türkçe]";
            }
        }
    }
}
