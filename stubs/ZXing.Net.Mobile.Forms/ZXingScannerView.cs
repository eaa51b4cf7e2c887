// Stand-in for ZXing.Net.Mobile.Forms: the scanner view and its overlay. There is no camera: while scanning, the
// view asks the device (DeviceStandIn, "code") for the code in front of it, shows it to the served ZXing.Net as a
// QR image, and raises OnScanResult with what ZXing.Net decodes. No answer: nothing is scanned.
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZXing;
using ZXing.QrCode;

namespace ZXing.Net.Mobile.Forms
{
    public delegate void ScanResultDelegate(Result result);

    public class ZXingScannerView : View
    {
        public static readonly BindableProperty IsScanningProperty = BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false,
            propertyChanged: (bindable, oldValue, newValue) => ((ZXingScannerView)bindable).OnIsScanningChanged());

        public static readonly BindableProperty IsTorchOnProperty = BindableProperty.Create(nameof(IsTorchOn), typeof(bool), typeof(ZXingScannerView), false);

        Task<string> request;

        public bool IsScanning
        {
            get => (bool)GetValue(IsScanningProperty);
            set => SetValue(IsScanningProperty, value);
        }

        public bool IsTorchOn
        {
            get => (bool)GetValue(IsTorchOnProperty);
            set => SetValue(IsTorchOnProperty, value);
        }

        public event ScanResultDelegate OnScanResult;

        async void OnIsScanningChanged()
        {
            if (!IsScanning || request != null)
            {
                return;
            }
            request = DeviceStandIn.AskAsync("code", "scan a code");
            var code = await request;
            request = null;
            if (IsScanning && !string.IsNullOrEmpty(code))
            {
                OnScanResult?.Invoke(Decode(code));
            }
        }

        /// <summary>What ZXing.Net reads from a QR image of the code.</summary>
        static Result Decode(string code)
        {
            var matrix = new QRCodeWriter().encode(code, BarcodeFormat.QR_CODE, 300, 300);
            var pixels = new byte[matrix.Width * matrix.Height];
            for (var y = 0; y < matrix.Height; y++)
            {
                for (var x = 0; x < matrix.Width; x++)
                {
                    pixels[y * matrix.Width + x] = matrix[x, y] ? (byte)0 : (byte)255;
                }
            }
            var image = new RGBLuminanceSource(pixels, matrix.Width, matrix.Height, RGBLuminanceSource.BitmapFormat.Gray8);
            return new BarcodeReaderGeneric().Decode(image);
        }
    }

    public class ZXingDefaultOverlay : Grid
    {
        public static readonly BindableProperty TopTextProperty = BindableProperty.Create(nameof(TopText), typeof(string), typeof(ZXingDefaultOverlay), string.Empty);

        public static readonly BindableProperty BottomTextProperty = BindableProperty.Create(nameof(BottomText), typeof(string), typeof(ZXingDefaultOverlay), string.Empty);

        public ZXingDefaultOverlay()
        {
            var top = new Label { VerticalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Center };
            top.SetBinding(Label.TextProperty, new Binding(nameof(TopText), source: this));
            var bottom = new Label { VerticalOptions = LayoutOptions.End, HorizontalTextAlignment = TextAlignment.Center };
            bottom.SetBinding(Label.TextProperty, new Binding(nameof(BottomText), source: this));
            Children.Add(top);
            Children.Add(bottom);
        }

        public string TopText
        {
            get => (string)GetValue(TopTextProperty);
            set => SetValue(TopTextProperty, value);
        }

        public string BottomText
        {
            get => (string)GetValue(BottomTextProperty);
            set => SetValue(BottomTextProperty, value);
        }
    }
}
