using UnityEngine;
using System;
using Boo.Lang;

/// <summary>
/// Manages objects of shop item
/// </summary>
[Serializable]
public class IAPItemObject {
	// Group of objects of shop item
	public GameObject group = null;
	// Button for buying
	public GameObject button = null;
	// Icon of item
	public GameObject itemIcon = null;
	// Name of item
	public TextMesh name = null;
	// Price for buying
	public TextMesh price = null;
	// Price for buying in gold
	public TextMesh priceGold = null;
	// Icon of gold currency
	public GameObject iconGold = null;
	/// <summary>
	/// Disabled variants of the buy button and its prices, shown in place of the normal ones.
	/// </summary>
	public GameObject buttondisabled = null;
	public TextMesh priceDisabled = null;
	public TextMesh priceGoldDisabled = null;
	public GameObject iconGoldDisabled = null;
	public GameObject newtext = null;
	public GameObject saletext = null;
	// Button for descriptionText
	public GameObject descriptionButton = null;
	// Shortened description of shop item
	[NonSerialized]
	[HideInInspector]
	public string descriptionText = null;
	[NonSerialized]
	[HideInInspector]
	public IAPShopItem shopItem = null;
	[NonSerialized]
	[HideInInspector]
	public string sku = null;
	/// <summary>
	/// Marks where the next row is placed.
	/// </summary>
	public GameObject nextPos = null;
}
