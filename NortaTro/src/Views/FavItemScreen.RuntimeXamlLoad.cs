/*
 * Builds the page from its XAML at runtime, then fills the named element fields by looking each
 * one up in the loaded tree.
 */
using System.CodeDom.Compiler;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Sharpnado.CollectionView.RenderedViews;
using NortaTro.ViewModels;

namespace NortaTro.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FavItemScreen : ContentPage
	{
		private void __InitComponentRuntime ()
		{
			// This call must come first, because each FindByName below searches the element tree
			// it creates.
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml<FavItemScreen> (this, typeof(global::NortaTro.Views.FavItemScreen));
			// Each lookup string must match an x:Name in the page's XAML.
			SearchTxt = this.FindByName<global::NortaTro.Views.BorderlessEntry> ("SearchTxt");
			SharpnadoCollectionView = this.FindByName<global::Sharpnado.CollectionView.RenderedViews.CollectionView> ("SharpnadoCollectionView");
			MultiOptionGrid = this.FindByName<global::Xamarin.Forms.Grid> ("MultiOptionGrid");
			FilterList = this.FindByName<global::Sharpnado.CollectionView.RenderedViews.CollectionView> ("FilterList");
		}
	}
}
