/*
 * Emits one particle every 0.2 seconds from a child particle system, rotated to match this
 * object's heading.
 */
using UnityEngine;
using System.Collections;

namespace SWS {
	public class PathIndicator : MonoBehaviour {
		public float modRotation;
		ParticleSystem pSys;

		void Start () {
			pSys=GetComponentInChildren<ParticleSystem>();
			StartCoroutine("EmitParticles");
		}

		IEnumerator EmitParticles () {
			yield return new WaitForEndOfFrame();
			
			while(true) {
				// The Y angle plus modRotation, in degrees, is converted to radians, so 90 plus 0
				// gives about 1.571.
				float rot=(transform.eulerAngles.y+modRotation)*Mathf.Deg2Rad;
				ParticleSystem.MainModule pMain=pSys.main;
				pMain.startRotation=rot;
				pSys.Emit(1);
				yield return new WaitForSeconds(0.2f);
			}	
		}
	}
}
