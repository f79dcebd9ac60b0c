using UnityEngine;
using static Belravio.Audio;

namespace Belravio
{
	/// <summary>
	/// Plays the music and sound effects, loaded from Resources/Audio by their enum names.
	/// </summary>
	public class AudioManager : ManagerBase<AudioManager>
	{
		AudioSource bgmSource;
		AudioSource seSource;

		/// <summary>
		/// Creates the manager; its Setup adds the two sources.
		/// </summary>
		public static void Initialize()
		{
			_ = Instance;
		}

		protected override void Setup()
		{
			base.Setup();
			bgmSource = gameObject.AddComponent<AudioSource>();
			bgmSource.loop = true;
			seSource = gameObject.AddComponent<AudioSource>();
		}

		public void PlayBGM(BGM bgm)
		{
			bgmSource.clip = Load(bgm.ToString());
			bgmSource.Play();
		}

		public void StopBGM()
		{
			bgmSource.Stop();
		}

		public void PlaySE(SE se)
		{
			seSource.PlayOneShot(Load(se.ToString()));
		}

		static AudioClip Load(string name)
		{
			return Resources.Load<AudioClip>("Audio/" + name);
		}
	}
}
