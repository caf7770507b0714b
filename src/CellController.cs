/*
 * Holds a single public flag marking whether this cell is occupied.
 */
using UnityEngine;

public class CellController : MonoBehaviour
{
	public bool isOccupied;
}
