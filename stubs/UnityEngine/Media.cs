// Stand-in for the Unity engine (UnityEngine.dll): audio and animation. An AudioSource is the
// speaker's stand-in: it prints what it starts and stops and keeps time while it plays. Animation
// and Animator play AnimationClips in frame time and send their events to the object's scripts.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, mute;
		bool playing;
		float delay;
		List<float> oneShotsLeft = new List<float>();

		public float time { get; set; }
		public bool isPlaying { get { return playing || oneShotsLeft.Count > 0; } }

		public void Play() { PlayDelayed(0); }

		public void PlayDelayed(float delay)
		{
			if (clip == null) return;
			playing = true;
			time = 0;
			this.delay = delay;
			Say("plays " + clip.name);
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null) return;
			oneShotsLeft.Add(clip.length);
			Say("plays one shot " + clip.name);
		}

		public void Stop()
		{
			if (playing) Say("stops " + (clip == null ? "" : clip.name));
			playing = false;
			time = 0;
			oneShotsLeft.Clear();
		}

		void Say(string what)
		{
			Debug.Log("[audio] " + name + " " + what + (mute || AudioListener.volume == 0 ? " (muted)" : ""));
		}

		internal override void Step(float dt)
		{
			for (int i = oneShotsLeft.Count - 1; i >= 0; i--) if ((oneShotsLeft[i] -= dt * pitch) <= 0) oneShotsLeft.RemoveAt(i);
			if (!playing) return;
			if (clip == null) { playing = false; return; }
			if (delay > 0) { delay -= dt; return; }
			time += dt * pitch;
			if (time < clip.length) return;
			if (loop) time %= clip.length;
			else { playing = false; time = 0; }
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode;
		internal List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent evt) { events.Add(evt); }

		/// <summary>Moves the play time on and sends the events passed; false once a clip that does not loop has ended.</summary>
		internal bool Advance(GameObject target, ref float playTime, float dt, bool looping)
		{
			float end = playTime + dt;
			while (true)
			{
				bool finished = end >= length;
				float from = playTime, to = finished ? length : end;
				foreach (AnimationEvent e in events.ToArray())
					if (e.time >= from && (e.time < to || (finished && e.time <= to))) PlayerLoop.SendToObject(target, e.functionName);
				if (!finished) { playTime = end; return true; }
				if (!looping || length <= 0) { playTime = 0; return false; }
				end -= length;
				playTime = 0;
			}
		}
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public WrapMode wrapMode;
		float playTime;
		public bool isPlaying { get; private set; }

		public bool Play()
		{
			isPlaying = clip != null;
			playTime = 0;
			return isPlaying;
		}

		public void Stop() { isPlaying = false; playTime = 0; }

		internal override void Step(float dt)
		{
			if (isPlaying && enabled) isPlaying = clip.Advance(gameObject, ref playTime, dt, (wrapMode == WrapMode.Default ? clip.wrapMode : wrapMode) == WrapMode.Loop);
		}
	}

	/// <summary>Its state machine is reduced to its states: a trigger or cross-fade enters the state of that
	/// name and plays the clip of that name from clips, if there is one.</summary>
	public class Animator : Behaviour
	{
		public AnimationClip[] clips = new AnimationClip[0];
		public string state = "";
		AnimationClip playing;
		float playTime;

		public void SetTrigger(string name) { Enter(name); }
		public void CrossFade(string stateName, float transitionDuration) { Enter(stateName); }

		void Enter(string stateName)
		{
			state = stateName;
			playing = clips.FirstOrDefault(c => c.name == stateName);
			playTime = 0;
		}

		internal override void Step(float dt)
		{
			if (playing != null && enabled && !playing.Advance(gameObject, ref playTime, dt, playing.wrapMode == WrapMode.Loop)) playing = null;
		}
	}
}
