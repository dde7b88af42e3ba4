namespace WildWestSaga
{
    /// <summary>
    /// Slots of ProgressDataHandler.notificationsEnabled, in the order the notifications window
    /// shows them: daily login, ads, free cards, come-back reminders.
    /// </summary>
    public enum NotificationSetting
    {
        GoldAvailable,
        AdReady,
        FreeReset,
        GlobalReminder
    }
}
