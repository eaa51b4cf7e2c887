/*
 * Filter page for search results: it builds a view model from a data set and a prior filter model,
 * binds to it, and re-raises the view model's filter, data table and search text events as its own
 * events with the page as sender. Whenever the page hides, it copies five display flags into a new
 * model and raises ApplyModel. The hardware back button and the page's back handler share one
 * method, which returns from the product view to the filter types instead of leaving.
 */
using System;
using System.Data;
using System.Runtime.InteropServices.ComTypes;
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace NortaTro.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class SearchResultFilterScreen : ContentPage
  {
    SRFilterViewModel filtervm;
    /// <summary>
    /// Shared between OnBackButtonPressed and BackPressed; true means the page may be popped. It
    /// starts true, so a back press before any view switch leaves the page.
    /// </summary>
    bool returnvalue = true;
    public EventHandler<SRFilterModel> ApplyFilter;
    public EventHandler<SRFilterModel> ApplyModel;
    public EventHandler<string> GetSearchValue;
    public EventHandler<DataTable> PassDataset;
    public SearchResultFilterScreen(DataSet FilterSet, SRFilterModel sRFilterModel)
    {
      InitializeComponent();
      filtervm = new SRFilterViewModel(FilterSet, sRFilterModel);
      this.BindingContext = filtervm;
      // Re-raised with this page as sender, so subscribers see the screen rather than the view
      // model.
      filtervm.PassFilter += (s, filtervalues) => { ApplyFilter?.Invoke(this, filtervalues); };
      filtervm.PassDataset += (s, dt) => { PassDataset?.Invoke(this, dt); };
      filtervm.PassSearchvalue += (s, searchtxt) => { GetSearchValue?.Invoke(this, searchtxt); };
    }
    protected override void OnDisappearing()
    {
      base.OnDisappearing();
      // A fresh model is raised each time the page hides, so the listener gets the current flags.
      SRFilterModel srf = new SRFilterModel();
      srf.IsCatDesc = filtervm.IsCatDesc;
      srf.IsClientDesc = filtervm.IsClientDesc;
      srf.IsStoreroom = filtervm.IsStoreroom;
      srf.IsSDIMPItem = filtervm.IsSDIMPItem;
      srf.IsInfoDisplay = filtervm.IsInfoDisplay;
      ApplyModel?.Invoke(this, srf);
    }
    protected override bool OnBackButtonPressed()
    {
      try
      {
        // When the product list is showing and the filter types are hidden, back steps up one
        // level inside the page.
        if (!filtervm.FiltertypeVisibility
          && filtervm.ProductviewVisibility)
        {
          filtervm.FiltertypeVisibility = true;
          filtervm.ProductviewVisibility = false;
          returnvalue = false;
          // True tells the phone the press is handled, so the page stays on the filter types.
          return true;

        }
        else if (filtervm.FiltertypeVisibility && !filtervm.ProductviewVisibility)
        {
          returnvalue = true;

          return base.OnBackButtonPressed();
        }

      }
      catch (Exception ex)
      {
        ExceptionHandling.writeExceptionData(ex.ToString());
      }

      // In any other visibility state it keeps the previous value.
      return returnvalue;
    }
    private void BackPressed(object sender, EventArgs e)
    {
      try
      {
        // Called for its effect on returnvalue; its return value is ignored, and the pop below
        // depends on that flag.
        this.OnBackButtonPressed();

        if (returnvalue)
        {
          Navigation.PopAsync();
        }
      }
      catch (Exception ex)
      {
        ExceptionHandling.writeExceptionData(ex.ToString());
      }
    }

    private void Searchbar_TextChanged(object sender, TextChangedEventArgs e)
    {
      try
      {
        // The event args are not passed; the view model works from its own state.
        filtervm.SearchTextChanged();
      }
      catch (Exception ex)
      {
        ExceptionHandling.writeExceptionData(ex.ToString());
      }
    }
  }
}
