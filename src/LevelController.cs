/*
 * Holds one level's settings for each side, which ColonizeMars reads: how many robots must be
 * selected, their destination index, tween duration for both trips, X scale and Z rotation out and
 * back, start and return points, and a type that picks the returning sprite.
 */
using UnityEngine;


public class LevelController : MonoBehaviour
{
	public int leftRobotsNumber;
	public RobotTypesEnum leftRobotsType;
	public int leftRobotDestinationIndex;
	public float leftRobotsMoveSpeed = 2f;
	public float leftRobotsXScale = 1;
	public Transform leftStartPoint;
	public Transform leftReturnPoint;
	public float leftRobotsRotation = 0f;
	public float leftRobotsReturnRotation = 0f;
	public float leftRobotsReturnXScale = 1;
			
	public int rightRobotsNumber;
	public RobotTypesEnum rightRobotsType;
	public int rightRobotDestinationIndex;
	public float rightRobotsMoveSpeed = 2f;
	public float rightRobotsXScale = 1;
	public Transform rightStartPoint;
	public Transform rightReturnPoint;
	public float rightRobotsRotation = 0f;
	public float rightRobotsReturnRotation = 0f;
	public float rightRobotsReturnXScale = 1;
}
