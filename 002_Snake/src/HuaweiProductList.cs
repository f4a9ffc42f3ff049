/*
 * Plain data holders: a product list, each product carrying id, title, description, price and
 * currency fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class HuaweiProductList
{
    public List<HuaweiProduct> productList;
}

public class HuaweiProduct
{
    public string title;
    public float price;
    public string description;
    public string priceCurrencyCode;
    public string priceDesc;
    public string productId;
}
