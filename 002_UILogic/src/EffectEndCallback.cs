/// <summary>
/// Callback type that takes the EffectData of an effect that has ended.
/// </summary>
public delegate void EffectEndCallback(EffectData data);
