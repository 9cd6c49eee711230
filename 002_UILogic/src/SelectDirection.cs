using UnityEngine;

/// <summary>
/// The marker under the role the player has selected. LoadDirection loads it once, at start; it
/// stays hidden until a role is selected.
/// </summary>
public class SelectDirection : MonoSingleton<SelectDirection>
{
    private GameObject mMarker;

    public void LoadDirection()
    {
        if (mMarker != null)
        {
            return;
        }
        RMS.LoadEx<GameObject>("SelectDirection", (obj) =>
        {
            if (obj == null || mMarker != null)
            {
                return;
            }
            mMarker = Instantiate(obj, transform, false) as GameObject;
            mMarker.SetActive(false);
        });
    }
}
