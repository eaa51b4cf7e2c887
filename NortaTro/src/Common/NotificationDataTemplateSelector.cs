/*
 * Chooses a notification row template by read state. NotificationEventArgs carries a title and a
 * message.
 */
using System;
using Xamarin.Forms;
using NortaTro.BOs;

namespace NortaTro.Common
{
    public class NotificationDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ValidTemplate { get; set; }
        public DataTemplate InvalidTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object
        item, BindableObject container)
        {


            // Read notifications get ValidTemplate. Every item must be a NotificationBO, or the
            // cast throws.
            return ((NotificationBO)item).IsNotifyRead ? ValidTemplate : InvalidTemplate ;
            

        }
    }

    public class NotificationEventArgs : EventArgs
    {
        public string Title { get; set; }
        public string Message { get; set; }
    }
}
