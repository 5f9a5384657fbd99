/*
 * Declares a class with no fields in the balance data namespace.
 */
namespace GameBalanceDataManager
{
	public class ReleaseItem
	{
	}
}
