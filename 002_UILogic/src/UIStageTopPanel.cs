/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIStageTopPanel : MonoBehaviour
{
}
