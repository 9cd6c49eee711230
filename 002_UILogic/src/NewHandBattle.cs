/// <summary>
/// The new-hand battle: the opening scene a new role plays until the server sets its end flag
/// (GConst.NewHandBattleEndFlag). While it runs only the player's own role is loaded, the joystick
/// and the main UI stay shut, and the new-hand tutorial leads each step.
/// </summary>
public static class NewHandBattle
{
    /// <summary>
    /// True until the player holds the end flag; false before the player data exists.
    /// </summary>
    public static bool isNewHand
    {
        get
        {
            return Singleton<GPlayerData>.IsExist
                && !Singleton<GPlayerData>.Inst.CheckFlagAy(GConst.NewHandBattleEndFlag);
        }
    }

    /// <summary>
    /// Neither the code nor its tables name the new-hand scene's id; the server sends a role without
    /// the end flag into the new-hand scene only, so any scene entered before the flag is set is it.
    /// </summary>
    public static bool isEnterNewHandScene(ushort sceneID)
    {
        return sceneID != 0 && isNewHand;
    }

    /// <summary>
    /// Runs once the new-hand scene and the player's role are loaded, in place of opening the
    /// town UI: the camera follows the role and the new-hand tutorial starts.
    /// </summary>
    public static void EnterScene()
    {
        MonoSingleton<SceneSys>.Inst.SetCameraTarget(null, true);
        Singleton<TeachSys>.Inst.RunTeach(ETeachKind.NewHand);
    }
}
