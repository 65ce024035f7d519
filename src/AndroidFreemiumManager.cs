/*
 * Android variant of FreemiumManager that adds inspector fields for a public key and a product id.
 */
using UnityEngine;

[AddComponentMenu("Aurora/In-App Billing/Android")]
public class AndroidFreemiumManager : FreemiumManager
{
    public string publicKey = string.Empty;
    public string productId = string.Empty;
}
