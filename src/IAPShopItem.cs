/*
 * Describes one purchasable shop entry: its store SKU, display price, optional sale SKU and price,
 * icon, purchase callback and free custom values. Each constructor fills a different subset of
 * these fields. Any field a constructor leaves out keeps its initializer value, so sale and custom
 * strings stay empty and custom ints stay 0. Every price and sale price passes through
 * GetPlatformPrice before it is stored.
 */
using UnityEngine;
using System;
using Boo.Lang;

/// <summary>
/// IAP shop item.
/// </summary>
[Serializable]
public class IAPShopItem {
	public IAPItemType type = IAPItemType.InAppPurchase;
	public bool consumable;
	public string sku = string.Empty;
	public string price = string.Empty;
	public Material iconMaterial = null;
	/// <summary>
	/// Boo.Lang callable; it stays null in constructors that take no callback.
	/// </summary>
	public ICallable purchaseItemCallback = null;

	/// <summary>
	/// Sale fields stay empty unless a sale-aware constructor sets them.
	/// </summary>
	public string salesku = string.Empty;
	public string saleprice = string.Empty;
	public bool isnew = false;
	
	public int customValInt1 = 0;
	public int customValInt2 = 0;
	public string customValStr1 = string.Empty;
	public string customValStr2 = string.Empty;

	/// <summary>
	/// Short form: a consumable in-app purchase with no icon or callback.
	/// </summary>
	public IAPShopItem (string _sku, string _price) {
		type = IAPItemType.InAppPurchase;
		consumable = true;
		sku = _sku;
		price = GetPlatformPrice(_price);
		iconMaterial = null;
		purchaseItemCallback = null;
	}

	/// <summary>
	/// Same as the two-string form, but consumability is given explicitly.
	/// </summary>
	public IAPShopItem (bool _consumable, string _sku, string _price) {
		type = IAPItemType.InAppPurchase;
		consumable = _consumable;
		sku = _sku;
		price = GetPlatformPrice(_price);
		iconMaterial = null;
		purchaseItemCallback = null;
	}
	
	/// <summary>
	/// Adds a sale SKU and price. The sale price is trimmed like the regular one, so it must not be
	/// null.
	/// </summary>
	public IAPShopItem (string _sku, string _price, string _salesku, string _saleprice) {
		type = IAPItemType.InAppPurchase;
		consumable = true;
		sku = _sku;
		price = GetPlatformPrice(_price);
		iconMaterial = null;
		purchaseItemCallback = null;
		salesku = _salesku;
		saleprice = GetPlatformPrice(_saleprice);
	}
	
	public IAPShopItem (bool _consumable, string _sku, string _price, string _salesku, string _saleprice) {
		type = IAPItemType.InAppPurchase;
		consumable = _consumable;
		sku = _sku;
		price = GetPlatformPrice(_price);
		iconMaterial = null;
		purchaseItemCallback = null;
		salesku = _salesku;
		saleprice = GetPlatformPrice(_saleprice);
	}

	/// <summary>
	/// Sets the item type, icon and callback directly; sale and custom fields keep their defaults.
	/// </summary>
	public IAPShopItem (
		IAPItemType _type,
		bool _consumable, 
		string _sku, 
		string _price, 
		Material _iconMaterial,
		ICallable _purchaseItemCallback
	) {
		type = _type;
		consumable = _consumable;
		sku = _sku;
		price =  GetPlatformPrice(_price);
		iconMaterial = _iconMaterial;
		purchaseItemCallback = _purchaseItemCallback;
	}
	
	/// <summary>
	/// This overload and the next differ only in storing one custom int or one custom string.
	/// </summary>
	public IAPShopItem (
		IAPItemType _type,
		bool _consumable, 
		string _sku, 
		string _price, 
		Material _iconMaterial,
		ICallable _purchaseItemCallback,
		int _customValInt1
	) {
		type = _type;
		consumable = _consumable;
		sku = _sku;
		price = GetPlatformPrice(_price);
		iconMaterial = _iconMaterial;
		purchaseItemCallback = _purchaseItemCallback;
		customValInt1 = _customValInt1;
	}
	
	public IAPShopItem (
		IAPItemType _type,
		bool _consumable, 
		string _sku, 
		string _price, 
		Material _iconMaterial,
		ICallable _purchaseItemCallback,
		string _customValStr1
	) {
		type = _type;
		consumable = _consumable;
		sku = _sku;
		price = GetPlatformPrice(_price);
		iconMaterial = _iconMaterial;
		purchaseItemCallback = _purchaseItemCallback;
		customValStr1 = _customValStr1;
	}

	/// <summary>
	/// Sets every field; both price strings are trimmed.
	/// </summary>
	public IAPShopItem (
		IAPItemType _type,
		bool _consumable, 
		string _sku, 
		string _price, 
		Material _iconMaterial,
		ICallable _purchaseItemCallback,
		string _salesku,
		string _saleprice,
		bool _isnew,
		int _customValInt1,
		int _customValInt2,
		string _customValStr1,
		string _customValStr2
	) {
		type = _type;
		consumable = _consumable;
		sku = _sku;
		price =  GetPlatformPrice(_price);
		iconMaterial = _iconMaterial;
		purchaseItemCallback = _purchaseItemCallback;
		salesku = _salesku;
		saleprice = GetPlatformPrice(_saleprice);
		isnew = _isnew;
		customValInt1 = _customValInt1;
		customValInt2 = _customValInt2;
		customValStr1 = _customValStr1;
		customValStr2 = _customValStr2;
	}

	/// <summary>
	/// Keeps only the text before the first slash, e.g. "0.99/1.99" gives "0.99". A string without
	/// a slash comes back unchanged, and an empty string stays empty. A null argument throws, so
	/// every constructor needs non-null price strings.
	/// </summary>
	public static string GetPlatformPrice (string _price) {
		int idx = _price.IndexOf("/");
		if (idx >= 0) {
			return _price.Substring(0, idx);
		}
		return _price;
	}
}
