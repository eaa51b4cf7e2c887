/*
 * Shows a Xamarin.Forms page whose content comes from a DynamicFormsVM, built from one of three
 * source objects plus a form attribute string. Each constructor keeps its source object, creates
 * the view model with this page passed in, and sets the binding context and title. Construction
 * errors go to ExceptionHandling.writeExceptionData instead of propagating.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Globalization;
using Xamarin.CommunityToolkit.Extensions;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.ViewModels;
using Xamarin.Forms;
using Sharpnado.MaterialFrame;
using Xamarin.Essentials;

namespace NortaTro.Views.FormPages
{
    public partial class DynamicForms : ContentPage
    {
        /// <summary>
        /// Only one of these three source fields is set on a page, by whichever constructor ran;
        /// the other two stay null.
        /// </summary>
        SearchListBO searchrcObj;
        CatItemDetailsBO cataitemdetailObj;
        OrderLineItemBO orderLineItem;
        DynamicFormsVM formsVM;
        public DynamicForms(SearchListBO SearchrcObj, string formAttribute)
        {
            try
            {
                InitializeComponent();
                searchrcObj = SearchrcObj;

                BindingContext = formsVM = new DynamicFormsVM(formAttribute, SearchrcObj, this);

                // ToTitleCase leaves all-caps words unchanged, so lowering first matters:
                // "INSPECTION" becomes "inspection", then "Inspection", giving the title
                // "Inspection Form".
                var forTitle = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(formAttribute.ToLower());
                this.Title = forTitle + " Form";
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the page can still be shown,
                // possibly without a title or binding context.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        public DynamicForms(CatItemDetailsBO CataItemDetailObj, string formAttribute)
        {
            try
            {
                InitializeComponent();
                cataitemdetailObj = CataItemDetailObj;
                BindingContext = formsVM = new DynamicFormsVM(formAttribute, CataItemDetailObj, this);
                var forTitle = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(formAttribute.ToLower());
                this.Title = forTitle + " Form";

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        public DynamicForms(OrderLineItemBO orderLineItemBO, string formAttribute)
        {
            try
            {
                InitializeComponent();
                orderLineItem = orderLineItemBO;
                // The field is passed here, not the parameter, but both hold the same reference at
                // this point.
                BindingContext = formsVM = new DynamicFormsVM(formAttribute, orderLineItem, this);
                var forTitle = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(formAttribute.ToLower());
                this.Title = forTitle + " Form";

            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
