/*
 * Wraps a single App event as one element of the analytics args list.
 */
namespace NortaTro.BOs
{
	public class Arg
	{
        public App App { get; set; }
    }
}
