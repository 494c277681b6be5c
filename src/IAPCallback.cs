/*
 * Receipt holds a purchase's store, transaction ID and payload, and PayloadAndroid holds a JSON
 * text with its signature; their parameterless constructors set every field to an empty string,
 * not null.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class Receipt
{
    public string Store;
    public string TransactionID;
    public string Payload;

    public Receipt()
    {
        Store = TransactionID = Payload = string.Empty;
    }
    public Receipt(string store, string transactionID, string payload)
    {
        this.Store = store;
        this.TransactionID = transactionID;
        this.Payload = payload;
    }
}

public class PayloadAndroid
{
    public string json;

    public string signature;

    public PayloadAndroid()
    {
        json = signature = string.Empty;
    }

    public PayloadAndroid(string _json, string _signature)
    {
        json = _json;
        signature = _signature;
    }
}
