/*
 * Wakes a civilian when it enters this trigger: for Civilians-tagged objects it enables the
 * NavMeshAgent and CiviliansAI and sets the Animator "walk" flag.
 */
using UnityEngine;

public class CivilianDetection : MonoBehaviour
{
	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Civilians")
		{
			other.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
			other.gameObject.GetComponent<CiviliansAI>().enabled = true;
			other.gameObject.GetComponent<Animator>().SetBool("walk", true);
		}
	}
}
