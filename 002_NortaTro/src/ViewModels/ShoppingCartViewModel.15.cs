namespace NortaTro.ViewModels
{
    using NortaTro.Models;

    public partial class ShoppingCartViewModel : ShoppingCartModel
    {
    }
}
