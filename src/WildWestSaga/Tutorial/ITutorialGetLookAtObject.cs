namespace WildWestSaga.Tutorial
{
    using UnityEngine;

    /// <summary>
    /// Даёт персонажу возможность смотреть на объект, например,
    /// на панель бизнеса
    /// </summary>
    public interface ITutorialGetLookAtObject
    {
        GameObject GetObjectToLookAt();
    }
}
