namespace WildWestSaga.Tutorial
{
    public interface ITutorialIsAvailable
    {
        bool CanActivateTutorial(); // Определяет могут ли в данной точке геймплее быть начаты туториалы
    }
}
