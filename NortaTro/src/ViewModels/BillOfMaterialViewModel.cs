using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using GARDETRA.Jalvavia.API.constants;
using Newtonsoft.Json;
using Xamarin.Forms;
using NortaTro.Common;
using NortaTro.Enums;
using NortaTro.Models;
using NortaTro.PopupScreens;
using NortaTro.Resources;
using NortaTro.Tables;
using NortaTro.Views;

namespace NortaTro.ViewModels
{
    /// <summary>
    /// The parts list (bill of material) search: the user picks a make, a model and an asset id
    /// from the business unit's assets (GetBOM), and Search stores that choice as the BOM and
    /// opens the search results for the asset.
    /// </summary>
    public class BillOfMaterialViewModel : BillOfMaterialModel
    {
        private readonly ProgressBarView progressBar = new ProgressBarView();
        private List<BOMTable> assets = new List<BOMTable>();

        /// <summary>
        /// Which drop-down is open: "Make", "Model" or "Asset".
        /// </summary>
        public string ddowntype;

        /// <summary>
        /// The asset ids of the chosen make and model (all of them while neither is chosen), for
        /// the suggestions under the asset id entry.
        /// </summary>
        public HashSet<string> hashSet = new HashSet<string>();

        private string _ddtap;
        public string DDTap
        {
            get { return _ddtap; }
            set
            {
                // The pick is handled, then cleared, so the same entry can be picked again.
                _ddtap = value;
                if (_ddtap != null)
                {
                    DDownListTapped(_ddtap);
                    _ddtap = null;
                    OnPropertyChanged(nameof(DDTap));
                }
            }
        }

        public BillOfMaterialViewModel()
        {
            try
            {
                DropDownCmd = new Command<string>(DropDownTapped);
                DropDownListCmd = new Command<string>(DDownListTapped);
                CloseDDownListCmd = new Command(() => DDownVisible = false);
                ClearPreferenceCmd = new Command(ClearPreferenceTapped);
                SavePreferenceCmd = new Command(SavePreferenceTapped);
                RefreshCmd = new Command(PageLoad);
                DDownList = new ObservableCollection<string>();
                var bom = App.Database.GetBOM();
                Make = string.IsNullOrWhiteSpace(bom?.Make) ? AppResources.Select : bom.Make;
                Model = string.IsNullOrWhiteSpace(bom?.Model) ? AppResources.Select : bom.Model;
                AssetId = string.IsNullOrWhiteSpace(bom?.AssetID) ? AppResources.Select : bom.AssetID;
                PageLoad();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Loads the business unit's assets (GetBOM): one row per asset with its Make, Model and
        /// AssetID.
        /// </summary>
        public async void PageLoad()
        {
            try
            {
                await progressBar.ShowProgressBar();
                var user = App.Database.GetCurrentUserDetails();
                string response = await APIHelper.CallAPIAsync(moduleNames.Mobile, methodNames.GetBOM, new { BusinessUnit = user.BusinessUnit }, APIType.GARDETRAMobile);
                await progressBar.HideProgressBar();
                if (!string.IsNullOrWhiteSpace(response) && !response.Contains("Error"))
                {
                    var dataSet = JsonConvert.DeserializeObject<DataSet>((string)JsonConvert.DeserializeObject(response));
                    assets = dataSet.Tables.Count == 0 ? new List<BOMTable>() : dataSet.Tables[0].AsEnumerable().Select(row => new BOMTable
                    {
                        Make = Convert.ToString(row["Make"]),
                        Model = Convert.ToString(row["Model"]),
                        AssetID = Convert.ToString(row["AssetID"])
                    }).ToList();
                    UpdateAssetIds();
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.AnExternalErrorOccurred);
                }
            }
            catch (Exception ex)
            {
                await progressBar.HideProgressBar();
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
            }
        }

        private bool IsChosen(string value)
        {
            return !string.IsNullOrWhiteSpace(value) && value != AppResources.Select;
        }

        private IEnumerable<BOMTable> MatchingAssets()
        {
            return assets.Where(x => (!IsChosen(Make) || x.Make == Make) && (!IsChosen(Model) || x.Model == Model));
        }

        private void UpdateAssetIds()
        {
            hashSet = new HashSet<string>(MatchingAssets().Select(x => x.AssetID).Where(x => !string.IsNullOrWhiteSpace(x)));
        }

        /// <summary>
        /// Opens the drop-down of makes, of the chosen make's models, or of the matching asset
        /// ids.
        /// </summary>
        public void DropDownTapped(string type)
        {
            try
            {
                ddowntype = type;
                IEnumerable<string> values = type == "Make" ? assets.Select(x => x.Make)
                    : type == "Model" ? assets.Where(x => !IsChosen(Make) || x.Make == Make).Select(x => x.Model)
                    : MatchingAssets().Select(x => x.AssetID);
                DDownList = new ObservableCollection<string>(values.Where(x => !string.IsNullOrWhiteSpace(x)).Distinct().OrderBy(x => x));
                if (DDownList.Count > 0)
                {
                    DDownVisible = true;
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.NoRecFound);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// A new make clears the model and asset id, a new model clears the asset id, and an
        /// asset id brings its own make and model.
        /// </summary>
        public void DDownListTapped(string value)
        {
            try
            {
                switch (ddowntype)
                {
                    case "Make":
                        if (value != Make)
                        {
                            Make = value;
                            Model = AppResources.Select;
                            AssetId = AppResources.Select;
                        }
                        break;
                    case "Model":
                        if (value != Model)
                        {
                            Model = value;
                            AssetId = AppResources.Select;
                        }
                        break;
                    case "Asset":
                        AssetId = value;
                        var asset = assets.FirstOrDefault(x => x.AssetID == value);
                        if (asset != null)
                        {
                            Make = asset.Make;
                            Model = asset.Model;
                        }
                        break;
                }
                DDownVisible = false;
                UpdateAssetIds();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        public void ClearPreferenceTapped()
        {
            try
            {
                App.Database.ClearBOM();
                Make = AppResources.Select;
                Model = AppResources.Select;
                AssetId = AppResources.Select;
                DDownVisible = false;
                IsSuggestionListVisible = false;
                UpdateAssetIds();
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Needs both make and model, or an asset id; stores them as the BOM and searches the
        /// parts for that asset.
        /// </summary>
        public async void SavePreferenceTapped()
        {
            try
            {
                if (!IsChosen(AssetId) && !(IsChosen(Make) && IsChosen(Model)))
                {
                    DependencyService.Get<IMessage>().ShortAlert(AppResources.Pleaseselectbothmakeandmodel);
                    return;
                }
                string make = IsChosen(Make) ? Make : "";
                string model = IsChosen(Model) ? Model : "";
                string asset = IsChosen(AssetId) ? AssetId : "";
                App.Database.InserOrUpdateBOM(new BOMTable { Make = make, Model = model, AssetID = asset });
                await Shell.Current.Navigation.PushAsync(new SearchresultScreen(make, model, asset));
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
