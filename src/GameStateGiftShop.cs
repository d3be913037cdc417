/*
 * Game state for the gift shop dialog. On entry it shows the player's coins, writes each of the
 * fifteen gift prices from the config price table, and sets every gift's owned display and buy
 * button. Gift i reads price key i and the player's gift flag at index i - 1, where '0' means the
 * gift is not yet owned. A cheat user can add or remove coins with F6 and F7; either key saves the
 * player and redraws the shop.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game state gift shop.
/// </summary>
public class GameStateGiftShop : FSMGameState {
    public GameStateGiftShop() {
        stateType = GAMESTATETYPE.GameStateGiftShop;
    }

    public override void OnEnter() {
        UnitySingletonPersistent<UIManager>.Instance.dialogGift.SetActive (true);
        // The coin text is set here once; later balance changes update it separately in UserInput.
        Text textCoins = UnitySingletonPersistent<UIManager>.Instance.dialogGift.transform.Find ("TextCoins").GetComponent<Text> ();
        textCoins.text = UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.totalCoins.ToString ();

        // Set gift price
        for (int i = 1; i <= 15; i++) {
            Text textGiftPrice = UnitySingletonPersistent<UIManager>.Instance.dialogGift.transform.Find ("TextGift" + i).GetComponent<Text> ();
            textGiftPrice.text = UnitySingletonPersistent<ConfigManager>.Instance.priceDict [i].ToString ();
        }

        // Show oncase / Hide oncase and buy button
        for (int i = 1; i <= 15; i++) {
            GameObject oncaseObject = UnitySingletonPersistent<UIManager>.Instance.dialogGift.transform.Find ("Gift" + i).gameObject;
            GameObject buyObject = UnitySingletonPersistent<UIManager>.Instance.dialogGift.transform.Find ("ButtonBuy" + i).gameObject;

            // An unowned gift hides its display and shows its buy button only when the player's
            // coins cover the price: 1200 coins against a price of 1000 shows the button, against
            // 1500 hides it. An owned gift shows its display and never a buy button.
            if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentGifts [i - 1] == '0') {
                oncaseObject.SetActive (false);

                if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.totalCoins >= UnitySingletonPersistent<ConfigManager>.Instance.priceDict [i]) {
                    buyObject.SetActive (true);
                }
                else {
                    buyObject.SetActive (false);
                }
            }
            else {
                oncaseObject.SetActive (true);
                buyObject.SetActive(false);
            }
        }
    }

    public override void OnExit() {
        UnitySingletonPersistent<UIManager>.Instance.dialogGift.SetActive (false);
    }

    public override void Update() {
        UserInput ();
    }

    /// <summary>
    /// F6 adds 5000 coins, capped at 5,000,000; F7 removes 5000, floored at 0, so 3000 coins
    /// becomes 0. Either key saves under the current player name before the coin text and buttons
    /// are refreshed, so the buy buttons follow the new balance.
    /// </summary>
    public void UserInput() {
        if (UnitySingletonPersistent<PlayerManager>.Instance.IsCheatUser ()) {
            if (Input.GetKeyUp (KeyCode.F6)) {
                UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.totalCoins += 5000;

                if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.totalCoins > 5000000) {
                    UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.totalCoins = 5000000;
                }

                UnitySingletonPersistent<PlayerManager>.Instance.SavePlayerData (UnitySingletonPersistent<PlayerManager>.Instance.playerName);
                Text textCoins = UnitySingletonPersistent<UIManager>.Instance.dialogGift.transform.Find ("TextCoins").GetComponent<Text> ();
                textCoins.text = UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.totalCoins.ToString ();
                RefreshGiftShop ();
            }
            else if (Input.GetKeyUp (KeyCode.F7)) {
                UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.totalCoins -= 5000;

                if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.totalCoins < 0) {
                    UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.totalCoins = 0;
                }

                UnitySingletonPersistent<PlayerManager>.Instance.SavePlayerData (UnitySingletonPersistent<PlayerManager>.Instance.playerName);
                Text textCoins = UnitySingletonPersistent<UIManager>.Instance.dialogGift.transform.Find ("TextCoins").GetComponent<Text> ();
                textCoins.text = UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.totalCoins.ToString ();
                RefreshGiftShop ();
            }
        }
    }
    
    /// <summary>
    /// Repeats the ownership and affordability pass from OnEnter without rewriting the prices; both
    /// copies must be kept in step.
    /// </summary>
    public void RefreshGiftShop() {
        // Show oncase / Hide oncase and buy button
        for (int i = 1; i <= 15; i++) {
            GameObject oncaseObject = UnitySingletonPersistent<UIManager>.Instance.dialogGift.transform.Find ("Gift" + i).gameObject;
            GameObject buyObject = UnitySingletonPersistent<UIManager>.Instance.dialogGift.transform.Find ("ButtonBuy" + i).gameObject;
            
            if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.currentGifts [i - 1] == '0') {
                oncaseObject.SetActive (false);
                
                if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayer.totalCoins >= UnitySingletonPersistent<ConfigManager>.Instance.priceDict [i]) {
                    buyObject.SetActive (true);
                }
                else {
                    buyObject.SetActive (false);
                }
            }
            else {
                oncaseObject.SetActive (true);
                buyObject.SetActive(false);
            }
        }
    }
}
