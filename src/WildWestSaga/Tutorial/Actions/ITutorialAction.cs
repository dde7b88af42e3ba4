namespace WildWestSaga.Tutorial.Actions
{
    /// <summary>
    /// Привязать на кнопку, по клику на которую должно выполняться действие
    /// Или на любой элемент, с наличием ActionComponent которого должен выполняться действие
    /// </summary>
    public interface ITutorialAction
    {
        /// <summary>
        /// This method reports only whether an action exists. Running the action is not part of
        /// this interface.
        /// </summary>
        bool HasAction();
    }
}
