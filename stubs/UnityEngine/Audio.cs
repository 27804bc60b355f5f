// Stand-in for Unity's audio (AudioSource, AudioClip, AudioListener): no sound; sources keep their play state,
// a clip that does not loop plays for its length.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }

		internal static void Reset()
		{
			volume = 1f;
			pause = false;
		}
	}

	public class AudioSource : Behaviour
	{
		bool paused;
		int seenFrame = -1;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		float time;
		public bool isPlaying { get; private set; }

		static AudioSource()
		{
			Engine.perFrame.Add(Step);
		}

		public void Play()
		{
			if (!paused)
				time = 0f;
			paused = false;
			isPlaying = clip != null;
		}

		public void Pause()
		{
			paused = isPlaying;
			isPlaying = false;
		}

		public void Stop()
		{
			paused = false;
			isPlaying = false;
			time = 0f;
		}

		/// <summary>As the engine does: a temporary "One shot audio" object plays the clip and goes away after it.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			if (clip == null)
				return;
			var go = new GameObject("One shot audio");
			go.transform.position = position;
			var source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.Play();
			Object.Destroy(go, clip.length);
		}

		static void Step()
		{
			foreach (AudioSource a in SceneParts.Active<AudioSource>().Where(a => a.enabled))
			{
				if (SceneParts.JustSeen(ref a.seenFrame) && a.playOnAwake && !a.isPlaying)
					a.Play();
				if (!a.isPlaying || AudioListener.pause)
					continue;
				a.time += Time.deltaTime;
				if (a.clip == null || (!a.loop && a.time >= a.clip.length))
					a.Stop();
			}
		}
	}

	public partial class Component
	{
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}
}
