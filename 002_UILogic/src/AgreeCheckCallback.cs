/// <summary>
/// Answer of a notice page that asks the player to agree.
/// </summary>
public delegate void AgreeCheckCallback(bool agree);
