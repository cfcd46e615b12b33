/*
 * Timeline mixer that turns each clip into a one-time event. Every frame it reads the timeline's
 * time from the graph's root playable and checks every input clip. A clip fires only in play mode,
 * on the frame when time moves past its start, and it then adds its Transform to or removes it
 * from the ProCamera2D instance.
 */
using UnityEngine;
using UnityEngine.Playables;
using Com.LuisPedroFonseca.ProCamera2D;

public class PC2DAddOrRemoveCameraTargetMixerBehaviour : PlayableBehaviour {
	private float _currentTime;
	public override void ProcessFrame (Playable playable, FrameData info, object playerData)
	{
		int inputCount = playable.GetInputCount ();

		Playable timelinePlayable = playable.GetGraph().GetRootPlayable(0);
		float playableCurrentTime = (float)timelinePlayable.GetTime();

		for (int i = 0; i < inputCount; i++)
		{
			ScriptPlayable<PC2DAddOrRemoveCameraTargetBehaviour> inputPlayable = (ScriptPlayable<PC2DAddOrRemoveCameraTargetBehaviour>)playable.GetInput(i);
			
			PC2DAddOrRemoveCameraTargetBehaviour input = inputPlayable.GetBehaviour ();
			
			// Fires when the start lies in (previous time, current time]. Example: start 2.0,
			// previous 1.98, now 2.01 fires once. Because _currentTime starts at 0, a clip at 0
			// fires on the first frame after 0. Scrubbing back before the start lets it fire
			// again.
			if (Application.isPlaying && _currentTime <= input.ClipStartTime && playableCurrentTime > input.ClipStartTime) 
			{
				if (input.action == PC2DAddOrRemoveCameraTarget.Add) {
					ProCamera2D.Instance.AddCameraTarget(input.cameraTarget);
				} else {
					ProCamera2D.Instance.RemoveCameraTarget(input.cameraTarget);
				}
			}
		}

		// Saved after the loop so the next frame compares against this frame's time.
		_currentTime = playableCurrentTime;
	}
}
