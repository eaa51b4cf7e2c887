// Stand-in for Plugin.BreachDetector: this device is not rooted or jailbroken.
namespace Plugin.BreachDetector
{
    public interface IBreachDetector
    {
        bool? IsRooted();
    }

    public static class CrossBreachDetector
    {
        public static IBreachDetector Current { get; } = new Device();

        class Device : IBreachDetector
        {
            public bool? IsRooted() => false;
        }
    }
}
