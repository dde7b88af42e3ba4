using UnityEngine;

namespace WildWestSaga
{
	/// <summary>
	/// Fixed ring of six money effects that is reused round robin instead of instantiating one per
	/// purchase.
	/// </summary>
	[System.Serializable]
	public class ParticleMoneyPool
	{
		/// <summary>
		/// Size of the pool, so the game will not become laggy.
		/// </summary>
		public const int MAX_PARTICLE_LENGTH = 6;

		/// <summary>
		/// Reference to money animation to spawn when something is bought.
		/// </summary>
		[Tooltip ("Reference to money animation to spawn when something is bought.")]
		[SerializeField]
		private GameObject buyParticle;

		private GameObject[] poolGO;
		private ParticleSystem[] poolPS;

		/// <summary>
		/// This is used to take the next spawnable index from the pool list.
		/// </summary>
		int earlierActivatedIndex;

		public void Initialise(Transform newParent) {
			checkToCreatePool(newParent);
		}

		void checkToCreatePool(Transform newParent) {
			// Created only once, and later calls keep the first parent.
			if (poolGO == null) {
				poolGO = new GameObject[MAX_PARTICLE_LENGTH];
				poolPS = new ParticleSystem [MAX_PARTICLE_LENGTH];

				for (int i = 0; i < MAX_PARTICLE_LENGTH; i++) {
					poolGO [i] = Object.Instantiate<GameObject> (buyParticle);
					poolGO[i].transform.SetParent(newParent);
					poolGO [i].transform.localScale = Vector3.one;
					poolPS [i] = poolGO [i].GetComponent<ParticleSystem> ();
				}

				earlierActivatedIndex = 0;
			}
		}

		public void Spawn(Vector2 pos) {
			// A spawn is skipped, not queued, when the next slot in the ring is still playing, so
			// rapid buys beyond six in flight show no effect.
			if (CanSpawn()) {
				poolGO [earlierActivatedIndex].transform.position = pos;
				poolPS [earlierActivatedIndex].Play ();

				++earlierActivatedIndex;

				if (earlierActivatedIndex == MAX_PARTICLE_LENGTH) {
					earlierActivatedIndex = 0;
				}
			}
		}

		/// <summary>
		/// Requires Initialise first, otherwise poolPS is null.
		/// </summary>
		public bool CanSpawn() {
			return !poolPS [earlierActivatedIndex].isPlaying;
		}
	}
}
