/*
 * Empty subclass of Prime31's MonoBehaviourGUI; it adds no members.
 */
using UnityEngine;
using Prime31;



public class TorvavanFBGUIManager : MonoBehaviourGUI
{
}
