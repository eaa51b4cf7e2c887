// Stand-in backend: the user profile calls (the alternate requestor approver of AlternateApprovalVM, the order-status
// e-mail choices of OrderStatusMailViewModel).
using System;
using System.Collections.Generic;
using System.Linq;
using GARDETRA.Jalvavia.API.constants;

namespace NortaTro.Server
{
    public static class ProfileHandlers
    {
        /// <summary>The e-mail keys in the order of the OST_Submit_ fields the app sends.</summary>
        static readonly string[] EmailKeys =
        {
            "EMAILCRE01", "EMAILQTW02", "EMAILQTC03", "EMAILQTS04", "EMAILCST05", "EMAILVND06", "EMAILAPR07", "EMAILQTA08",
            "EMAILQTR09", "EMAILRFA10", "EMAILRFR11", "EMAILRFC12", "EMAILRCF13", "EMAILRCP14", "EMAILCNC15", "EMAILDLF16"
        };

        /// <summary>
        /// Parameter: {userid, rolecode, siteid}. The users of the site who may approve in the user's place
        /// ("First Last - USERID") and the one chosen now, if any.
        /// </summary>
        [Method(methodNames.GetAlternateApproval)]
        public static object GetAlternateApproval(Call call)
        {
            User user = call.Data.FindUser(call.Get("userid")) ?? call.User;
            return new Dictionary<string, object>
            {
                ["ReqApproverDD"] = Candidates(call.Data, user).Select(u => new Dictionary<string, string>
                {
                    ["EMP_TEXT"] = $"{u.FirstName} {u.LastName} - {u.UserID}",
                    ["ISA_EMPLOYEE_ID"] = u.UserID
                }).ToList(),
                ["ExistReqApprover"] = string.IsNullOrEmpty(user.AlternateApprover)
                    ? new List<Dictionary<string, string>>()
                    : new List<Dictionary<string, string>> { new Dictionary<string, string> { ["ISA_REQ_APR_ALT"] = user.AlternateApprover } }
            };
        }

        /// <summary>Parameter: AlternateApprovalBO{UserId, ReqApp_Selected, Delete_Checked, ...}. Sets or removes the approver.</summary>
        [Method(methodNames.UserProfile_btnSubmitReqAppr_Click)]
        public static object SubmitAlternateApprover(Call call)
        {
            User user = call.Data.FindUser(call.Get("UserId")) ?? call.User;
            if (call.Get("Delete_Checked") == "true")
            {
                user.AlternateApprover = null;
                return "Requestor approver details deleted successfully";
            }
            User chosen = Candidates(call.Data, user).FirstOrDefault(u => string.Equals(u.UserID, call.Get("ReqApp_Selected"), StringComparison.OrdinalIgnoreCase));
            if (chosen == null)
            {
                return "The approver is not a user of this site.";
            }
            user.AlternateApprover = chosen.UserID;
            return "Requestor approver details saved successfully";
        }

        static IEnumerable<User> Candidates(Data data, User user)
        {
            return data.Users.Where(u => u != user && string.Equals(u.BusinessUnit, user.BusinessUnit, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Parameter: {btnSelectedTab:"OSE", UserID_, ...}. One row {Key} for each status the user is e-mailed about.</summary>
        [Method(methodNames.UserProfile_tbStripUserDetails_TabClick)]
        public static object OrderStatusEmails(Call call)
        {
            User user = call.Data.FindUser(call.Get("UserID_")) ?? call.User;
            return Json.DataSet(user.OrderStatusEmails.Select(k => new Dictionary<string, string> { ["Key"] = k }));
        }

        /// <summary>Parameter: {UserID, OST_Submit_EMAILCRE01 ... OST_Submit_EMAILDLF16: "TRUE"|"FALSE"}. Keeps the choices.</summary>
        [Method(methodNames.UserProfile_btnOrdStatEmailSubmit_Click)]
        public static object SaveOrderStatusEmails(Call call)
        {
            User user = call.Data.FindUser(call.Get("UserID")) ?? call.User;
            user.OrderStatusEmails = EmailKeys.Where(k => call.Get("OST_Submit_" + k) == "TRUE").ToList();
            return "Order status e-mail choices saved successfully";
        }
    }
}
