/// <summary>
/// How Mix measures stirring progress.
/// </summary>
public enum MixType
{
    kMixerTypeTimed,
    kMixerTypeWithMove,
    // Another name of kMixerTypeWithMove: progress from the distance dragged.
    kMixerTypeDistance = kMixerTypeWithMove,
}
