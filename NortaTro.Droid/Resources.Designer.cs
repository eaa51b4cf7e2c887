#pragma warning disable 1591
namespace NortaTro.Droid {
    
    
    // GeneratedCode stands once, on the part in Resource.Designer.cs: the attribute may not repeat.
    public partial class Resource {
        static Resource() {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
        }
    }
}
#pragma warning restore 1591
