// Stand-in backend: sign-in, start-up and password calls (token, Mobile_GetConfigurations, Menu_GetEnvironmentDetails,
// MobileLogin, Login_TokenUpdate, Token_Delete, ForgotPassword, ChangePassword, InsertLogsExeption).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using GARDETRA.Jalvavia.API.constants;
using Microsoft.AspNetCore.Http;

namespace NortaTro.Server
{
    public static class SessionHandlers
    {
        /// <summary>The columns LoginScreenViewModel reads from row 0 of the user data; a missing one fails the sign-in.</summary>
        static readonly string[] UserDataColumns =
        {
            "Session_SecurePWD", "Session_BUSUNIT", "Session_EMAIL", "Session_FIRSTNAME", "isPasswordReset", "Session_LASTNAME",
            "Session_PHONE", "Session_CONAME", "Session_USERTYPE", "Session_UserID", "Session_SDIEMP", "Session_CplusDbSQL",
            "Session_SITEPREFIX", "Session_ITEMMODE", "Session_CplusDB", "Session_SDICAT", "Session_SEARCH3M", "Session_USESOLRSEARCH",
            "Session_SEARCHORONASCO", "Session_SEARCHCAPP", "Session_SEARCHMSC", "Session_SEARCHIMP", "Session_SEARCHSTAUFFER",
            "Session_ShowPrice", "Session_SITELANG", "Session_ISA_USER_ID", "Session_TCKTDEPT", "Session_ORGINSITE",
            "Session_THIRDPARTY_COMP_ID", "Session_AGENTUSERID", "Session_AGENTUSERBU", "Session_SITEBU", "Session_ISABudgetaryLimit",
            "Session_MULTISITEUSER", "Session_MobIssuing", "Session_ACTIVEUSERS", "Session_WEBSITEID", "Session_CARTTAXEXMPTFLAG",
            "Session_CUSTID", "Session_MANORDNO", "Session_ORDERPREFIX", "Session_RFQSITE", "Session_ISACstVendor", "Session_ISACstPrice",
            "Session_ORDLNRENUM", "Session_DeptIdN1", "Session_AMAZONSEARCH", "Session_ZEUSNOCATALOGSITE", "Session_ZENRILIN_SITE",
            "Session_PRODVIEW", "Session_PROD_DESCPREFERENCE", "Session_TESTMODE", "Session_ClientLogoImagePath", "Session_ISACrossSiteAcc",
            "Session_ISAShipToID", "ISA_DEFAULT_SHIPTO", "Session_STATE", "City", "Address1", "Address2", "Address3", "Postal_Code",
            "WAL_CONTACT_FLAG", "WAL_EMAIL_ID", "WAL_PHONE_NUM", "LOCATION", "HOME_STORE"
        };

        /// <summary>
        /// POST token (password grant; with no user name, single sign-on: the sign-in service's ID token in authToken).
        /// Errors as LoginScreenViewModel branches on them: "1" unknown user, "3" wrong password, "5" account locked,
        /// "4" password must be changed first, invalid_grant for an ID token that is not valid or of no user.
        /// </summary>
        public static IResult Token(Data data, string username, string password, string authToken)
        {
            bool singleSignOn = string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(authToken);
            User user;
            if (singleSignOn)
            {
                string email = SignIn.IdTokens.EmailOf(authToken, data.Config.ClientId);
                user = email == null ? null : data.Users.FirstOrDefault(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase));
                if (user == null)
                {
                    return Json.Refuse("invalid_grant", "The single sign-on is not valid or belongs to no user; sign in with your user ID and password.");
                }
            }
            else
            {
                user = data.FindUser(username);
                if (user == null)
                {
                    return Json.Refuse("1", "The user ID is not known.");
                }
            }
            if (user.Locked)
            {
                return Json.Refuse("5", "The account is locked after too many wrong passwords. Use Forgot Password to reset it.");
            }
            if (!singleSignOn && user.Password != password)
            {
                user.FailedAttempts++;
                if (data.Config.LockAfterFailures > 0 && user.FailedAttempts >= data.Config.LockAfterFailures)
                {
                    user.Locked = true;
                    return Json.Refuse("5", "The account is now locked after too many wrong passwords. Use Forgot Password to reset it.");
                }
                return Json.Refuse("3", "The user ID or password is not correct.");
            }
            user.FailedAttempts = 0;
            if (!singleSignOn && user.MustChangePassword)
            {
                return Json.Refuse("4", "The password must be changed before you sign in.");
            }

            string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
            DateTime issued = DateTime.UtcNow;
            Session session = new Session { UserID = user.UserID, Issued = issued, Expires = issued.AddSeconds(data.Config.TokenLifetimeSeconds) };
            data.Sessions[token] = session;
            Console.WriteLine($"token: {user.UserID} signed in");
            Dictionary<string, object> userData = Json.DataSet(new[] { UserData(data, user) });
            if (singleSignOn)
            {
                // The user's secret, which the app keeps in place of the password it did not get typed.
                userData["SpecialExtra"] = new[] { new Dictionary<string, string> { ["Something"] = user.Password } };
            }
            return Results.Json(new Dictionary<string, object>
            {
                ["access_token"] = token,
                ["token_type"] = "bearer",
                ["expires_in"] = (long)data.Config.TokenLifetimeSeconds,
                ["userData"] = Json.Serialize(userData),
                [".issued"] = session.Issued,
                [".expires"] = session.Expires
            }, Json.Options);
        }

        /// <summary>Row 0 of the user data: every column, from the site's values, the user's own, then the user record.</summary>
        static Dictionary<string, string> UserData(Data data, User user)
        {
            Site site = data.FindSite(user.BusinessUnit) ?? new Site();
            Dictionary<string, string> row = UserDataColumns.ToDictionary(c => c, c => "");
            foreach (KeyValuePair<string, string> value in site.Session.Concat(user.Session))
            {
                row[value.Key] = value.Value;
            }
            row["isPasswordReset"] = user.MustChangePassword ? "Y" : "N";
            row["Session_BUSUNIT"] = user.BusinessUnit;
            row["Session_EMAIL"] = user.Email;
            row["Session_FIRSTNAME"] = user.FirstName;
            row["Session_LASTNAME"] = user.LastName;
            row["Session_PHONE"] = user.Phone;
            row["Session_CONAME"] = site.Name;
            row["Session_USERTYPE"] = user.UserType;
            row["Session_UserID"] = user.UserID;
            row["Session_SDIEMP"] = user.Kind;
            row["Session_ISA_USER_ID"] = user.EmployeeID;
            row["Session_ISAShipToID"] = user.ShipTo;
            row["ISA_DEFAULT_SHIPTO"] = string.IsNullOrEmpty(user.ShipTo) ? "N" : "Y";
            row["Session_STATE"] = user.State;
            row["City"] = user.City;
            row["Address1"] = user.Address1;
            row["Postal_Code"] = user.PostalCode;
            row["WAL_CONTACT_FLAG"] = site.ContactVisible;
            row["WAL_EMAIL_ID"] = site.ContactEmail;
            row["WAL_PHONE_NUM"] = site.ContactPhone;
            row["LOCATION"] = user.Location;
            row["HOME_STORE"] = user.HomeStore;
            return row.ToDictionary(c => c.Key, c => c.Value ?? "");
        }

        /// <summary>Parameter: "Android" or "iOS". The AppConfigTable the loading page checks.</summary>
        [Method(methodNames.Mobile_GetConfigurations)]
        public static object GetConfigurations(Call call)
        {
            Config config = call.Data.Config;
            if (!config.AppVersions.TryGetValue(call.Model, out string version))
            {
                return "Error: no configuration for platform " + call.Model;
            }
            return new Dictionary<string, object>
            {
                ["IsPRODDB"] = config.IsPRODDB,
                ["NonCatalogFilePath"] = config.NonCatalogFilePath,
                ["Client_ID"] = Encrypt(config.ConfigKey, config.ClientId),
                ["SSO_Domain"] = Encrypt(config.ConfigKey, config.SsoDomain),
                ["AppVersion"] = version
            };
        }

        /// <summary>AES-CBC, zero IV, base64: the form LoadingScreen.DecryptString reads.</summary>
        static string Encrypt(string key, string text)
        {
            using Aes aes = Aes.Create();
            aes.Key = Encoding.UTF8.GetBytes(key);
            aes.IV = new byte[16];
            byte[] plain = Encoding.UTF8.GetBytes(text);
            return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
        }

        /// <summary>Parameter: {sessUserBu, ...}. lblVersion is environment:business unit:database.</summary>
        [Method(methodNames.Menu_GetEnvironmentDetails)]
        public static object GetEnvironmentDetails(Call call)
        {
            Site site = call.Data.FindSite(call.Get("sessUserBu") ?? call.User.BusinessUnit);
            if (site == null)
            {
                return "Error: unknown business unit";
            }
            site.Session.TryGetValue("Session_CplusDB", out string database);
            return Json.DataSet(new[] { new Dictionary<string, string> { ["lblVersion"] = $"{call.Data.Config.Environment}:{site.BusinessUnit}:{database}" } });
        }

        /// <summary>
        /// Parameter: {LoginInput:{UserId, Busunit, ...}, favItemIBO, UALBO, IsRoundRobin}. One row of five JSON texts:
        /// the cart page load, the home menu, the favourite items, the home store and the site contact.
        /// </summary>
        [Method(methodNames.MobileLogin)]
        public static object MobileLogin(Call call)
        {
            Data data = call.Data;
            User user = data.FindUser(Json.Text(Json.Object(call.Parameter, "LoginInput"), "UserId")) ?? call.User;
            if (user == null)
            {
                return Json.Refuse("1", "The user ID is not known.");
            }
            Site site = data.FindSite(user.BusinessUnit) ?? new Site();
            Dictionary<string, object> homeMenu = new Dictionary<string, object>
            {
                ["UserMenu"] = user.Menus.Select((name, i) => new Dictionary<string, object> { ["ISA_IDENTIFIER"] = (double)(i + 1), ["ISA_IDENTIFIER_NAME"] = name, ["ACTIVE"] = 1.0 }).ToList(),
                ["VersionTable"] = data.Config.ReleaseNotes.Select(n => new Dictionary<string, object> { ["TASK_TITLE"] = n.Title, ["ADD_DTTM"] = n.Date }).ToList(),
                ["SiteURL"] = new[] { new Dictionary<string, string> { ["Site_URL"] = data.Config.ReleaseNotesUrl } }
            };
            Dictionary<string, string> row = new Dictionary<string, string>
            {
                ["CartPageLoad"] = Json.Serialize(CartPageLoad(data, user)),
                ["HomeMenu"] = Json.Serialize(homeMenu),
                ["FavItems"] = Json.Serialize(Json.DataSet(user.FavItems.Select(f => FavItemRow(data, f)))),
                ["HomeStore"] = Json.Serialize(Json.DataSet(new[] { new Dictionary<string, string> { ["HOME_STORE"] = user.HomeStore ?? "" } })),
                ["Contact"] = Json.Serialize(Json.DataSet(new[] { new Dictionary<string, string> { ["PHONE_EMAIL_VISIBLE"] = site.ContactVisible, ["EMAIL_ID"] = site.ContactEmail, ["PHONE_NUM"] = site.ContactPhone } }))
            };
            return new[] { row };
        }

        /// <summary>The parts of Shopping_Cart_PageLoad_ResponseBO for this user: employees, ship-tos, units, cart, rights.</summary>
        public static Dictionary<string, object> CartPageLoad(Data data, User user)
        {
            return new Dictionary<string, object>
            {
                ["EmployeeCC"] = data.Employees.Where(e => string.Equals(e.BusinessUnit, user.BusinessUnit, StringComparison.OrdinalIgnoreCase))
                    .Select(e => new Dictionary<string, string> { ["EMP_ID"] = e.EmployeeID, ["ISA_EMPLOYEE_NAME"] = e.Name, ["ISA_EMPLOYEE_EMAIL"] = e.Email, ["REGION"] = e.BusinessUnit }).ToList(),
                ["ShipToDD"] = data.ShipTos.Where(s => string.Equals(s.BusinessUnit, user.BusinessUnit, StringComparison.OrdinalIgnoreCase))
                    .Select(s => new Dictionary<string, object> { ["CUSTID"] = s.CustID, ["LOCNAME"] = s.Name, ["LATITUDE"] = s.Latitude, ["LONGITUDE"] = s.Longitude, ["COUNTRY"] = s.Country }).ToList(),
                ["UOM"] = data.Units.Select(u => new Dictionary<string, string> { ["UNIT_OF_MEASURE"] = u.Code, ["DESCR"] = u.Description }).ToList(),
                ["CartItems"] = data.CartLines.Where(l => string.Equals(l.UserID, user.UserID, StringComparison.OrdinalIgnoreCase)).Select(l => CartItem(data, l)).ToList(),
                ["Hashtable"] = user.Privileges.Select(p => new Dictionary<string, string> { ["Key"] = p, ["Value"] = "Y" }).ToList()
            };
        }

        /// <summary>A server cart line in the CartItem form, with the catalogue's description, price and supplier; the form the item
        /// asks for (its Form attribute) while no file is attached to the line.</summary>
        public static Dictionary<string, object> CartItem(Data data, CartLine line)
        {
            Item item = data.FindItem(line.ItemID) ?? new Item { ItemID = line.ItemID };
            Offer offer = item.Offers.FirstOrDefault(o => string.Equals(o.SupplierID, line.SupplierID, StringComparison.OrdinalIgnoreCase)) ?? new Offer { SupplierID = line.SupplierID };
            return new Dictionary<string, object>
            {
                ["Userid"] = line.UserID,
                ["Itemid"] = item.ItemID,
                ["ItemDescription"] = line.Description ?? item.Description,
                ["Quantity"] = Number(line.Quantity),
                ["Price"] = Number(offer.Price),
                ["SupplierID"] = offer.SupplierID,
                ["SUPPLIERNAME"] = data.FindSupplier(offer.SupplierID)?.Name,
                ["SupplierPartNumber"] = offer.SupplierPartNumber,
                ["Manufacturer"] = data.FindManufacturer(item.ManufacturerID)?.Name,
                ["Manufacturerpartnumber"] = item.MfgPartNumber ?? "",
                ["UOM"] = item.UOM,
                ["ItemCat"] = item.Category,
                ["ItemUNSPSC"] = item.UNSPSC,
                ["Image"] = item.Image,
                ["MIN_ORD_QTY"] = Number(offer.MinOrderQty),
                ["UniqNum"] = line.UniqNum,
                ["UDueDate"] = line.DueDate,
                ["UNotes"] = line.Notes,
                ["UPriority"] = line.Priority,
                ["EmpChgCode"] = line.EmployeeID,
                ["ItemChgCode"] = line.ChargeCode,
                ["CatalogAvailable"] = data.FindItem(line.ItemID) != null ? "True" : "False",
                ["FilePath"] = line.FilePath,
                ["FormAttribute"] = line.FilePath.Count == 0 && item.Attributes.TryGetValue("Form", out string form) ? form : ""
            };
        }

        /// <summary>A favourite item in the columns CommonDataHelper reads; a non-catalog one with its own description (flag NA).</summary>
        public static Dictionary<string, string> FavItemRow(Data data, FavItem favourite)
        {
            Item item = data.FindItem(favourite.ItemID) ?? new Item { ItemID = favourite.ItemID };
            Offer offer = item.Offers.FirstOrDefault(o => string.Equals(o.SupplierID, favourite.SupplierID, StringComparison.OrdinalIgnoreCase)) ?? new Offer { SupplierID = favourite.SupplierID };
            return new Dictionary<string, string>
            {
                ["ISA_CP_ITEM_ID"] = item.ItemID,
                ["IMAGE_NAME"] = favourite.Image ?? item.Image ?? "",
                ["ISA_FAVS_CATEGORY"] = favourite.Category ?? "",
                ["ISA_FAVS_SUBCATEGORY"] = favourite.SubCategory ?? "",
                ["ISA_CP_FAV_ALT_DSC"] = favourite.Description ?? "",
                ["MANUFACTURER"] = data.FindManufacturer(item.ManufacturerID)?.Name ?? favourite.Manufacturer ?? "",
                ["CLIENT_MFG_PART"] = item.MfgPartNumber ?? favourite.MfgPartNumber ?? "",
                ["ITEM_DESC"] = item.Description ?? favourite.ItemDescription ?? "",
                ["ITEM_CATEGORY"] = item.Category ?? "",
                ["UNIT_OF_MEASURE"] = item.UOM ?? favourite.UOM ?? "",
                ["SUPPLIER_ID"] = offer.SupplierID ?? "",
                ["ISA_NONCAT_KEY"] = "",
                ["SUPPLIER_PART_NUM"] = offer.SupplierPartNumber ?? favourite.SupplierPartNumber ?? "",
                ["SUPPLIER_NAME"] = data.FindSupplier(offer.SupplierID)?.Name ?? "",
                ["PRICE"] = Number(offer.Price),
                ["ISA_CATALOG_FLAG"] = data.FindItem(favourite.ItemID) != null ? "Y" : "NA",
                ["ISA_COMMENTS"] = favourite.Comments ?? "",
                ["ISA_KIT_COMPONENTS"] = "",
                ["CORECHARGES"] = ""
            };
        }

        public static string Number(double value)
        {
            return value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Parameter: {UserId, Region, Platform, FirebaseToken, TokenExpdatetime}. Registers the device for push.</summary>
        [Method(methodNames.Login_TokenUpdate)]
        public static object TokenUpdate(Call call)
        {
            string platform = call.Get("Platform");
            call.Data.Devices.RemoveAll(d => d.UserID == call.User.UserID && d.Platform == platform);
            call.Data.Devices.Add(new Device
            {
                UserID = call.User.UserID,
                BusinessUnit = call.Get("Region"),
                Platform = platform,
                FirebaseToken = call.Get("FirebaseToken"),
                TokenExpiresIn = Convert.ToInt64(call.Get("TokenExpdatetime") ?? "0")
            });
            return "True";
        }

        /// <summary>Parameter: the device's push token. Unregisters that device.</summary>
        [Method(methodNames.Token_Delete)]
        public static object TokenDelete(Call call)
        {
            return call.Data.Devices.RemoveAll(d => d.FirebaseToken == call.Model) > 0 ? "True" : "False";
        }

        /// <summary>
        /// Parameter: {q: user ID, pp: e-mail, w}. When they match, a temporary password replaces the old one (printed
        /// here, as the mail that would carry it) and must be changed at the next sign-in.
        /// </summary>
        [Method(methodNames.ForgotPassword_CustomValidator2_ServerValidate)]
        public static object ForgotPassword(Call call)
        {
            User user = call.Data.FindUser(call.Get("q"));
            string message;
            if (user == null || !string.Equals(user.Email, call.Get("pp")?.Trim(), StringComparison.OrdinalIgnoreCase))
            {
                message = "The user ID and e-mail address do not match our records.";
            }
            else
            {
                user.Password = "Tmp-" + Convert.ToHexString(RandomNumberGenerator.GetBytes(4)) + "a!";
                user.MustChangePassword = true;
                user.Locked = false;
                user.FailedAttempts = 0;
                Console.WriteLine($"[mail] to {user.Email}: the temporary password of {user.UserID} is {user.Password}");
                message = "A temporary password has been sent to " + user.Email + ".";
            }
            return Json.DataSet(new[] { new Dictionary<string, string> { ["Response_Message"] = message } });
        }

        /// <summary>Parameter: {DelegateUserID, OldPassword, NewPassword}.</summary>
        [Method(methodNames.ChangePassword_btn_Update_Pwd_Click)]
        public static object ChangePassword(Call call)
        {
            User user = call.Data.FindUser(call.Get("DelegateUserID"));
            Dictionary<string, string> row = new Dictionary<string, string> { ["OldPassword_Not_Exist"] = "", ["Success_Message"] = "" };
            if (user == null || user.Password != call.Get("OldPassword"))
            {
                row["OldPassword_Not_Exist"] = "The old password is not correct.";
            }
            else
            {
                user.Password = call.Get("NewPassword");
                user.MustChangePassword = false;
                user.Locked = false;
                user.FailedAttempts = 0;
                row["Success_Message"] = "Your password has been changed. Sign in with the new password.";
            }
            return Json.DataSet(new[] { row });
        }

        /// <summary>Parameter: ExceptionBO{ExceptionID, userID, BUSINESS_UNIT, EXCEPTION_DESC, ADD_DTTM}. Kept and printed.</summary>
        [Method(methodNames.InsertLogsExeption)]
        public static object InsertLogs(Call call)
        {
            string entry = $"{call.Get("ADD_DTTM")} {call.Get("userID")}: {call.Get("EXCEPTION_DESC")}";
            call.Data.Logs.Add(entry);
            Console.WriteLine("[app log] " + entry);
            return "True";
        }
    }
}
