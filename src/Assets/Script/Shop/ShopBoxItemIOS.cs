/*
 * Shop box variant that adds no behaviour and whose InitData only forwards to the base.
 */
using UnityEngine;
using System;

public class ShopBoxItemIOS : ShopBoxItem
{
    override public void InitData(ShopData shopData, Action buyCallback, Action closeCallback)
    {
       base.InitData(shopData, buyCallback, closeCallback);   
    }
}
