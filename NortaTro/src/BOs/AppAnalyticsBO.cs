/*
 * Top of the analytics payload: a list of Arg entries, each wrapping one App event.
 */
using System.Collections.Generic;

namespace NortaTro.BOs
{
	public class AppAnalyticsBO
	{
        public List<Arg> args { get; set; }
    }

}
