using Soomla.Store;

/// <summary>
/// The game's store assets: the unlock-all product that the garage sells.
/// </summary>
public class SoomlaIAPScript : IStoreAssets {

	public const string NO_ADS_LIFETIME_PRODUCT_ID = "com.example.parking.obstacle.course.noads";
}
