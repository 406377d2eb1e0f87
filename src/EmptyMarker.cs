/*
 * Internal class with no fields or logic, only an empty constructor.
 */
using UnityEngine;
internal class EmptyMarker
{
	public EmptyMarker()
	{
	}
}
