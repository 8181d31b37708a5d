using UnityEngine;

public class SetRendererSortingOrder : MonoBehaviour
{
		public int sortingOrder;

		// Use this for initialization
		void Start ()
		{
				// Applied once at Start; later changes to sortingOrder aren't reapplied.
				renderer.sortingOrder = sortingOrder;
		}
	
}
