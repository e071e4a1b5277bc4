/// <summary>
/// Animation playback states; members take implicit int values counting up from 0.
/// </summary>
public enum AnimationState
{
    Playing,
    Paused,
    Stopped,
    Finished
}
