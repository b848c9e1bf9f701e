/*
 * Wraps a single settable Country value.
 */
namespace Spitfire.Domain
{
	public class CurrentCountry
	{
		public Country Country { get; set; }
	}
}
