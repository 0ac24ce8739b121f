/*
 * Reacts to a Box entering this trigger while a run is live and not paused. In the tutorial it
 * stops practice with a special explosion. Special boxes are ignored, mega mode is exited, and
 * otherwise the run ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartTrigger : MonoBehaviour {
	BoxCollider bc;
	// Use this for initialization
	void Start () {
		bc = GetComponent<BoxCollider>();
	}
	void OnTriggerEnter(Collider other)
	{
		if (!LevelController.lc.RUNENDED && !LevelController.lc.RUN_PAUSED && other.gameObject.GetComponent<Box>())
		{
			var box = other.gameObject.GetComponent<Box>();


			if (LevelController.lc.TUTORIAL)
			{
				PoolController.pc.StopPractice();
				LevelController.lc.SpecialExplosion();
				return;
			}

			if (box.special)
			{
				return;
			}

			if (LevelController.lc.MEGA_MODE)
			{
				
				// The collider is off for one real second, so boxes entering in that time are not
				// seen.
				StartCoroutine(TurnOffCollider());
				LevelController.lc.ExitMegaMode();
			}
			else{
				LevelController.lc.EndRun();
			}
		}
	}


	IEnumerator TurnOffCollider()
	{
				bc.enabled = false;
		yield return new WaitForSecondsRealtime(1);
		bc.enabled = true;
	}
}
