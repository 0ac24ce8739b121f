// Stand-in for the PlayFab backend (PlayFab, PlayFab.ClientModels): a plain in-memory game server.
// A device login answers a player id for that device, new the first time; title data, news and
// inventory answer what the server holds, empty until a test puts something in; catalog and store
// are empty.
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;

namespace PlayFab.Json {
    internal static class JsonNamespace { }
}

namespace PlayFab.ClientModels {

    public class LoginWithAndroidDeviceIDRequest {
        public string TitleId;
        public bool? CreateAccount;
        public string AndroidDeviceId;
    }

    public class LoginWithFacebookRequest {
        public string AccessToken;
    }

    public class LoginResult {
        public string PlayFabId;
        public bool NewlyCreated;
    }

    public class CatalogItem { }
    public class StoreItem { }
    public class ItemInstance { }
    public class StartPurchaseResult { }
    public class TitleNewsItem { public string Title, Body; }

    public class GetCatalogItemsRequest { public string CatalogVersion; }
    public class GetCatalogItemsResult { public List<CatalogItem> Catalog; }
    public class GetStoreItemsRequest { public string CatalogVersion, StoreId; }
    public class GetStoreItemsResult { public List<StoreItem> Store; }
    public class GetUserInventoryRequest { }
    public class GetUserInventoryResult { public List<ItemInstance> Inventory; }
    public class GetTitleDataRequest { }
    public class GetTitleDataResult { public Dictionary<string, string> Data; }
    public class GetTitleNewsRequest { }
    public class GetTitleNewsResult { public List<TitleNewsItem> News; }
    public class UpdateUserTitleDisplayNameRequest { public string DisplayName; }
    public class UpdateUserTitleDisplayNameResult { public string DisplayName; }
}

namespace PlayFab {

    public static class PlayFabSettings {
        public static string TitleId;
    }

    public class PlayFabError {
        public string ErrorMessage;
        public Dictionary<string, List<string>> ErrorDetails;
    }

    public static class PlayFabClientAPI {
        // What the server holds.
        internal static Dictionary<string, string> players = new Dictionary<string, string>();
        internal static Dictionary<string, string> titleData = new Dictionary<string, string>();
        internal static List<TitleNewsItem> news = new List<TitleNewsItem>();
        internal static Dictionary<string, List<ItemInstance>> inventories = new Dictionary<string, List<ItemInstance>>();
        internal static Dictionary<string, string> displayNames = new Dictionary<string, string>();
        internal static string session;

        /// <summary>
        /// Callbacks run before the call returns, unlike the SDK, which answers after a server
        /// round trip. A new key gets the next sequential id as 16 hex digits: the first player
        /// gets 0000000000000001, the second 0000000000000002.
        /// </summary>
        static void Login(string key, bool create, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback) {
            if (string.IsNullOrEmpty(PlayFabSettings.TitleId)) {
                errorCallback(Error("TitleId must be set"));
                return;
            }
            bool known = players.TryGetValue(key, out string id);
            if (!known && !create) {
                errorCallback(Error("User not found"));
                return;
            }
            if (!known) players[key] = id = (players.Count + 1).ToString("X16");
            session = id;
            resultCallback(new LoginResult { PlayFabId = id, NewlyCreated = !known });
        }

        static bool Session(Action<PlayFabError> errorCallback) {
            if (session == null) errorCallback(Error("Must be logged in to call this method"));
            return session != null;
        }

        static PlayFabError Error(string message) {
            return new PlayFabError { ErrorMessage = message, ErrorDetails = new Dictionary<string, List<string>> { { "error", new List<string> { message } } } };
        }

        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback) {
            Login("android:" + request.AndroidDeviceId, request.CreateAccount == true, resultCallback, errorCallback);
        }

        /// <summary>
        /// The player is keyed by the token string itself, so a new token for the same Facebook
        /// user makes a new player. PlayFab checks the token with Facebook and keys the player by
        /// that user.
        /// </summary>
        public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback) {
            if (string.IsNullOrEmpty(request.AccessToken)) errorCallback(Error("Invalid Facebook access token"));
            else Login("facebook:" + request.AccessToken, true, resultCallback, errorCallback);
        }

        /// <summary>
        /// The catalog and store lists are always empty, and the requested catalog version and
        /// store id are ignored.
        /// </summary>
        public static void GetCatalogItems(GetCatalogItemsRequest request, Action<GetCatalogItemsResult> resultCallback, Action<PlayFabError> errorCallback) {
            if (Session(errorCallback)) resultCallback(new GetCatalogItemsResult { Catalog = new List<CatalogItem>() });
        }

        public static void GetStoreItems(GetStoreItemsRequest request, Action<GetStoreItemsResult> resultCallback, Action<PlayFabError> errorCallback) {
            if (Session(errorCallback)) resultCallback(new GetStoreItemsResult { Store = new List<StoreItem>() });
        }

        public static void GetUserInventory(GetUserInventoryRequest request, Action<GetUserInventoryResult> resultCallback, Action<PlayFabError> errorCallback) {
            if (!Session(errorCallback)) return;
            inventories.TryGetValue(session, out List<ItemInstance> items);
            resultCallback(new GetUserInventoryResult { Inventory = new List<ItemInstance>(items ?? new List<ItemInstance>()) });
        }

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback) {
            if (Session(errorCallback)) resultCallback(new GetTitleDataResult { Data = new Dictionary<string, string>(titleData) });
        }

        public static void GetTitleNews(GetTitleNewsRequest request, Action<GetTitleNewsResult> resultCallback, Action<PlayFabError> errorCallback) {
            if (Session(errorCallback)) resultCallback(new GetTitleNewsResult { News = new List<TitleNewsItem>(news) });
        }

        /// <summary>
        /// Any name is stored, including empty or already taken ones, with no length or uniqueness
        /// check of the kind PlayFab applies.
        /// </summary>
        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback) {
            if (!Session(errorCallback)) return;
            displayNames[session] = request.DisplayName;
            resultCallback(new UpdateUserTitleDisplayNameResult { DisplayName = request.DisplayName });
        }

        internal static void Reset() {
            players.Clear();
            titleData.Clear();
            news.Clear();
            inventories.Clear();
            displayNames.Clear();
            session = null;
        }
    }
}
