/*
 * Abstract base for shop entries. Six plain fields are exposed through get/set properties that
 * neither validate nor convert, so any int, including a negative one, and any string, including
 * null, is stored exactly as given.
 */
using UnityEngine;

public abstract class AbstractShopItemInfo {

	private int rank_;
	private int price_;
	private int ownedNum_;

	private string name_;
	private string description_;
	private string itemName_;

	protected AbstractShopItemInfo() {
	}

	public int Rank {
		get { return this.rank_; }
		set { rank_ = value; }
	}

	public int Price {
		get { return this.price_; }
		set { price_ = value; }
	}

	public int OwnedNum {
		get { return this.ownedNum_; }
		set { ownedNum_ = value; }
	}

	public string Name {
		get { return this.name_; }
		set { name_ = value; }
	}

	public string Description {
		get { return this.description_; }
		set { description_ = value; }
	}

	public string ItemName {
		get { return this.itemName_; }
		set { itemName_ = value; }
	}
}
