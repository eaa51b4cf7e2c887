using System;

namespace NortaTro.Common
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Runs the action on the object and gives the object back, so a view can be set up
        /// inside an initializer.
        /// </summary>
        public static T Apply<T>(this T self, Action<T> action)
        {
            action(self);
            return self;
        }
    }
}
