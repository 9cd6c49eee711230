/*
 * Exposes a read-only float radius for a model.
 */
using UnityEngine;

public interface IModelRadius
{
    float ModelRadius { get; }
}
