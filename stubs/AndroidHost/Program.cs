// The phone for the app, run from a terminal (README "Start"): starts the app's activity, then takes the screen's
// commands from standard input, one a line, until "quit" or the end of the input.
using System;
using System.Linq;
using System.Reflection;
using Android.App;

namespace AndroidHost
{
    static class Program
    {
        static void Main()
        {
            // The app's activity, as its manifest entry (the Activity attribute) names it.
            var activityType = Assembly.Load("NortaTro.Droid").GetTypes().Single(type => type.GetCustomAttributes<ActivityAttribute>().Any());
            var phone = new Phone(Console.Out);
            phone.Start(activityType);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                phone.Send(line);
                if (line.Trim().Equals("quit", StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
            }
            phone.Send("quit");
        }
    }
}
