// Stand-in for the Prime31 plug-ins' MonoBehaviourGUI (plug-in not available here): an empty MonoBehaviour base.
using UnityEngine;

namespace Prime31
{
	public class MonoBehaviourGUI : MonoBehaviour
	{
	}
}
