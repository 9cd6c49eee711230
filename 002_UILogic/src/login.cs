/*
 * A simpler login background driver. Start looks up Bado and both wave objects by name, hides the
 * waves and fires the "open" trigger. Update then forces Bado's yaw to 180 or 0 degrees every
 * frame from a flag that FaceTurn toggles.
 */
using UnityEngine;

public class login : MonoBehaviour
{
    public Animator ani;
    public GameObject bado;
    public GameObject waveS;
    public GameObject waveM;
    private bool faceto;

    void Start()
    {
        ani = GetComponent<Animator>();
        bado = GameObject.Find("login_bg_bado");
        waveS = GameObject.Find("es_0024");
        // GameObject.Find returns null when no object has this name, and the SetActive calls below
        // would then throw.
        waveM = GameObject.Find("es_0025");

        // 파도소리 방지
        waveS.SetActive(false);
        waveM.SetActive(false);

        ani.SetTrigger("open");
    }

    void Update()
    {
        if (faceto)
        {
            // This is rewritten every frame, so any other rotation applied to bado is overwritten.
            bado.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        else
        {
            bado.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        
    }

    public void FaceTurn()
    {
        faceto = !faceto;
        Debug.Log("devuser!!!");
    }

    public void WaveOn()
    {
        waveS.SetActive(true);
    }

    public void WaveMove()
    {
        waveM.SetActive(true);
    }

    public void WaveStop()
    {
        waveM.SetActive(false);
        
    }
}
