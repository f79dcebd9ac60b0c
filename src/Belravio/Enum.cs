/*
 * Enumerations naming purchase products and kinds, banner ad sizes and positions, ad types, and
 * stage difficulty modes.
 */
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

	public enum BannerAdSize
	{
		Banner,
		Rectangle
	}

	public enum BannerAdPosition
	{
		Bottom
	}

	public enum AdType
	{
		BannerView,
		Interstitial,
		RewardBasedVideo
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
		None
	}
}
