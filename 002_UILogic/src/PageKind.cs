/*
 * Parameterless delegate type returning void; it carries no data.
 */
using UnityEngine;

public delegate void PageKind();
