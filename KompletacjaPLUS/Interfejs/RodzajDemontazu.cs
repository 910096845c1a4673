/*
 * Declares the two numbered kinds of RodzajDemontazu, starting at 1.
 */
namespace KompletacjaPLUS.Interfejs
{
	public enum RodzajDemontazu
	{
		 Lokalny=1
		,Miedzymagazynowy=2

	}
}
