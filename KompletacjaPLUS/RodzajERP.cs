/*
 * Numbers the ERP kinds, with NONE as the zero default value.
 */
namespace KompletacjaPLUS
{
	public enum RodzajERP
	{
		 NONE=0
		,BLAD=1
		,SubiektGT=2
		,Navireo=3
		,Nexo=4

	}
}
