/*
 * Plays audio on the AudioSource of the chosen GameObject and fires finishedEvent once playback
 * stops. OnEnter takes one of three paths. With no clip it only turns looping off and applies the
 * volume. With a clip and isLoop set, it assigns the clip and plays it looping. Otherwise it uses
 * PlayOneShot. OnUpdate finishes the action when the source stops playing and, while it plays,
 * copies any change in the volume variable to the source.
 */
using UnityEngine;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("zentarenAction")]
	[Tooltip("音 效 音 樂 類")]
	public class MyAudioPlay : FsmStateAction
	{
		[CheckForComponent(typeof(AudioSource))]
		[RequiredField]	
		[Tooltip(" 選 擇 一 個 具 有 AudioSource component 的 GameObject")]
		public FsmOwnerDefault gameObject;	
		[HasFloatSlider(0, 1)]
		[Tooltip("設 置 音 量 強 度")]
		public FsmFloat volume;	
		[ObjectType(typeof(AudioClip))]
		[Tooltip("播 放 一 次 的 音 效 ")]
		public FsmObject oneShotClip;
	    [Tooltip("是 否 循 環 播 放 ?")]		
		public FsmBool		isLoop;
		[Tooltip("Event to send when the AudioClip finishes playing.")]
		public FsmEvent finishedEvent;
		
		/// <summary>
		/// Cached by OnEnter for OnUpdate to use. It stays null when there is no target or the
		/// target has no AudioSource, and OnUpdate then finishes straight away.
		/// </summary>
		private AudioSource audio;

		public override void Reset()
		{
			gameObject = null;
			volume = 1f;
			oneShotClip = null;
	        finishedEvent = null;
			isLoop = false;
		}		
		
		public override void OnEnter()
		{
			var go = Fsm.GetOwnerDefaultTarget(gameObject);		
			if (go != null)
			{
				audio = go.audio;
				if (audio != null)
				{
					var clip = oneShotClip.Value as AudioClip;

					if (clip == null)
					{
						audio.loop = false;
						if(!volume.IsNone)
						{
							audio.volume = volume.Value;
						}
					}
					else
					{ 
						// A looping source keeps isPlaying true, so finishedEvent is not sent
						// while the loop runs.
						if(isLoop.Value == true)
						{
							go.audio.clip = clip;
							audio.loop = true;
							audio.Play(); 
						}
						else
						{
							audio.PlayOneShot(clip,volume.Value);
						}
						
					}					
					// Returning here skips Finish, so the action stays active and OnUpdate can
					// watch playback. Only a missing target or a missing AudioSource reaches
					// Finish below.
					return;
				}
			}	
			Finish();
		}

        public override void OnUpdate()
        {
            if (audio == null)
            {
                Finish();
                return;
            }

            if (!audio.isPlaying)
            {
                Fsm.Event(finishedEvent);
                Finish();
            }
            else if (volume.Value != audio.volume)
                audio.volume = volume.Value;
        }

	}
}
