/*
 * Switches a ship's body, turret barrel and chain sprites between a regular look and a starWars
 * look, and can optionally move the object for each look. OnEnable applies the skin index from the
 * save data, and Update follows ShipTextureController's current skin every frame; both fall back
 * to skin 0 if the lookup throws. UpdateSkin calls ChangeSkin only when the requested skin differs
 * from currentSkin, so the sprites are not reassigned every frame.
 */
using UnityEngine;

public class SpriteController : MonoBehaviour {


    public Sprite regular;
    public Sprite[] regularTurretBarrels;
    public Sprite regularHorizonalChain;
    public Sprite regularVertialChain;

    public Sprite starWars;
    public Sprite[] starWarsTurretBarrels;
    public Sprite starWarsHorizonalChain;
    public Sprite starWarsVertialChain;

    public SpriteRenderer currentSprite;

    public SpriteRenderer[] currentBarrels;
    public SpriteRenderer[] currentVerticalChains;
    public SpriteRenderer[] currentHorizontalChains;

    public enum Skin { regular, starWars };
    public Skin currentSkin; 
    public Skin newSkin;

    public ShipTextureController shipTextureController;

    public Vector2 regoLocation;
    public Vector2 starWarsLocation;

    public bool changeLocation;

    private void OnEnable() {
        try {
            UpdateSkin(GameSaveManager.instance.GetSkinIndex());
        } catch {
            UpdateSkin(0);
        }
    }

    private void Update() {
        try {
            UpdateSkin(ShipTextureController.instance.GetCurrentSkin());
        } catch {
            UpdateSkin(0);
        }
    }

    public void UpdateSkin(int skin) {

        // Indexes other than 0 and 1 leave newSkin at its previous value, so the look does not
        // change.
        switch (skin) {
            case 0:
            newSkin = Skin.regular;
            break;
            case 1:
            newSkin = Skin.starWars;
            break;
        }

        // currentSkin starts at its inspector value. If the first requested skin already matches
        // it, no sprites are assigned until the skin changes.
        if (newSkin != currentSkin) {
            ChangeSkin(newSkin);
            currentSkin = newSkin;
        }

    }

    void ChangeSkin(Skin changeTo) {
        switch (changeTo) {
            case Skin.starWars:
            currentSprite.sprite = starWars;
    
            // Barrel sprites are matched by index, so each barrel-sprite array needs at least as
            // many entries as currentBarrels.
            for (int i = 0; i < currentBarrels.Length; i++)
                currentBarrels[i].sprite = starWarsTurretBarrels[i];

            for (int i = 0; i < currentVerticalChains.Length; i++)
                currentVerticalChains[i].sprite = starWarsVertialChain;

            for (int i = 0; i < currentHorizontalChains.Length; i++)
                currentHorizontalChains[i].sprite = starWarsHorizonalChain;

            // With changeLocation set, each look also has its own local position.
            if(changeLocation)
                transform.localPosition = starWarsLocation;
            break;
            case Skin.regular:
            currentSprite.sprite = regular;

            for (int i = 0; i < currentBarrels.Length; i++)
                currentBarrels[i].sprite = regularTurretBarrels[i];

            for (int i = 0; i < currentVerticalChains.Length; i++)
                currentVerticalChains[i].sprite = regularVertialChain;

            for (int i = 0; i < currentHorizontalChains.Length; i++)
                currentHorizontalChains[i].sprite = regularHorizonalChain;

            if (changeLocation)
                transform.localPosition = regoLocation;
            break;
        }
    }
}
