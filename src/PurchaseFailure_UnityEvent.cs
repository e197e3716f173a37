using System;

using UnityEngine;

using UnityEngine.Events;

using UnityEngine.Purchasing;



// Store the different types of purchasing failures in a serialized [UnityEvent].

[Serializable]

public class PurchaseFailure_UnityEvent: UnityEvent<string, string>{}
