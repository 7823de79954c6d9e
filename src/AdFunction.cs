/*
 * Static ad-service initialization entry points; both method bodies are empty.
 */
using UnityEngine;

public class AdFunction {

    public static void InmobiInitialize()
    {
       
    }

    public static void TopjoyInitialize()
    {
       
    }

}
