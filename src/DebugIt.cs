/*
 * Keeps the most recently awoken instance as a static hook that prints messages to the console.
 */
using UnityEngine;

public class DebugIt : MonoBehaviour {
    public static DebugIt instance;
    void Awake() {
        instance = this;
    }

    public void Print(string message) {
        print(message);
    }
}
