/*
 * Persists across scene loads and empties the Messenger event table whenever a level loads.
 */
using UnityEngine;
 
public sealed class MessengerHelper : MonoBehaviour {
 
    void Awake () {
        DontDestroyOnLoad( gameObject );
    }
 
    public void OnLevelWasLoaded( int unused) {
        // remove all entries in the Messenger eventTable   
        Messenger.Cleanup();
    }
}
