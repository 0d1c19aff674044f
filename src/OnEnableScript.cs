/*
 * Tests whether this object's position falls inside the main camera's screen rectangle.
 */
using UnityEngine;

public class OnEnableScript : MonoBehaviour {
    AstroidController astroidController;
    Camera mainCamera;
    Vector3 screenPos;

    public bool test;

    void Awake() {
        // The main camera is cached once here for OnScreen.
        mainCamera = Camera.main;
        astroidController = GetComponent<AstroidController>();
    }

    /// <summary>
    /// Screen points are in pixels from 0 to Screen.width and Screen.height, so a point exactly on
    /// an edge still counts as on screen.
    /// </summary>
    public bool OnScreen() {
        screenPos = mainCamera.WorldToScreenPoint(transform.position);
        if (screenPos.x >= 0 && screenPos.x <= Screen.width) {
            if (screenPos.y >= 0 && screenPos.y <= Screen.height) {
                return true;
            }
            return false;

        }
        return false;
    }

    void OnEnable() {
        if (test) {
        }
            screenPos = Camera.main.WorldToScreenPoint(transform.position);
    }

    void OnDisable() {
    }

    void Update() {

       
    }
}
