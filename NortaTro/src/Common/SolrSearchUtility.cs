using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using NortaTro.BOs;
using NortaTro.Enums;
using NortaTro.Tables;
using constants = GARDETRA.Jalvavia.API.constants;

namespace NortaTro.Common
{
    /// <summary>
    /// Runs a catalogue search (Searchpage_Page_Load) for the signed-in user and gives back its
    /// supplier offers, for the callers that search by part number or by kit components.
    /// </summary>
    public class SolrSearchUtility
    {
        public async Task<ObservableCollection<SearchListBO>> GetSolrSearchResults(SearchUtilityBO search)
        {
            var results = new ObservableCollection<SearchListBO>();
            try
            {
                UserProfileTable user = App.Database.GetCurrentUserDetails();
                OrderDetailsTable order = App.Database.GetOrderHeader();
                var request = new SearchBO
                {
                    SOURCE = search.source,
                    Session_USERID = user.UserID,
                    Session_BUSUNIT = user.BusinessUnit,
                    AGENTUSERID = user.Session_AGENTUSERID,
                    AGENTUSERBU = user.Session_AGENTUSERBU,
                    Session_SDIEMP = search.Session_SDIEMP,
                    Session_UserName = user.FirstName + user.LastName,
                    Session_USESOLRSEARCH = user.Session_USESOLRSEARCH,
                    SearchValue = search.searchvalue,
                    Session_SearchQuery = search.searchvalue,
                    Query_Key = search.searchvalue,
                    Query_USERID = user.UserID,
                    Query_Opt = "3",
                    chbCat = "TRUE",
                    chbNonCat = "TRUE",
                    mfg = search.ManufatureName,
                    mfgpartno = search.ManufaturePartNO,
                    Make = search.Make ?? " ",
                    Model = search.Model ?? " ",
                    AssetId = search.AssetId ?? " ",
                    IsSupplierSearch = search.IsSupplierSearch,
                    suppliersuggestion = search.suppliersuggestion,
                    IsNonCatalogSearch = search.IsFromNonCatalog,
                    IsKitSearch = search.IsKitSearch,
                    kitItem = JsonConvert.SerializeObject(search.KitItems),
                    ItemIdList = search.ItemIDList,
                    Catagorylist = new List<string>(),
                    SupplierIdList = new List<string>(),
                    ManufacturerList = new List<string>(),
                    UserId = user.UserID,
                    Location = user.UserState,
                    WorkOrder = !string.IsNullOrWhiteSpace(order?.WorkOrder) ? order.WorkOrder : " ",
                    ShipToID = " "
                };
                string response = await APIHelper.CallAPIAsync(constants.moduleNames.Searchpage, constants.methodNames.Searchpage_Page_Load, request, APIType.GARDETRASecure, true);
                if (string.IsNullOrWhiteSpace(response) || response == "Server Error" || response == "Internet Error" || response == "Error" || response.Contains("error_description"))
                {
                    return results;
                }
                DataSet data = JsonConvert.DeserializeObject<DataSet>(JsonConvert.DeserializeObject(response).ToString());
                if (!data.Tables.Contains("SearchItemTable"))
                {
                    return results;
                }
                foreach (DataRow row in data.Tables["SearchItemTable"].Rows)
                {
                    // actual_qty is "quantity^location^flag".
                    string[] stock = Text(row, "actual_qty").Split('^');
                    string image = Text(row, "ThumbnailImagefile");
                    results.Add(new SearchListBO
                    {
                        ItemId = Text(row, "customerPartnumber"),
                        SupplierId = Text(row, "vendor_id"),
                        Supplier = Text(row, "supplierName"),
                        Manufacturer = Text(row, "manufacturer"),
                        MFGPartNumber = string.IsNullOrWhiteSpace(Text(row, "manfPartNumber")) ? Text(row, "CustomColItemID") : Text(row, "manfPartNumber"),
                        SupplierPartNumber = Text(row, "supplier_part_number"),
                        ShortDesc = Text(row, "Description"),
                        ExtDesc = Text(row, "ExtndDesc"),
                        ImgUrl = image.Contains("http") ? image.Split('?')[0] : "zenrilin_default",
                        UOM = Text(row, "UOM"),
                        UNSPSC = Text(row, "UNSPSC"),
                        min_order_qty = double.TryParse(Text(row, "min_order_qty"), NumberStyles.Any, CultureInfo.InvariantCulture, out double minimum) ? minimum : 1,
                        package_qty = Text(row, "package_qty"),
                        BasePrice = double.TryParse(Text(row, "ItemPrice"), NumberStyles.Any, CultureInfo.InvariantCulture, out double price) ? price : 0,
                        Core_Charge = Text(row, "core_charges"),
                        Variable_Pricing = Text(row, "variable_pricing"),
                        Form = Text(row, "form"),
                        Attribute = Text(row, "AttributeValue"),
                        AttributeName = Text(row, "AttributeName"),
                        IsStoreRoomItem = Text(row, "CatlgOrNotCatlg") == "NA",
                        ActualQty = stock.Length > 1 ? stock[0] : "",
                        ItemLocation = stock.Length > 1 ? stock[1] : "",
                        QuantityonHand = double.TryParse(stock[0], NumberStyles.Any, CultureInfo.InvariantCulture, out double onHand) ? onHand : 0,
                        SAP_Article_Number = string.IsNullOrWhiteSpace(Text(row, "customer_part_number_woprefix")) ? "-" : Text(row, "customer_part_number_woprefix"),
                        ShippingSpecs = DateTime.Now.AddDays(int.TryParse(Text(row, "ships_within"), out int days) ? days : 5).ToString("MM/dd/yyyy")
                    });
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
            return results;
        }

        static string Text(DataRow row, string column)
        {
            return row.Table.Columns.Contains(column) && !Convert.IsDBNull(row[column]) ? Convert.ToString(row[column]) : "";
        }
    }
}
