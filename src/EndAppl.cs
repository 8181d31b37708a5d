/*
 * Stops new applause particles when called, but only on the component marked main; particles
 * already emitted remain.
 */
using UnityEngine;

public class EndAppl : MonoBehaviour
{
	

	public bool main = false;

	public ParticleSystem applauseParticles;

	public void EndApplauseParticles()
	{
		if (main)
		{
			if(applauseParticles.enableEmission==true)
            {
                applauseParticles.enableEmission = false;
            }
		}
		
	}
}
