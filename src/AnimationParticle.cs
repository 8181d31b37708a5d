using UnityEngine;

public class AnimationParticle : MonoBehaviour {

	public ParticleSystem particle;
	public int particlesCount = 10;

	public Toy toyScript;

	void Start () {
		// no continuous emission; particles only come in MakeCloud bursts.
		particle.emissionRate = 0;
	}

	public void MakeCloud() {										//called from animation event
		particle.Emit(particlesCount);
	}

	public void PlaySoundNow() {									//called from animation event
		toyScript.PlayNowSoundIfMain();
	}
}
