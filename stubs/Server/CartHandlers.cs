// Stand-in backend: the server copy of the cart, the delivery options and placing an order (ShoppingCart_Pageload,
// ShoppingCart_UpdateLineLevelItem, ShoppingCart_DeleteFromUserCart, GetQuavarixAvailability, GetHallLocations,
// GetPostalHallLocations, GetOrderNum, Mobile_SubmitOrder, ShoppingCart_RatingSubmission, the diagram widget's button),
// over the data's cart lines, supplier branches, hold-at-location sites and postal codes. An order placed joins the data's
// Orders, which order status and the work order's parts read; one saved as a favourite carries its category, which the
// favourite orders read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using GARDETRA.Jalvavia.API.constants;

namespace NortaTro.Server
{
    public static class CartHandlers
    {
        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        static bool Same(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);

        static double Number(string text) => double.TryParse(text, NumberStyles.Any, Invariant, out double value) ? value : 0;

        static IEnumerable<JsonElement> Items(JsonElement element, string name)
        {
            JsonElement list = Json.Object(element, name);
            return list.ValueKind == JsonValueKind.Array ? list.EnumerateArray() : Enumerable.Empty<JsonElement>();
        }

        /// <summary>Parameter: the sign-in values as a tuple (Item1 the user). The user's cart page data with the server cart.</summary>
        [Method(methodNames.ShoppingCart_Pageload)]
        public static object PageLoad(Call call)
        {
            User user = call.Data.FindUser(call.Get("Item1")) ?? call.User;
            return SessionHandlers.CartPageLoad(call.Data, user);
        }

        /// <summary>Parameter: updateLineItemDetailsBO{userID, fldToUpdate, LineNum, newValue}. A new quantity of a server cart line, or
        /// (file_path) the file attached to it, a filled form's PDF.</summary>
        [Method(methodNames.ShoppingCart_UpdateLineLevelItem)]
        public static object UpdateLine(Call call)
        {
            CartLine line = call.Data.CartLines.FirstOrDefault(l => Same(l.UniqNum, call.Get("LineNum")) && Same(l.UserID, call.Get("userID") ?? call.User?.UserID));
            if (line != null && Same(call.Get("fldToUpdate"), "QUANTITY"))
            {
                line.Quantity = Number(call.Get("newValue"));
            }
            if (line != null && Same(call.Get("fldToUpdate"), "file_path"))
            {
                line.FilePath = string.IsNullOrWhiteSpace(call.Get("newValue")) ? new List<string>() : new List<string> { call.Get("newValue") };
            }
            return line == null ? "Line not found" : "Item Is Updated Successfully";
        }

        /// <summary>Parameter: DeleteInLineItemBO{userID, LineNum, NAItemFlag, ItemIdList[{ItemID, UniqNum}]}. Removes one server cart
        /// line, or with NAItemFlag those of the list.</summary>
        [Method(methodNames.ShoppingCart_DeleteFromUserCart)]
        public static object DeleteLines(Call call)
        {
            List<string> lines = call.Get("NAItemFlag") == "true"
                ? Items(call.Parameter, "ItemIdList").Select(i => Json.Text(i, "UniqNum")).ToList() : new List<string> { call.Get("LineNum") };
            string userId = call.Get("userID") ?? call.User?.UserID;
            int removed = call.Data.CartLines.RemoveAll(l => Same(l.UserID, userId) && lines.Any(n => Same(n, l.UniqNum)));
            return removed > 0 ? "Item Is Deleted Successfully" : "No line was deleted";
        }

        /// <summary>
        /// Parameter: QuavarixRTAItems{postalCode, quavarixItems[{QuavarixItemID, QuavarixQuantity}]}. The supplier's branches within
        /// 100 miles of the postal code with each item's stock there, the nearest first; a postal code not known: no Pickup.
        /// Sent as JSON text in a JSON string, as the app unwraps it twice.
        /// </summary>
        [Method(methodNames.GetQuavarixAvailability)]
        public static object QuavarixAvailability(Call call)
        {
            Data data = call.Data;
            PostalCode place = data.PostalCodes.FirstOrDefault(p => Same(p.Code, call.Get("postalCode")));
            var items = Items(call.Parameter, "quavarixItems").Select(i => (Id: Json.Text(i, "QuavarixItemID"), Quantity: Number(Json.Text(i, "QuavarixQuantity")))).ToList();
            Supplier quavarix = data.Suppliers.FirstOrDefault(s => s.Name.Contains("Quavarix", StringComparison.OrdinalIgnoreCase));
            var branches = place == null ? null : data.SupplierBranches.Where(b => Same(b.SupplierID, quavarix?.SupplierID))
                .Select(b => (Branch: b, Miles: Miles(place.Latitude, place.Longitude, b.Latitude, b.Longitude))).Where(b => b.Miles <= 100).OrderBy(b => b.Miles)
                .Select(b =>
                {
                    var stock = items.Select(i => (i.Id, i.Quantity, OnHand: b.Branch.Stock.TryGetValue(i.Id ?? "", out double q) ? q : 0)).ToList();
                    return new Dictionary<string, object>
                    {
                        ["branchId"] = b.Branch.Location, ["allAvailable"] = stock.All(s => s.OnHand >= s.Quantity) ? "Y" : "N",
                        ["branch"] = new Dictionary<string, object>
                        {
                            ["defaultBranch"] = b.Branch.Location, ["telephone"] = b.Branch.Phone, ["latitude"] = b.Branch.Latitude, ["longitude"] = b.Branch.Longitude,
                            ["distance"] = Math.Round(b.Miles, 2),
                            ["branchAddress"] = new Dictionary<string, string> { ["address1"] = b.Branch.Address1, ["address2"] = b.Branch.City + ", ", ["state"] = b.Branch.State }
                        },
                        ["items"] = stock.Select(s => new Dictionary<string, object>
                        {
                            ["itemId"] = s.Id, ["quantityAvailable"] = (int)s.OnHand,
                            ["rtaMessage"] = s.OnHand >= s.Quantity ? $"Available: <strong>{s.OnHand:0}</strong>" : $"Only {s.OnHand:0} available, the rest estimated in 3 days"
                        }).ToList()
                    };
                }).ToList();
            return Json.Serialize(Json.Serialize(new Dictionary<string, object> { ["Pickup"] = branches }));
        }

        /// <summary>Great-circle distance in miles.</summary>
        static double Miles(double latitude1, double longitude1, double latitude2, double longitude2)
        {
            double Radians(double degrees) => degrees * Math.PI / 180;
            double a = Math.Pow(Math.Sin(Radians(latitude2 - latitude1) / 2), 2)
                + Math.Cos(Radians(latitude1)) * Math.Cos(Radians(latitude2)) * Math.Pow(Math.Sin(Radians(longitude2 - longitude1) / 2), 2);
            return 3958.8 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        /// <summary>Parameter: {location:{address:{countryCode}, longLat:{latitude, longitude}}, ...}. The carrier's hold-at-location
        /// sites of that country within 50 miles, the nearest first.</summary>
        [Method(methodNames.GetHallLocations)]
        public static object HoldLocations(Call call)
        {
            JsonElement location = Json.Object(call.Parameter, "location");
            JsonElement longLat = Json.Object(location, "longLat");
            return HoldLocationsNear(call.Data, Json.Text(Json.Object(location, "address"), "countryCode"), Number(Json.Text(longLat, "latitude")), Number(Json.Text(longLat, "longitude")));
        }

        /// <summary>Parameter: {location:{address:{postalCode, countryCode}}}. The sites within 50 miles of the postal code; one not
        /// known is the carrier's 400 error.</summary>
        [Method(methodNames.GetPostalHallLocations)]
        public static object PostalHoldLocations(Call call)
        {
            JsonElement address = Json.Object(Json.Object(call.Parameter, "location"), "address");
            string country = Json.Text(address, "countryCode");
            PostalCode place = call.Data.PostalCodes.FirstOrDefault(p => Same(p.Code, Json.Text(address, "postalCode")) && Same(p.Country, country));
            return place == null ? NoHoldLocation() : HoldLocationsNear(call.Data, country, place.Latitude, place.Longitude);
        }

        static object NoHoldLocation()
        {
            return new Dictionary<string, object>
            {
                ["transactionId"] = Guid.NewGuid().ToString(), ["status"] = 400,
                ["errors"] = new[] { new Dictionary<string, string> { ["code"] = "LOCATION.SEARCH.NOTFOUND", ["message"] = "No locations were found for the search." } }
            };
        }

        static object HoldLocationsNear(Data data, string country, double latitude, double longitude)
        {
            var sites = data.HoldLocations.Where(h => Same(h.Country, country)).Select(h => (Site: h, Miles: Miles(latitude, longitude, h.Latitude, h.Longitude)))
                .Where(h => h.Miles <= 50).OrderBy(h => h.Miles).ToList();
            if (sites.Count == 0)
            {
                return NoHoldLocation();
            }
            string[] days = { "MON", "TUE", "WED", "THU", "FRI", "SAT", "SUN" };
            return new Dictionary<string, object>
            {
                ["transactionId"] = Guid.NewGuid().ToString(),
                ["output"] = new Dictionary<string, object>
                {
                    ["locationDetailList"] = sites.Select(h => new Dictionary<string, object>
                    {
                        ["locationId"] = h.Site.LocationID, ["distance"] = new Dictionary<string, object> { ["units"] = "MI", ["value"] = Math.Round(h.Miles, 2) },
                        ["contactAndAddress"] = new Dictionary<string, object>
                        {
                            ["contact"] = new Dictionary<string, string> { ["phoneNumber"] = h.Site.Phone },
                            ["address"] = new Dictionary<string, object>
                            {
                                ["streetLines"] = new[] { h.Site.Address1 }, ["city"] = h.Site.City, ["stateOrProvinceCode"] = h.Site.State, ["postalCode"] = h.Site.Postal,
                                ["countryCode"] = h.Site.Country, ["residential"] = false
                            },
                            ["addressAncillaryDetail"] = new Dictionary<string, string> { ["building"] = h.Site.Name }
                        },
                        // Open the same hours Monday to Saturday (or all day, every day), closed on Sunday.
                        ["storeHours"] = days.Select(d => new Dictionary<string, object>
                        {
                            ["dayOfWeek"] = d,
                            ["operationalHoursType"] = h.Site.Opens == null ? "OPEN_ALL_DAY" : d == "SUN" ? "CLOSED_ALL_DAY" : "OPEN_BY_HOURS",
                            ["operationalHours"] = h.Site.Opens == null || d == "SUN" ? null : new Dictionary<string, string> { ["begins"] = h.Site.Opens, ["ends"] = h.Site.Closes }
                        }).ToList(),
                        ["locationCapabilities"] = new[] { new Dictionary<string, string> { ["transferOfPossessionType"] = "HOLD_AT_LOCATION" } }
                    }).ToList()
                }
            };
        }

        /// <summary>Parameter: the GUID a submit was sent with. The order placed with it, or "" when there is none.</summary>
        [Method(methodNames.GetOrderNum)]
        public static object OrderNumber(Call call)
        {
            return call.Data.Orders.FirstOrDefault(o => o.UniqueGuid != null && Same(o.UniqueGuid, call.Model))?.OrderNo ?? "";
        }

        /// <summary>
        /// Parameter: {Orderdetails, Isdraftcheck, userprofile}: Isdraftcheck "true" places the order; any other form
        /// ({CurrentOrderDetails, IsOrderPlaced:false, User}, {OrderDetails, checkConfigValue, UserDetails}) saves it as the user's
        /// server cart. An order already placed with the same GUID is answered again as a duplicate; a line whose quantity is not
        /// a positive multiple of its offer's minimum is refused; a catalogue item already ordered for the same work order asks
        /// for a reorder reason (the order is sent back to be sent again with one).
        /// </summary>
        [Method(methodNames.Mobile_SubmitOrder)]
        public static object SubmitOrder(Call call)
        {
            Data data = call.Data;
            JsonElement order = Json.Object(call.Parameter, "Orderdetails");
            if (order.ValueKind != JsonValueKind.Object)
            {
                order = Json.Object(call.Parameter, "CurrentOrderDetails");
            }
            User user = call.User;
            List<JsonElement> lines = Items(order, "LineItemBOs").ToList();
            if (call.Get("Isdraftcheck") != "true")
            {
                SaveCart(data, user, lines);
                return new Dictionary<string, object>
                {
                    ["SuccessFLag"] = new object[0],
                    ["_FlagDt"] = new[] { new Dictionary<string, string> { ["dtCM"] = "", ["Session_gotStock"] = "", ["Session_gotNSTK"] = "", ["Session_CARTFAIL"] = "", ["is_Success"] = "true" } }
                };
            }
            string guid = Json.Text(order, "UniqueGuid");
            string workOrder = Json.Text(order, "WorkOrder")?.Trim();
            var answer = new Dictionary<string, object> { ["sReqIdPriced"] = "", ["NONSTOCK"] = "", ["isduplicate"] = false, ["OrderCount"] = "0", ["isreorder"] = false, ["isinvalidQTY"] = false };
            Order placed = data.Orders.FirstOrDefault(o => !string.IsNullOrWhiteSpace(guid) && Same(o.UniqueGuid, guid));
            List<string> reordered = lines.Select(l => Json.Text(l, "ItemID")).Where(i => !string.IsNullOrWhiteSpace(workOrder) && data.FindItem(i) != null
                && data.Orders.Any(o => Same(o.WorkOrder, workOrder) && o.Status != "Cancelled" && o.Lines.Any(x => Same(x.ItemID, i) && x.Status != "CNC"))).ToList();
            if (placed != null)
            {
                answer["isduplicate"] = true;
            }
            else if (lines.Count == 0 || lines.Any(l => !ValidQuantity(data, l)))
            {
                answer["isinvalidQTY"] = true;
            }
            else if (reordered.Count > 0 && string.IsNullOrWhiteSpace(Json.Text(order, "ReorderReason")))
            {
                answer["isreorder"] = true;
                answer["Orderdetails"] = Properties(JsonNode.Parse(order.GetRawText()));
                answer["Reasons"] = data.ReorderReasons.Select(r => new Dictionary<string, string> { ["ReorderReason"] = r.Text, ["ReorderReasonFieldValue"] = r.Value }).ToList();
            }
            else
            {
                placed = Place(data, user, order, lines);
                Console.WriteLine($"Mobile_SubmitOrder: order {placed.OrderNo} placed for work order {workOrder}"
                    + string.Concat(placed.Lines.Where(l => l.Location != null).Select(l => $", line {l.LineNo} picked up at {l.Location}"))
                    + (placed.HoldAtLocation == null ? "" : $", held at {placed.HoldAtLocation}") + (placed.FavCategory == null ? "" : $", a favourite ({placed.FavCategory}/{placed.FavSubCategory})")
                    + (reordered.Count > 0 ? $", a reorder of {string.Join(",", reordered)} (reason {Json.Text(order, "ReorderReason")}: \"{Json.Text(order, "ReorderNotes")}\")" : ""));
            }
            if (placed != null)
            {
                answer["NONSTOCK"] = placed.OrderNo;
                answer["OrderCount"] = placed.Lines.Count.ToString(Invariant);
            }
            var survey = placed == null || Equals(answer["isduplicate"], true) ? new List<SurveyQuestion>()
                : data.SurveyQuestions.Where(q => !data.SurveyAnswers.Any(a => Same(a.UserID, user.UserID) && a.QuestionNo == q.QuestionNo && a.Score > 0)).ToList();
            return new Dictionary<string, object>
            {
                ["OrderNumber"] = new[] { answer },
                ["SurveyQues"] = survey.Select(q => new Dictionary<string, object>
                {
                    ["BU"] = user.BusinessUnit, ["QUESTIONNO"] = (double)q.QuestionNo, ["FREQUENCY"] = 1.0, ["QUESTION"] = q.Question, ["ADDEDDATE"] = "2024-01-02T00:00:00",
                    ["ACTIVE"] = "Y", ["QuestionNo"] = q.QuestionNo, ["Question"] = q.Question, ["QuesType"] = "RATING", ["Choices"] = ""
                }).ToList()
            };
        }

        /// <summary>The order as the server writes its OrderDetailsBO: its properties, without the app's public fields (_LineItemBOs
        /// beside LineItemBOs would give the app each line twice).</summary>
        static JsonNode Properties(JsonNode node)
        {
            if (node is JsonObject members)
            {
                members.Where(m => m.Key.StartsWith("_")).Select(m => m.Key).ToList().ForEach(k => members.Remove(k));
                members.ToList().ForEach(m => Properties(m.Value));
            }
            (node as JsonArray)?.ToList().ForEach(n => Properties(n));
            return node;
        }

        /// <summary>A catalogue line's quantity is a positive multiple of its offer's minimum order quantity; another line's is positive.</summary>
        static bool ValidQuantity(Data data, JsonElement line)
        {
            double quantity = Number(Json.Text(line, "QTY"));
            Offer offer = data.FindItem(Json.Text(line, "ItemID"))?.Offers.FirstOrDefault(o => Same(o.SupplierID, Json.Text(line, "SupplierID")));
            return quantity > 0 && (offer == null || offer.MinOrderQty <= 0 || Math.Abs(quantity / offer.MinOrderQty - Math.Round(quantity / offer.MinOrderQty)) < 1e-9);
        }

        /// <summary>The order as order status reads it: new, dated now, numbered after the site's last order; a line picked up keeps
        /// its branch (Location2), a hold-at-location order the site's address; a favourite its category.</summary>
        static Order Place(Data data, User user, JsonElement order, List<JsonElement> lines)
        {
            string businessUnit = Json.Text(order, "BusinessUnit") ?? user.BusinessUnit;
            string prefix = data.FindSite(businessUnit)?.Session.GetValueOrDefault("Session_ORDERPREFIX") ?? "W1";
            int last = data.Orders.Where(o => o.OrderNo.StartsWith(prefix) && o.OrderNo.Length == prefix.Length + 6 && int.TryParse(o.OrderNo.Substring(prefix.Length), out _))
                .Select(o => int.Parse(o.OrderNo.Substring(prefix.Length), Invariant)).DefaultIfEmpty(0).Max();
            JsonElement hold = Json.Object(order, "HALDetailsBOs");
            bool favourite = Json.Text(order, "IsFavoriteOrder") == "true";
            var placed = new Order
            {
                OrderNo = prefix + (last + 1).ToString("000000", Invariant), UserID = user.UserID, BusinessUnit = businessUnit, ShipTo = Json.Text(order, "ShipTo"),
                WorkOrder = Json.Text(order, "WorkOrder")?.Trim(), Status = "New", OrderDate = DateTime.Now, UniqueGuid = Json.Text(order, "UniqueGuid"),
                HoldAtLocation = Json.Text(hold, "ISA_FDX_HAL") == "Y" ? string.Join(", ", new[] { "Address1", "City", "State", "Postal" }.Select(f => Json.Text(hold, f))) : null,
                FavCategory = favourite ? Json.Text(order, "OrderCategory")?.Trim() : null, FavSubCategory = favourite ? Json.Text(order, "OrderSubCategory")?.Trim() : null,
                FavDescription = favourite ? (Json.Text(order, "OrderDescription") ?? Json.Text(order, "OrderTitle"))?.Trim() : null
            };
            // A delivery chosen per supplier (the delivery options page): the branch of each supplier whose lines are picked up.
            var pickups = Items(order, "DeliveryDetail").Where(d => Json.Text(d, "USER_CHAR2") == "PU")
                .Select(d => (Supplier: Json.Text(d, "supplier_ID")?.Trim(), Location: Json.Text(d, "Location")?.Trim())).ToList();
            placed.Lines = lines.Select((l, i) =>
            {
                string itemId = Json.Text(l, "ItemID"), location = Json.Text(l, "Location2")?.Trim();
                if (string.IsNullOrEmpty(location))
                {
                    location = pickups.FirstOrDefault(p => Same(p.Supplier, Json.Text(l, "SupplierID"))).Location;
                }
                return new OrderLine
                {
                    LineNo = i + 1, ItemID = itemId, SupplierID = Json.Text(l, "SupplierID"), Quantity = Number(Json.Text(l, "QTY")), Price = Number(Json.Text(l, "UnitPrice")),
                    UOM = Json.Text(l, "UOM"), Description = data.FindItem(itemId) == null ? Json.Text(l, "ItemDesc") : null,
                    Location = string.IsNullOrEmpty(location) ? null : location
                };
            }).ToList();
            data.Orders.Add(placed);
            data.CartLines.RemoveAll(c => Same(c.UserID, user.UserID));
            return placed;
        }

        /// <summary>The UniqNum after the highest of the server carts' lines.</summary>
        static int NextUniqNum(Data data) => data.CartLines.Select(c => int.TryParse(c.UniqNum, out int n) ? n : 0).DefaultIfEmpty(1000).Max() + 1;

        /// <summary>The user's server cart becomes the lines sent: a line keeps its UniqNum, a new one gets the next.</summary>
        static void SaveCart(Data data, User user, List<JsonElement> lines)
        {
            int next = NextUniqNum(data);
            data.CartLines.RemoveAll(c => Same(c.UserID, user.UserID));
            foreach (JsonElement l in lines.Where(l => !(Json.Text(l, "ItemID") ?? "").StartsWith("core", StringComparison.OrdinalIgnoreCase)))
            {
                string itemId = Json.Text(l, "ItemID");
                string uniqNum = Json.Text(l, "UniqNum");
                data.CartLines.Add(new CartLine
                {
                    UniqNum = string.IsNullOrWhiteSpace(uniqNum) ? (next++).ToString(Invariant) : uniqNum, UserID = user.UserID, ItemID = itemId,
                    SupplierID = Json.Text(l, "SupplierID"), Quantity = Number(Json.Text(l, "QTY")), DueDate = Json.Text(l, "DueDate"), Notes = Json.Text(l, "CustomerNotes"),
                    Priority = Json.Text(l, "IsPriority") == "true" ? "R" : "", EmployeeID = Json.Text(l, "EmployeeID"), ChargeCode = Json.Text(l, "ChargeCode"),
                    Description = data.FindItem(itemId) == null ? Json.Text(l, "ItemDesc") : null,
                    FilePath = Items(l, "FilePath").Select(f => f.ToString()).Where(f => !string.IsNullOrWhiteSpace(f)).ToList()
                });
            }
        }

        /// <summary>The diagram widget's button: the part ("manufacturer|manufacturer's part number") goes into the cart of the
        /// user of that business unit, from the part's first supplier, or one more of it when the line is there.</summary>
        public static bool AddDiagramPart(Data data, string userId, string businessUnit, string part)
        {
            User user = data.FindUser(userId);
            string[] names = (part ?? "").Split('|');
            Item item = names.Length != 2 ? null : data.Items.FirstOrDefault(i => i.Offers.Count > 0 && Same(i.MfgPartNumber, names[1])
                && Same(data.FindManufacturer(i.ManufacturerID)?.Name, names[0]));
            if (user == null || item == null || !Same(user.BusinessUnit, businessUnit))
            {
                return false;
            }
            Console.WriteLine($"Diagram part to the cart: {user.UserID} {item.ItemID}");
            CartLine line = data.CartLines.FirstOrDefault(l => Same(l.UserID, user.UserID) && l.ItemID == item.ItemID && l.SupplierID == item.Offers[0].SupplierID);
            if (line != null)
            {
                line.Quantity++;
                return true;
            }
            data.CartLines.Add(new CartLine { UniqNum = NextUniqNum(data).ToString(Invariant), UserID = user.UserID, ItemID = item.ItemID, SupplierID = item.Offers[0].SupplierID, Quantity = 1 });
            return true;
        }

        /// <summary>Parameter: RatingSubmissionBO{Session_USERID, SurveyFeedback[{QUESTIONNO, SCORE, COMMENTS}]}. Keeps the answers; a
        /// score of 0 (maybe later) asks the question again after the next order.</summary>
        [Method(methodNames.ShoppingCart_RatingSubmission)]
        public static object RatingSubmission(Call call)
        {
            string userId = call.Get("Session_USERID") ?? call.User?.UserID;
            foreach (JsonElement answer in Items(call.Parameter, "SurveyFeedback"))
            {
                call.Data.SurveyAnswers.Add(new SurveyAnswer
                {
                    UserID = userId, QuestionNo = (int)Number(Json.Text(answer, "QUESTIONNO")), Score = (int)Number(Json.Text(answer, "SCORE")), Comments = Json.Text(answer, "COMMENTS")
                });
            }
            return "Thank you for your feedback";
        }
    }
}
