/*
 * Contract exposing two parameterless actions, one for each of the left and right buttons.
 */
using UnityEngine;

public interface IForgeButton
{
    void InvokeLeftButtonEvent();
    void InvokeRightButtonEvent();
}
