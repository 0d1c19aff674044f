/*
 * Keeps store buy buttons in step with the player's currency. Each frame outside gameplay, it
 * rereads every item's price and compares it with the saved balance. Buttons the player can't
 * afford are dimmed and get PlaySoundEffect(false). The upgrades flag decides whether each entry
 * in buyButtons is read as an upgrade item or a utilities item. Start builds the parallel arrays
 * that Update indexes. BuyButtonOnEnable forwards its own enable and disable to a utilities store
 * item.
 */
using UnityEngine;

public class BuyButtonsController : MonoBehaviour {

    public GameObject[] buyButtons;
    public MouseClicked[] buyButtonsScripts;
    public UpgradeStoreItem[] upgradeScripts;
    public UtilitiesStore[] utilitiesScripts;
    public SpriteRenderer[] buyButtonSprites;
    public int[] price;
    public bool upgrades;
    public GameObject adItem;
    public Transform nextTopItem;

    void Start()
    {
        // These four arrays are rebuilt to buyButtons.Length, replacing anything set in the
        // inspector; buyButtonsScripts is not resized, so it must already hold an entry for each
        // button.
        price = new int[buyButtons.Length];
        upgradeScripts = new UpgradeStoreItem[buyButtons.Length];
        utilitiesScripts = new UtilitiesStore[buyButtons.Length];
        buyButtonSprites = new SpriteRenderer[buyButtons.Length];

        for (int i = 0; i < price.Length; i++)
        {
            buyButtonsScripts[i].PlaySoundEffect(true);

            if (upgrades)
            {
                upgradeScripts[i] = buyButtons[i].GetComponent<UpgradeStoreItem>();
                buyButtonSprites[i] = upgradeScripts[i].buyButton.GetComponent<SpriteRenderer>();
                price[i] = upgradeScripts[i].GetCost();
            }
            else
            {
                utilitiesScripts[i] = buyButtons[i].GetComponent<UtilitiesStore>();
                buyButtonSprites[i] = utilitiesScripts[i].buyButton.GetComponent<SpriteRenderer>();
                price[i] = utilitiesScripts[i].cost;
            }

            buyButtonSprites[i].SetAlpha(1f);
        }
    }

    void Update()
    {
        // Prices are reread every frame, so any change in GetCost or cost shows on the next frame.
        if (!MenuController.instance.GamePlaying())
        {
            for (int i = 0; i < buyButtons.Length; i++)
            {
                if (upgrades)
                {
                    price[i] = upgradeScripts[i].GetCost();
                }
                else
                {
                    price[i] = utilitiesScripts[i].cost;
                }

                // Only a strictly lower balance counts as unaffordable: with 40 currency and a
                // price of 50 the button drops to half alpha, while at exactly 50 it stays fully
                // opaque.
                if (GameSaveManager.instance.GetCurrency() < price[i])
                {
                    buyButtonsScripts[i].PlaySoundEffect(false);
                    buyButtonSprites[i].SetAlpha(0.5f);
                    if (!upgrades)
                    {
                        utilitiesScripts[i].Affordable(false);
                    }
                }
                else
                {
                    buyButtonsScripts[i].PlaySoundEffect(true);
                    buyButtonSprites[i].SetAlpha(1f);
                    if (!upgrades)
                    {
                        utilitiesScripts[i].Affordable(true);
                    }
                }
            }
        }
    }
}

/// <summary>
/// Tells a utilities store item when this object becomes active or inactive.
/// </summary>
public class BuyButtonOnEnable : MonoBehaviour {


 public UtilitiesStore utilitiesStoreScript;
 void OnEnable()
 {

  utilitiesStoreScript.Enabled(true);
 }

 void OnDisable()
 {
  utilitiesStoreScript.Enabled(false);
 }

}
