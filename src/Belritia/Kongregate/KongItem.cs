namespace Belritia.Kongregate
{
    /// <summary>
    /// One entry of the portal's item list.
    /// </summary>
    public class KongItem
    {
    }
}
