namespace Belravio
{
	public enum IAPProduct
	{
		None
	}

	public enum IAPProductType
	{
		Consumable,
		NonConsumable
	}
}

namespace fill
{
	public enum StageMode
	{
		Beginner,
		Expert,
		Professional,
		Master,
		/// <summary>
		/// None comes after the four playable modes, so their values stay 0 to 3.
		/// </summary>
		None
	}
}
