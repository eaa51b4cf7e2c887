/*
 * Turns a dynamic list of store-hour records into seven StoreHours entries, ordered Sunday to
 * Saturday. Each record's day code picks the day it fills. A record with a description gives that
 * day trimmed hours text and an OPEN flag. A record without one marks the day CLOSED. The filled
 * days are then joined into a fixed-order string and split back into the entries.
 */
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.IdentityModel.Tokens.Jwt;
using Xamarin.Essentials;
using Xamarin.Forms;
using NortaTro.BOs;
using NortaTro.Services;
using NortaTro.Utils;
using NortaTro.Utils.Delegates;
using static Xamarin.Essentials.Permissions;
using static NortaTro.BOs.loyaltyTransaction;
using static NortaTro.BOs.TriggerDiscounts;
using static NortaTro.GlobalSetting;
using static NortaTro.HALBLEClass;
using static NortaTro.Services.CrispHelper;
using Application = Xamarin.Forms.Application;

namespace NortaTro.Views
{
    public partial class ShoppingCartScreen : ContentPage
    {
        /// <summary>
        /// The input must have Count and an integer indexer, and each item must expose StoreDayCode
        /// and StoreDayDesc. These are resolved at run time, so a missing member throws
        /// RuntimeBinderException when the method runs. The result always has seven entries,
        /// whatever the input count. An empty input gives seven entries with empty flags and "
        /// Days" descriptions.
        /// </summary>
        private ObservableCollection<StoreHours> formatStoreHours(dynamic storeHours)
        {
            // Each day has one description and one flag. A day absent from the input keeps null in
            // both, which later becomes the description " Days" and an empty flag.
            string sunday = null, isOpenSun = null, monday = null, isOpenMon = null, tuesday = null, isOpenTue = null, wednesday = null, isOpenWed = null, thursday = null, isOpenThu = null, friday = null, isOpenFri = null, saturday = null, isOpenSat = null;
            ObservableCollection<StoreHours> Shours = null;

            // Duplicate day codes are not detected, so the last record for a day overwrites any
            // earlier one.
            for (int i = 0; i < storeHours.Count; i++)
            {
                if (storeHours[i].StoreDayDesc != null)
                {
                    // Codes run from 1 for Monday to 7 for Sunday. Any other code matches no case,
                    // and its record is ignored. ToLower has no effect on digit codes.
                    switch (storeHours[i].StoreDayCode.ToString().ToLower())
                    {
                        case "7":
                            // Each cut length equals the length of that day's English name: 6
                            // here, 7 for Tuesday, 9 for Wednesday and 8 for Thursday and
                            // Saturday. So "Sunday 9-5" would become " 9-5". A description shorter
                            // than the cut throws ArgumentOutOfRangeException.
                            sunday = storeHours[i].StoreDayDesc.Substring(6);
                            isOpenSun = "OPEN";
                            break;
                        case "1":
                            monday = storeHours[i].StoreDayDesc.Substring(6);
                            isOpenMon = "OPEN";
                            break;
                        case "2":
                            tuesday = storeHours[i].StoreDayDesc.Substring(7);
                            isOpenTue = "OPEN";
                            break;
                        case "3":
                            wednesday = storeHours[i].StoreDayDesc.Substring(9);
                            isOpenWed = "OPEN";
                            break;
                        case "4":
                            thursday = storeHours[i].StoreDayDesc.Substring(8);
                            isOpenThu = "OPEN";
                            break;
                        case "5":
                            friday = storeHours[i].StoreDayDesc.Substring(6);
                            isOpenFri = "OPEN";
                            break;
                        case "6":
                            saturday = storeHours[i].StoreDayDesc.Substring(8);
                            isOpenSat = "OPEN";
                            break;
                    }
                }
                else
                {
                    // A null description marks the day closed. CLOSED goes into both the
                    // description and the flag, and the later check against "CLOSED" keeps that
                    // description free of the " Days" suffix.
                    switch (storeHours[i].StoreDayCode.ToString().ToLower())
                    {
                        case "7":
                            sunday = "CLOSED";
                            isOpenSun = "CLOSED";
                            break;
                        case "1":
                            monday = "CLOSED";
                            isOpenMon = "CLOSED";
                            break;
                        case "2":
                            tuesday = "CLOSED";
                            isOpenTue = "CLOSED";
                            break;
                        case "3":
                            wednesday = "CLOSED";
                            isOpenWed = "CLOSED";
                            break;
                        case "4":
                            thursday = "CLOSED";
                            isOpenThu = "CLOSED";
                            break;
                        case "5":
                            friday = "CLOSED";
                            isOpenFri = "CLOSED";
                            break;
                        case "6":
                            saturday = "CLOSED";
                            isOpenSat = "CLOSED";
                            break;

                    }
                }

            }

            // Each day as "Day:flag", joined by commas. The flag is always "OPEN", "CLOSED" or
            // empty, so each value splits cleanly.
            var isOpenFormattableString = $"Sun:{isOpenSun},Mon:{isOpenMon},Tue:{isOpenTue},Wed:{isOpenWed},Thu:{isOpenThu},Fri:{isOpenFri},Sat:{isOpenSat}";

            // Index n in isOpenFormattableString gives the day label and open flag, and each
            // description comes from the matching day value, so each entry stays aligned.
            // StoreDayCode here becomes the three-letter day label, not the numeric code from the
            // input.
            Shours = new()
            {
                new StoreHours{StoreDayDesc = sunday == "CLOSED" ? sunday : $"{sunday} Days", StoreDayCode = isOpenFormattableString.Split(',')[0].Split(':')[0], StoreisOPen = isOpenFormattableString.Split(',')[0].Split(':')[1] },
                new StoreHours{ StoreDayDesc = monday == "CLOSED" ? monday : $"{monday} Days", StoreDayCode = isOpenFormattableString.Split(',')[1].Split(':')[0], StoreisOPen = isOpenFormattableString.Split(',')[1].Split(':')[1]},
                new StoreHours{ StoreDayDesc = tuesday == "CLOSED" ? tuesday : $"{tuesday} Days", StoreDayCode = isOpenFormattableString.Split(',')[2].Split(':')[0], StoreisOPen = isOpenFormattableString.Split(',')[2].Split(':')[1]},
                new StoreHours{ StoreDayDesc = wednesday == "CLOSED" ? wednesday : $"{wednesday} Days", StoreDayCode = isOpenFormattableString.Split(',')[3].Split(':')[0], StoreisOPen = isOpenFormattableString.Split(',')[3].Split(':')[1]},
                new StoreHours{ StoreDayDesc = thursday == "CLOSED" ? thursday : $"{thursday} Days", StoreDayCode = isOpenFormattableString.Split(',')[4].Split(':')[0], StoreisOPen = isOpenFormattableString.Split(',')[4].Split(':')[1]},
                new StoreHours{ StoreDayDesc = friday == "CLOSED" ? friday : $"{friday} Days", StoreDayCode = isOpenFormattableString.Split(',')[5].Split(':')[0], StoreisOPen = isOpenFormattableString.Split(',')[5].Split(':')[1]},
                new StoreHours{ StoreDayDesc = saturday == "CLOSED" ? saturday : $"{saturday} Days", StoreDayCode = isOpenFormattableString.Split(',')[6].Split(':')[0], StoreisOPen = isOpenFormattableString.Split(',')[6].Split(':')[1]},
            };

            // A new collection is built on every call, so changes a caller makes to one result do
            // not reach results from other calls.
            return Shours;

        }
    }
}
