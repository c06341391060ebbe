// Stands in for the Arc Reactor plug-in's ArcReactor_Arc: the lightning arc drawn through its shape transforms (drawing itself is not stood in).
using UnityEngine;

public class ArcReactor_Arc : MonoBehaviour
{
	public Transform[] shapeTransforms;
}
