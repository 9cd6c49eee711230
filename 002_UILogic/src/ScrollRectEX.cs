/*
 * Declares a MonoBehaviourEx subclass that adds no members.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectEX : MonoBehaviourEx {
} 
