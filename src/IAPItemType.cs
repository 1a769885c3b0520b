/*
 * Kinds of in-app store item; only one kind exists.
 */
using UnityEngine;

public enum IAPItemType{InAppPurchase}
