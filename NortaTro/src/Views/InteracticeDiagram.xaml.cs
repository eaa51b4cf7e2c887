/*
 * Hosts an interactive parts diagram in a web view and records the parts the user picks from it.
 * The constructor builds one HTML document. It has a script that loads the widget library, a
 * viewport meta tag, and a poll loop that starts the widget once it exists. The widget receives
 * the user, home store and current work-order machine as custom data. The widget's add-to-cart
 * callback is registered with the web view, so each pick reaches UpdateCartCount, which stores new
 * parts locally and tells the title view to refresh its count.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.Tables;

namespace NortaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InteracticeDiagram : ContentPage
    {
        public InteracticeDiagram()
        {
            try
            {
                InitializeComponent();
                var source = new HtmlWebViewSource();
                var userInfo = App.Database.GetCurrentUserDetails();
                string shipToValue = string.Empty;
                var homeShipTo = App.Database.GetUserDictionary("HomeStore");
                // IsNullOrWhiteSpace already covers the IsNullOrEmpty case, so a missing or blank
                // home store always yields an empty ship-to.
                if (homeShipTo == null || string.IsNullOrEmpty(homeShipTo.Value) || string.IsNullOrWhiteSpace(homeShipTo.Value))
                {
                    shipToValue = "";
                }
                else
                {
                    shipToValue = homeShipTo.Value;
                }

                var currentorder = App.Database.GetOrderHeader();
                string machineMake;
                string machineModel;
                string machineno;
                // Machine details come from the order only when it has a work order; otherwise all
                // three stay empty. Double quotes are removed because each value is spliced inside
                // a quoted string in the generated script.
                if (currentorder != null && !string.IsNullOrWhiteSpace(currentorder.WorkOrder))
                {

                    machineMake = !string.IsNullOrWhiteSpace(currentorder.WOMake) ? currentorder.WOMake.Replace("\"", "") : "";
                    machineModel = !string.IsNullOrWhiteSpace(currentorder.WOModel) ? currentorder.WOModel.Replace("\"", "") : "";
                    machineno = !string.IsNullOrWhiteSpace(currentorder.MachineNo) ? currentorder.MachineNo.Replace("\"", "") : "";
                }
                else
                {
                    machineno = machineModel = machineMake = "";
                }
                // The relative path begins with "..", so it climbs out of the base URL's last
                // folder and resolves to a sibling folder on the same host. The embedder is the
                // last script tag at parse time, which is this one, and the library is appended
                // beside it to load asynchronously.
                string html = @" <script type=""text/javascript"">
                var baseUrl = """ + new Uri(new Uri(Environment.GetEnvironmentVariable("NORTATRO_API_URL") ?? "http://203.0.113.10:8090/JalvaviaPRODNew/"), "../StorePRODNew/Pikclix/pikclix.min.js?v=3.0.0") + @""";
                var scripts = document.getElementsByTagName(""script"");
                var embedder = scripts[scripts.length - 1];
                (function () {
                var s = document.createElement(""script"");
                s.type = ""text/javascript"";
                s.async = true;
                s.src = baseUrl;
                embedder.parentNode.appendChild(s);
                })();
                </script>
                <script>
                const meta = document.createElement('meta'); 
                meta.setAttribute('content', 'width=device-width, initial-scale=1.0, maximum-scale=1.0, user-scalable=2.0'); 
                meta.setAttribute('name', 'viewport'); 
                document.getElementsByTagName('head')[0].appendChild(meta);
                </script>
                  <script>
                  function poll() {
                  if (window.idw) {
                  <!-- widget script initialize -->
                  idw.init({
                 selector: '#synenix-interactive-diagram-app-block', // html element you would like to load the portal into
                  url: 'https://api.extremeb2b.com', // this is the url to your interactive diagram system
                  search_url:'',
                  search_target:'_blank', // default _self or empty opens in same window, _blank - Opens in new tab
                   apiKey: '<API_KEY>', // Your extremeb2b account interactive diagram api key goes here
                    accountCode: '<ACCOUNT_CODE>',
                  btn_color:'orange',
                   btn_text_color:'black',
                   highlighter_border_color:'ff0000',
                  highlighter_color:'82ff9d',customData:{";

                // Closes the customData object and the init call, wires the widget's add-to-cart
                // callback to invokeCSharpAction, retries every 500 ms until window.idw exists,
                // and supplies the element the selector targets.
                string htmlend = @"},type:""group"",addToCart_CallBack:invokeCSharpAction});
                  }else{
                  setTimeout(poll, 500);
                  }
                  } 
                  poll();
                  </script>
                  <div>
<div className=""container - fluid content - section content - margin custom - mb"">
<div className = ""row"" >
<div className = ""container-fluid content-margin"">
<div id = ""synenix-interactive-diagram-app-block"">
<div id = ""load"">
<div> LOADING </div>
</div>
</div>
</div>
</div>
</div>
</div>
</div>";
                // The pieces join as html, then the key/value pairs, then htmlend, giving
                // customData:{"state":"…",…,"Asset":"…"}. For example, Make CAT becomes
                // "Make":"CAT".
                source.Html = html +
                    "\"state\":\"" + userInfo.UserState + "\",\"shiptTo\":\"" + shipToValue + "\",\"UserID\":\"" +
                    userInfo.UserID + "\",\"BusUnit\":\"" + userInfo.BusinessUnit +
                    "\",\"PublicKey\":\"<PUBLIC_KEY>\",\"UserName\":\"<USERNAME>\",\"Password\":\"<PASSWORD>\",\"Base_URL\":\"https://interactivediagram.example\",\"Make\":\"" + machineMake +
                    "\",\"Model\":\"" + machineModel +
                    "\",\"Asset\":\"" + machineno +
                    "\"" + htmlend;

                webview.Source = source;
                // Each string the page's callback sends is passed to UpdateCartCount.
                webview.RegisterAction(data => UpdateCartCount(data));
            }
            catch (Exception ex)
            {
                // Any failure while building the page is logged, and the page removes itself from
                // the navigation stack.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                this.Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Expects data shaped "name|partNo". For example, "M|P-1" gives mfgName M and mfgPartNo
        /// P-1. Data without a '|' throws on parts[1], the catch logs it, and nothing is stored.
        /// </summary>
        public void UpdateCartCount(string data)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(data))
                {
                    var parts = data.Split('|');
                    var mfgPartNo = parts[1];
                    var mfgName = parts[0];
                    var itemexist = App.Database.GetOrderLineItemsTable(mfgPartNo, mfgName);
                    var partexist = App.Database.GetInteractiveDiagramItem(mfgPartNo, mfgName);
                    // A part is saved only when it is neither on an order line nor already saved
                    // from the diagram, so picking it again never raises the count.
                    if (itemexist == null && partexist == null)
                    {
                        var itemtable = new InteractiveDiagramItemsTable()
                        {
                            MfgPartNO = mfgPartNo,
                            MfgPartName = mfgName
                        };
                        App.Database.InsertIteractiveDiagrams(itemtable);
                        // Sent with sender "TitleView" and message "UpdateCartCount", so only
                        // subscribers to that pair react.
                        MessagingCenter.Send<string>("TitleView", "UpdateCartCount");
                    }
                }

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
