// Stand-in backend: the in-app notification calls of NotificationViewModel (the new and archived lists, archiving,
// a notification's detail page).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.Json;
using GARDETRA.Jalvavia.API.constants;

namespace NortaTro.Server
{
    public static class NotificationHandlers
    {
        /// <summary>
        /// Parameter: {ReceiverId, ArchiveInd:"N"|"Y", ...}. The user's new or archived notifications, newest first;
        /// RECEIVEDDATE as MM/dd/yyyy hh:mm:ss:tt (New York time, as kept).
        /// </summary>
        [Method(methodNames.UserNotification_PagLoad)]
        public static object PageLoad(Call call)
        {
            string receiver = call.Get("ReceiverId");
            bool archived = call.Get("ArchiveInd") == "Y";
            return Json.DataSet(call.Data.Notifications
                .Where(n => string.Equals(n.UserID, receiver, StringComparison.OrdinalIgnoreCase) && n.Archived == archived)
                .OrderByDescending(n => n.Received)
                .Select(n => new Dictionary<string, object>
                {
                    ["NOTIFY_ID"] = n.NotifyID,
                    ["RECEIVEDDATE"] = n.Received.ToString("MM/dd/yyyy hh:mm:ss:tt", CultureInfo.InvariantCulture),
                    ["TITLE"] = n.Title,
                    ["NOTIFY_DESC"] = n.Description,
                    ["LINK"] = n.Link,
                    ["NOTIFY_TYPE"] = n.Type
                }));
        }

        /// <summary>Parameter: {UserId, ArchiveInd:"Y", notify_ids:[{NotifyIds}], ALL}. Archives the notifications named (ALL: every one).</summary>
        [Method(methodNames.UserNotification_imgArchive_Command)]
        public static object Archive(Call call)
        {
            string user = call.Get("UserId");
            JsonElement ids = Json.Object(call.Parameter, "notify_ids");
            HashSet<string> named = ids.ValueKind == JsonValueKind.Array
                ? ids.EnumerateArray().Select(i => Json.Text(i, "NotifyIds")).ToHashSet()
                : new HashSet<string>();
            bool all = call.Get("ALL") == "true";
            foreach (Notification notification in call.Data.Notifications.Where(n => string.Equals(n.UserID, user, StringComparison.OrdinalIgnoreCase)
                && (all || named.Contains(n.NotifyID.ToString(CultureInfo.InvariantCulture)))))
            {
                notification.Archived = call.Get("ArchiveInd") == "Y";
            }
            return "True";
        }

        /// <summary>Parameter: {parm_in_notify_link}. The page of the notification with that link.</summary>
        [Method(methodNames.UserNotification_NotifyDetail)]
        public static object Detail(Call call)
        {
            Notification notification = call.Data.Notifications.FirstOrDefault(n => n.Link != null && n.Link == call.Get("parm_in_notify_link"));
            if (notification == null)
            {
                return "<html><body><p>This notification is no longer available.</p></body></html>";
            }
            return $"<html><body><h3>{WebUtility.HtmlEncode(notification.Title)}</h3><p>{WebUtility.HtmlEncode(notification.Description)}</p></body></html>";
        }
    }
}
