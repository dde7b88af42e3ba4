/*
 * Two-value network state; Waiting is 0 and so the default value.
 */
namespace Belritia.Network
{
	public enum NetworkState
	{
		Waiting,
		Idle
	}
}
