/// <summary>
/// Holds the string keys used to name signals, grouped in nested static classes by the part of the
/// game that raises them. Each key is the group name, an underscore, then the event name, so two
/// groups can reuse an event name without their keys clashing. The fields are static readonly
/// rather than const, so they cannot appear in switch case labels or attribute arguments, but
/// changing a value does not require recompiling code that reads it.
/// </summary>
public static class EventName {
    // signals
    public static class AchievementManager {
        public static readonly string AchievementCompleted = "AchievementManager_AchievementCompleted";
    }

    public static class NewsManager {
        public static readonly string NewsCreated = "NewsManager_NewsCreated";
    }

    public static class GameReset {
        /// <summary>
        /// The text here is "GameReset_ResetGame", which does not repeat the field name after the
        /// prefix, so code that compares or logs the raw string should go through this field rather
        /// than rebuilding the key from its name.
        /// </summary>
        public static readonly string GameReseted = "GameReset_ResetGame";
    }

    /// <summary>
    /// Six keys: session opened, login failed, dialog failed, dialog completed with a URL, and
    /// reauthorization succeeded or failed.
    /// </summary>
    public static class Facebook {
        public static readonly string SessionOpened = "Facebook_SessionOpened";
        public static readonly string LoginFailed = "Facebook_LoginFailed";
        public static readonly string DialogFailed = "Facebook_DialogFailed";
        public static readonly string DialogCompletedWithUrl = "Facebook_DialogCompletedWithUrl";
        public static readonly string ReauthorizationSucceeded = "Facebook_ReauthorizationSucceeded";
        public static readonly string ReauthorizationFailed = "Facebook_ReauthorizationFailed";
    }

    public static class ShopManager {
        public static readonly string ItemBought = "ShopManager_ItemBought";
    }

    public static class AssetBundleManager {
        public static readonly string AssetBundlesDownloadCompleted = "AssetBundleManager_AssetBundlesDownloadCompleted";
        public static readonly string DownloadProgressChecked = "AssetBundleManager_DownloadProgressChecked";
        public static readonly string DownloadFailed = "AssetBundleManager_DownloadFailed";
    }

    /// <summary>
    /// Keys for the ad flow, from availability and connection through opening, clicking and closing
    /// plain and video ads, to the reward grant.
    /// </summary>
    public static class AdManager {
        public static readonly string AdsAvailable = "AdManager_AdsAvailable";
        public static readonly string ConnectionSucceeded = "AdManager_ConnectionSucceeded";
        public static readonly string ConnectionFailed = "AdManager_ConnectionFailed";
        public static readonly string AdOpened = "AdManager_AdOpened";
        public static readonly string AdClosed = "AdManager_AdClosed";
        public static readonly string AdClicked = "AdManager_AdClicked";
        public static readonly string VideoAdOpened = "AdManager_VideoAdOpened";
        public static readonly string VideoAdClosed = "AdManager_VideoAdClosed";
        public static readonly string VideoAdStarted = "AdManager_VideoAdStarted";
        public static readonly string VideoAdNotAvailable = "AdManager_VideoAdNotAvailable";
        public static readonly string GiveReward = "AdManager_GiveReward";
    }

    public static class PlayHaven {
        public static readonly string SuccessOpenRequest = "PlayHaven_SuccessOpenRequest";
        public static readonly string ErrorOpenRequest = "PlayHaven_ErrorOpenRequest";
        public static readonly string RewardGiven = "PlayHaven_RewardGiven";
    }

    /// <summary>
    /// Keys for a purchase lifecycle: init success or failure, purchase complete, cancelled,
    /// failed, refunded or in progress, and restored transactions.
    /// </summary>
    public static class UniBill {
        public static readonly string InitSucceeded = "UniBill_InitSucceeded";
        public static readonly string InitFailed = "UniBill_InitFailed";
        public static readonly string PurchaseCancelled = "UniBill_PurchaseCancelled";
        public static readonly string PurchaseComplete = "UniBill_PurchaseComplete";
        public static readonly string PurchaseFailed = "UniBill_PurchaseFailed";
        public static readonly string PurchaseRefunded = "UniBill_PurchaseRefunded";
        public static readonly string TransactionsRestored = "UniBill_TransactionsRestored";
        public static readonly string PurchaseInProgress = "UniBill_PurchaseInProgress";
    }

    public static class TimeManager {
        public static readonly string TimeChanged = "TimeManager_TimeChanged";
    }

    public static class dBoxManager {
        public static readonly string DestroyDialogBox = "dBoxManager_DestroyDialogBox";
    }
}
