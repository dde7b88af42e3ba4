namespace WildWestSaga
{
    /// <summary>
    /// Ids of the scheduled local notifications. The daily login reminder is scheduled with id 1
    /// and the ad reminder with id 2, so cancelling GoldAvailable and AdReady cancels those.
    /// ADVERTISING is the ads slot of ProgressDataHandler.notificationsEnabled.
    /// </summary>
    public enum NotificationType
    {
        GoldAvailable = 1,
        AdReady = 2,
        FreeReset = 3,
        GlobalReminder = 4,
        GlobalReminder1 = 5,
        GlobalReminder2 = 6,
        ADVERTISING = 1
    }
}
