/*
 * Holds three settable string values together as a plain data object with no logic.
 */
using System;
using System.Net.Mail;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace NortaTro.PopupScreens
{
    public class ItemList
    {
        /// <summary>
        /// Quantities are stored as text, with no numeric checks made here.
        /// </summary>
        public String QtyAvailable { get; set; }
        public String QtyChosen { get; set; }
        public String ItemIds { get; set; }

    }
}
