/*
 * A bindable notification entry, plus a list subclass that groups entries under a label. Only the
 * properties route changes through SetProperty.
 */
using NortaTro.ViewModels;
using System;
using System.Collections.Generic;

namespace NortaTro.BOs
{
    public class NotificationBO : BaseViewModel
    {
        /// <summary>
        /// Only _notifyId is private. The other backing fields are public, and writing them
        /// directly skips SetProperty.
        /// </summary>
        double _notifyId;
        public string _notifyDesc;
        public string _notifyType;
        public string _title;
        public string _link;
        public DateTime _dateTime;
        public DateTime _notifyTime;
        public bool _isNotifyRead;
        public string _notifyTimeInString;

        public double NotifyId
        {
            set => SetProperty(ref _notifyId, value);
            get => _notifyId;
        }
        public string NotifyDesc
        {
            get => _notifyDesc;
            set => SetProperty(ref _notifyDesc, value);
        }
        public string NotifyType
        {
            get => _notifyType;
            set => SetProperty(ref _notifyType, value);
        }
        public string NotifyTitle
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }
        public string NotifyLink
        {
            get => _link;
            set => SetProperty(ref _link, value);
        }
        /// <summary>
        /// NotifyDateTime, NotifyTime and NotifyTimeInString are independent, so setting one does
        /// not update the others.
        /// </summary>
        public DateTime NotifyDateTime
        {
            get => _dateTime;
            set => SetProperty(ref _dateTime, value);
        }
        public bool IsNotifyRead
        {
            get => _isNotifyRead;
            set => SetProperty(ref _isNotifyRead, value);
        }
        public DateTime NotifyTime
        {
            get => _notifyTime;
            set => SetProperty(ref _notifyTime, value);
        }
        public string NotifyTimeInString
        {
            get => _notifyTimeInString;
            set => SetProperty(ref _notifyTimeInString, value);
        }
    }
    /// <summary>
    /// Because the group is itself a List, its elements are the notifications, and
    /// NotificationGroupedDateTime holds the group label alongside them.
    /// </summary>
    public class GroupedNotificationByDateTime : List<NotificationBO>
    {
        public string NotificationGroupedDateTime { get; set; }

        /// <summary>
        /// AddRange copies the element references into the group's own storage, so later adds or
        /// removes on the passed list do not change the group. A null list throws
        /// ArgumentNullException.
        /// </summary>
        public GroupedNotificationByDateTime(List<NotificationBO> list)
        {
            AddRange(list);
        }
    }
}
