/// <summary>
/// Holds the store type given to its constructor in a public field.
/// </summary>
public class InGameStoreItem {

	public InGameStoreController.StoreType type;

	public InGameStoreItem(InGameStoreController.StoreType _type) {
		type = _type;
	}
}
