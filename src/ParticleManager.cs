/*
 * Spawns a copy of one of the serialized result effects at a world position, under this object,
 * and a coroutine destroys that copy one second later.
 */
#region USING

using UnityEngine;

using System.Collections;
#endregion // USING

namespace SOLVITIX
{
	/// <summary>Plays copies of the result particles.</summary>
	public class ParticleManager : MonoBehaviour
	{
		#region SERIALIZEFIELD
		[SerializeField] private GameObject[] mResults;
		#endregion // SERIALIZEFIELD

		#region PROPERTY
		private const float LIFE_TIME = 1f;
		public static ParticleManager Instance = null;
		#endregion // PROPERTY

		#region FUNCTION
		private void Awake()
		{
			Instance = this;
		}

		public void ParticleUseResult(int _idx, Vector3 _pos)
		{
			// _idx indexes mResults directly, so a value outside the array throws before anything
			// is spawned.
			GameObject copy = Instantiate(mResults[_idx], transform);
			copy.transform.position = _pos;
			StartCoroutine(DestroyLater(copy));
		}

		/// <summary>A copy goes away once its burst is over.</summary>
		private IEnumerator DestroyLater(GameObject _copy)
		{
			yield return new WaitForSeconds(LIFE_TIME);
			Destroy(_copy);
		}
		#endregion // FUNCTION
	}
} // end namespace
