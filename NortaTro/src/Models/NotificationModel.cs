/*
 * Holds the bindable state of a notification list: notifications grouped by date and time, a title
 * and a message string, and flags for new items, an empty state and a clear button. Field-backed
 * properties write through SetProperty from BaseViewModel. The three commands are auto-properties
 * and do not.
 */
using System.Collections.Generic;
using System.Windows.Input;
using NortaTro.BOs;

namespace NortaTro.Models
{
    public class NotificationModel : ViewModels.BaseViewModel
    {
        public ICommand NotificationTapCmd { get; set; }
        public ICommand ClearAllTapCmd { get; set; }
        public ICommand ChangeTabCmd { get; set; }

        /// <summary>
        /// A List raises no change events, so adding to the current list does not pass through
        /// SetProperty. Assign a new list to replace the contents.
        /// </summary>
        List<GroupedNotificationByDateTime> _groupedNotificationsByDateTime;

        public List<GroupedNotificationByDateTime> GroupedNotificationsByDateTime
        {
            get => _groupedNotificationsByDateTime;
            set
            {
                SetProperty(ref _groupedNotificationsByDateTime, value);
            }
        }

        string _notificationString;

        public string NotificationString
        {
            get => _notificationString;
            set
            {
                SetProperty(ref _notificationString, value);
            }
        }

        string _notificationScreenTitle;

        public string NotificationScreenTitle
        {
            get => _notificationScreenTitle;
            set
            {
                SetProperty(ref _notificationScreenTitle, value);
            }
        }

        bool _isnewnotification;

        public bool IsNewNotification
        {
            get => _isnewnotification;
            set
            {
                SetProperty(ref _isnewnotification, value);
            }
        }

        /// <summary>
        /// NoRecordsVisible and IsClearButtonVisible are independent. Nothing here derives either
        /// one from whether the grouped list is empty.
        /// </summary>
        bool _norecordsvisible;

        public bool NoRecordsVisible
        {
            get => _norecordsvisible;
            set
            {
                SetProperty(ref _norecordsvisible, value);
            }
        }

        bool _isClearButtonVisible;

        public bool IsClearButtonVisible
        {
            get => _isClearButtonVisible;
            set
            {
                SetProperty(ref _isClearButtonVisible, value);
            }
        }


    }
}
