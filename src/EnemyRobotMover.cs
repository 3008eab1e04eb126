using UnityEngine;

/// <summary>
/// The enemy robot's mover; EnemyRobotShooter and EnemyFireGroundedRobot drive its animator.
/// </summary>
public class EnemyRobotMover : MonoBehaviour
{
	public Animator animator;

	void Awake()
	{
		animator = GetComponent<Animator>();
	}
}
