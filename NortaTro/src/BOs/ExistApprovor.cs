namespace NortaTro.BOs
{
    /// <summary>
    /// Declares no members of its own; everything it offers comes from BaseViewModel.
    /// </summary>
    public class ExistApprovor : NortaTro.ViewModels.BaseViewModel
    {
        public ExistApprovor()
        {
        }
    }
}
