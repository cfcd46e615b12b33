using UnityEngine;

namespace MagicIconCreator{
	public class CreateItems : MonoBehaviour {
	
	}
}
