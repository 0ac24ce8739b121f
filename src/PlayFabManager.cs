/*
 * Wraps PlayFab client calls in a singleton that survives scene loads. A device-ID or Facebook
 * login stores PlayFabId and starts a fixed chain: catalog, store, player inventory, then title
 * data. Each step calls the next on both success and error, so one failed request does not stop
 * the rest. Any inventory item turns ads off, and title data overwrites tuning values on
 * Controller.control. The chain ends by setting Connections.playfabCheck, which a failed device-ID
 * login also sets. Other methods fetch news, rename the player and wait for a Google Play access
 * token.
 */
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;
using PlayFab.Json;
using System.Collections.Generic;
using System.Globalization;

public class PlayFabManager : MonoBehaviour {
    public static PlayFabManager manager;
    public string PlayFabId;
    public string DisplayName;
    public List<CatalogItem> catalog;
    public List<StoreItem> store;
    public List<ItemInstance> inventory;
    public static Queue<StartPurchaseResult> orders = new Queue<StartPurchaseResult>();

    void Awake() {
        if (manager == null) {
            DontDestroyOnLoad(gameObject);
            manager = this;
        }
        else if (manager != this) {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Fills the passed Text fields only when the response arrives; on error, or when there is no
    /// news, they keep what they showed before.
    /// </summary>
    public void GetNews(Text title, Text body) {
        var request = new GetTitleNewsRequest();
        PlayFabClientAPI.GetTitleNews(request, result => {
            Debug.Log("Successfully got news");
            // Only the first news item is used, when there is one.
            if (result.News.Count > 0) {
                title.text = result.News[0].Title;
                body.text = result.News[0].Body;
            }


        }, error => {
            Debug.Log("Got error getting news");
            Debug.Log(error.ErrorDetails);
        });
    }

    /// <summary>
    /// Each known key overwrites one Controller.control field and unknown keys are ignored. Float
    /// values parse with the invariant culture, so "0.5" reads the same on devices whose locale
    /// uses a decimal comma.
    /// </summary>
    void GetTitleData() {
        print("looking for title data");
        var request = new GetTitleDataRequest();
        PlayFabClientAPI.GetTitleData(request, result => {
            foreach (var data in result.Data) {
                if (data.Key == "adFrequency") {
                    Controller.control.adFrequency = int.Parse(data.Value);
                }
                if (data.Key == "megaCombo") {
                    Controller.control.megaComboTarget = int.Parse(data.Value);
                }
                if(data.Key == "megaComboInterval") {
                    Controller.control.megaComboInterval = int.Parse(data.Value);
                }
                if(data.Key == "stripSpeed") {
                    Controller.control.stripSpeed = int.Parse(data.Value);
                }
                if (data.Key == "specialChance") {
                    Controller.control.specialChance = int.Parse(data.Value);
                }
                if (data.Key == "r_increase_over_boxes") {
                    Controller.control.r_increase_over_boxes = float.Parse(data.Value, CultureInfo.InvariantCulture);
                }
                if (data.Key == "r_final_time_between_boxes") {
                    Controller.control.r_final_time_between_boxes = float.Parse(data.Value, CultureInfo.InvariantCulture);
                }
                if (data.Key == "cm_increase_over_boxes") {
                    Controller.control.cm_increase_over_boxes = float.Parse(data.Value, CultureInfo.InvariantCulture);
                }
                if (data.Key == "cm_final_time_between_boxes") {
                    Controller.control.cm_final_time_between_boxes = float.Parse(data.Value, CultureInfo.InvariantCulture);
                }
            }
            // Set on both success and error, which marks the end of the login chain.
            Connections.playfabCheck = true;

        }, error => {
            Debug.Log("Got error getting Title data");
            Connections.playfabCheck = true;
        });
    }

    void GetCatalogPlayFab() {
        print("looking for catalog data");
        var catalogRequest = new GetCatalogItemsRequest() { CatalogVersion = "Catalog" };
        // On error, catalog keeps its previous contents and the chain still moves on to the store.
        PlayFabClientAPI.GetCatalogItems(catalogRequest, (GetCatalogItemsResult catResult) => {
            catalog = catResult.Catalog;
            GetStorePlayFab();

        }, (PlayFabError error) => {
            Debug.Log("Got error getting inventory");
            GetStorePlayFab();
        });
    }

    void GetStorePlayFab() {
        print("looking for store data");
        var storeRequest = new GetStoreItemsRequest() { CatalogVersion = "Catalog", StoreId = "Store" };
        PlayFabClientAPI.GetStoreItems(storeRequest, (GetStoreItemsResult storeResult) => {
            store = storeResult.Store;
            GetUserInventory();

        }, (PlayFabError error) => {
            Debug.Log("Got error getting inventory");
            GetUserInventory();
        });
    }



   

    /// <summary>
    /// Any item at all counts as ads removed. An empty inventory leaves removeAds as it was rather
    /// than clearing it.
    /// </summary>
    public void GetUserInventory() {

        var request = new GetUserInventoryRequest();
        PlayFabClientAPI.GetUserInventory(request, (GetUserInventoryResult inventoryResult) => {
            print("Successfully got user Inventory");
            inventory = inventoryResult.Inventory;
            if (inventory.Count != 0) {
                Controller.control.removeAds = true;
            }
            GetTitleData();

        }, (PlayFabError error) => {
            Debug.Log("Got error getting inventory");
            GetTitleData();
        });
    }

    /// <summary>
    /// Sets and saves the flag, then refreshes the first RemoveAdsButton found in the scene.
    /// </summary>
    public void RemoveAds() {
        Controller.control.removeAds = true;
        Controller.control.Save();
        FindObjectOfType<RemoveAdsButton>().AdjustPurchaseButton();

        if (inventory.Count > 0) {
            print("Already have ads playfab item");
            return;
        }
    }

    /// <summary>
    /// CreateAccount makes the same call register this device identifier on first use and sign in
    /// after that.
    /// </summary>
    public void LoginAndroidDeviceID() {
        PlayFabSettings.TitleId = "YOUR_TITLE_ID";
        print("--------Attempting to login with Android Device ID---------");
        var request = new LoginWithAndroidDeviceIDRequest {
            TitleId = PlayFabSettings.TitleId, CreateAccount = true,
            AndroidDeviceId = SystemInfo.deviceUniqueIdentifier
        };
        PlayFabClientAPI.LoginWithAndroidDeviceID(request, (LoginResult result) => {
            PlayFabId = result.PlayFabId;
            if (result.NewlyCreated) {
                Debug.Log("(new account)");
            }
            else {
                Debug.Log("(existing account)");
            }
            GetCatalogPlayFab();
        }, (PlayFabError error) => {
            Debug.Log("Error logging in player with Device ID:");
            Connections.playfabCheck = true;
        });
    }
    //Add google play services
    public System.Collections.IEnumerator waitForToken(System.Action<string> continueWith) {
        if (!GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated()) {
            print("user not logged in : cannot link or login");
            yield break;
        }
        print("starting getting token");
        string token = GooglePlayGames.PlayGamesPlatform.Instance.GetAccessToken();
        while (token == null) {
            token = GooglePlayGames.PlayGamesPlatform.Instance.GetAccessToken();
            yield return new WaitForSeconds(0.5f);
        }
        print("token" + token);
        continueWith(token);
    }

    /// <summary>
    /// On success it runs the same catalog, store, inventory and title-data chain as device-ID
    /// login. Errors are only logged and do not set Connections.playfabCheck.
    /// </summary>
    public void LoginWithFacebook(string accessToken) {
        PlayFabSettings.TitleId = "YOUR_TITLE_ID";
        print("--------Attempting to  Login with Facebook Account---------");
        var request = new LoginWithFacebookRequest() { AccessToken = accessToken };
        PlayFabClientAPI.LoginWithFacebook(request, (LoginResult result) => {
            PlayFabId = result.PlayFabId;
            GetCatalogPlayFab();
            Debug.Log("Successfully logged in with Facebook Account");
        }, (PlayFabError error) => {
            Debug.Log("Error linking Facebook Account");
            Debug.Log(error.ErrorMessage);
        });
    }

    /// <summary>
    /// DisplayName changes only on success, and then takes the name the server returns.
    /// </summary>
    public void UpdateDisplayName(string name) {
        var request = new UpdateUserTitleDisplayNameRequest { DisplayName = name };
        PlayFabClientAPI.UpdateUserTitleDisplayName(request, (UpdateUserTitleDisplayNameResult result) => {
            DisplayName = result.DisplayName;
        }, (PlayFabError error) => {
            Debug.Log("Error linking Facebook Account");
            Debug.Log(error.ErrorMessage);
        });
    }
}
