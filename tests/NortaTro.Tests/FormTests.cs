extern alias server;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using NortaTro.Controls;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Views;
using NortaTro.Views.FormPages;
using UglyToad.PdfPig;
using Xamarin.Forms;
using Xunit;
using CartLine = server::NortaTro.Server.CartLine;
using Data = server::NortaTro.Server.Data;

namespace NortaTro.Tests
{
    /// <summary>The form an item asks for before it goes into the cart (the seed's sign, paint, restricted key, lock cylinder,
    /// charger and interior door), its PDF and the cart line that carries it; LPARK's paint in the server cart lacks its form.</summary>
    [Collection("Phone")]
    public class FormTests : IDisposable
    {
        readonly PhoneFixture fixture;
        readonly string serverCart = JsonSerializer.Serialize(Data.Current.CartLines);
        readonly string photo = Path.Combine(Path.GetTempPath(), "form-" + Guid.NewGuid().ToString("N") + ".png");

        public FormTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
            File.WriteAllBytes(photo, new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            fixture.SignIn("JSMITH", "Parts#2024go");
        }

        public void Dispose()
        {
            fixture.Run(() =>
            {
                App.Database.ClearShoppingCart();
                Xamarin.Essentials.Preferences.Remove("FORM");
            });
            fixture.SignOut();
            // The cart pages saved the carts on the server, and sign-out cleared an empty one.
            Data.Current.CartLines.Clear();
            Data.Current.CartLines.AddRange(JsonSerializer.Deserialize<List<CartLine>>(serverCart));
            File.Delete(photo);
        }

        /// <summary>Back to the home page, searches the words and taps Add to cart on the first result.</summary>
        string AddFromResults(string words)
        {
            fixture.Search(words);
            return fixture.Send("tap #1 \"Add to cart\"");
        }

        /// <summary>Answers the sign form's required questions.</summary>
        void AnswerSign(string width)
        {
            fixture.Send("type \"As it should read\" \"EXIT THIS WAY\"");
            fixture.Send($"type \"Width (in)\" {width}");
            fixture.Send("pick \"Select mounting\" Wall");
            fixture.Send("tap Blue");
            fixture.Send("type Notes \"Store: 0100 east wall\"");
        }

        void AttachPhoto()
        {
            fixture.Send("tap Upload");
            fixture.Send($"answer \"{AppResources.PickFromPhotos}\"");
            fixture.Send("answer " + photo);
        }

        /// <summary>The words of the PDF the PDF page shows.</summary>
        string PdfText()
        {
            var page = Assert.IsType<FormsPDFView>(fixture.Page);
            var path = fixture.Run(() => page.FindByName<PdfWebView>("PDFView").Uri);
            using var document = PdfDocument.Open(path);
            return string.Join(" ", document.GetPages().SelectMany(p => p.GetWords()).Select(w => w.Text));
        }

        /// <summary>The cart's lines: item, quantity and the files attached.</summary>
        List<(string, double, string)> Cart() => fixture.Run(() => App.Database.GetCurrentCartOrder()?.LineItemBOs?
            .Select(l => (l.ItemID, l.QTY, string.Join("|", l.FilePath.Where(f => !string.IsNullOrWhiteSpace(f))))).ToList()) ?? new List<(string, double, string)>();

        [Fact]
        public void SignFromTheResultsAsksItsQuestionsThenShowsTheAnswersAsAPdfThatTheCartLineCarries()
        {
            AddFromResults("sign");
            Assert.Equal("Sign Request Form", Assert.IsType<DynamicForms>(fixture.Page).Title);
            AnswerSign("24");
            fixture.Send("pick Front on");
            fixture.Send("type MM/DD/YYYY 05/30/2024");
            AttachPhoto();
            var said = fixture.Send("tap \"Submit and Add to Cart\"");
            Assert.Contains("[alert] Proceed: Text on the sign:EXIT THIS WAY\nWidth (in):24\nMounting:Wall\nColour:Blue\nPrinted faces:Front\n"
                + "Needed by:05/30/2024\nNotes:Store: 0100 east wall\nPhoto of the wall:", said);
            fixture.Send("answer OK");

            var text = PdfText();
            Assert.Contains("Sign Request Form", text);
            Assert.Contains("Mounting Wall", text);
            Assert.Contains("Printed faces Front", text);
            var hosted = Data.Current.Uploads.Keys.Last(k => k.EndsWith(".png"));
            Assert.Contains("ImageURL:https://files.example/" + hosted, text.Replace(" ", ""));
            var line = Assert.Single(Cart());
            Assert.Equal(("W01-700101", 1.0), (line.Item1, line.Item2));
            Assert.EndsWith(".pdf", line.Item3);
            Assert.StartsWith("%PDF", System.Text.Encoding.ASCII.GetString(Data.Current.Uploads[line.Item3], 0, 4));
            fixture.Send("tap \"" + AppResources.ProceedToCart + "\"");
            Assert.IsType<ShoppingCartScreen>(fixture.Page);
        }

        [Fact]
        public void KeyBlankOpensTheKeyFormWithTheSuppliersValuesAndGoesIntoTheCartWithItsPdf()
        {
            AddFromResults("restricted key");
            Assert.IsType<ObrorelForm_Key>(fixture.Page);
            Assert.Contains("Picker Department_Picker = \"\" [Select a department] of Front End | Pharmacy | Receiving", fixture.Send("show"));
            fixture.Send("type StoreNo_Entry 0100");
            fixture.Send("pick Department_Picker Pharmacy");
            fixture.Send("pick KeyBandColor_Picker Blue");
            fixture.Send("tap Key");
            fixture.Send("type QTY_Entry 2");
            fixture.Send("type KeyNo_Entry 12345");
            fixture.Send($"tap \"{AppResources.SubmitCart}\"");
            fixture.Send("answer OK");

            var text = PdfText();
            Assert.Contains(AppResources.ObrorelKeyForm, text);
            Assert.Contains("W12345", text);
            var line = Assert.Single(Cart());
            Assert.Equal(("W01-700201", 2.0), (line.Item1, line.Item2));
            Assert.EndsWith(".pdf", line.Item3);
        }

        [Fact]
        public void LockCylinderOpensTheLockFormWhoseLockStyleIsOneOfTheSuppliers()
        {
            AddFromResults("lock cylinder");
            Assert.IsType<ObrorelForm_Lock>(fixture.Page);
            fixture.Send("type StoreNo_Entry 0100");
            fixture.Send("pick Department_Picker \"Front End\"");
            fixture.Send("pick KeyBandColor_Picker Red");
            fixture.Send("pick Lock_Type Mortise");
            fixture.Send("type KeyNo_Entry 12345");
            fixture.Send("type LockStyle_Entry storeroom");
            fixture.Send("tap #1");
            var said = fixture.Send("tap Submit");
            Assert.Contains("Lock Style : LC-200 Storeroom", said);
            fixture.Send("answer OK");

            Assert.Contains("LC-200 Storeroom", PdfText());
            Assert.EndsWith(".pdf", Assert.Single(Cart()).Item3);
        }

        [Fact]
        public void BatteryOpensTheBatteryFormAndASerialOfARecentUnitGoesIntoTheCart()
        {
            AddFromResults("pallet charger");
            Assert.Equal("Charger Form", Assert.IsType<EnersysForm>(fixture.Page).Title);
            fixture.Send("type Eg:0001 0100");
            fixture.Send("type Eg:RRJ023378 CZL012345");
            Assert.Contains($"{AppResources.SerialNumber} : CZL012345", fixture.Send("tap SubmitButton"));
            fixture.Send("answer OK");

            Assert.Contains("CZL012345", PdfText());
            Assert.Equal("W01-700301", Assert.Single(Cart()).Item1);
        }

        [Fact]
        public void InteriorDoorOpensTheSwingDoorFormWhoseHardwareComesFromTheDoorLocation()
        {
            AddFromResults("interior door");
            Assert.Equal("BREAK ROOM", Assert.IsType<SwingForm_Door>(fixture.Page).Title);
            fixture.Send("pick \"Left hand\" on");
            fixture.Send("pick Hinge on");
            fixture.Send("tap Submit");
            Assert.Contains("Label \"Left Hand\"", fixture.Send("show"));
            fixture.Send("tap Yes");

            var text = PdfText();
            Assert.Contains(AppResources.SwingDoorForm, text);
            Assert.Contains("4.5 in ball bearing, 3 per door", text);
            Assert.Equal("W01-700401", Assert.Single(Cart()).Item1);
        }

        /// <summary>The chase door form (its work order and store those of the work order set): its answers required, then its
        /// PDF, which the cart line carries.</summary>
        [Fact]
        public void ChaseDoorOpensItsFormWhosePdfTheCartLineCarries()
        {
            fixture.SetWorkOrder();
            AddFromResults("chase door");
            fixture.Send("type Width_Entry 36");
            Assert.Contains("[toast] " + AppResources.Pleasefillallrequiredfields, fixture.Send("tap SubmitButton"));
            fixture.Send("type Height_Entry 84");
            foreach (var check in new[] { "JambMount_Check", "SixInch_Check", "Cooler_Check", "No1_Check", "Yes2_Check" })
            {
                fixture.Send("tap " + check);
            }
            fixture.Send("tap SubmitButton");
            fixture.Send("answer OK");

            var text = PdfText();
            Assert.Contains(AppResources.ChaseDoorForm, text);
            Assert.Contains("36 x 84", text);
            fixture.Send("tap OkButton");
            var line = Assert.Single(Cart());
            Assert.Equal("W01-700501", line.Item1);
            Assert.EndsWith(".pdf", line.Item3);
        }

        [Fact]
        public void FormPdfIsDownloadedToTheAppsDocuments()
        {
            AddFromResults("pallet charger");
            fixture.Send("type Eg:0001 0100");
            fixture.Send("type Eg:RRJ023378 CZL012345");
            fixture.Send("tap SubmitButton");
            fixture.Send("answer OK");

            var folder = Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "PDF_Downloads");
            var before = Directory.Exists(folder) ? Directory.GetFiles(folder).Length : 0;
            var said = fixture.Send("tap DownloadPDF_Btn");
            for (int i = 0; i < 50 && (!Directory.Exists(folder) || Directory.GetFiles(folder).Length == before); i++)
            {
                Thread.Sleep(100);
            }
            var file = Directory.GetFiles(folder).OrderBy(File.GetLastWriteTimeUtc).Last();
            Assert.StartsWith("Charger_Form_", Path.GetFileName(file));
            Assert.StartsWith("%PDF", File.ReadAllText(file));
            Assert.Contains("[toast] " + AppResources.DownloadComplete, said + fixture.Send("show"));
            File.Delete(file);
        }

        /// <summary>LPARK's paint came into the cart without its form: its line offers the form, whose PDF the server line then
        /// carries.</summary>
        [Fact]
        public void CartLineWithoutItsFormTakesItFromAddForm()
        {
            fixture.SignOut();
            fixture.SignIn("LPARK", "Form#2024go");
            fixture.Send("tap CartIcon");
            fixture.Send("tap \"Paint Match\"");
            Assert.Equal("Paint Match Form", Assert.IsType<DynamicForms>(fixture.Page).Title);
            fixture.Send("type \"From the label\" SW-7005");
            fixture.Send("pick Finish Satin");
            AttachPhoto();
            fixture.Send("tap \"Update Cart\"");
            fixture.Send("answer OK");
            Assert.Contains("Colour code SW-7005", PdfText());
            fixture.Send("tap \"Update Cart\"");

            Assert.IsType<ShoppingCartScreen>(fixture.Page);
            Assert.DoesNotContain("Button \"Paint Match\"", fixture.Send("show"));
            var line = Data.Current.CartLines.Single(l => l.UserID == "LPARK");
            Assert.EndsWith(".pdf", Assert.Single(line.FilePath));
            Assert.Empty(fixture.Run(() => App.Database.GetItemWithoutFormTables()));
        }

        /// <summary>At submit, the cart lists the lines without their form; OK opens the first one's form, as add form does.</summary>
        [Fact]
        public void SubmitOfACartWithALineWithoutItsFormListsItAndOpensItsForm()
        {
            fixture.SignOut();
            fixture.SignIn("LPARK", "Form#2024go");
            fixture.Send("tap CartIcon");
            fixture.Send("tap SubmitButton");
            Assert.IsType<ItemWithoutFormsPopup>(fixture.Phone.Screen.Top);
            Assert.Contains("W01-700102 Paint Match", fixture.Send("show"));
            fixture.Send("tap OK");

            Assert.Equal("Paint Match Form", Assert.IsType<DynamicForms>(fixture.Page).Title);
            Assert.Contains("Button \"Delete Item\"", fixture.Send("show"));
        }

        /// <summary>The dynamic form's required answers: a text, an untouched prefill, a mandatory attachment; and the special
        /// forms' own.</summary>
        [Fact]
        public void SubmitWithARequiredAnswerEmptyIsRefusedAndAddsNothing()
        {
            AddFromResults("sign");
            Assert.Contains("[toast] Please fill all the required fields", fixture.Send("tap \"Submit and Add to Cart\""));
            AnswerSign("24");
            fixture.Send("type Notes \"Store: \"");
            Assert.Contains("[toast] Please fill all the required fields", fixture.Send("tap \"Submit and Add to Cart\""));

            AddFromResults("paint");
            fixture.Send("type \"From the label\" SW-7005");
            fixture.Send("pick Finish Satin");
            Assert.Contains("[toast] Please fill all the required fields", fixture.Send("tap \"Submit and Add to Cart\""));

            AddFromResults("restricted key");
            fixture.Send("type StoreNo_Entry 0100");
            Assert.Contains("[toast] " + AppResources.Pleasefillallrequiredfields, fixture.Send($"tap \"{AppResources.SubmitCart}\""));

            AddFromResults("interior door");
            Assert.Contains($"[alert] {AppResources.Alert}: {AppResources.Youmustbeselectaswingdoor}", fixture.Send("tap Submit"));
            fixture.Send("answer OK");
            Assert.Empty(Cart());
        }

        [Fact]
        public void NumberAnswerMustBeANumberWithinItsLimitsAndATextNoLongerThanItsMaximum()
        {
            AddFromResults("sign");
            AnswerSign("60");
            Assert.Contains("[toast] Enter number from 6 to 48 for Width (in)", fixture.Send("tap \"Submit and Add to Cart\""));
            Assert.Contains("[toast] Enter Valid Number", fixture.Send("type \"Width (in)\" 2x"));
            fixture.Send("type \"Width (in)\" 48");
            fixture.Send("type \"As it should read\" \"" + new string('A', 50) + "\"");
            Assert.Contains($"Text on the sign:{new string('A', 40)}\n", fixture.Send("tap \"Submit and Add to Cart\""));
            fixture.Send("answer " + AppResources.Cancel);
            Assert.Empty(Cart());
        }

        /// <summary>The serial's first letter is C, R or M; the second and third give the unit's year and month, which must
        /// be within the last three years.</summary>
        [Fact]
        public void BatterySerialMustReadAsAUnitOfTheLastThreeYears()
        {
            AddFromResults("pallet charger");
            fixture.Send("type Eg:0001 0100");
            fixture.Send("type Eg:RRJ023378 XZL012345");
            Assert.Contains("First digit must be any of the following (C,R,M)", fixture.Send("show"));
            Assert.Contains("This battery unit is more than 3 years old", fixture.Send("type Eg:RRJ023378 CRA012345"));
            fixture.Send("answer Ok");
            Assert.Contains("[toast] " + AppResources.Pleasefillallrequiredfields, fixture.Send("tap SubmitButton"));
            Assert.Empty(Cart());
        }

        /// <summary>The Form attribute names the form: obrorel-key, obrorel-lock, charger and the interior door their own
        /// pages, any other one the server's questions; an item with none goes straight into the cart.</summary>
        [Fact]
        public void FormAttributeOfTheItemChoosesTheFormThatOpens()
        {
            var opened = new List<Type>();
            foreach (var words in new[] { "restricted key", "lock cylinder", "pallet charger", "interior door", "chase door", "paint" })
            {
                AddFromResults(words);
                opened.Add(fixture.Page.GetType());
            }
            Assert.Equal(new[] { typeof(ObrorelForm_Key), typeof(ObrorelForm_Lock), typeof(EnersysForm), typeof(SwingForm_Door), typeof(ChaseDoorForm), typeof(DynamicForms) }, opened);
            Assert.Empty(Cart());

            Assert.Contains("[toast] " + AppResources.ItemAddedtoCart, AddFromResults("gloves"));
            Assert.IsType<SearchresultScreen>(fixture.Page);
            Assert.Equal("W01-500310", Assert.Single(Cart()).Item1);
        }
    }
}
